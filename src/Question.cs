/*
 * Question splits one CSV row on commas and keeps trimmed fields 0–5, 8 and 9. A row needs at
 * least ten fields. Answer keeps the fourth field split on spaces as its formation list.
 */
using UnityEngine;

[System.Serializable]
public class Question
{
    public string index;

    public string word;

    public string wordLength;

    public string formations;

    public string numOfFormations;

    public string stage;

    public string specialWord;
    public string defination;

    public string[] formation;

    public Question(string slot)
    {
        string[] data = slot.Split(',');
        index = data[0].Trim();
        word = data[1].Trim();
        wordLength = data[2].Trim();
        formations = data[3].Trim();
        numOfFormations = data[4].Trim();
        stage = data[5].Trim();
        specialWord=data[8].Trim();
        defination=data[9].Trim();
    }
}

public class Answer
{
    public string[] formation;

    public Answer(string ansSlot, int NumFormations)
    {
        // Splitting on single spaces means doubled spaces produce empty entries.
        formation = ansSlot.Split(' ');
    }
}
