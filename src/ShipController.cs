/*
 * Drives the player's ship. On enable it reads the selected ship from PlayerPrefs and sets that
 * ship's perks, then it tweens the ship into place. Each Update counts down the fire cooldown and
 * moves or fires according to GameManager's control mode: Touch, Tap or Tilt. OnTriggerEnter2D
 * sends bullets, obstacles and enemy shields either to a revive offer or to the destroyer
 * coroutine. It sends power-up pickups to timed coroutines that set static flags, change
 * Time.timeScale and show a fill icon until they expire. Those statics and the time scale are
 * shared state, so onGameOver and onGameReset stop every coroutine and put them back to their
 * defaults.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EZObjectPools;
using ExitGames.Client.Photon;

public class ShipController : MonoBehaviour
{

    /// <summary>
    /// Pixels per second of scaled time. The arrow buttons use half of it, and tilt multiplies it
    /// by the accelerometer x and then by two.
    /// </summary>
    public float moveSpeed = 1000f;  

    /// <summary>
    /// Only the first instance to wake is stored here; later instances leave it pointing at the
    /// first.
    /// </summary>
    public static ShipController instance;

    public bool tappedOnObject;
    /// <summary>
    /// Fire clears this, and Update sets it again once tempTimer has run down, which gives a
    /// cooldown of fireTimer between shots.
    /// </summary>
    public bool canShoot;

    /// <summary>
    /// Seconds between shots. Update counts it down with scaled deltaTime, so at a time scale of
    /// 3.5 the real gap is only about 0.03 s.
    /// </summary>
    private float fireTimer = 0.1f;

    public GameObject bulletPref;
    public GameObject spawnPoint;
    public GameObject BulletPool;
    [HideInInspector]
    public GameObject lostCoinEffect;

    public Canvas canvas;

    private bool bl;

    private float xPos;
    private float yPos;
    private float zPos;

    /// <summary>
    /// Static power-up flags that other classes read. Each is set when its pickup is collected and
    /// cleared when its coroutine ends or on game over or reset, except pum, which those paths set
    /// back to true.
    /// </summary>
    public static bool puf;
    public static bool pud;
    public static bool pus;
    public static bool pum;
    public static bool pub;

    /// <summary>
    /// True while a time-changing pickup is running; it is cleared when that coroutine, onGameOver
    /// or onGameReset restores the time scale.
    /// </summary>
    public static bool ignoreTimeScale;

    public static bool speedUp;

    public bool FreezeUp;

    public AudioSource bgSound;
    public AudioSource bulletSound;
    public AudioSource powSound;
    public AudioSource coinSound;

    /// <summary>
    /// Every power-up except TimeScaleUp shares the PU icon and fill, while TimeScaleUp uses the SU
    /// pair. A second PU pickup replaces the icon, and whichever PU coroutine finishes first hides
    /// the fill.
    /// </summary>
    public GameObject ImgIconPU;
    public GameObject ImageFillPU;
    public GameObject ImgIconSU;
    public GameObject ImageFillSU;

    //Buttons for non tablet touch and tilt
    [Space]
    [Header("Touch Controls")]
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject shootBtn;
    public List<Sprite> shipSprites;

    public Sprite laser;
    public Sprite normal;
    
    bool powActive = false;

    //Pos of particle effects
    Vector3 ParticlePos;
    Vector3 portPos;
    Vector3 pO;

    public GameObject p;

    public GameObject pausePanel;

    public List<GameObject> shipIgniteObject;

    private float rightBorder;

    public Text t;

    bool leftIsDown;
    bool rightIsDown;
    bool downBool = false;

    /// <summary>
    /// Ship perks set in OnEnable. shipWithDouble raises power-up durations from 5 s to 10 s, and
    /// shipWithShield turns on child 3, which blocks deaths from bullets.
    /// </summary>
    public static bool fourthShip;
    public static bool shipWithShield;
    public static bool mouseDown;
    public static bool shipWithDouble;

    [HideInInspector]
    public GameObject coinEffect;

    /// <summary>
    /// Cooldown left before canShoot is set again; Fire restarts it at fireTimer.
    /// </summary>
    float tempTimer = 0.0f;

    /// <summary>
    /// Pool of blast particles, found in Start through the object named PlayerBlast.
    /// </summary>
    private EZObjectPool blastPool;

    public static bool rewardChance = false;

    /// <summary>
    /// Stays false until the entry tween ends, so Update ignores all input while the ship flies in.
    /// </summary>
    public static bool allowShoot = false;

    private PowerUpsManager PUM;

    private Vector3 screenDimensions;

    public GameManager gm;

    /// <summary>
    /// DontDestroyOnLoad runs for every instance, which keeps the ship object alive across scene
    /// loads.
    /// </summary>
    private void Awake()
    {

        ///// SINGLETON CLASS /////
        if (instance == null)
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Runs on every activation, including after destroyer deactivates the ship. It therefore
    /// restores the image, collider, child effects, time scale and ship perks each time.
    /// </summary>
    private void OnEnable()
    {
        GetComponent<Collider2D>().enabled = true;

        BulletPool.SetActive(true);
        GameManager.nowClearPrefabInstances = false;
        coinEffect = transform.GetChild(2).gameObject;
        coinEffect.SetActive(false);
        lostCoinEffect = transform.GetChild(5).gameObject;
        lostCoinEffect.SetActive(false);

        GetComponent<Image>().enabled = true;

        GetComponent<Collider2D>().enabled = true;

        Time.timeScale = 1.0f;

        // pum starts at true, the same value that onGameOver and onGameReset give it.
        pum = true;

        pud = false;

        //Turn Off Ignite for all ships initially
        foreach (GameObject g in shipIgniteObject)
        {
            g.SetActive(false);
        }


        //Give for proper Ship//
        if (PlayerPrefs.HasKey("CurrentShip"))
        {
            // The saved index picks both this sprite and the ignite object further down, so both
            // lists need an entry for the highest ship index.
            GetComponent<Image>().sprite = shipSprites[PlayerPrefs.GetInt("CurrentShip")];
        }

        // These flags are static and keep their value across enables, so each branch sets them
        // for the current ship.
        if (PlayerPrefs.GetInt("CurrentShip") == 5)
        {
            shipWithShield = true;
            transform.GetChild(3).gameObject.SetActive(true);
            fourthShip = false;
            shipWithDouble = false;
        }
        else if (PlayerPrefs.GetInt("CurrentShip") == 1)
        {
            shipWithDouble = true;
            fourthShip = false;
            shipWithShield = false;
        }
        else if (PlayerPrefs.GetInt("CurrentShip") == 3)
        {
            fourthShip = true;
            shipWithShield = false;
            shipWithDouble = false;
        }
        else if(PlayerPrefs.GetInt("CurrentShip") == 4)
        {
            fourthShip = false;
            // Ship 4 runs the whole game at double speed, which is why the time-scale power-ups
            // restore 2 rather than 1 for it.
            Time.timeScale = 2.0f;
            shipWithShield = false;
            shipWithDouble = false;
        }
        else
        {
            fourthShip = false;
            shipWithShield = false;

            transform.GetChild(3).gameObject.SetActive(false);
            GetComponent<Collider2D>().enabled = true;

            shipWithDouble = false;
        }
	
		//Finding gameobjects
        coinSound = GameObject.Find("coinSound").GetComponent<AudioSource>();
        bgSound = GameObject.Find("bgSound").GetComponent<AudioSource>();
        powSound = GameObject.Find("powSound").GetComponent<AudioSource>();
        bulletSound = GameObject.Find("bulletSound").GetComponent<AudioSource>();
		
		//Setup Position of ship before tween is called
        transform.position = new Vector3((Screen.width / 2) - 40, (Screen.height * 1.5f) / 4.5f, 0);

        shipIgniteObject[PlayerPrefs.GetInt("CurrentShip")].SetActive(true);

        if (AdsManager.s_instance.bannerView !=null)
        {
            // In Tap mode the banner is hidden at the same time as the on-screen buttons are
            // shown.
            if(GameManager.instance.controls == Controls.Tap)
            {
                AdsManager.s_instance.bannerView.Hide();
            }
        }

        if(GameManager.instance.controls == Controls.Tap)
        {
            leftBtn.SetActive(true);
            rightBtn.SetActive(true);
            shootBtn.SetActive(true);
        }
        else
        {
            leftBtn.SetActive(false);
            rightBtn.SetActive(false);
            shootBtn.SetActive(false);
        }


	}

    /// <summary>
    /// Completion callback of the entry tween: it records the resting position, unlocks input
    /// through allowShoot and starts GameManager's incrementer.
    /// </summary>
    private void PositionTheShip()
    {
        xPos = transform.position.x;
        yPos = transform.position.y;
        zPos = transform.position.z;

        allowShoot = true;
        FindObjectOfType<GameManager>().StartIncrementer();
        
    }
	
	// Use this for initialization
	void Start ()
    {
        // Starts the ship below its target height. For example, at a screen height of 1920 it
        // begins at 2880/5 - 100 = 476 and rises to 2880/4.5 = 640 over 1.5 s.
        transform.position = new Vector3((Screen.width / 2) - 40, (Screen.height * 1.5f) / 5.0f - 100, 0);

        LeanTween.moveY(gameObject, (Screen.height * 1.5f) / 4.5f, 1.5f).setOnComplete(PositionTheShip);

        PUM = FindObjectOfType<PowerUpsManager>();

        Application.targetFrameRate = 60;

        blastPool = GameObject.Find("PlayerBlast").GetComponent<EZObjectPool>();
    }
	
	// Update is called once per frame
	void Update ()
    {

        // Nothing runs while the pause panel is showing or before PositionTheShip has set
        // allowShoot.
        if(allowShoot && GameManager.instance.PausePanel.activeInHierarchy == false)
        {
            // The cooldown uses scaled time, so it stops counting while timeScale is 0, for
            // example during the revive offer.
            if (canShoot == false)
            {
                if (tempTimer > 0)
                {
                    tempTimer -= Time.deltaTime;
                }
                else
                {
                    canShoot = true;
                }
            }



            if(GameManager.instance.controls == Controls.Touch)
            {
				Touch();
            }
            else if(GameManager.instance.controls == Controls.Tap)
            {
                Tap();
            }
            else if(GameManager.instance.controls == Controls.Tilt)
            {
                Tilt();
            }
        }
    }


    /// <summary>
    /// Each press tweens the ship to the press point's x minus 40 in 0.005 s, ignoring time scale,
    /// and calls Fire when it arrives. Every tap therefore both moves and tries to shoot, and the
    /// shot still depends on canShoot.
    /// </summary>
    public void Touch()
    {

        if (Input.GetMouseButtonDown(0) && StageCalulator.levelComplete == false)
        {
            xPos = Input.mousePosition.x - 40;

            float delX = Mathf.Abs(xPos - transform.position.x);

            LeanTween.moveX(gameObject, xPos, 0.005f).setOnComplete(Fire).setIgnoreTimeScale(true).setEase(LeanTweenType.linear);

        }


    }

    public void Tap()
    {
        // The arrow held down moves the ship each frame.
        if (leftIsDown)
        {
            LeftArrow();
        }
        else if (rightIsDown)
        {
            RightArrow();
        }
    }

    #region Buttons_for_Tap_

    /// <summary>
    /// Pressed when left Arrow Btn is used in Touch and Tap Controls
    /// </summary>
    public void LeftArrow()
    {

        float delta = 0.0f;
        // At 60 fps with moveSpeed 1000, delta is about -0.0167 × 1000 / 2 ≈ -8.3 px per frame.
        // Because deltaTime is scaled, it grows with the time scale.
        delta = (Time.deltaTime * -moveSpeed)/2.0f;
    

        // Wraps around the screen. Once the next step would pass x = -80, the ship jumps to
        // Screen.width - 160 (920 on a 1080-wide screen), and Move still applies delta afterwards.
        if (transform.position.x + delta < -80.0f)
        {
            transform.position = new Vector2((Screen.width - 160.0f), transform.position.y);
        }

        Move(delta);
    }

    /// <summary>
    /// Pressed when right Arrow Btn is used in Touch and Tap Controls
    /// </summary>
    public void RightArrow()
    {
        float delta = 0.0f;
        delta = (Time.deltaTime * moveSpeed) / 2.0f;
        

        // Mirror of the left wrap: passing Screen.width - 160 sends the ship to x = 0 before the
        // step is applied.
        if (transform.position.x + delta > (Screen.width - 160.0f))
        {
            transform.position = new Vector2(0.0f, transform.position.y);
        }

        Move(delta);
    }

    #endregion

    /// <summary>
    /// While the level runs, every frame hides the banner and then either fires on a press or moves
    /// by the tilt. A frame with a press does not move the ship.
    /// </summary>
    public void Tilt()
    {
        if (StageCalulator.levelComplete == false)
        {
            if(AdsManager.s_instance.bannerView!= null)
            {
                AdsManager.s_instance.bannerView.Hide();
            }

            if (Input.GetMouseButtonDown(0))
            {
                Fire();
            }

            else if (Input.acceleration.magnitude > 0)
            {
                float delta = 0.0f;
                // Twice full speed, scaled by the sideways tilt. With acceleration.x at 0.5 and 60
                // fps, delta ≈ 0.0167 × 1000 × 0.5 × 2 ≈ 16.7 px, and its sign decides which edge
                // wraps.
                delta = ( Time.deltaTime * moveSpeed * Input.acceleration.x) * 2f;
                
                if (delta > 0)
                {
                    if (transform.position.x + delta > (Screen.width - 160.0f))
                    {
                        transform.position = new Vector2(0.0f, transform.position.y);
                    }
                }
                else
                {
                    if (transform.position.x + delta < -80.0f)
                    {
                        transform.position = new Vector2((Screen.width - 160.0f), transform.position.y);
                    }
                }
                Move(delta);
            }
        }

    }

    /// <summary>
    /// Only x changes. Assigning a Vector2 to position also sets z to 0.
    /// </summary>
    void Move(float delta)
    {
        transform.position = new Vector2(transform.position.x + delta, transform.position.y);
    }

    void resetBool()
    {
        downBool = false;
    }

    #region Button_press_methods

    /// <summary>
    /// On-screen button events set and clear these flags, and Tap polls them every frame while a
    /// button is held.
    /// </summary>
    public void LeftButtonDown()
    {
        leftIsDown = true;
    }

    public void LeftButtonUp()
    {
        leftIsDown = false;
    }

    public void RightButtonDown()
    {
        rightIsDown = true;
    }

    public void RightButtonUp()
    {
        rightIsDown = false;
        Debug.Log("right ");
    }

    #endregion

    /// <summary>
    /// Spawns one bullet through BulletPoolManager only when the cooldown allows it, then restarts
    /// the cooldown at fireTimer.
    /// </summary>
    public void Fire()
    {
        //display the bullet
        if(canShoot == true)
        {
            FindObjectOfType<BulletPoolManager>().BulletObjectPooler();

            bulletSound.Play();

            canShoot = false;
            tempTimer = fireTimer;
        }
    }

    /// <summary>
    /// Runs the same death sequence as being hit.
    /// </summary>
    public void MultiplayerGameOver()
    {
        StartCoroutine("destroyer");
    }

    /// <summary>
    /// A bullet kills only when neither shield child is active: child 1 comes from the pickup and
    /// child 3 from the shield ship. A bullet that hits while shielded matches none of the other
    /// tags, so it is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Bullet") && transform.GetChild(1).gameObject.activeInHierarchy == false && col.gameObject.CompareTag("Bullet") && transform.GetChild(3).gameObject.activeInHierarchy == false)
        {
            if (col.gameObject.CompareTag("Bullet"))
            {
                col.gameObject.SetActive(false);
            }
            StartCoroutine("destroyer");

        }
        else if (col.gameObject.CompareTag("PowUpF"))
        {
            puf = true;

            GameManager.preventGridding = true;

            Destroy(col.gameObject);

            powSound.Play();

            StartCoroutine("PowerFreeze");

            AdsManager.s_instance.UnlockAchivement("YOUR_ACHIEVEMENT_ID");
        }

        else if (col.gameObject.CompareTag("PowUpD"))
        {
            pud = true;
            Destroy(col.gameObject);

            powSound.Play();

            StartCoroutine("PowerDouble");

            AdsManager.s_instance.UnlockAchivement("YOUR_ACHIEVEMENT_ID");

        }
        else if (col.gameObject.CompareTag("PowUpS"))
        {
            pus = true;
            Destroy(col.gameObject);
            powSound.Play();

            StartCoroutine("PowerShield");

            AdsManager.s_instance.UnlockAchivement("YOUR_ACHIEVEMENT_ID");

        }

        else if (col.gameObject.CompareTag("PowUpB"))
        {
            pub = true;
            Destroy(col.gameObject);

            powSound.Play();

            StartCoroutine("PowerBomb");
        }

        else if (col.gameObject.CompareTag("PowTimeDown"))
        {
            ignoreTimeScale = true;
            Destroy(col.gameObject);

            powSound.Play();

            AdsManager.s_instance.UnlockAchivement("YOUR_ACHIEVEMENT_ID");

            StartCoroutine("TimeScaleDown");

        }
        else if (col.gameObject.CompareTag("PowTimeUp"))
        {
            ignoreTimeScale = true;
            speedUp = true;

            AdsManager.s_instance.UnlockAchivement("YOUR_ACHIEVEMENT_ID");

            Destroy(col.gameObject);
            powSound.Play();

            StartCoroutine("TimeScaleUp");
        }
        else if (col.gameObject.CompareTag("PowUpCoinLoss"))
        {
            Destroy(col.gameObject);

            powSound.Play();
            StartCoroutine("LoseCoins");
        }

        else if (col.gameObject.CompareTag("EnemyShield"))
        {
            col.gameObject.SetActive(false);

			// A revive is offered at most once per run: canRevive becomes true, time stops and the
			// watch-video panel opens. In multiplayer, in level mode, with no video loaded or
			// after one revive, the ship is destroyed instead.
			if (AdsManager.s_instance.rewardBasedVideo.IsLoaded() && GameManager.canRevive == false && GameManager.IsMultiplayer == false && GameManager.PlayingLevels == false)
            {
                GameManager.canRevive = true;
                Time.timeScale = 0.0f;
				GameManager.instance.WatchVideoPnl.SetActive (true);
            }
			else
            {
                StartCoroutine("destroyer");
            }


        }

        // This check sits outside the else-if chain, so it runs whatever the earlier branches did.
        // Only child 1, the pickup shield, protects against obstacles; child 3 does not.
        if (col.gameObject.CompareTag("Obstacle"))
        {
            if (transform.GetChild(1).gameObject.activeInHierarchy == false)
            {
                Destroy(col.gameObject);

                if (AdsManager.s_instance.rewardBasedVideo.IsLoaded() && GameManager.canRevive == false && GameManager.IsMultiplayer == false && GameManager.PlayingLevels == false)
                {
                    GameManager.canRevive = true;
                    Time.timeScale = 0.0f;
                    GameManager.instance.WatchVideoPnl.SetActive(true);
                }
                else
                {
                    StartCoroutine("destroyer");
                }

            }
        }   




    }

    /// <summary>
    /// Declining the revive resumes time, hides the panel and runs the same death sequence.
    /// </summary>
    public void NotWatchVideo()
    {
        Time.timeScale = 1.0f;

        pausePanel.SetActive(false);

        StartCoroutine("destroyer");
    }

    public void resetCoinEffect()
    {
        coinEffect.SetActive(false);
    }

    /// <summary>
    /// Waits in scaled time, 10 s for the double ship and 5 s otherwise, then clears pud and hides
    /// the shared fill.
    /// </summary>
    IEnumerator PowerDouble()
    {
        ImageFillPU.SetActive(true);
        ImgIconPU.GetComponent<Image>().sprite = PUM.powImage[0];

        if(shipWithDouble == true)
        {
            yield return new WaitForSeconds(10f);
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }


        pud = false;
        ImageFillPU.SetActive(false);


    }

    /// <summary>
    /// With the ship's collider disabled, no trigger fires at all while child 1 shows. Both are
    /// restored after the 5 s or 10 s wait.
    /// </summary>
    IEnumerator PowerShield()
    {
        transform.GetChild(1).gameObject.SetActive(true);
        
        GetComponent<Collider2D>().enabled = false;



        ImageFillPU.SetActive(true);
        ImgIconPU.GetComponent<Image>().sprite = PUM.powImage[1];

        if (shipWithDouble == true)
        {
            yield return new WaitForSeconds(10f);
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }

        pus = false;
        ImageFillPU.SetActive(false);

        transform.GetChild(1).gameObject.SetActive(false);

        GetComponent<Collider2D>().enabled = true;

    }

    /// <summary>
    /// Shows the third icon for the power-up duration, then clears puf.
    /// </summary>
    IEnumerator PowerFreeze()
    {
        ImageFillPU.SetActive(true);
        ImgIconPU.GetComponent<Image>().sprite = PUM.powImage[2];

        if (shipWithDouble == true)
        {
            yield return new WaitForSeconds(10f);
        }
        else
        {
            yield return new WaitForSeconds(5f);

        }

        puf = false;
        ImageFillPU.SetActive(false);

    }

    /// <summary>
    /// Shows the fourth icon for 5 s or 10 s, then sets pum to true.
    /// </summary>
    IEnumerator PowerMagnet()
    {
        ImageFillPU.SetActive(true);

        ImgIconPU.GetComponent<Image>().sprite = PUM.powImage[3];

        if (shipWithDouble == true)
        {
            yield return new WaitForSeconds(10f);
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }



        pum = true;
        ImageFillPU.SetActive(false);
    }

    IEnumerator TimeScaleDown()
    {
        ImageFillPU.SetActive(true);
        
        ImgIconPU.GetComponent<Image>().sprite = PUM.powImage[4];


        // The wait below also runs in scaled time, so at 0.3 five scaled seconds last about 16.7
        // real seconds, and ten last about 33.
        Time.timeScale = 0.3f;

        if (shipWithDouble == true)
        {
            yield return new WaitForSeconds(10f);
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }

        // Restores the ship's base speed: 2 for ship 4, otherwise 1.
        if(PlayerPrefs.GetInt("CurrentShip") == 4)
        {
            Time.timeScale = 2f;
        }
        else
        {
            Time.timeScale = 1f;
        }

		
        ignoreTimeScale = false;
        ImageFillPU.SetActive(false);

    }

    public void InvinceTime()
    {
        StartCoroutine(InvincibleTimer());
    }

    /// <summary>
    /// Disables the EdgeCollider2D and fades the image from transparent to opaque in alpha steps of
    /// 0.05 every 0.15 s, about 3 s in all. It then re-enables the collider.
    /// </summary>
    IEnumerator InvincibleTimer()
    {
        Image i = GetComponent<Image>();

        Color c = Color.white;
        c.a = 0;
        Debug.Log("Fading Image Couroutine");
        GetComponent<EdgeCollider2D>().enabled = false;
        while (c.a <= 1.0)
        {

            c.a += 0.05f;
            i.color = c;
            yield return new WaitForSeconds(0.15f);

        }
        GetComponent<EdgeCollider2D>().enabled = true;
        Debug.Log("Fading Image Complete");
    }

    IEnumerator TimeScaleUp()
    {
        ImageFillSU.SetActive(true);
        ImgIconSU.GetComponent<Image>().sprite = PUM.powImage[5];

        // At 3.5 the 10 s wait below takes about 2.9 real seconds.
        Time.timeScale = 3.5f;

        // Turning it off before turning it on makes it enable again even when it was already
        // active.
        lostCoinEffect.SetActive(false);
        lostCoinEffect.SetActive(true);

        // Random.Range with ints excludes the upper bound, so randNumber is 1 to 4 and the bonus
        // is 50, 100, 150 or 200 coins.
        int randNumber = Random.Range(1, 5);

        int randCoins = 50 * randNumber;

        lostCoinEffect.GetComponent<Text>().text = "+ " + randCoins.ToString() + " coins";

        GameManager.totalCoins += randCoins;

        yield return new WaitForSeconds(10f);
		
        if(PlayerPrefs.GetInt("CurrentShip") == 4)
        {
            Time.timeScale = 2f;
        }
        else
        {
            Time.timeScale = 1f;
        }

        speedUp = false;
		ignoreTimeScale = false;
        ImageFillSU.SetActive(false);


    }

    /// <summary>
    /// Shows the "-1 coins" message for one scaled second.
    /// </summary>
    IEnumerator LoseCoins()
    {

        int inc = -1;

        lostCoinEffect.SetActive(false);
        lostCoinEffect.SetActive(true);
        lostCoinEffect.GetComponent<Text>().text = " " + inc.ToString() + " coins";

        // Subtracts one coin; with none left the round's coins stay at zero.
        GameManager.totalCoins = Mathf.Max(0, GameManager.totalCoins + inc);

        yield return new WaitForSeconds(1f);

        lostCoinEffect.SetActive(false);
    }

    /// <summary>
    /// Stopping all coroutines cancels any pending power-up endings, so this method resets the
    /// flags, fill icons, pickup shield and time scale itself before GameManager.gameOver runs. The
    /// time scale returns to 1 even for ship 4 until the next OnEnable.
    /// </summary>
    public void onGameOver()
    {
        puf = false;
        pud = false;
        pus = false;
        pum = true;
        speedUp = false;

        StopAllCoroutines();
        ImageFillPU.SetActive(false);
        ImageFillSU.SetActive(false);
        ignoreTimeScale = false;
        Time.timeScale = 1f;
        GameManager.gemCount = 0;
        transform.GetChild(1).gameObject.SetActive(false);
        FindObjectOfType<GameManager>().gameOver();   
    }

    /// <summary>
    /// Performs the same reset as onGameOver without calling gameOver, and also marks the
    /// multiplayer game as not playing.
    /// </summary>
    public void onGameReset()
    {
        puf = false;
        pud = false;
        pus = false;
        pum = true;
        speedUp = false;

        MultiplayerBase.GamePlaying = false;

        StopAllCoroutines();
        ImageFillPU.SetActive(false);
        ImageFillSU.SetActive(false);
        ignoreTimeScale = false;
        Time.timeScale = 1f;
        GameManager.gemCount = 0;
        transform.GetChild(1).gameObject.SetActive(false);
    }

    public void RunDestroyerCoroutine()
    {
        // Kills the ship only when neither shield child is active.
        if(transform.GetChild(1).gameObject.activeInHierarchy == false && transform.GetChild(3).gameObject.activeInHierarchy ==false)
        {
            StartCoroutine("destroyer");
        }
    }

    /// <summary>
    /// Turns every obstacle found at pickup time into a half-size Coin, one every 0.1 s. Each of
    /// those objects needs a CheckPowerUps component.
    /// </summary>
    IEnumerator PowerBomb()
    {
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");

        foreach (GameObject g in obstacles)
        {
            // One destroyed during a wait is skipped.
            if (g == null)
            {
                continue;
            }
            g.GetComponent<CheckPowerUps>().Blast();
            g.tag = "Coin";
            g.transform.localScale = new Vector3(.5f, .5f, .5f);
            yield return new WaitForSeconds(.1f);
        }

        obstacles = null;

        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator destroyer()
    {

		// In multiplayer the death is published first, as a Dead entry in the Photon player's
		// custom properties.
		if (GameManager.IsMultiplayer) {
			ExitGames.Client.Photon.Hashtable myCustomProp = new ExitGames.Client.Photon.Hashtable ();
			myCustomProp.Add ("Dead", "true");
			PhotonNetwork.player.SetCustomProperties (myCustomProp, null, false);
			MultiplayerBase.GamePlaying = false;
		}
        yield return new WaitForSeconds(.1f);

        // Treats the ship's position as screen pixels and converts it through viewport space into
        // world space. The result is then nudged right, forward and down to place the blast.
        Vector3 pos = Camera.main.ScreenToViewportPoint(transform.position);
        ParticlePos = Camera.main.ViewportToWorldPoint(pos);
        ParticlePos += (Vector3.right * 0.5f) + (Vector3.forward * 10) + (Vector3.down * 0.25f);
        GameObject parti = null; 
        blastPool.TryGetNextObject(ParticlePos, Quaternion.identity, out parti);

        if (GameManager.vibActive == true)
        {
            Handheld.Vibrate();
        }

        foreach (GameObject g in shipIgniteObject)
        {
            g.SetActive(false);
        }

        // The ship hides and stops colliding during the blast. Afterwards onGameOver resets the
        // shared state and the object is deactivated, and OnEnable undoes all of this.
        GetComponent<Image>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);

        yield return new WaitForSeconds(0.25f);
        parti.SetActive(false);
        onGameOver();
        gameObject.SetActive(false);
    }

    public void ActivateCollider()
    {
        transform.GetComponent<Collider2D>().enabled = true;
    }






}
