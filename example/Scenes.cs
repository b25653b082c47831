// The host's part of Unity: it builds the two scenes the scripts expect, as the editor's scene
// files would hold them, in screen pixels (1080 x 1920, the canvas at the origin). Art is blank
// placeholder sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EZObjectPools;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Scenes are built by name from Engine.Scenes, so Register must run before either is loaded.
/// BuildMain fills the made table that Field, Wire and the closing lookups all read.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One shared sprite serves every image named "blank", so Pictured makes no new Sprite for
	/// those.
	/// </summary>
	static readonly Sprite blank = new Sprite("blank");
	/// <summary>
	/// Maps a field name to its scene object. BuildMain replaces it on each build, so objects from
	/// an earlier Main build are never reused.
	/// </summary>
	static Dictionary<string, GameObject> made;

	public static void Register()
	{
		// Clearing first keeps a second Register from adding duplicate entries under the same
		// names.
		Engine.Scenes.Clear();
		Engine.Scenes.Add(new KeyValuePair<string, Action>("Splash", () => Make("SplashScreen", null).AddComponent<SplashScreen>()));
		Engine.Scenes.Add(new KeyValuePair<string, Action>("Main", BuildMain));
	}

	/// <summary>
	/// SetParent with false keeps the local values, so x and y are offsets inside the parent. With
	/// a null parent the object sits at the root.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Returns the component after the caller has set it, so calls can nest inside one another's
	/// setters.
	/// </summary>
	static T With<T>(GameObject g, Action<T> set = null) where T : Component, new()
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject Pictured(GameObject g, string sprite = "blank")
	{
		// Any name other than "blank" gets its own new Sprite of that name.
		With<Image>(g, i => i.sprite = sprite == "blank" ? blank : new Sprite(sprite));
		return g;
	}

	static BoxCollider2D Box2D(GameObject g, float w, float h, bool enabled = true)
	{
		// Every collider made here is a trigger. Tiles and obstacles pass enabled as false, so
		// they start without contacts.
		return With<BoxCollider2D>(g, c => { c.size = new Vector2(w, h); c.isTrigger = true; c.enabled = enabled; });
	}

	static GameObject Faller(GameObject g)
	{
		With<Rigidbody2D>(g);
		// The Rigidbody2D added just before lets this downward force of 40 make the object fall.
		With<ConstantForce2D>(g, f => f.force = new Vector2(0, -40));
		return g;
	}

	static GameObject Pool(string name, Transform parent, GameObject template, int size)
	{
		GameObject g = Make(name, parent);
		// The pool copies template PoolSize times on its first request, so size caps how many
		// copies can be active at once.
		With<EZObjectPool>(g, p => { p.Template = template; p.PoolSize = size; });
		return g;
	}

	static GameObject Effect(string name, bool withText = false)
	{
		// The effect template is inactive, so the template itself never shows. withText adds a
		// TextMesh for the text effect.
		GameObject g = Engine.Prefab(Make(name, null, active: false));
		With<ClearPrefabInstances>(g);
		if (withText) With<TextMesh>(g);
		return g;
	}

	// Where a field's object sits, when not straight under the canvas.
	static readonly string[] layout =
	{
		"GameScene: Ship GridContainer Obstacles PowerUps StageCountTrigger UpperTrigger pauseBtn PowerUpDisplay LevelProgress Score gameplayCoins CoinValueGame topScorePanel MultiplayerScorePanel WelcomeNote specialNote ImgIconPU ImageFillPU ImgIconSU ImageFillSU leftBtn rightBtn shootBtn Pnl_RequestTempShip",
		"MainMenu: PlayBtn MenuBt Title Bg CoinValue1",
		"SettingsInfo: signinGO signOutGO VolumeTxt Vibration controlsImage",
		"Help: inHelpLeft inHelpOk inHelpRight inHelpCentre inHelpBtnNext inHelpBtnOk",
		"ShopFromStore: CoinValue2 tempShipImage tempShipName",
		"shopPanel: noAdsBtn CoinValue3",
		"PopUpPnl: PopUpMsg PopUpBtnTxt PopUpBtn",
		"RewardPanel: DayCounter CoinCountInRewardPanel TextGems TextCoins ParticleStar ImageBoxCover",
		"specialNote: specialNoteTxt",
		"MultiplayerFinish: MultiResult MyScore EnemyScore",
		"addCoinsPanel: coinText",
		"Pnl_Score: highscoreObject highscoreEffect",
	};

	/// <summary>
	/// Returns the object of the first layout line whose list names the field, made on demand
	/// through Field. Nesting therefore resolves recursively: specialNoteTxt goes under
	/// specialNote, which goes under GameScene. A field named on no line goes straight under the
	/// canvas.
	/// </summary>
	static Transform ParentOf(string field, Transform canvas)
	{
		foreach (string line in layout)
		{
			string[] parts = line.Split(':');
			if (parts[1].Split(' ').Contains(field)) return Field(parts[0], canvas).transform;
		}
		return canvas;
	}

	/// <summary>The scene object named after a field, made under its panel on first use.</summary>
	static GameObject Field(string name, Transform canvas)
	{
		// A later request for the same name returns the first object. Names registered in made by
		// BuildMain, or shared by the GameManager and the ShipController, resolve to one object.
		if (!made.TryGetValue(name, out GameObject g))
		{
			g = Make(name, ParentOf(name, canvas));
			made[name] = g;
		}
		return g;
	}

	/// <summary>Fills every empty object, Text, Button, Image, Slider or Transform field with an object named after it.</summary>
	static void Wire(MonoBehaviour b, Transform canvas)
	{
		foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			// Private fields count only with SerializeField, the same rule Unity uses for fields
			// it serializes.
			if (f.IsPrivate && f.GetCustomAttribute<SerializeField>() == null) continue;
			object value = f.GetValue(b);
			// A field already holding an object, such as the ShipController's spawnPoint set by
			// BuildMain, is left as it is.
			if (value is UnityEngine.Object o && o) continue;
			Type t = f.FieldType;
			// Only these seven types are filled. Lists, sprites and other component types keep
			// what BuildMain gave them.
			if (t != typeof(GameObject) && t != typeof(Text) && t != typeof(Button) && t != typeof(Image) && t != typeof(Slider) && t != typeof(Transform) && t != typeof(RectTransform)) continue;
			GameObject g = Field(f.Name, canvas);
			// GameObject fields take the object itself, and Transform and RectTransform fields
			// take its transform. UI types reuse a component already on the object or add one, so
			// fields of different types with one name share one object.
			if (t == typeof(GameObject)) f.SetValue(b, g);
			else if (t == typeof(Transform) || t == typeof(RectTransform)) f.SetValue(b, g.transform);
			else f.SetValue(b, g.GetComponent(t) ?? g.AddComponent(t));
		}
	}

	static void BuildMain()
	{
		made = new Dictionary<string, GameObject>();
		GameObject canvasObject = Make("Canvas", null);
		With<Canvas>(canvasObject);
		Transform canvas = canvasObject.transform;

		// Sounds and effect pools, found by name.
		GameObject sounds = Make("Sounds", canvas);
		foreach (string s in new[] { "bgSound", "coinSound", "powSound", "bulletSound" }) With<AudioSource>(Make(s, sounds.transform));
		// This coin prefab is handed to every CheckPowerUps below.
		GameObject coin = Pictured(Engine.Prefab(Make("Coin", null)), "coin");
		// The pools hold 10, 10 and 2 effects, and a request is not served while all of them are
		// active.
		Pool("Blast", canvas, Effect("BlastEffect"), 10);
		Pool("Plus", canvas, Effect("PlusText", true), 10);
		Pool("PlayerBlast", canvas, Effect("ShipBlast"), 2);
		// Garbage sits below the screen at y -300 and GarbageTop above it at 2300, each 3000 wide.
		// Only the lower one also gets a 3D BoxCollider, the kind the grid rows carry.
		With<DestroyGarbage>(Make("Garbage", canvas, 540, -300), g => { Box2D(g.gameObject, 3000, 100); With<BoxCollider>(g.gameObject, c => c.size = new Vector3(3000, 100, 100)); });
		With<DestroyGarbage>(Make("GarbageTop", canvas, 540, 2300), g => Box2D(g.gameObject, 3000, 100));

		// Panels first, so that the GameManager's Awake finds every one of them.
		GameObject manager = Make("GameManager", canvas);
		GameManager gm = manager.AddComponent<GameManager>();
		ListCall list = manager.AddComponent<ListCall>();
		// levels.csv is read from beside the executable. If the file is missing this throws, and
		// the Main build stops here.
		list.levelsCSV = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels.csv")));
		gm.listCall = list;
		PowerUpsManager powerUps = manager.AddComponent<PowerUpsManager>();
		// Both spawners start disabled. Enabling PowerUpsManager starts its repeating drop, and
		// ObstacleManager's Invoker spawns nothing while it is disabled.
		powerUps.enabled = false;
		manager.AddComponent<ObstacleManager>().enabled = false;
		manager.AddComponent<AdsManager>();
		manager.AddComponent<MultiplayerBase>();

		GameObject gameScene = Field("GameScene", canvas);
		// Field makes GameScene's children under GameScene, at x 540, the centre of the 1080-wide
		// screen.
		Field("GridContainer", canvas).transform.localPosition = new Vector3(540, 1800, 0);
		Field("Obstacles", canvas).transform.localPosition = new Vector3(540, 1850, 0);
		GameObject powerUpGroups = Field("PowerUps", canvas);
		powerUpGroups.transform.localPosition = new Vector3(540, 1850, 0);
		// PowerUpsManager picks among these three groups at random.
		for (int i = 0; i < 3; i++) Make("Group" + i, powerUpGroups.transform);

		GameObject trigger = Field("StageCountTrigger", canvas);
		trigger.transform.localPosition = new Vector3(540, 400, 0);
		// StageCalulator resets the counters and reads words in OnEnable, so activating this
		// trigger is what starts a round.
		trigger.SetActive(false);
		With<BoxCollider>(trigger, c => c.size = new Vector3(3000, 20, 100));
		With<StageCalulator>(trigger);
		GameObject upper = Field("UpperTrigger", canvas);
		upper.transform.localPosition = new Vector3(540, 1000, 0);
		Box2D(Make("Alarm", upper.transform, tag: "TriggerAlarm"), 3000, 10);

		// Score panel: child 0 holds six stat rows and, at 6, the levels view; then the found words.
		GameObject scorePanel = Field("Pnl_Score", canvas);
		GameObject stats = Make("Stats", scorePanel.transform);
		// These are registered before Wire runs, so the fields of these names get the first three
		// Stats rows. With the four rows added next, LevelsView lands at index 6.
		foreach (string s in new[] { "ScoreOnGO", "HighScore", "stageBonusGameOverTxt" }) made[s] = Make(s, stats.transform);
		foreach (string s in new[] { "Row3", "Row4", "Row5", "LevelsView" }) Make(s, stats.transform);
		GameObject found = Make("wordsFoundPanel", scorePanel.transform);
		// Registered so that Field returns this object instead of making another one under the
		// canvas.
		made["wordsFoundPanel"] = found;
		GameObject wordsList = Make("WordsList", found.transform);
		GameObject foundWord = Engine.Prefab(Make("FoundWord", null));
		With<Text>(foundWord);
		With<WordsFoundMenu>(wordsList, w => { w.word = foundWord; w.wordsFoudnPanel = (RectTransform)found.transform; w.wordFoundLabel = With<Text>(Make("wordFoundLabel", found.transform)); });
		With<CoinAddEffect>(Field("addCoinsPanel", canvas), c => c.coinText = With<Text>(Field("coinText", canvas)));
		// The panel is hidden after CoinAddEffect is added, so the count in OnEnable does not run
		// during the build.
		Field("addCoinsPanel", canvas).SetActive(false);
		foreach (string side in new[] { "MyScore", "EnemyScore" })
		{
			GameObject s = Field(side, canvas);
			With<Text>(Make("Score", s.transform));
			With<Text>(Make("Name", s.transform));
		}
		With<Image>(Make("Icon", Field("Vibration", canvas).transform));
		// Registered before Wire runs, so the field of this name gets an AudioSource under Sounds.
		made["ExpSoundPref"] = Make("ExpSoundPref", sounds.transform);
		With<AudioSource>(made["ExpSoundPref"]);

		// The ship: children 0 the ignites, 1 the power-up shield, 2 the coin effect, 3 the built-in
		// shield, 4 the spawn point, 5 the lost-coin text, 6 the bullet pool.
		GameObject ship = Pictured(Field("Ship", canvas));
		ship.tag = "Ship";
		// The ship stays inactive until the game shows it.
		ship.SetActive(false);
		With<EdgeCollider2D>(ship, c => c.isTrigger = true);
		GameObject ignites = Make("Ignites", ship.transform);
		var shipIgnites = Enumerable.Range(0, 6).Select(i => Make("Ignite" + i, ignites.transform)).ToList();
		Box2D(Make("Shield", ship.transform, active: false, tag: "Shield"), 200, 200);
		Make("CoinEffect", ship.transform);
		Box2D(Pictured(Make("ShieldShip", ship.transform, active: false, tag: "ShieldShip")), 150, 150);
		GameObject spawnPoint = Make("spawnPoint", ship.transform, 40, 90);
		With<Text>(Make("LostCoins", ship.transform));
		GameObject bullet = Pictured(Engine.Prefab(Make("Bullet", null, active: false, tag: "Bullet")), "bullet");
		With<Rigidbody2D>(bullet);
		Box2D(bullet, 20, 40);
		// At most twenty bullets can be in flight, and BulletPoolManager skips a shot when none is
		// free.
		GameObject bulletPool = Pool("BulletPool", ship.transform, bullet, 20);
		With<BulletPoolManager>(bulletPool);
		ShipController sc = ship.AddComponent<ShipController>();
		sc.spawnPoint = spawnPoint;
		sc.BulletPool = bulletPool;
		sc.bulletPref = bullet;
		sc.canvas = canvasObject.GetComponent<Canvas>();
		sc.gm = gm;
		// No layout line names PausePanel, so Field makes it straight under the canvas; it is
		// hidden at the end of the build.
		sc.pausePanel = Field("PausePanel", canvas);
		sc.shipSprites = Enumerable.Range(0, 6).Select(i => new Sprite("ship" + i)).ToList();
		sc.shipIgniteObject = shipIgnites;
		sc.laser = new Sprite("laser");
		// The bullet's own sprite is the normal shot, swapped with laser by BulletPoolManager.
		sc.normal = bullet.GetComponent<Image>().sprite;
		gm.shipController = sc;

		// Prefabs: the row, its letter tile, the obstacle and one power-up a tag.
		GameObject tile = Pictured(Engine.Prefab(Make("Tile", null, tag: "Button")));
		Box2D(tile, 100, 100, false);
		With<CheckPowerUps>(tile, c => c.Coin = coin);
		With<TileResponseManager>(tile);
		Make("Back", tile.transform);
		With<Text>(Make("Letter", tile.transform));
		Make("Frozen", tile.transform, active: false);
		GameObject grid = Engine.Prefab(Make("Grid", null));
		With<GridManager>(grid, g => g.WordTilePrefab = tile);
		With<GridLayoutGroup>(grid);
		With<Rigidbody>(grid);
		With<ConstantForce>(grid);
		With<BoxCollider>(grid, c => c.size = new Vector3(600, 200, 100));
		gm.GridPrefab = grid;

		// The obstacle prefab gets the alien sprite and falls by Faller; its collider starts
		// disabled.
		GameObject obstacle = Faller(Pictured(Engine.Prefab(Make("Obstacle", null, tag: "Obstacle")), "alien"));
		Box2D(obstacle, 100, 100, false);
		With<CheckPowerUps>(obstacle, c => c.Coin = coin);
		for (int i = 0; i < 3; i++) Make("Part" + i, obstacle.transform);
		GameObject alarm = Make("Alarm", obstacle.transform, active: false);
		GameObject enemyBullet = Pictured(Make("EnemyBullet", alarm.transform, tag: "EnemyShield"));
		With<Rigidbody2D>(enemyBullet);
		Box2D(enemyBullet, 20, 40);
		// Enemy bullets are given a velo of 600.
		With<EnemyBulletController>(enemyBullet, e => e.velo = 600);
		gm.ObstaclePrefab = obstacle;

		foreach (string tag in new[] { "PowUpF", "PowUpD", "PowUpS", "PowUpB", "PowTimeDown", "PowTimeUp", "PowUpCoinLoss" })
		{
			// Each power-up's tag doubles as its name and sprite name, and it joins powerUps in
			// this order.
			GameObject p = Faller(Pictured(Engine.Prefab(Make(tag, null, tag: tag)), tag));
			Box2D(p, 100, 100);
			With<CheckPowerUps>(p, c => c.Coin = coin);
			powerUps.powerUps.Add(p);
		}
		powerUps.powImage = new[] { "double", "shield", "freeze", "magnet", "timeDown", "timeUp" }.Select(s => new Sprite(s)).ToList();
		gm.controlsOptionsSprite = new[] { "tap", "touch", "tilt" }.Select(s => new Sprite(s)).ToList();

		// Wire runs after every hand-set field and registration, so only fields still empty get
		// scene objects. The GameManager is wired first, so names it shares with the
		// ShipController resolve to its objects.
		Wire(gm, canvas);
		Wire(sc, canvas);
		// made is indexed directly from here on, so these names must have been created by Wire. A
		// name that no wired field carries throws KeyNotFoundException.
		Pictured(made["ImgIconPU"]);
		Pictured(made["ImgIconSU"]);
		foreach (string panel in new[] { "RewardPanel", "PopUpPnl", "shopPanel", "PausePanel", "levelcomplete", "languagePnl", "WelcomeNote", "specialNote", "highscoreObject", "highscoreEffect", "signOutGO", "PowerUpDisplay", "ImageFillPU", "ImageFillSU" })
			made[panel].SetActive(false);
		// GameScene is hidden last, so its children keep their own active flags but nothing under
		// it runs until it is shown.
		gameScene.SetActive(false);

		IAPButton noAds = With<IAPButton>(made["noAdsBtn"], b => b.productId = "no_ads");
		// Completing the no_ads purchase calls the GameManager's NoAdsCallBack.
		noAds.onPurchaseComplete.AddListener(gm.NoAdsCallBack);
	}
}
