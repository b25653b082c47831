/*
 * Runs the single game scene: reads saved settings from PlayerPrefs in Awake, hands out a daily
 * reward, switches menu panels, and starts solo, level and online rounds. Rounds flow from
 * BeginPlay through row spawning, whose delays Resume picks, and a speed ramp that changes the row
 * and obstacle prefabs' falling force, to gameOver or LevelComplete, which show results. Restart
 * ends a round by reloading the "Main" scene, so Awake and Start run again, while the public
 * static flags (tutorial, welcome note, mode, coin and score totals) keep their values across
 * reloads. ReloadPlayScreen instead replays in place, clearing spawned objects without a reload.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using EZObjectPools;
using UnityEngine.Purchasing;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Coins paid per cleared stage; gameOver shows this times stageBonusCount, e.g. 25 × 4 =
    /// "Stage bonus : 100 coins".
    /// </summary>
    [HideInInspector]

    public static int stageBonus = 25;
    /// <summary>
    /// Its QuestionList is indexed with StageCalulator.localIncrementForListCall to pick the
    /// level's special word and its definition.
    /// </summary>
    public ListCall listCall;
    GameObject grid;
    /// <summary>
    /// Reassigned in every Awake, so after a scene reload it points at the new scene's manager.
    /// </summary>
    public static GameManager instance;

    public float FallingRate;

    /// <summary>
    /// Set back to 0 whenever a round ends, in gameOver and LevelComplete.
    /// </summary>
    [HideInInspector]
    public static int Count;

    #region Visible Components

    /// <summary>
    /// Score of the current round: zeroed in Start, BeginPlay and ReloadPlayScreen, shown by
    /// FixedUpdate and reported at game over.
    /// </summary>
    [HideInInspector]
    public static int totalScore;

    /// <summary>
    /// Coins earned in the current round only; the saved balance lives under the "CoinValue" key
    /// and UpdateCoinValue adds this to it.
    /// </summary>
    [HideInInspector]
    public static int totalCoins;
    
    [HideInInspector]
    public static int HighScorePref;

    [HideInInspector]
    public static int gemCount;

    /// <summary>
    /// Cleared by FixedUpdate whenever ShipController.puf is set.
    /// </summary>
    public static bool preventGridding;
    /// <summary>
    /// Static, so the welcome note appears at most once per app run, even across scene reloads.
    /// </summary>
    public static bool WelcomeNoteBool;

    public static bool vibActive;

    /// <summary>
    /// Pending toggle action: 1 means the next press turns vibration on, 0 means it turns it off.
    /// </summary>
    [HideInInspector]
    public static int vibCount = 1;

    /// <summary>
    /// Set true when a round ends and back to false by Restart.
    /// </summary>
    public static bool nowClearPrefabInstances;

    public static bool specialNoteBool;

    public Text Score;
    public Text ScoreOnGO;
    public Text HighScore;
    public Text CoinValue1;
    public Text CoinValue2;
    public Text CoinValue3;
    public Text tempShipName;
    public Text CoinValueGame;

    
    public static bool canRevive;


    public Text gameplayCoins;

    /// <summary>
    /// True for level mode, false for endless; Btn_ToLevels and Btn_Play choose it and online
    /// rounds force it false.
    /// </summary>
    public static bool PlayingLevels;
    public static bool ShopActivate;

    public static bool FreeCoins;

    public static bool SpawnedOnce;

    public static bool callForHelp;

    /// <summary>
    /// True once the "Tutorial" key exists in PlayerPrefs, which Btn_ContinueAfterTutorial writes
    /// after the first tutorial.
    /// </summary>
    public static bool tutorialFirstTime;

    /// <summary>
    /// Static, so only the first endless Resume of the app run gets the long spawn delay.
    /// </summary>
    public static bool gridAlreadySpawnedOnce;

    public static bool IsMultiplayer;

    private AudioSource bgSound;



    public GameObject GridContainer;
    public GameObject GridPrefab;
    public GameObject ObstaclePrefab;

    public GameObject signinGO;
    public GameObject signOutGO;

    public GameObject tempShipImage;

    int cnt;

    int IndexImg;


    public GameObject highscoreObject;
    public GameObject highscoreEffect;

    public GameObject pauseBtn;

    /// <summary>
    /// Loaded from the "CurrentShip" key in Start when it exists; otherwise stays 0.
    /// </summary>
    public int toCurrentShip;

    public Text stageBonusGameOverTxt;


    // Backgrounds and pages
    public GameObject ExpSoundPref;
    public GameObject Bg;
    public GameObject Ship;
    public GameObject PowerUps;
    public GameObject Obstacles;
    public GameObject StageCountTrigger;
    public GameObject UpperTrigger;
    public GameObject GameScene;
    public GameObject MainMenu;
    public GameObject ShopFromStore;
    public GameObject SettingsInfo;
    public GameObject ContactUs;
    public GameObject Credits;
    public GameObject Help;
    public GameObject inHelpLeft;
    public GameObject inHelpOk;
    public GameObject inHelpRight;
    public GameObject inHelpCentre;
    public GameObject Pnl_Score;
    public GameObject Pnl_QuitGame;
    public GameObject PlayBtn;
    public GameObject MenuBt;
    public GameObject WatchVideoPnl;
    public GameObject Pnl_RequestTempShip;
    public GameObject levelcomplete;
    public GameObject languagePnl;

    public Button inHelpBtnNext, inHelpBtnOk;

    public GameObject PopUpPnl;
    public GameObject PowerUpDisplay;
    public Text PopUpMsg;
    public Text PopUpBtnTxt;
    public Text VolumeTxt;
    public Button PopUpBtn, Vibration;



    #region Multiplayer Screen

    public GameObject MultiplayerLobbyPanel;
    public GameObject MultiplayerScorePanel;
    public GameObject MultiplayerFinish;
    public GameObject PausePanel;
    [SerializeField] Text MultiResult;
    [SerializeField] Transform MyScore, EnemyScore;

    #endregion

    #endregion

    /// <summary>
    /// Falling forces captured in Start after the base -40 is applied; Restart and ReloadPlayScreen
    /// write them back to undo the speed ramp.
    /// </summary>
    Vector3 initButtForce;
    Vector2 initObstForce;

    public static int counterDestroyer;
    public static int counterPoweredUp;
    public static int counterExpert;
    public static int counterWordsworth;

    /// <summary>
    /// Loaded from "CheckPoint" (default 1) in Awake; Update sets it back to 1 once the saved
    /// "ActivateTime" has passed.
    /// </summary>
    [HideInInspector]
    public static int checkPoint = 1;
    public static int shipNumber;

    Vector3 ParticlePos;

    EZObjectPools.EZObjectPool blastPool;


    public GameObject RewardPanel;

    public GameObject ImageBoxCover;
    /// <summary>
    /// Indexed by the Controls value, which ChangeControls cycles through 0, 1 and 2, so it needs
    /// at least three sprites in that order.
    /// </summary>
    public List<Sprite> controlsOptionsSprite = new List<Sprite>();

    public int totalShipsInStore;

    public GameObject ParticleStar;

    public GameObject WelcomeNote;

    public GameObject Title, specialNote;

    // no ads btn gameobject
    public GameObject noAdsBtn;

    public GameObject shopPanel;

    public GameObject topScorePanel;

    public GameObject addCoinsPanel;

    public GameObject wordsFoundPanel;

    public Text DayCounter;

    public Text CoinCountInRewardPanel;

    public Text TextGems, TextCoins;

    public Text specialNoteTxt;

    public DateTime currentDate;

    public DateTime oldDate;

    public int DayNumber;

    public int stageBonusCount;

    public static string specialWord;

    public static string specialDef;

    public ShipController shipController;
    public DateTime currentTime;
    DateTime oldTime, fakeTime;

    public TimeSpan difference;


    public Controls controls;
    public Image controlsImage;

    public Slider LevelProgress;
    /// <summary>
    /// Cleared at the start of every round and every in-place replay.
    /// </summary>
    public List<string> WordsFound = new List<string>();
    static Action up;
    /// <summary>
    /// Pending sound action, like vibCount: 1 means the next Btn_VolumeContoller call turns sound
    /// on, 0 means it mutes.
    /// </summary>
    int volCount = 1;

    void Awake()
    {
        // First launch seeds the gem counter with 0.
        if (!PlayerPrefs.HasKey("gemCount"))
        {
            PlayerPrefs.SetInt("gemCount", 0);

        }

        // Only the presence of the key matters here, not its stored value.
        if(!PlayerPrefs.HasKey("Tutorial"))
        {
            tutorialFirstTime = false;

        }
        else
        {
            tutorialFirstTime = true;
        }

        // On first launch the balance starts at the current round coin total, normally 0 at this
        // point.
        if(!PlayerPrefs.HasKey("CoinValue"))
        {
            PlayerPrefs.SetInt("CoinValue", totalCoins);
        }

        // Until the tutorial has been finished once, controls are reset to Tap and saved as 0;
        // afterwards the saved index is cast back to the Controls enum.
        if(!PlayerPrefs.HasKey("Tutorial"))
        {
            PlayerPrefs.SetInt("controls" , 0);
            controls = Controls.Tap;
        }
        else
        {
            int val = PlayerPrefs.GetInt("controls");
            controls = (Controls)val;
        }

        // The saved index must lie inside controlsOptionsSprite or this lookup throws.
        controlsImage.sprite = controlsOptionsSprite[(int)controls];

        instance = this;

        checkPoint = PlayerPrefs.GetInt("CheckPoint", 1);

        // Runs before the next line because it fills DayNumber, which the day counter shows.
        CheckForDailyRewards();
        DayCounter.text = DayNumber.ToString();

        UpperTrigger.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 500, 0);

        // Found by object name, so a "Blast" object carrying an EZObjectPool has to be active in
        // the scene when Awake runs.
        blastPool = GameObject.Find("Blast").GetComponent<EZObjectPool>();

        // Every scene load, Restart included, starts from this panel layout with only the main
        // menu visible.
        Ship.SetActive(false);
        GameScene.SetActive(false);
        MainMenu.SetActive(true);
        Score.gameObject.SetActive(false);
        ShopFromStore.SetActive(false);
        SettingsInfo.SetActive(false);
        ContactUs.SetActive(false);
        Credits.SetActive(false);
        Help.SetActive(false);
        Pnl_Score.SetActive(false);
        Pnl_QuitGame.SetActive(false);
        WatchVideoPnl.SetActive(false);
        Pnl_RequestTempShip.SetActive(false);
        MultiplayerLobbyPanel.SetActive(false);
        MultiplayerFinish.SetActive(false);


        fakeTime = DateTime.Now.AddMinutes(-60);
    }

    /// <summary>
    /// Leaves any Photon room still joined so the lobby starts without one, then shows only the
    /// lobby panel.
    /// </summary>
    public void OpenMultiplayerLobby()
    {
        MainMenu.SetActive(false);
        GameScene.SetActive(false);
        MultiplayerFinish.SetActive(false);

        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.LeaveRoom();
        }

        MultiplayerLobbyPanel.SetActive(true);
    }

    void Start()
    {
        // Must come before the Btn_VolumeContoller call below, which plays this source when
        // turning sound on.
        bgSound = GameObject.Find("bgSound").GetComponent<AudioSource>();

        // volCount is set to the opposite of the saved value because Btn_VolumeContoller performs
        // volCount's action and then saves the reverse: saved 0 gives volCount 1, the call turns
        // sound on, shows "ON" and saves 0 again; saved 1 mutes and saves 1.
        if(PlayerPrefs.GetInt("volCount",0) == 0)
        {
            volCount = 1;
        }

        else
        {
            volCount = 0;
        }

      

        Btn_VolumeContoller(VolumeTxt);

        // With no ship chosen yet, ship 0 is recorded as owned ("Bought0" = "yes") and
        // toCurrentShip stays 0.
        if (PlayerPrefs.HasKey("CurrentShip"))
        {
            toCurrentShip = PlayerPrefs.GetInt("CurrentShip");
        }
        else
        {
            PlayerPrefs.SetString("Bought" + 0, "yes");
        }

        totalScore = 0;

        // Rows and obstacles start falling at -40 on each scene start, whatever the ramp left on
        // the prefabs; the two lines after capture these values for later resets.
        GridPrefab.GetComponent<ConstantForce>().force = new Vector3(0, -40, 0);
        ObstaclePrefab.GetComponent<ConstantForce2D>().force = new Vector2(0, -40);

        initButtForce = GridPrefab.GetComponent<ConstantForce>().force;
        initObstForce = ObstaclePrefab.GetComponent<ConstantForce2D>().force;

    }


    void CheckForDailyRewards()
    {
        // Today is midnight local time, and the stored value is too, so their difference comes out
        // in whole days.
        currentDate = System.DateTime.Today;

        if (PlayerPrefs.HasKey("GameLastOpenedTime"))
        {
            // The last opening date is saved as the string form of DateTime.ToBinary and read back
            // the same way.
            long temp = Convert.ToInt64(PlayerPrefs.GetString("GameLastOpenedTime"));
            oldDate = System.DateTime.FromBinary(temp);

            TimeSpan difference = currentDate.Subtract(oldDate);

            // Opening on the very next day advances the streak, wrapping after day 6: day 3
            // becomes 4, day 6 becomes 1.
            if (difference.TotalDays == 1)
            {
                DayNumber = PlayerPrefs.GetInt("DayNumber");

                if (DayNumber < 6)
                {
                    DayNumber++;
                }
                else
                {
                    DayNumber = 1;
                }

                PlayerPrefs.SetInt("DayNumber", DayNumber);
                PlayerPrefs.SetString("GameLastOpenedTime", System.DateTime.Today.ToBinary().ToString());
                RewardPanel.SetActive(true);
            }

            else if (difference.TotalDays >= 2)
            {
                PlayerPrefs.SetInt("DayNumber", 1);
                DayNumber = PlayerPrefs.GetInt("DayNumber");
                PlayerPrefs.SetString("GameLastOpenedTime", System.DateTime.Today.ToBinary().ToString());
                RewardPanel.SetActive(true);
            }
        }
        else
        {

            // First launch ever: the streak begins at day 1 and the reward panel opens.
            PlayerPrefs.SetInt("DayNumber", 1);
            DayNumber = PlayerPrefs.GetInt("DayNumber");
            PlayerPrefs.SetString("GameLastOpenedTime", System.DateTime.Today.ToBinary().ToString());
            RewardPanel.SetActive(true);
        }
    }

    void Update()
    {
        #region Checks Time

        // "ActivateTime" holds a UTC expiry time in ToBinary form; the difference is expiry minus
        // now, so it turns negative once the time has passed. Example: expiry 10:00, now 10:05
        // gives -300 s and checkPoint returns to 1, on every frame from then on.
        if (PlayerPrefs.HasKey("ActivateTime"))
        {
            currentTime = System.DateTime.UtcNow;
            long temp = Convert.ToInt64(PlayerPrefs.GetString("ActivateTime"));
            oldTime = System.DateTime.FromBinary(temp);

            difference = oldTime.Subtract(currentTime);

            if (difference.TotalSeconds < 0)
            {
                checkPoint = 1;
            }
        }

        #endregion

        gameplayCoins.text = totalCoins.ToString();

        // Escape (the Android back key) is handled by the first matching branch only, so order
        // matters: the in-round branch requires that no overlay is open, and the later branches
        // close each overlay in turn.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MultiplayerLobbyPanel.activeSelf)
            {
                // Lobby coroutines are stopped before leaving so they do not keep running behind
                // the main menu.
                MultiplayerBase.instance.StopAllCoroutines();
                MultiplayerLobbyPanel.SetActive(false);
                MainMenu.SetActive(true);
            }
            else if(MultiplayerFinish.activeSelf)
            {
                GoToHome();
            }
            else if (shopPanel.activeSelf)
            {
                GoToHome();
            }
            else if (GameScene.activeInHierarchy && !Pnl_RequestTempShip.activeInHierarchy && !Pnl_Score.activeInHierarchy && !WatchVideoPnl.activeInHierarchy && !PausePanel.activeInHierarchy && !Pnl_QuitGame.activeInHierarchy)
            {
                if (!IsMultiplayer)
                {
                    Pnl_Score.SetActive(false);
                    Pnl_QuitGame.SetActive(true);
                    Time.timeScale = 0f;
                    if(AdsManager.s_instance.bannerView != null)
                        AdsManager.s_instance.bannerView.Hide();
                }
                else
                {
                    GoToHome();
                }
            }
            else if (GameScene.activeInHierarchy && Pnl_QuitGame.activeInHierarchy)
            {
                Restart();
            }
            else if (GameScene.activeInHierarchy && WatchVideoPnl.activeInHierarchy)
            {
                WatchVidNo();
            }
            else if (GameScene.activeInHierarchy && Pnl_Score.activeInHierarchy)
            {
                Restart();
            }
            else if (GameScene.activeInHierarchy && Pnl_RequestTempShip.activeInHierarchy)
            {
                Btn_NoToTempShip();
            }
            else if (MainMenu.activeInHierarchy && Pnl_QuitGame.activeInHierarchy)
            {
                noQuit();
            }
            else if (MainMenu.activeInHierarchy)
            {
                Pnl_QuitGame.SetActive(true);
            }
            else if (ShopFromStore.activeInHierarchy && !PopUpPnl.activeInHierarchy)
            {
                MainMenu.SetActive(true);
                ShopFromStore.SetActive(false);
            }
            else if (SettingsInfo.activeInHierarchy)
            {
                MainMenu.SetActive(true);
                SettingsInfo.SetActive(false);
            }
            else if (Help.activeInHierarchy)
            {
                callForHelp = false;
                MainMenu.SetActive(true);
                Help.SetActive(false);
            }
            else if (ShopFromStore.activeInHierarchy && PopUpPnl.activeInHierarchy)
            {
                PopUpPnl.SetActive(false);
            }
            else if (ContactUs.activeInHierarchy)
            {
                SettingsInfo.SetActive(true);
                ContactUs.SetActive(false);
            }
            else if (Credits.activeInHierarchy)
            {
                SettingsInfo.SetActive(true);
                Credits.SetActive(false);
            }
            else if(languagePnl.activeInHierarchy)
            {
                SettingsInfo.SetActive(true);
                languagePnl.SetActive(false);
            }
        }
    }

    void FixedUpdate()
    {
        // While ShipController.puf is set, preventGridding is kept cleared.
        if (ShipController.puf)
        {

            if (preventGridding)
            {
                preventGridding = false;
            }
        }

        {
            // Labels refresh at the physics rate; the four coin labels read the saved "CoinValue"
            // balance from PlayerPrefs, not the current round's coins.
            Score.text = totalScore.ToString();
            HighScore.text = PlayerPrefs.GetInt("HighScore").ToString();
            CoinValue1.text = PlayerPrefs.GetInt("CoinValue").ToString();
            CoinValue2.text = PlayerPrefs.GetInt("CoinValue").ToString();
            CoinValue3.text = PlayerPrefs.GetInt("CoinValue").ToString();
            CoinValueGame.text = PlayerPrefs.GetInt("CoinValue").ToString();
        }
    }

    public void NoAdsCallBack()
    {
        // Saving "Ads" = 1 is what OpenShop and gameOver check to hide the no-ads button and skip
        // interstitials.
        PlayerPrefs.SetInt("Ads", 1);
        AdsManager.s_instance.bannerView.Hide();
        noAdsBtn.SetActive(false);
    }

    /// <summary>
    /// Closes the reward panel and its effects once RedeemCoins finishes counting.
    /// </summary>
    void ShowMainMenu()
    {
        RewardPanel.SetActive(false);
        ParticleStar.SetActive(false);
        shopPanel.SetActive(false);
    }

    public void ChangeControls()
    {
        // Cycles the scheme 0 → 1 → 2 → 0, e.g. 2 wraps to 0, then saves the index so Awake can
        // restore it once the tutorial is done.
        int val = (int)controls;

        if (val <2)
        {
            val++;
        }
        else{
            val = 0;
        }

        controls = (Controls)val;

        controlsImage.sprite = controlsOptionsSprite[(int)controls];
        PlayerPrefs.SetInt("controls", val);
        Debug.Log(controls);
    }

    /*
     * 	RESUME FUNCTION DOES NOTHING BUT CALL THE INSTANTIATEGRID FUNCTION WITH DELAY DEPENDING ON THE STATE OF THE GAME 
    */
    public void Resume()
    {
        // Level mode waits 3 s before every row; endless mode waits 6 s on the first call of the
        // app run and spawns at once after that.
        if (PlayingLevels)
        {
            Invoke("InstantiateGrid", 3f);
           
        }

        else if (!PlayingLevels)
        {
            if (!gridAlreadySpawnedOnce)
            {
                gridAlreadySpawnedOnce = true;
                Invoke("InstantiateGrid", 6f);
            }

            else if (gridAlreadySpawnedOnce)
            {
                Invoke("InstantiateGrid", 0f);
            }
        }
    }

    //MAIN FUNCTION OF GENERATING ROWS

    public void InstantiateGrid()
    {
        // Parenting with worldPositionStays false keeps the prefab's local layout under
        // GridContainer; the name carries StageCalulator.preCounter.
        grid = Instantiate(GridPrefab);
        grid.transform.SetParent(GridContainer.transform, false);
        grid.name = "Grid" + (StageCalulator.preCounter);

        // FindObjectOfType returns the first active ObstacleManager, which is asked to act once
        // for each new row.
        FindObjectOfType<ObstacleManager>().Invoker();

       
    }

    public void Restart()
    {
        // Does nothing while the coin-adding panel is open, so the reload waits until that panel
        // is closed.
        if (!addCoinsPanel.activeInHierarchy)
        {
            // timeScale is global and survives a scene load, so a paused or sped-up value is
            // cleared here before reloading.
            Time.timeScale = 1f;

            if(AdsManager.s_instance.bannerView != null)
                 AdsManager.s_instance.bannerView.Hide();

            nowClearPrefabInstances = false;

            StageCalulator.levelComplete = false;

            // The ramp changes the prefabs' force, not just instances, so they are restored before
            // the new scene spawns from them.
            GridPrefab.GetComponent<ConstantForce>().force = initButtForce;
            ObstaclePrefab.GetComponent<ConstantForce2D>().force = initObstForce;

            SceneManager.LoadScene("Main");
        }
    }

    /// <summary>
    /// Tiers go by the row force's y, which is negative and grows more negative as things fall
    /// faster. From the base -40: ×1.15 gives -46, then ×1.05 steps give -48.3, -50.7, -53.25 and
    /// -55.9, after which no branch matches and the speed stays there. Obstacles get the same
    /// factor each time, keeping the two in step.
    /// </summary>
    void EnemySpeedIncrementer()
    {
        if (GridPrefab.GetComponent<ConstantForce>().force.y > -30f)
        {
            GridPrefab.GetComponent<ConstantForce>().force *= 1.25f;
            ObstaclePrefab.GetComponent<ConstantForce2D>().force *= 1.25f;
        }
        else if (GridPrefab.GetComponent<ConstantForce>().force.y > -45f)
        {
            GridPrefab.GetComponent<ConstantForce>().force *= 1.15f;
            ObstaclePrefab.GetComponent<ConstantForce2D>().force *= 1.15f;
        }
        else if (GridPrefab.GetComponent<ConstantForce>().force.y > -55f)
        {
            GridPrefab.GetComponent<ConstantForce>().force *= 1.05f;
            ObstaclePrefab.GetComponent<ConstantForce2D>().force *= 1.05f;
        }
    }

    public void StartIncrementer()
    {
        // First increase comes 30 s after the call, then one every 30 s until CancelIncrementer.
        InvokeRepeating("EnemySpeedIncrementer", 30.0f, 30.0f);
    }

    public void CancelIncrementer()
    {
        CancelInvoke("EnemySpeedIncrementer");
    }

    /// <summary>
    /// Shared round start for solo, level and online play: resets round totals, enables the ship
    /// and the spawning components, and swaps the menu for the game scene.
    /// </summary>
    void BeginPlay()
    {
        AdsManager.s_instance.RequestBanner();
        WordsFound.Clear();

        totalScore = 0;
        totalCoins = 0;

        Ship.SetActive(true);
        pauseBtn.SetActive(true);
        specialNoteBool = false;
        Ship.GetComponent<ShipController>().enabled = true;
        StageCountTrigger.SetActive(true);
        StageCountTrigger.GetComponent<StageCalulator>().enabled = true;
        GetComponent<PowerUpsManager>().enabled = true;
        GetComponent<ObstacleManager>().enabled = true;

        GameScene.SetActive(true);
        MainMenu.SetActive(false);
        levelcomplete.SetActive(false);

        gameplayCoins.text = totalCoins.ToString();


        // Online rounds force endless rules and show the two-player score panel in place of the
        // top score panel.
        if (IsMultiplayer)
        {
            PlayingLevels = false;
            MultiplayerScorePanel.SetActive(true);
            topScorePanel.SetActive(false);
        }
        else
        {
            MultiplayerScorePanel.SetActive(false);
            topScorePanel.SetActive(true);
        }

        if (PlayingLevels)
        {
            Debug.Log("Playing levels words");

            // The level's special word and definition come from the question list at the stage
            // index; an empty word means no hint is shown.
            specialWord = listCall.QuestionList[StageCalulator.localIncrementForListCall].specialWord;
            specialDef = listCall.QuestionList[StageCalulator.localIncrementForListCall].defination;
            Score.gameObject.SetActive(false);

            if (specialWord.Length > 0)
            {
                specialNoteBool = true;
                ShowSpecialNote();
            }
            else
            {
                specialNoteBool = false;
            }
        }

        else
        {
            // Endless rounds show the running score; level rounds hide it and use the progress
            // slider instead.
            Score.gameObject.SetActive(true);
        }
    }

    public void MultiplayerStart()
    {
        MultiplayerLobbyPanel.SetActive(false);
        LevelProgress.gameObject.SetActive(false);
        // The flag must be set before BeginPlay, whose online branch depends on it.
        IsMultiplayer = true;
        BeginPlay();
    }

    public void Btn_Play()
    {
        IsMultiplayer = false;
        MultiplayerScorePanel.SetActive(false);
        PlayingLevels = false;
        LevelProgress.gameObject.SetActive(false);

        // Before the first tutorial is finished, the tutorial runs instead and
        // Btn_ContinueAfterTutorial starts the round afterwards.
        if (!tutorialFirstTime)
        {
            PlayTutorial();
        }

        else
        {
            if (!WelcomeNoteBool)
            {
                WelcomeNoteBool = true;
                WelcomeNote.SetActive(true);
                // The welcome note and any special note are hidden after 8.1 s.
                Invoke("InactivateWelcomeNote", 8.1f);
                Invoke("InactivateSpecialNote", 8.1f);
            }

            BeginPlay();
        }
    }

    public void Btn_ToLevels()
    {
        IsMultiplayer = false;
        MultiplayerScorePanel.SetActive(false);
        PlayingLevels = true;
        LevelProgress.gameObject.SetActive(true);
        // The slider counts from 0 up to a maximum of 3 for the level.
        LevelProgress.maxValue = 3;
        LevelProgress.value = 0;

        if (!tutorialFirstTime)
        {
            PlayTutorial();
        }

        else
        {
            // With StageCalulator.levelComplete still set, nothing starts; Restart clears that
            // flag.
            if (!StageCalulator.levelComplete)
            {
                BeginPlay();
            }
           
        }
    }

    void InactivateWelcomeNote()
    {
        WelcomeNote.SetActive(false);
    }

    void InactivateSpecialNote()
    {
        specialNote.SetActive(false);
    }

    public void ShowSpecialNote()
    {
        // Hints appear only outside online rounds and hide themselves after 8 s.
        if(!IsMultiplayer)
        {
            specialNote.SetActive(true);
            specialNoteTxt.text = "Hint: " + specialDef;
            LeanTween.delayedCall(8.0f, () =>
            {
                specialNote.SetActive(false);
            });
        }
    }

    public void Btn_ToLeaderboard()
    {
        AdsManager.s_instance.ShowLeaderboard();
    }

    public void Btn_ToSettingInfo()
    {
        MainMenu.SetActive(false);
        SettingsInfo.SetActive(true);

        // Activate returns the Play Games platform, whose sign-in state decides whether the
        // sign-in or sign-out button is shown.
        if (PlayGamesPlatform.Activate().IsAuthenticated())
        {
            signinGO.SetActive(false);
            signOutGO.SetActive(true);
        }
        else
        {
            signinGO.SetActive(true);
            signOutGO.SetActive(false);
        }
    }

    public void Btn_ToShop()
    {
        ShopFromStore.SetActive(true);
        MainMenu.SetActive(false);

    }

    public void Btn_ToHelp()
    {
        // callForHelp makes Btn_ContinueAfterTutorial go back to the main menu instead of starting
        // a round.
        callForHelp = true;
        PlayTutorial();

    }

    void PlayTutorial()
    {
        // Always opens the help screen on its first page: left image and next button shown, other
        // pages and the OK button hidden.
        MainMenu.SetActive(false);
        Help.SetActive(true);
        inHelpBtnNext.gameObject.SetActive(true);
        inHelpLeft.SetActive(true);
        inHelpRight.SetActive(false);
        inHelpCentre.SetActive(false);
        inHelpOk.SetActive(false);
    }

    /// <summary>
    /// Three outcomes: after the first tutorial from level mode or from endless mode, a round
    /// starts (only the endless path shows the welcome note), and when opened from Help the screen
    /// just returns to the menu.
    /// </summary>
    public void Btn_ContinueAfterTutorial()
    {
        MultiplayerScorePanel.SetActive(false);

        if (PlayingLevels && !callForHelp)
        {
            inHelpOk.SetActive(false);
            Help.SetActive(false);

            if (!tutorialFirstTime)
            {
                tutorialFirstTime = true;
                // Writing the key makes the next Awake treat the tutorial as done and load the
                // saved controls.
                PlayerPrefs.SetInt("Tutorial", 1);
                Invoke("InactivateWelcomeNote", 8.1f);
            }

            BeginPlay();
        }
        else if (!PlayingLevels && !callForHelp)
        {
            inHelpOk.SetActive(false);
            Help.SetActive(false);

            if (!tutorialFirstTime)
            {
                tutorialFirstTime = true;
                PlayerPrefs.SetInt("Tutorial", 1);
                WelcomeNote.SetActive(true);
                WelcomeNoteBool = true;
                Invoke("InactivateWelcomeNote", 8.1f);
            }

            BeginPlay();
        }

        else if (callForHelp)
        {
            callForHelp = false;
            inHelpOk.SetActive(false);
            Help.SetActive(false);

            MainMenu.SetActive(true);

        }
    }



    public void Btn_VolumeContoller(Text status)
    {
        // Every direct child of the "Sounds" object must carry an AudioSource, as each one's
        // volume is set here.
        GameObject bgSounds = GameObject.Find("Sounds");

        // volCount 0 mutes all child sources and the explosion prefab; DonotDestOnLoad receives
        // the value before the flip, and 1 is saved so the next Start mutes again.
        if (volCount == 0)
        {
            foreach (Transform SoundTag in bgSounds.transform)
            {
                SoundTag.GetComponent<AudioSource>().volume = 0;
            }

            ExpSoundPref.GetComponent<AudioSource>().volume = 0f;

            status.text = "OFF";
            DonotDestOnLoad.volumeCount = volCount;
            volCount = 1;


            PlayerPrefs.SetInt("volCount", 1);
        }

        else if(volCount == 1)
        {
            // Unmuting also restarts the background music and saves 0, so the next Start turns
            // sound back on.
            ExpSoundPref.GetComponent<AudioSource>().volume = 1f;

            bgSound.Play();

            foreach (Transform SoundTag in bgSounds.transform)
            {
                SoundTag.GetComponent<AudioSource>().volume = 1;
            }

            status.text = "ON";
            DonotDestOnLoad.volumeCount = volCount;
            volCount = 0;


            PlayerPrefs.SetInt("volCount", 0);
        }
    }

    public void Btn_VibrationContoller(Button btn)
    {
        // Same toggle pattern as volume: vibCount 0 switches vibration off and dims the button
        // icon to half alpha, 1 switches it on at full alpha. The state goes only to
        // DonotDestOnLoad, not to PlayerPrefs.
        if (vibCount == 0)
        {
            vibActive = false;

            btn.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            DonotDestOnLoad.vibrationCount = vibCount;
            vibCount = 1;
        }

        else if (vibCount == 1)
        {
            vibActive = true;

            btn.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            DonotDestOnLoad.vibrationCount = vibCount;
            vibCount = 0;

        }
    }
    public void GoToHome()
    {
        // Called while on the main menu it also opens the quit prompt.
        if(MainMenu.activeInHierarchy)
        {
            Pnl_QuitGame.SetActive(true);
        }

        // A round or an online result that is showing ends through the scene reload, as every
        // other way out does.
        if (GameScene.activeInHierarchy || MultiplayerFinish.activeInHierarchy)
        {
            Restart();
        }

        // SceneManager.LoadScene completes on the next frame, so after a Restart above the rest of
        // this method still runs on the current objects.
        StageCountTrigger.GetComponent<StageCalulator>().enabled = false;
        GameScene.SetActive(false);
        MultiplayerLobbyPanel.SetActive(false);
        MultiplayerFinish.SetActive(false);
        MultiplayerBase.instance.GoingHome();

        MainMenu.SetActive(true);


        Score.gameObject.SetActive(false);
        ShopFromStore.SetActive(false);
        shopPanel.SetActive(false);
        SettingsInfo.SetActive(false);
        PausePanel.SetActive(false);

        // When a lobby coroutine is stored on MultiplayerBase it is stopped, and the lobby is kept
        // hidden.
        if(MultiplayerBase.instance.currentCoroutine != null)
        {
            StopCoroutine(MultiplayerBase.instance.currentCoroutine);
            MultiplayerLobbyPanel.SetActive(false);
        }

        if(AdsManager.s_instance.bannerView != null)
            AdsManager.s_instance.bannerView.Hide();
    }

    public void OpenShop()
    {
        shopPanel.SetActive(true);
        ShopFromStore.SetActive(false);
        MainMenu.SetActive(false);

        // The no-ads button is shown only while "Ads" is unset or 0.
        if(PlayerPrefs.GetInt("Ads",0 ) == 0)
        {
            noAdsBtn.SetActive(true);
        }
        else
        {
            noAdsBtn.SetActive(false);
        }
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
        PausePanel.SetActive(true);
    }

    public void ResumeGame()
    {
        // Ship 4 plays at double speed, so resuming restores timeScale 2 for it and 1 for every
        // other ship.
        if(PlayerPrefs.GetInt("CurrentShip") == 4)
        {
            Time.timeScale = 2f;
        }
        else
        {
            Time.timeScale = 1f;
        }
        PausePanel.SetActive(false);
    }

    public void closeSettingOptions()
    {
        SettingsInfo.SetActive(true);
        ContactUs.SetActive(false);
        Credits.SetActive(false);
        languagePnl.SetActive(false);
    }

    public void openContactUs()
    {
        SettingsInfo.SetActive(false);
        ContactUs.SetActive(true);
    }

    public void openCredits()
    {
        SettingsInfo.SetActive(false);
        Credits.SetActive(true);
    }

    public void openLanguage()
    {
        SettingsInfo.SetActive(false);
        languagePnl.SetActive(true);
    }

    public void UpdateCoinValue()
    {
        // Adds the round's coins to the saved balance, e.g. saved 120 plus 30 gives 150. This only
        // counts while totalCoins still holds the round's coins, since gameOver and LevelComplete
        // zero it.
        if (PlayerPrefs.HasKey("CoinValue"))
        {
            PlayerPrefs.SetInt("CoinValue", PlayerPrefs.GetInt("CoinValue") + totalCoins);

        }
        else
        {
            PlayerPrefs.SetInt("CoinValue", totalCoins);
        }
    }

    public void gameOver()
    {
        // Stops row spawning and the speed ramp first, then disables the spawners and signals that
        // spawned prefabs can be cleared.
        CancelInvoke("InstantiateGrid");
        CancelIncrementer();
        wordsFoundPanel.SetActive(true);
        pauseBtn.SetActive(false);
        Score.gameObject.SetActive(false);
        Count = 0;
        canRevive = false;

        GetComponent<PowerUpsManager>().enabled = false;
        GetComponent<ObstacleManager>().enabled = false;
        StageCountTrigger.GetComponent<StageCalulator>().enabled = false;

        nowClearPrefabInstances = true;

        highscoreObject.SetActive(false);


        // stageBonus × stageBonusCount; level rounds blank this text further down.
        stageBonusGameOverTxt.text = "Stage bonus : " + stageBonus * stageBonusCount + " coins";


        ShipController.instance.leftBtn.SetActive(false);
        ShipController.instance.rightBtn.SetActive(false);
        ShipController.instance.shootBtn.SetActive(false);


        // Solo rounds report the score; level mode shows child 6 of the panel's first child and
        // hides children 0–5, while endless mode opens the coin panel and checks the high score.
        if (!IsMultiplayer)
        {
            ScoreOnGO.text = totalScore.ToString();
            AdsManager.s_instance.ReportScore(totalScore);
            Pnl_Score.SetActive(true);

            if (PlayingLevels)
            {
                stageBonusGameOverTxt.text = string.Empty;
                wordsFoundPanel.SetActive(false);
                Pnl_Score.transform.GetChild(0).GetChild(6).gameObject.SetActive(true);
                for (int i = 0; i < 6; i++)
                {
                    Pnl_Score.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                }
            }
            else
            {
                CoinAddEffect.coins = totalCoins;
                instance.addCoinsPanel.SetActive(true);

                if (AdsManager.s_instance.bannerView != null)
                    AdsManager.s_instance.bannerView.Hide();

                // A first game only stores its score; a later game that beats the stored high
                // score saves it, pulses the banner, and shows its effect 4 s later.
                if (PlayerPrefs.HasKey("HighScore"))
                {
                    if (totalScore > PlayerPrefs.GetInt("HighScore"))
                    {
                        PlayerPrefs.SetInt("HighScore", totalScore);
                        highscoreObject.SetActive(true);

                        LeanTween.scale(highscoreObject, Vector2.one * 0.5f, 2f).setLoopPingPong(0);
                        LeanTween.delayedCall(4, () =>
                        {
                            highscoreEffect.SetActive(true);
                        });

                    }
                    else
                    {
                        highscoreObject.SetActive(false);
                        highscoreEffect.SetActive(false);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("HighScore", totalScore);
                }

                // Endless layout: children 0–5 slide in from off screen, even ones from x -600 to
                // -150 and odd ones from 600 to 150, over 0.25 s.
                Pnl_Score.transform.GetChild(0).GetChild(6).gameObject.SetActive(false);
                for (int i = 0; i < 6; i++)
                {
                    Pnl_Score.transform.GetChild(0).GetChild(i).gameObject.SetActive(true);

                    if (i % 2 == 0)
                    {
                        //even child
                        Pnl_Score.transform.GetChild(0).GetChild(i).transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-600, Pnl_Score.transform.GetChild(0).GetChild(i).transform.GetComponent<RectTransform>().anchoredPosition.y);
                        LeanTween.moveLocalX(Pnl_Score.transform.GetChild(0).GetChild(i).gameObject, -150, 0.25f).setEase(LeanTweenType.easeOutCubic);
                    }
                    else
                    {
                        //odd child
                        Pnl_Score.transform.GetChild(0).GetChild(i).transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(600, Pnl_Score.transform.GetChild(0).GetChild(i).transform.GetComponent<RectTransform>().anchoredPosition.y);
                        LeanTween.moveLocalX(Pnl_Score.transform.GetChild(0).GetChild(i).gameObject, 150, 0.25f).setEase(LeanTweenType.easeOutCubic);
                    }
                }
            }

            // With ads not removed, an interstitial follows 3 s after the result screen.
            if (PlayerPrefs.GetInt("Ads", 0) == 0)
            {
                LeanTween.delayedCall(3, () =>
                {

                    AdsManager.s_instance.ShowInterstitial();
                });
            }
        }
        else
        {
           
            GameScene.SetActive(false);
            MultiplayerFinish.SetActive(true);
            // An opponent who has left the room is no longer in otherPlayers: they show 0, and you
            // win unless your own ship crashed.
            MyScore.Find("Score").GetComponent<Text>().text = PhotonNetwork.player.GetScore().ToString();
            MyScore.Find("Name").GetComponent<Text>().text = "You";
            EnemyScore.Find("Score").GetComponent<Text>().text = (PhotonNetwork.otherPlayers.Length > 0 ? PhotonNetwork.otherPlayers[0].GetScore() : 0).ToString();
            EnemyScore.Find("Name").GetComponent<Text>().text = "Opponent";
            if (AdsManager.s_instance.bannerView != null)
                AdsManager.s_instance.bannerView.Hide();

            // Checks run in order, so your own crash counts as a loss even when the opponent has
            // left; only then come the opponent's absence, the opponent's crash and finally the
            // score comparison. Each "Dead" property is read as text and compared with "true".
            if (PhotonNetwork.player.CustomProperties["Dead"].ToString() == "true")
            {
                MultiResult.text = "You Lost !\nYour Ship Crashed";
                MultiResult.color = Color.red;
            }
            else if (PhotonNetwork.otherPlayers.Length == 0)
            {
                MultiResult.text = "You Win !\nOpponent Left";
                MultiResult.color = Color.green;
            }
            else if (PhotonNetwork.otherPlayers[0].CustomProperties["Dead"].ToString() == "true")
            {
                MultiResult.text = "You Win !\nOpponent Crashed";
                MultiResult.color = Color.green;
            }
            else
            {
                if (PhotonNetwork.player.GetScore() == PhotonNetwork.otherPlayers[0].GetScore())
                {
                    MultiResult.text = "Draw";
                    MultiResult.color = Color.blue;
                }
                else if (PhotonNetwork.player.GetScore() < PhotonNetwork.otherPlayers[0].GetScore())
                {
                    MultiResult.text = "You Lost !\nScored Less";
                    MultiResult.color = Color.red;
                }
                else
                {
                    MultiResult.text = "You Won !\nScored High";
                    MultiResult.color = Color.green;
                }

            }

        }

        // Zeroed only after CoinAddEffect.coins has taken the round's total.
        totalCoins = 0;
    }

    /// <summary>
    /// Ends a level stage like gameOver but without score reporting: hides the round controls,
    /// resets the ship, and opens the coin panel with the round's coins.
    /// </summary>
    public void LevelComplete()
    {
        Score.gameObject.SetActive(false);
        pauseBtn.SetActive(false);
        ShipController.instance.leftBtn.SetActive(false);
        ShipController.instance.rightBtn.SetActive(false);
        ShipController.instance.shootBtn.SetActive(false);

        LevelProgress.gameObject.SetActive(false);
        // The special note is hidden now and again 0.1 s later.
        Invoke("InactivateSpecialNote", 0.1f);
        Ship.GetComponent<ShipController>().onGameReset();
        specialNote.SetActive(false);

        if (PlayingLevels)
        {
            Pnl_Score.transform.GetChild(0).GetChild(6).gameObject.SetActive(true);
            for (int i = 0; i < 6; i++)
            {
                Pnl_Score.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
        }

        else
        {
            Pnl_Score.transform.GetChild(0).GetChild(6).gameObject.SetActive(false);
            for (int i = 0; i < 6; i++)
            {
                Pnl_Score.transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
            }
        }


        CoinAddEffect.coins = totalCoins;
        instance.addCoinsPanel.SetActive(true);

        CancelInvoke("InstantiateGrid");
        CancelIncrementer();
        Count = 0;
        totalCoins = 0;

        GetComponent<PowerUpsManager>().enabled = false;
        GetComponent<ObstacleManager>().enabled = false;

        nowClearPrefabInstances = true;
    }

    public void yesQuit()
    {
        // Confirming quit during a round reloads the scene; on the menu it closes the app.
        if (GameScene.activeInHierarchy)
        {
            Restart();
        }

        else
        {
            Application.Quit();
        }
    }

    public void noQuit()
    {
        Pnl_QuitGame.SetActive(false);
        // Restores normal speed, since the Escape handler froze time when it opened the prompt.
        Time.timeScale = 1f;
    }

    public void OnShipRewardVideoComplete()
    {
        ReloadPlayScreen();
    }

    //reset Play: the temporary ship offer comes first, and both its answers replay
    public void Btn_Replay()
    {
        // Ignored while the coin panel is open.
        if (!addCoinsPanel.activeInHierarchy)
        {
            Pnl_Score.SetActive(false);
            Pnl_RequestTempShip.SetActive(true);
        }
    }

    public void Btn_YesToTempShip()
    {
        Pnl_RequestTempShip.SetActive(false);

        // Marks the ship reward before the reward video plays; OnShipRewardVideoComplete then
        // replays.
        ShipController.rewardChance = true;
        ShowRewardUnity();
    }

    public void Btn_NoToTempShip()
    {
        Pnl_RequestTempShip.SetActive(false);
        ReloadPlayScreen();
    }

    /// <summary>
    /// Replays without a scene reload: restores time, resets the ship's power-up flags (pum back to
    /// true), destroys spawned rows, obstacles and power-ups, restores falling forces, and
    /// re-enables the spawners.
    /// </summary>
    public void ReloadPlayScreen()
    {
        Time.timeScale = 1f;

        // Ship 1 has its child 3 image turned back on for the new run.
        if (PlayerPrefs.GetInt("CurrentShip") == 1)
        {
            Ship.transform.GetChild(3).GetComponent<Image>().enabled = true;
        }


        Ship.GetComponent<ShipController>().BulletPool.SetActive(false);



        if (!PlayingLevels)
        {
            Score.gameObject.SetActive(true);
        }

        Pnl_Score.SetActive(false);

        ShipController.pud = false;
        ShipController.puf = false;
        ShipController.pus = false;
        ShipController.pum = true;
        ShipController.speedUp = false;
        WordsFound.Clear();
        totalScore = 0;

        PowerUpDisplay.SetActive(false);

        Ship.SetActive(true);
        pauseBtn.SetActive(true);
        // The ramp restarts here, and its first tick comes 30 s later, well after the forces are
        // restored below.
        StartIncrementer();

        // Destroy takes effect at the end of the frame, so iterating the children while removing
        // them is fine here.
        foreach (Transform rw in GridContainer.transform)
        {
            Destroy(rw.gameObject);
        }

        foreach (Transform obs in Obstacles.transform)
        {
            Destroy(obs.gameObject);
        }

        // Power-ups sit one level deeper: their group holders stay and only the objects inside
        // each group are removed.
        foreach (Transform pwups in PowerUps.transform)
        {
            foreach (Transform p in pwups)
            {
                Destroy(p.gameObject);
            }
        }

        GetComponent<PowerUpsManager>().enabled = true;
        GetComponent<ObstacleManager>().enabled = true;

        GridPrefab.GetComponent<ConstantForce>().force = initButtForce;
        ObstaclePrefab.GetComponent<ConstantForce2D>().force = initObstForce;

        StageCountTrigger.GetComponent<StageCalulator>().enabled = true;

        if (!PlayingLevels)
        {
           
            LevelProgress.value = 0;
            LevelProgress.gameObject.SetActive(false);
            GetComponent<ListCall>().OnComplete();
        }

        else
        {
            // Level replays reload the stage's word list and then pick up the special word again,
            // as BeginPlay does.
            GetComponent<ListCall>().OnCompleteForLevel();
            LevelProgress.value = 0;
            LevelProgress.gameObject.SetActive(true);

            specialWord = listCall.QuestionList[StageCalulator.localIncrementForListCall].specialWord;
            specialDef = listCall.QuestionList[StageCalulator.localIncrementForListCall].defination;


            if (specialWord.Length > 0)
            {
                specialNoteBool = true;
                ShowSpecialNote();
            }
            else
            {
                specialNoteBool = false;

            }
        }
    }

    public void closeShopPopUpPnl()
    {
        PopUpPnl.SetActive(false);
    }

    public void BtnToFBnTwitter(int i)
    {
        // 0 opens the first social page; any other value opens the second.
        if (i == 0)
        {

            Application.OpenURL("https://www.facebook.com/examplestudio");
        }
        
        else
        {
            Application.OpenURL("https://www.twitter.com/examplestudio");
        }
    }

    public void Btn_RedeemCoins(int coins)
    {
        StartCoroutine(RedeemCoins(coins));
    }

    IEnumerator RedeemCoins(int coins)
    {
        // Counts the shown number down while paying one coin into the saved balance every third
        // step, 0.05 s apart. coins = 9: c starts at 3, shows 2, 1, 0, and the balance grows by 3.
        // coins = 10: still +3, the extra step only waits. The saved gain is coins / 3 rounded
        // down.
        int c = coins / 3;
        int temp = 0;

        for (int i = 0; i < coins; i++)
        {
            temp += 1;
            if (temp == 3)
            {
                c--;
                TextCoins.text = c.ToString();
                PlayerPrefs.SetInt("CoinValue", (PlayerPrefs.GetInt("CoinValue") + 1));
                temp = 0;
            }
            yield return new WaitForSeconds(0.05f);
        }
        ShowMainMenu();
    }

    public void whenPointerUp()
    {
        Debug.Log("Pointer is Up");
    }

    public void WatchVidYes()
    {
        WatchVideoPnl.SetActive(false);
        ShowRewardUnity();
    }

    public void ShowRewardUnity()
    {
        // Both flags are cleared before the video so its completion is not treated as the
        // free-coins offer.
        ShopActivate = false;
        FreeCoins = false;
        AdsManager.s_instance.ShowRewardBasedVideo();
        closeShopPopUpPnl();
    }

    public void WatchVidNo()
    {
        // Declining the video restores normal time and tells the ship the offer was refused.
        Time.timeScale = 1;
        WatchVideoPnl.SetActive(false);
        FindObjectOfType<ShipController>().NotWatchVideo();
        Debug.Log("watch ad no");
    }

    public void SendEmail()
    {
        string email = "hi@examplestudio.example";
        // Both parts go through MyEscapeURL so spaces reach the mail app encoded.
        string subject = MyEscapeURL("Support Word Shooter");
        string body = MyEscapeURL(" ");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        // EscapeURL encodes spaces as '+', which mail links show literally, so they are replaced
        // with %20: "Support Word Shooter" becomes "Support%20Word%20Shooter".
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        // The 1 s tween on this object serves as a timer: its completion swaps the buttons back to
        // sign-in.
        LeanTween.rotate(this.gameObject, Vector3.one, 1f).setOnComplete(ShowSettings);
    }

    public void ShowSettings()
    {
        signinGO.SetActive(true);
        signOutGO.SetActive(false);
    }

    public void OnLogIn()
    {
        AdsManager.s_instance.Login();
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();

    }

    public void ShareScore()
    {
        // Builds an Android ACTION_SEND intent with plain text carrying the current score and
        // starts it from Unity's current activity; AndroidJavaClass works only on an Android
        // device.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Share Score");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Can you beat my score " + totalScore + " in https://play.google.com/store/apps/details?id=com.ExampleStudio.WordShooter");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void GetFreeCoins()
    {
        Debug.Log(AdsManager.s_instance.rewardBasedVideo.IsLoaded());
        // The popup's button listeners are cleared before adding one, so reopening never stacks
        // handlers; a loaded video leads to OnClickFreeCoins, otherwise the button just closes the
        // popup.
        if (AdsManager.s_instance.rewardBasedVideo.IsLoaded())
        {
            PopUpPnl.SetActive(true);
            PopUpMsg.text = "Watch Ad to get 250 coins";
            PopUpBtnTxt.text = "OK";
            PopUpBtn.onClick.RemoveAllListeners();
            PopUpBtn.onClick.AddListener(OnClickFreeCoins);
        }
        else
        {
            PopUpPnl.SetActive(true);
            PopUpMsg.text = "Sorry! Please try after some time.";
            PopUpBtnTxt.text = "OK";
            PopUpBtn.onClick.RemoveAllListeners();
            PopUpBtn.onClick.AddListener(closeShopPopUpPnl);
        }
    }

    public void OnClickFreeCoins()
    {
        closeShopPopUpPnl();
        ShopActivate = false;
        // Unlike ShowRewardUnity, FreeCoins is set true here before the reward video plays.
        FreeCoins = true;
        AdsManager.s_instance.ShowRewardBasedVideo();
    }
}
