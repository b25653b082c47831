using UnityEngine;

/// <summary>
/// Sits on StageCountTrigger, a wide trigger below the ship that every falling row passes. In
/// endless play three rows make a stage, which pays the stage bonus and reads the next stage's
/// words; in level play the level's three words come again until the level is complete.
/// </summary>
public class StageCalulator : MonoBehaviour
{
    public static StageCalulator instance;

    public static bool levelComplete;

    /// <summary>
    /// Endless play reads QuestionList at preCounter, level play at localIncrementForListCall.
    /// </summary>
    public static int preCounter;
    public static int localIncrementForListCall;

    public static int stageNum;

    /// <summary>
    /// Words a stage, and the number of rows ListCall reads for one.
    /// </summary>
    public static int stageFactor = 3;

    /// <summary>
    /// The last stage that levels.csv holds rows for.
    /// </summary>
    public int lastStage = 1;

    void OnEnable()
    {
        instance = this;
        preCounter = 0;
        localIncrementForListCall = 0;
        stageNum = 0;
        GameManager.instance.stageBonusCount = 0;

        if (!GameManager.PlayingLevels)
        {
            GameManager.instance.GetComponent<ListCall>().OnComplete();
        }
        else
        {
            // Level n reads its three rows from row 8 + 3n, so level 1 starts at row 11.
            ListCall.listIndexForLevel = 8 + 3 * GameManager.checkPoint;
            GameManager.instance.GetComponent<ListCall>().OnCompleteForLevel();
        }

        GameManager.instance.Resume();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<GridManager>() == null)
        {
            return;
        }

        if (!GameManager.PlayingLevels)
        {
            preCounter++;
            if (preCounter == stageFactor)
            {
                preCounter = 0;
                GameManager.instance.stageBonusCount++;
                GameManager.totalCoins += GameManager.stageBonus;
                if (stageNum < lastStage)
                {
                    stageNum++;
                }
                GameManager.instance.GetComponent<ListCall>().OnComplete();
            }
        }
        else
        {
            localIncrementForListCall++;
            if (localIncrementForListCall == 3)
            {
                localIncrementForListCall = 0;
            }
        }

        if (!levelComplete)
        {
            GameManager.instance.Resume();
        }
    }

    /// <summary>
    /// Ends the level: the next level reads the three rows after this one's, and the level
    /// reached is saved as "CheckPoint" for the next launch.
    /// </summary>
    public void LevelIncrementer()
    {
        levelComplete = true;
        ListCall.listIndexForLevel += 3;
        GameManager.checkPoint++;
        PlayerPrefs.SetInt("CheckPoint", GameManager.checkPoint);
        GameManager.instance.levelcomplete.SetActive(true);
        GameManager.instance.LevelComplete();
    }
}
