/*
 * Builds a row of letter tiles for the current question's word and watches that row on every
 * physics step. Start finds the ListCall, whose QuestionList and AnswerList must already be
 * filled. InstantiateWordTile then reads the word and its formations at the StageCalulator index,
 * sizes the grid cells and spawns one tile per letter, each holding a reference back to this
 * manager. FixedUpdate runs a one-time reward step once exactly three tiles remain. It also ties
 * the Rigidbody's Y freeze to ShipController.puf and renames tiles whenever WordOnGrid changes
 * length.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridManager : MonoBehaviour
{
    private ListCall listCall;

    public string Word;

    public GameObject WordTilePrefab;

    [HideInInspector]
    public string WordOnGrid;

    public string[] possibleForm;

    [HideInInspector]
    public int currentWordLength;

    [HideInInspector]
    public int oldWordLength;

    [HideInInspector]
    public int scoreCount;

    [HideInInspector]
    public int carry;

    private Vector3 ParticlePos;

    public Image Gem;

    public int gems;

    public int hash;

    private StageCalulator stageCalulator;

    void Start()
    {
        scoreCount = 1;
        listCall = FindObjectOfType<ListCall>();
        InstantiateWordTile();
    }

    void AchievementUpdate()
    {
        // The first call only creates the key at 0 and counts once. Later calls count up while the
        // key is 0 and the counter is below 50. At 50 the key becomes 1, so the achievement
        // unlocks once and counting stops for good.
        if (!PlayerPrefs.HasKey("counterWordsworth"))
        {
            PlayerPrefs.SetInt("counterWordsworth", 0);
            GameManager.counterWordsworth++;
        }
        else if (PlayerPrefs.GetInt("counterWordsworth") == 0 && GameManager.counterWordsworth < 50)
        {
            GameManager.counterWordsworth++;
            if (GameManager.counterWordsworth == 50)
            {
                PlayerPrefs.SetInt("counterWordsworth", 1);
                AdsManager.s_instance.UnlockAchivement("ACHIEVEMENT_ID_WORDSWORTH");
            }
        }
    }

    void AchievementUpdateExpert()
    {
        // Same pattern with a threshold of 2: the call that lifts the counter to 2 or more stores
        // 1 under the key and unlocks the achievement, and later calls skip the block.
        if (!PlayerPrefs.HasKey("counterExpert"))
        {
            PlayerPrefs.SetInt("counterExpert", 0);
            GameManager.counterExpert++;
        }
        else if (PlayerPrefs.GetInt("counterExpert") == 0 && GameManager.counterExpert <= 2)
        {
            Debug.Log("Before Unlocking CurrentExpert " + GameManager.counterExpert);
            GameManager.counterExpert++;
            if (GameManager.counterExpert >= 2)
            {
                Debug.Log("Unlocking CurrentExpert " + GameManager.counterExpert);
                PlayerPrefs.SetInt("counterExpert", 1);
                AdsManager.s_instance.UnlockAchivement("ACHIEVEMENT_ID_EXPERT");
            }
        }
        Debug.Log("CurrentExpert " + GameManager.counterExpert);
    }

    void FixedUpdate()
    {
        // Setting hash to 1 keeps this block from running again on later steps while three
        // children remain.
        if (transform.childCount == 3 && hash == 0)
        {
            hash = 1;
            GetComponent<GridLayoutGroup>().cellSize = new Vector2(100f, 200f);
            AchievementUpdate();
            // Each remaining tile becomes a "LetterCoin": image and collider on, black text,
            // children 0 and 2 hidden, and a 100 by 100 box collider.
            for (int i = 0; i < 3; i++)
            {
                Transform child = transform.GetChild(i);
                child.gameObject.tag = "LetterCoin";
                child.GetComponent<Image>().enabled = true;
                child.GetComponentInChildren<Text>().color = Color.black;
                child.GetComponent<Collider2D>().enabled = true;
                child.GetChild(0).gameObject.SetActive(false);
                child.GetChild(2).gameObject.SetActive(false);
                child.GetComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
            }
            // LevelProgress goes up by one per finished word. At 3, LevelIncrementer is called
            // unless the level-complete panel is already showing.
            GameManager.instance.LevelProgress.value++;
            if (GameManager.instance.LevelProgress.value == 3f && !GameManager.instance.levelcomplete.activeSelf)
            {
                StageCalulator.instance.LevelIncrementer();
            }
            AchievementUpdateExpert();
        }

        if (ShipController.puf)
        {
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        }
        else
        {
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }

        // Comparing with oldWordLength makes the rename run once per length change, not every
        // step. It expects at least WordOnGrid.Length children, because GetChild fails on an index
        // past the child count.
        if (oldWordLength != WordOnGrid.Length)
        {
            oldWordLength = WordOnGrid.Length;
            Invoke("RenameChildrenAfterChildDestroyed", 0f);
        }
    }

    void InstantiateWordTile()
    {
        // The same index rule is used in CreateFormationList, so the word and possibleForm come
        // from the same row.
        if (!GameManager.PlayingLevels)
        {
            Word = listCall.QuestionList[StageCalulator.preCounter].word;
        }
        else
        {
            Word = listCall.QuestionList[StageCalulator.localIncrementForListCall].word;
        }

        // Cell width shrinks as the word grows: 4×150 = 600, 5×125 = 625, 6×100 = 600. Any other
        // length keeps the current cell size.
        if (Word.Length == 4)
        {
            GetComponent<GridLayoutGroup>().cellSize = new Vector2(150f, 200f);
        }
        else if (Word.Length == 5)
        {
            GetComponent<GridLayoutGroup>().cellSize = new Vector2(125f, 200f);
        }
        else if (Word.Length == 6)
        {
            GetComponent<GridLayoutGroup>().cellSize = new Vector2(100f, 200f);
        }

        currentWordLength = Word.Length;
        // Matching oldWordLength to the new length stops the first FixedUpdate from triggering a
        // rename.
        oldWordLength = currentWordLength;
        CreateFormationList();
        WordOnGrid = string.Empty;

        for (int i = 0; i < Word.Length; i++)
        {
            GameObject tile = Instantiate(WordTilePrefab);
            Text letterText = tile.transform.GetChild(1).GetComponent<Text>();
            letterText.color = Color.white;
            letterText.text = Word[i].ToString();
            // Passing false keeps the prefab's local scale so the GridLayoutGroup alone places the
            // tile.
            tile.transform.SetParent(gameObject.transform, false);
            tile.GetComponent<TileResponseManager>().gridManager = this;
            // Names are the letter's position, which RenameChildrenAfterChildDestroyed restores
            // after tiles are removed.
            tile.name = i.ToString();
            // Inserting at i appends, since WordOnGrid has exactly i characters here. Lowering the
            // whole string keeps WordOnGrid lowercase while tiles show the original case, e.g.
            // "Cat" gives "cat".
            WordOnGrid = WordOnGrid.Insert(i, tile.transform.GetChild(1).GetComponent<Text>().text).ToLower();
        }
        GameManager.Count++;
    }

    void CreateFormationList()
    {
        if (!GameManager.PlayingLevels)
        {
            // possibleForm is a fresh array sized to the answer row, so formations from a previous
            // word never remain.
            possibleForm = new string[listCall.AnswerList[StageCalulator.preCounter].formation.Length];
            for (int i = 0; i < listCall.AnswerList[StageCalulator.preCounter].formation.Length; i++)
            {
                possibleForm[i] = listCall.AnswerList[StageCalulator.preCounter].formation[i];
            }
        }
        else
        {
            possibleForm = new string[listCall.AnswerList[StageCalulator.localIncrementForListCall].formation.Length];
            for (int i = 0; i < listCall.AnswerList[StageCalulator.localIncrementForListCall].formation.Length; i++)
            {
                possibleForm[i] = listCall.AnswerList[StageCalulator.localIncrementForListCall].formation[i];
            }
        }
    }

    void RenameChildrenAfterChildDestroyed()
    {
        for (int i = 0; i < WordOnGrid.Length; i++)
        {
            // Renaming the first WordOnGrid.Length children to 0, 1, 2… keeps tile names equal to
            // their positions.
            transform.GetChild(i).gameObject.name = i.ToString();
        }
    }
}
