/*
 * Menu tests drive the game with the command strings Host.Run parses, then check GameManager's
 * panels and texts, PlayerPrefs and the text Host.Show returns. Relaunch tests what persists
 * across launches: prefs written before it, directly or through SetLastOpened, are what the next
 * launch reads. Most tests begin with click mainmenu to leave the splash scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	/// <summary>
	/// Stores midnight daysAgo days before today as DateTime.ToBinary text, together with the day
	/// reached. SetLastOpened(1, 3) means the game was last opened yesterday, on day 3.
	/// </summary>
	static void SetLastOpened(int daysAgo, int day)
	{
		PlayerPrefs.SetString("GameLastOpenedTime", DateTime.Today.AddDays(-daysAgo).ToBinary().ToString());
		PlayerPrefs.SetInt("DayNumber", day);
	}

	[Fact]
	public void FirstLaunchGoesFromSplashToTheMenuWithDefaults()
	{
		// Before the menu loads there is no GameManager, so Show returns exactly the splash text.
		Assert.Equal("splash screen\n", Screen);
		Do("click mainmenu");
		Assert.True(Shown(Game.MainMenu) && Shown(Game.RewardPanel));
		Assert.Equal(Controls.Tap, Game.controls);
		Assert.Equal(1, PlayerPrefs.GetInt("DayNumber"));
		Assert.Equal("ON", Game.VolumeTxt.text);
		Assert.Equal(1f, GameObject.Find("bgSound").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void VolumeAndControlsAreRestoredOnTheNextLaunch()
	{
		// The VolumeTxt argument names the object whose component fills the method's parameter.
		// Two ChangeControls clicks go from Tap through Touch to Tilt.
		Do("click mainmenu", "click Btn_ToSettingInfo", "click Btn_VolumeContoller VolumeTxt", "click ChangeControls", "click ChangeControls");
		Assert.Equal("OFF", Game.VolumeTxt.text);
		// This is set before the relaunch because, while the tutorial is not done, controls come
		// back as Tap, as the next test checks.
		PlayerPrefs.SetInt("Tutorial", 1);
		Relaunch();
		Do("click mainmenu");
		Assert.Equal("OFF", Game.VolumeTxt.text);
		Assert.Equal(0f, GameObject.Find("coinSound").GetComponent<AudioSource>().volume);
		Assert.Equal(Controls.Tilt, Game.controls);
		Do("click Btn_VolumeContoller VolumeTxt");
		Assert.Equal("ON", Game.VolumeTxt.text);
		Assert.Equal(0, PlayerPrefs.GetInt("volCount"));
	}

	[Fact]
	public void TillTheTutorialIsDoneControlsGoBackToTap()
	{
		Do("click mainmenu", "click ChangeControls");
		Relaunch();
		Do("click mainmenu");
		Assert.Equal(Controls.Tap, Game.controls);
	}

	[Fact]
	public void ChangeControlsCyclesAndSaves()
	{
		Do("click mainmenu");
		// Starting from Tap, the cycle runs Touch, Tilt, Tap. Each value's int is both the saved
		// pref and the index of its sprite.
		foreach (Controls expected in new[] { Controls.Touch, Controls.Tilt, Controls.Tap })
		{
			Do("click ChangeControls");
			Assert.Equal(expected, Game.controls);
			Assert.Equal((int)expected, PlayerPrefs.GetInt("controls"));
			Assert.Equal(Game.controlsOptionsSprite[(int)expected], Game.controlsImage.sprite);
		}
	}

	[Fact]
	public void NextDayLaunchAdvancesTheDailyRewardAndCoinsAreRedeemed()
	{
		SetLastOpened(1, 3);
		Relaunch();
		Do("click mainmenu");
		Assert.True(Shown(Game.RewardPanel));
		Assert.Equal(4, PlayerPrefs.GetInt("DayNumber"));
		Assert.Equal("4", Game.DayCounter.text);
		// The 9 reaches an int parameter through Host.Click's parsing; the wait lets the redeem
		// finish and the panel close.
		Do("click Btn_RedeemCoins 9", "wait 1");
		Assert.Equal(3, PlayerPrefs.GetInt("CoinValue"));
		Assert.Equal("0", Game.TextCoins.text);
		Assert.DoesNotContain("RewardPanel", Screen);
	}

	/// <summary>
	/// The rows cover three cases. Yesterday on day 6 wraps to day 1 with the panel. Two days ago
	/// on day 4 restarts at 1 with the panel. Today on day 4 keeps day 4 without the panel.
	/// </summary>
	[Theory]
	[InlineData(1, 6, 1, true)]
	[InlineData(2, 4, 1, true)]
	[InlineData(0, 4, 4, false)]
	public void DailyRewardDays(int daysAgo, int day, int expectedDay, bool panel)
	{
		SetLastOpened(daysAgo, day);
		Relaunch();
		Do("click mainmenu");
		Assert.Equal(expectedDay, PlayerPrefs.GetInt("DayNumber"));
		Assert.Equal(panel, Shown(Game.RewardPanel));
	}

	[Fact]
	public void TutorialOpensOnceThenPlayStartsAndHelpReturnsToTheMenu()
	{
		Do("click mainmenu", "click Btn_Play");
		Assert.True(Shown(Game.Help));
		Do("click Btn_ContinueAfterTutorial");
		Assert.False(Shown(Game.Help));
		Assert.True(Shown(Game.GameScene) && Shown(Game.WelcomeNote));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		// After the relaunch the tutorial is done, so Help opened from the menu returns to the
		// menu instead of starting play.
		Relaunch();
		Do("click mainmenu", "click Btn_ToHelp");
		Assert.True(Shown(Game.Help));
		Do("click Btn_ContinueAfterTutorial");
		Assert.True(Shown(Game.MainMenu));
		Assert.False(Shown(Game.GameScene));
		Do("click Btn_ToLevels");
		Assert.True(Shown(Game.GameScene));
	}

	[Fact]
	public void PauseStopsTheRowsAndResumeGoesOn()
	{
		StartRound();
		Do("wait 8", "click PauseGame");
		// This is the first row's height right after pausing. A second later it must not have
		// moved, and after resuming it must be lower.
		float y = Game.GridContainer.transform.GetChild(0).position.y;
		Do("wait 1");
		Assert.True(Shown(Game.PausePanel));
		Assert.Equal(y, Game.GridContainer.transform.GetChild(0).position.y);
		Do("click ResumeGame", "wait 1");
		Assert.True(Game.GridContainer.transform.GetChild(0).position.y < y);
		Do("click PauseGame", "click GoToHome");
		Assert.True(Shown(Game.MainMenu));
		// Going home from a paused round must restore time, and the next Play must leave a single
		// row.
		Assert.Equal(1f, Time.timeScale);
		Do("click Btn_Play", "wait 1");
		Assert.Single(All<GridManager>());
	}

	[Fact]
	public void BackKeyInARoundAsksToQuitAndThenRestarts()
	{
		StartRound();
		Do("wait 8", "key Escape");
		Assert.True(Shown(Game.Pnl_QuitGame));
		float y = Game.GridContainer.transform.GetChild(0).position.y;
		Do("wait 1");
		Assert.Equal(y, Game.GridContainer.transform.GetChild(0).position.y);
		Do("click noQuit", "wait 1");
		Assert.True(Game.GridContainer.transform.GetChild(0).position.y < y);
		Do("key Escape");
		GameManager before = Game;
		// With the quit panel open again, this second Escape reloads the scene, bringing a new
		// GameManager on the main menu. From the menu, Escape asks to quit and yesQuit sets
		// Application.quitting.
		Do("key Escape");
		Assert.NotSame(before, Game);
		Assert.True(Shown(Game.MainMenu));
		Do("key Escape");
		Assert.True(Shown(Game.Pnl_QuitGame));
		Do("click yesQuit");
		Assert.True(Application.quitting);
	}

	[Theory]
	[InlineData("OpenMultiplayerLobby", "MainMenu")]
	[InlineData("OpenShop", "MainMenu")]
	[InlineData("Btn_ToShop", "MainMenu")]
	[InlineData("Btn_ToSettingInfo", "MainMenu")]
	[InlineData("Btn_ToHelp", "MainMenu")]
	[InlineData("openCredits", "SettingsInfo")]
	[InlineData("openContactUs", "SettingsInfo")]
	[InlineData("openLanguage", "SettingsInfo")]
	[InlineData("GetFreeCoins", "ShopFromStore")]
	public void BackKeyClosesEachPanel(string open, string back)
	{
		Do("click mainmenu", "wait 0.1");
		// Panels that open from settings or the shop are reached through their parent first.
		if (back != "MainMenu") Do(back == "SettingsInfo" ? "click Btn_ToSettingInfo" : "click Btn_ToShop");
		// The screen is captured before opening; Escape must bring it back exactly, and the field
		// named by back is checked directly.
		string before = Screen;
		Do("click " + open, "key Escape");
		Assert.True(Shown((GameObject)typeof(GameManager).GetField(back).GetValue(Game)));
		Assert.Equal(before, Screen);
	}

	[Fact]
	public void SettingsToggleSoundAndVibrationAndOpenTheLinks()
	{
		Do("click mainmenu", "click Btn_ToSettingInfo");
		Do("click Btn_VolumeContoller VolumeTxt");
		Assert.Equal("OFF", Game.VolumeTxt.text);
		Assert.Equal(0f, Game.ExpSoundPref.GetComponent<AudioSource>().volume);
		Do("click Btn_VibrationContoller Vibration");
		Assert.True(GameManager.vibActive);
		Assert.Equal(1f, Game.Vibration.transform.GetChild(0).GetComponent<Image>().color.a);
		// The contact and social buttons are checked through the open line each one prints,
		// carrying its address.
		Assert.Contains("open mailto:hi@examplestudio.example?subject=Support%20", Printed("click openContactUs", "click SendEmail"));
		Assert.Contains("facebook.com", Printed("click BtnToFBnTwitter 0"));
		Assert.Contains("twitter.com", Printed("click BtnToFBnTwitter 1"));
		Do("click closeSettingOptions", "click openCredits");
		Assert.True(Shown(Game.Credits));
		Do("click closeSettingOptions", "click openLanguage");
		Assert.True(Shown(Game.languagePnl));
	}

	[Fact]
	public void PlayGamesSignsInShowsAchievementsAndTheReportedScoreAndSignsOut()
	{
		Do("click mainmenu", "click Btn_ToSettingInfo");
		Assert.True(Shown(Game.signinGO));
		Do("click OnLogIn");
		Assert.True(Shown(Game.signOutGO) && !Shown(Game.signinGO));
		Assert.Contains("achievements: ", Printed("click ShowAchievements"));
		StartRound();
		// The score is set directly. RunDestroyerCoroutine ends the round, and the wait lets the
		// score be reported before the leaderboard prints it.
		GameManager.totalScore = 12;
		Do("click RunDestroyerCoroutine", "wait 1");
		Assert.Contains("leaderboard: LEADERBOARD_LETTER_HUNTER_ID 12", Printed("click Btn_ToLeaderboard"));
		Do("click GoToHome", "click Btn_ToSettingInfo", "click OnLogOut", "wait 1.1");
		Assert.True(Shown(Game.signinGO) && !Shown(Game.signOutGO));
	}

	[Fact]
	public void ShopGivesFreeCoinsByVideoAndNoAdsStaysUnpaid()
	{
		Do("click mainmenu", "click Btn_ToShop", "click GetFreeCoins");
		Assert.Equal("Watch Ad to get 250 coins", Game.PopUpMsg.text);
		Do("click PopUpBtn");
		Assert.Equal(250, PlayerPrefs.GetInt("CoinValue"));
		Assert.False(Shown(Game.PopUpPnl));
		Do("click OpenShop");
		Assert.True(Shown(Game.noAdsBtn));
		// Host.Click refuses the purchase callback, and the store fails until IAPButton.storePays
		// is set, so Ads stays 0 until the second buy.
		Assert.Contains("no button NoAdsCallBack", Printed("click NoAdsCallBack"));
		Assert.Contains("failed", Printed("buy noads"));
		Assert.Equal(0, PlayerPrefs.GetInt("Ads"));
		UnityEngine.Purchasing.IAPButton.storePays = true;
		Do("buy noads");
		Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
		Do("click GoToHome", "click OpenShop");
		Assert.False(Shown(Game.noAdsBtn));
	}

	[Fact]
	public void ShareScoreOpensTheShareSheetWithTheScore()
	{
		Do("click mainmenu");
		GameManager.totalScore = 7;
		string printed = Printed("click ShareScore");
		Assert.Contains("android.content.Intent.ACTION_SEND", printed);
		Assert.Contains("Can you beat my score 7", printed);
	}
}
