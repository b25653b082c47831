/*
 * Turns an obstacle or pickup into a scored coin when a shield or the shielded ship hits it, or
 * when the ship touches a PowTimeUp object. It then spawns a pooled blast and a pooled "+N" text
 * at the object's world position. OnEnable looks up the ship, its controller and both pools by
 * scene name, so those objects must exist whenever this component is enabled. Update reads static
 * ShipController and StageCalulator flags every frame to freeze bodies, enable colliders, explode
 * everything at level end and pull coins toward the ship. Scores and coins accumulate in static
 * GameManager fields.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EZObjectPools;

public class CheckPowerUps : MonoBehaviour
{
	Vector3 ParticlePos;
	public GameObject Coin;
	private GameObject p;
	private GameObject t;
	EZObjectPool blastPool, textPool;
	private CheckPowerUps checkPUps;
	private GameObject PlayerShip;
	private ShipController shipController;
	/// <summary>
	/// Set only in Start, when the sprite is named "alien"; it gates the alarm child in
	/// OnTriggerEnter2D.
	/// </summary>
	private bool obstacleWithAlarm;
    /// <summary>
    /// Stops Update from restarting blastScore every frame after the level completes.
    /// </summary>
    bool blasting;
	void OnEnable(){
		PlayerShip = GameObject.Find ("Ship");
		shipController = PlayerShip.GetComponent<ShipController> ();
		checkPUps = this.gameObject.GetComponent<CheckPowerUps> ();
		blastPool = GameObject.Find ("Blast").GetComponent<EZObjectPool>();
		textPool = GameObject.Find ("Plus").GetComponent<EZObjectPool>();
        // Cleared on each enable, so an object deactivated by blastScore can blast again when it
        // is reused.
        blasting = false;
       
    }
	// Use this for initialization
	void Start ()
    {
		
		if (this.gameObject.GetComponent<Image> ().sprite.name == "alien") {
			obstacleWithAlarm = true;
		}

    }
    /// <summary>
    /// Counts destroyed obstacles while the saved flag is 0. On reaching 50 it saves 1 and unlocks
    /// the achievement, and counting stops after that. If the key is missing, the first call
    /// creates it at 0 and counts one.
    /// </summary>
    void AchievementUpdate()
    {
		if (!PlayerPrefs.HasKey("counterDestroyer"))
		{
			PlayerPrefs.SetInt("counterDestroyer",0);
			GameManager.counterDestroyer = GameManager.counterDestroyer + 1;
	
		}else if(PlayerPrefs.GetInt("counterDestroyer") == 0 && GameManager.counterDestroyer< 50){
			GameManager.counterDestroyer++;
			if(GameManager.counterDestroyer == 50){
				PlayerPrefs.SetInt("counterDestroyer",1);
				AdsManager.s_instance.UnlockAchivement("ACHIEVEMENT_ID_PLACEHOLDER");
			}

		}
	
   }

    void OnTriggerEnter2D(Collider2D other)
    {

       
		// Retagging to "Coin" means the ShieldShip check below and later hits won't score the
		// object again. It also lets the magnet tween in Update pick it up.
		if (gameObject.CompareTag ("Obstacle")&& other.gameObject.CompareTag ("Shield")) 
		{
			gameObject.tag = "Coin";
			StartCoroutine (displayScore ());
		}
		if (gameObject.CompareTag ("Obstacle")&& other.gameObject.CompareTag ("ShieldShip")) 
		{
			gameObject.tag = "Coin";
			// Consumes the shield in one hit: the EdgeCollider2D found from the shield upward is
			// re-enabled and the shield object is hidden.
			other.gameObject.GetComponentInParent<EdgeCollider2D> ().enabled = true;
			other.gameObject.SetActive (false);
			StartCoroutine (displayScore ());
		}
		if (other.CompareTag ("TriggerAlarm") && obstacleWithAlarm) {
			// Alarm obstacles need at least four children.
			transform.GetChild (3).gameObject.SetActive (true);
		}
        if(other.CompareTag("Ship") && gameObject.CompareTag("PowTimeUp"))
        {
            Blast();
        }
	}
    public void Blast()
    {
         StartCoroutine(displayScore() );
    }
	public IEnumerator displayScore ()
	{
		AchievementUpdate ();
		GetComponent<Image> ().sprite = Coin.GetComponent<Image> ().sprite;

		// Treats the transform position as screen pixels and converts it to a world point, then
		// adds 10 along world forward.
		Vector3 pos = Camera.main.ScreenToViewportPoint (transform.position);
		ParticlePos = Camera.main.ViewportToWorldPoint (pos);
		ParticlePos += Vector3.forward * 10;

		blastPool.TryGetNextObject (ParticlePos, Quaternion.identity, out p);
		if (GameManager.vibActive) {
			Handheld.Vibrate ();
		}

		// With pud set a hit earns 2 points, otherwise 1. In levels mode it earns no points and
		// shows no text.
		if (ShipController.pud &&!GameManager.PlayingLevels) {
			textPool.TryGetNextObject (ParticlePos, Quaternion.identity, out t);
			Debug.Log ("score ==" + 2);
			GameManager.totalScore = GameManager.totalScore + 2;
			t.GetComponent<TextMesh> ().text = "+" + 2;
		}
		else if (!ShipController.pud &&!GameManager.PlayingLevels) {
			textPool.TryGetNextObject (ParticlePos, Quaternion.identity, out t);
			Debug.Log ("score ==" + 1);
			GameManager.totalScore = GameManager.totalScore + 1;
			t.GetComponent<TextMesh> ().text = "+" + 1;
		}
      
		// Sends the updated total to the Photon player score in multiplayer.
		if (GameManager.IsMultiplayer) {
            
			PhotonNetwork.player.SetScore (GameManager.totalScore);
		}			
		
		yield return new WaitForSeconds (.5f);

	}
    /// <summary>
    /// End-of-level explosion: shows the blast and the pooled text without adding score, then
    /// deactivates the object.
    /// </summary>
    IEnumerator blastScore()
    {
        blasting = true;
        Vector3 pos = Camera.main.ScreenToViewportPoint(transform.position);
        ParticlePos = Camera.main.ViewportToWorldPoint(pos);
        ParticlePos += Vector3.forward * 10;

        blastPool.TryGetNextObject(ParticlePos, Quaternion.identity, out p);
        if (!GameManager.PlayingLevels)
        {
            textPool.TryGetNextObject(ParticlePos, Quaternion.identity, out t);
        }
        gameObject.SetActive(false);

        yield return new WaitForSeconds(.5f);
    }
    void Update()
    {
        // levelComplete is static, so every enabled instance blasts in the same frame.
        if (StageCalulator.levelComplete && !blasting)
        {
            StartCoroutine(blastScore());
           
        }

		if (gameObject.name == "Obstacle(Clone)") 
		{
			// Colliders are enabled once the object falls below local y -50. This code never
			// disables them again.
			if (GetComponent<RectTransform> ().localPosition.y < -50)
				GetComponent<Collider2D> ().enabled = true;										
		}

		if (gameObject.CompareTag ("Button"))
		{
			if (this.transform.parent.GetComponent<RectTransform> ().localPosition.y < -50)
				GetComponent<Collider2D> ().enabled = true;
		}
			
		// While puf is set, movement is frozen and buttons show child 2. When it is off,
		// constraints are reset to None every frame.
		if (ShipController.puf) {			
			if (GetComponent<Rigidbody2D> () != null) {				
				GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezePosition;
			}

			if (gameObject.CompareTag ("Button")) {				
				transform.GetChild (2).gameObject.SetActive (true);
			}

		} else {
			if (GetComponent<Rigidbody2D> () != null) {				
				GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
			}

			if (gameObject.CompareTag ("Button")) {				
				transform.GetChild (2).gameObject.SetActive (false);
			}
		}

		if (ShipController.pum && (this.gameObject.tag == "Coin") && PlayerShip.activeInHierarchy) {

			// With screen height 1000 the threshold is 400. The coin tweens in 0.1s, ignoring time
			// scale, to 120 right and 50 below the ship. isTweening stops the tween from
			// restarting.
			if (this.gameObject.transform.position.y < Screen.height / 2.5f && !LeanTween.isTweening (this.gameObject)) {
				LeanTween.move (this.gameObject, new Vector3 (PlayerShip.transform.position.x + 120, PlayerShip.transform.position.y - 50, PlayerShip.transform.position.z), .1f).setIgnoreTimeScale(true).setOnComplete (OnCompleteCoinEffect);
			}
		}
    }
	/// <summary>
	/// Runs when the magnet tween ends: adds one coin, plays the ship's effect and sound, then
	/// hides the coin.
	/// </summary>
	private void OnCompleteCoinEffect ()
	{
		GameManager.totalCoins = GameManager.totalCoins + 1;	
		shipController.coinEffect.SetActive (true);
		shipController.coinSound.Play();
		shipController.resetCoinEffect ();
		gameObject.SetActive (false);
	}



}
