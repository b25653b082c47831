/*
 * Round tests play the falling-word game through commands: forming words from rows, moving the
 * ship, taking hits, power-ups, replays and speed steps. DropOnShip spawns a chosen power-up on
 * the ship, and HitByObstacle taps at the first obstacle and lets frames run until the hit shows.
 * Static GameManager totals and counters are set before an action to reach a chosen state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
	static void HitByObstacle()
	{
		WaitFor(() => Tagged("Obstacle").Length > 0);
		GameObject obstacle = Tagged("Obstacle")[0];
		TapAt(obstacle);
		WaitFor(() => Shown(Game.WatchVideoPnl) || !Shown(Game.Ship));
	}

	[Fact]
	public void EndlessRoundScoresWordsTurnsThreeTilesToCoinsAndPaysTheStageBonus()
	{
		StartRound();
		Calm();
		GridManager row = FallingRow();
		Assert.Contains(row.Word, Game.listCall.QuestionList.Select(q => q.word));
		string form = ShootAFormation(row);
		// The score grows by the letters of the word formed, so a three-letter word scores 3.
		Assert.Equal(form.Length, GameManager.totalScore);
		Assert.Contains("words found: " + form, Screen);
		// Forming a word turns three of the row's tiles into letter coins. The 30-second wait then
		// runs past the first stage and pays its bonus once.
		Assert.Equal(3, row.transform.Cast<Transform>().Count(t => t.CompareTag("LetterCoin")));
		TapAt(row.transform.GetChild(0).gameObject);
		Do("wait 30");
		Assert.True(GameManager.totalCoins >= GameManager.stageBonus + 1);
		Assert.Equal(1, Game.stageBonusCount);
		Assert.Equal(1, StageCalulator.stageNum);
		Assert.Equal(-46f, Game.GridPrefab.GetComponent<ConstantForce>().force.y, 2);
	}

	[Fact]
	public void TapHeldAndTiltMoveTheShip()
	{
		StartRound();
		// Holding left for half a second must move the ship more than 100 units, and a tilt of 0.5
		// must leave it right of where it started.
		Do("click ChangeControls", "click ChangeControls", "wait 2");
		float x = Game.Ship.transform.position.x;
		Do("hold left", "wait 0.5", "release");
		Assert.True(Game.Ship.transform.position.x < x - 100);
		Do("click ChangeControls", "click ChangeControls", "tilt 0.5", "wait 0.5", "tilt 0");
		Assert.True(Game.Ship.transform.position.x > x);
	}

	[Fact]
	public void LevelRoundShowsTheHintAndCompletesAfterThreeRows()
	{
		StartRound("Btn_ToLevels");
		Calm();
		Assert.Equal("Hint: A machine with wings that flies", Game.specialNoteTxt.text);
		Assert.True(Shown(Game.LevelProgress.gameObject));
		for (int r = 0; r < 3; r++)
		{
			GridManager row = FallingRow();
			Assert.Equal(Game.listCall.QuestionList[r].word, row.Word);
			// Each row takes three shots at its first tile. After the first shot of the first row
			// no word is found yet, and every finished row adds one to the progress.
			for (int shot = 0; shot < 3; shot++)
			{
				TapAt(row.transform.GetChild(0).gameObject);
				Do("wait 1");
				if (r == 0 && shot == 0) Assert.Empty(Game.WordsFound);
			}
			Assert.Equal(r + 1, Game.LevelProgress.value);
		}
		Assert.Contains("net", Game.WordsFound);
		Assert.True(Shown(Game.levelcomplete));
		// The next launch starts from the following level, whose first question is the row that
		// falls first.
		Relaunch();
		Do("click mainmenu", "click Btn_ToLevels");
		Assert.Equal("14", Game.listCall.QuestionList[0].index);
		Assert.Equal(Game.listCall.QuestionList[0].word, FallingRow().Word);
	}

	[Fact]
	public void ObstacleHitEndsTheRoundWithScorePanelAndCoinTally()
	{
		StartRound();
		// These totals are set before the hit. The tally must save the 30 coins and the 5 as high
		// score, and a later score of 2 keeps the 5 without showing the new-high object.
		GameManager.totalCoins = 30;
		GameManager.totalScore = 5;
		HitByObstacle();
		// Declining the video ends the round; the 5-second wait covers the coin tally and the
		// interstitial.
		string printed = Printed("click WatchVidNo", "wait 5");
		Assert.True(Shown(Game.Pnl_Score));
		Assert.Equal("Stage bonus : 0 coins", Game.stageBonusGameOverTxt.text);
		WordsFoundMenu list = Game.wordsFoundPanel.GetComponentInChildren<WordsFoundMenu>();
		Assert.StartsWith(Game.WordsFound.Count + " Word", list.wordFoundLabel.text);
		Assert.Equal(Game.WordsFound.Count, list.transform.childCount);
		Assert.Equal(30, PlayerPrefs.GetInt("CoinValue"));
		Assert.False(Shown(Game.addCoinsPanel));
		Assert.Contains("(interstitial ad)", printed);
		GameManager before = Game;
		Assert.Equal(5, PlayerPrefs.GetInt("HighScore"));
		Do("click Restart", "wait 0.1");
		Assert.NotSame(before, Game);
		Assert.True(Shown(Game.MainMenu));
		Do("click Btn_Play");
		GameManager.totalScore = 2;
		Do("click RunDestroyerCoroutine", "wait 1");
		Assert.Contains("high score 5", Screen);
		Assert.False(Shown(Game.highscoreObject));
	}

	[Fact]
	public void ReplayWaitsForTheCoinTallyThenStartsTheRoundClean()
	{
		StartRound();
		Calm();
		Do("wait 40");
		Assert.Equal(1, Game.stageBonusCount);
		GameManager.totalCoins = 100;
		// Restart pressed half a second into the tally is ignored, so the score panel stays and
		// the 100 coins are saved only once.
		Do("click RunDestroyerCoroutine", "wait 0.5", "click Restart", "wait 0.1");
		Assert.True(Shown(Game.Pnl_Score));
		Do("wait 2", "click Btn_Replay", "click Btn_NoToTempShip", "wait 0.1");
		Assert.False(Shown(Game.Pnl_Score));
		Assert.Equal(100, PlayerPrefs.GetInt("CoinValue"));
		Assert.True(Shown(Game.pauseBtn));
		Calm();
		// A second 40-second round gives -46 again, so the replay starts from the base speed; its
		// end pays a 25-coin stage bonus.
		Do("wait 40");
		Assert.Equal(-46f, Game.GridPrefab.GetComponent<ConstantForce>().force.y, 2);
		Do("click RunDestroyerCoroutine", "wait 1");
		Assert.Equal("Stage bonus : 25 coins", Game.stageBonusGameOverTxt.text);
	}

	[Fact]
	public void WatchingTheVideoRevivesTheShip()
	{
		StartRound();
		HitByObstacle();
		// Time stands still while the revive offer is up, and the revived ship comes back with its
		// edge collider off.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("(rewarded video ad)", Printed("click WatchVidYes", "wait 1"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown(Game.Ship));
		Assert.False(Game.Ship.GetComponent<EdgeCollider2D>().enabled);
		Assert.False(Shown(Game.Pnl_Score));
	}

	[Fact]
	public void BombTurnsObstaclesIntoCoinsThatScoreAndTheMagnetPullsThem()
	{
		Do("click mainmenu", "click OnLogIn");
		// The counter at 49 and its pref at 0 set up the achievement that ShowAchievements lists
		// after the bomb.
		GameManager.counterDestroyer = 49;
		PlayerPrefs.SetInt("counterDestroyer", 0);
		StartRound();
		WaitFor(() => Tagged("Obstacle").Length > 0);
		Game.GetComponent<ObstacleManager>().enabled = false;
		// Away from the obstacle and its alarm's shot.
		Do(Tagged("Obstacle")[0].transform.position.x < 540 ? "tap 1000 300" : "tap 100 300");
		WaitFor(() => Tagged("Obstacle")[0].transform.position.y < 1000);
		// Power-up 3 turns the only obstacle into a coin worth one point, and the magnet then
		// pulls it in, adding one to totalCoins.
		DropOnShip(3);
		Do("wait 0.1");
		Assert.Equal(1, GameManager.totalScore);
		Assert.Single(Tagged("Coin"));
		WaitFor(() => Tagged("Coin").Length == 0);
		Assert.Equal(1, GameManager.totalCoins);
		Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER", Printed("click ShowAchievements"));
	}

	[Theory]
	[InlineData(0, "freeze")]
	[InlineData(1, "double")]
	[InlineData(2, "shield")]
	[InlineData(4, "timeDown")]
	[InlineData(5, "timeUp")]
	[InlineData(6, "coinLoss")]
	public void EachPowerUpTakesEffectWhenTheShipTouchesIt(int index, string effect)
	{
		StartRound();
		Calm();
		Do("wait 8");
		DropOnShip(index);
		Do("wait 0.5");
		switch (effect)
		{
			case "freeze":
				Assert.True(ShipController.puf);
				float y = Object.FindObjectOfType<GridManager>().transform.position.y;
				Do("wait 1");
				Assert.Equal(y, Object.FindObjectOfType<GridManager>().transform.position.y);
				break;
			case "double": Assert.Equal("laser", Fire().name); break;
			case "shield":
				Assert.True(Shown(Game.Ship.transform.GetChild(1).gameObject));
				Object.Instantiate(Game.ObstaclePrefab, Game.Obstacles.transform).transform.position = Game.Ship.transform.position;
				Do("wait 0.1");
				Assert.Equal(1, GameManager.totalScore);
				Assert.Empty(Tagged("Obstacle"));
				break;
			case "timeDown": Assert.Equal(0.3f, Time.timeScale); break;
			case "timeUp":
				Assert.Equal(3.5f, Time.timeScale);
				Assert.Contains(GameManager.totalCoins, new[] { 50, 100, 150, 200 });
				break;
			case "coinLoss":
				Assert.Equal(0, GameManager.totalCoins);
				GameManager.totalCoins = 5;
				DropOnShip(index);
				Do("wait 0.5");
				// Coin loss takes nothing from 0 coins and one coin from 5.
				Assert.Equal(4, GameManager.totalCoins);
				break;
		}
		// Another 18 seconds outlast every effect: freeze, double and shield must be off, and time
		// must run at 1 again.
		Do("wait 18");
		Assert.False(ShipController.puf || ShipController.pud || Shown(Game.Ship.transform.GetChild(1).gameObject));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void OnlyTheDoubleShipDoublesPowerUpTimes()
	{
		// Ship 1 keeps the double shot past 6 seconds and ship 3 does not, so only ship 1 doubles
		// the time.
		PlayerPrefs.SetInt("CurrentShip", 1);
		StartRound();
		Calm();
		DropOnShip(1);
		Do("wait 6");
		Assert.True(ShipController.pud);
		Do("click PauseGame", "click GoToHome");
		PlayerPrefs.SetInt("CurrentShip", 3);
		Do("click Btn_Play");
		Calm();
		DropOnShip(1);
		Do("wait 6");
		Assert.False(ShipController.pud);
	}

	/// <summary>A power-up falls onto the ship.</summary>
	static void DropOnShip(int powerUp)
	{
		// The power-up is spawned under PowerUps' first child, right at the ship's position, so
		// the touch happens within the next frames.
		Object.Instantiate(Game.GetComponent<PowerUpsManager>().powerUps[powerUp], Game.PowerUps.transform.GetChild(0)).transform.position = Game.Ship.transform.position;
	}

	static Sprite Fire()
	{
		Do("click Fire");
		return Tagged("Bullet").Last().GetComponent<UnityEngine.UI.Image>().sprite;
	}

	[Theory]
	[InlineData("click Btn_YesToTempShip")]
	[InlineData("click Btn_NoToTempShip")]
	[InlineData("key Escape")]
	public void ReplayOffersTheTemporaryShipAndEachAnswerRestartsTheRound(string answer)
	{
		StartRound();
		Do("click RunDestroyerCoroutine", "wait 3", "click Btn_Replay");
		Assert.True(Shown(Game.Pnl_RequestTempShip));
		Assert.False(Shown(Game.Pnl_Score));
		string printed = Printed(answer, "wait 0.1");
		// Only the yes answer plays a rewarded video, but every answer closes the offer and brings
		// the ship back.
		Assert.Equal(answer.Contains("Yes"), printed.Contains("(rewarded video ad)"));
		Assert.False(Shown(Game.Pnl_RequestTempShip));
		Assert.True(Shown(Game.Ship));
	}

	/// <summary>
	/// Each step multiplies the force by a tier factor: -25 becomes -31.25 (×1.25), -50 becomes
	/// -52.5 (×1.05), and -56 stays. The obstacle force, taken over -40, must change by the same
	/// ratio.
	/// </summary>
	[Theory]
	[InlineData(-25f, -31.25f)]
	[InlineData(-50f, -52.5f)]
	[InlineData(-56f, -56f)]
	public void SpeedStepsEveryThirtySecondsByTier(float force, float expected)
	{
		StartRound();
		Calm();
		Game.GridPrefab.GetComponent<ConstantForce>().force = new Vector3(0, force, 0);
		Do("wait 32");
		Assert.Equal(expected, Game.GridPrefab.GetComponent<ConstantForce>().force.y, 2);
		Assert.Equal(expected / force, Game.ObstaclePrefab.GetComponent<ConstantForce2D>().force.y / -40f, 2);
	}

	[Fact]
	public void ExpertUnlocksOnTheSecondRowTurnedToCoins()
	{
		Do("click mainmenu", "click OnLogIn");
		StartRound();
		Calm();
		ShootAFormation(FallingRow());
		// The first formation counts toward Expert, and the second brings the word counter to 2,
		// which unlocks the achievement.
		Assert.Equal(1, GameManager.counterExpert);
		Do("wait 8");
		ShootAFormation(FallingRow());
		Assert.Equal(2, GameManager.counterWordsworth);
		Assert.Contains("ACHIEVEMENT_ID_EXPERT", Printed("click ShowAchievements"));
	}
}
