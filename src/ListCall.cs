/*
 * Loads the levels CSV as text lines and fills QuestionList and AnswerList with consecutive rows,
 * one Question and one Answer per row at matching positions. Awake splits the asset into lines
 * once. OnCompleteForLevel then takes three rows from listIndexForLevel, while OnComplete takes
 * stageFactor rows at a random start inside the current stage's row range. One of these must run
 * before a GridManager reads the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ListCall : MonoBehaviour
{
    [HideInInspector]
    public string filePath;

    public TextAsset levelsCSV;
    string[] levels;

    /// <summary>
    /// Static start row for OnCompleteForLevel, which reads it and the next two rows.
    /// </summary>
    public static int listIndexForLevel=11;

    public List<Question> QuestionList = new List<Question>();
    public List<Answer> AnswerList = new List<Answer>();

    [HideInInspector]
    public string results = string.Empty;
    /// <summary>
    /// Splitting on '\n' alone leaves a trailing '\r' on lines from CRLF files. That lands in the
    /// last field, and Question trims every field it reads.
    /// </summary>
    private char lineSeperater = '\n';
    private char fieldSeperator = ',';

    void Awake()
    {
        GetList();
    }
    void readData()
    { 
        levels = levelsCSV.text.Split(lineSeperater);
        for (int i = 0; i < levels.Length; i++)
        {
            string[] temp = levels[i].Split(fieldSeperator);
        }

    }
    void GetList()
    {
         // Row 0 is never picked by OnComplete, since the lowest stage range starts at 1.
         levels = levelsCSV.text.Split(lineSeperater);
    }
    public void OnCompleteForLevel()
    {
        // Clearing reuses the existing lists, so any holder of a reference sees the new rows.
        if (QuestionList != null)
        {
            QuestionList.Clear();
        }
        else
        {
            QuestionList = new List<Question>();
        }
        if (AnswerList != null)
        {
            AnswerList.Clear();
        }
        else
        {
            AnswerList = new List<Answer>();
        }

        // Reads three rows, e.g. listIndexForLevel 11 gives rows 11, 12 and 13.
        for (int i = ListCall.listIndexForLevel; i < ListCall.listIndexForLevel + 3; i++)
        {
            QuestionList.Add(new Question(levels[i]));
            int temp;
            // Counts the space-separated entries in the fourth field, e.g. "tea eat ate" gives 3.
            temp = levels[i].Split(',')[3].Split(' ').Length;

            AnswerList.Add(new Answer(levels[i].Split(',')[3], temp));

        }

    }

    public void OnComplete()
    {  
        // Each stage number maps to a half-open row range [start, end), and each stage's range
        // starts where the previous one ends.
        int startIndexForStage=0;
        int endIndexForStage=0;
        if(StageCalulator.stageNum == 0)
        {
            startIndexForStage=1;
            endIndexForStage=11;
        }
        else if (StageCalulator.stageNum == 1)
        {
            startIndexForStage=11;
            endIndexForStage=119;
        }
        else if (StageCalulator.stageNum == 2)
        {
            startIndexForStage=119;
            endIndexForStage=446;
        }
        else if (StageCalulator.stageNum == 3)
        {
            startIndexForStage=446;
            endIndexForStage=537;
        }
        else if (StageCalulator.stageNum == 4)
        {
            startIndexForStage=537;
            endIndexForStage=1253;
        }
        else if (StageCalulator.stageNum == 5)
        {
            startIndexForStage=1253;
            endIndexForStage=1306;
        }
        else if (StageCalulator.stageNum == 6)
        {
            startIndexForStage=1306;
            endIndexForStage=1401;
        }
        else if (StageCalulator.stageNum == 7)
        {
            startIndexForStage=1401;
            endIndexForStage=1615;
        }
        else if (StageCalulator.stageNum == 8)
        {
            startIndexForStage=1615;
            endIndexForStage=2034;
        }
        else if (StageCalulator.stageNum == 9)
        {
            startIndexForStage=2034;
            endIndexForStage=2229;
        }
        else if (StageCalulator.stageNum == 10)
        {
            startIndexForStage=2229;
            endIndexForStage=2751;
        }
        else if (StageCalulator.stageNum == 11)
        {
            startIndexForStage=2751;
            endIndexForStage=3662;
        }
        else if (StageCalulator.stageNum == 12)
        {
            startIndexForStage=3662;
            endIndexForStage=4498;
        }
        else if (StageCalulator.stageNum == 13)
        {
            startIndexForStage=4498;
            endIndexForStage=4774;
        }
        else if (StageCalulator.stageNum == 14)
        {
            startIndexForStage=4774;
            endIndexForStage=5730;
        }
        else if (StageCalulator.stageNum == 15)
        {
            startIndexForStage=5730;
            endIndexForStage=7158;
        }
        else if (StageCalulator.stageNum == 16)
        {
            startIndexForStage=7158;
            endIndexForStage=8359;
        }
        int listIndex;
        // The integer Random.Range excludes its max, so listIndex + stageFactor never passes end.
        // With stage 0 and stageFactor 3, listIndex is 1 to 7, and the last row read is at most 9.
        listIndex=Random.Range(startIndexForStage,endIndexForStage-StageCalulator.stageFactor);

        if (QuestionList != null)
        {
            QuestionList.Clear();
        }
        else
        {
            QuestionList = new List<Question>();
        }
        if (AnswerList != null)
        {
            AnswerList.Clear();
        }
        else
        {
            AnswerList = new List<Answer>();
        }

        // Takes stageFactor consecutive rows starting at listIndex.
        for (int i = listIndex; i < listIndex + StageCalulator.stageFactor; i++)
        {
            QuestionList.Add(new Question(levels[i]));
            int temp;
            temp = levels[i].Split(',')[3].Split(' ').Length;

            AnswerList.Add(new Answer(levels[i].Split(',')[3], temp));

        }
    }

}
