/*
 * Multiplayer tests: Match enters the lobby and finds a match, and the opponent commands make the
 * first other Photon player score, crash or leave. Each test checks the MultiResult text, and that
 * every way home leaves the room and ends the round.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : Play
{
	static string Result { get { return GameObject.Find("MultiResult").GetComponent<Text>().text; } }

	static void Match()
	{
		Do("click mainmenu", "click ChangeControls", "click OpenMultiplayerLobby");
		Assert.True(Shown(Game.MultiplayerLobbyPanel));
		Do("click FindMatch");
		Assert.True(Shown(Game.GameScene) && Shown(Game.MultiplayerScorePanel));
		Assert.False(Shown(Game.MultiplayerLobbyPanel));
		Calm();
	}

	[Theory]
	[InlineData("click GoToHome")]
	[InlineData("key Escape")]
	[InlineData("in match")]
	public void OpponentCrashWinsTheMatchAndEveryWayHomeLeavesTheRoomAndTheRound(string home)
	{
		Match();
		Do("wait 8");
		if (home == "in match") Do("key Escape");
		else
		{
			Do("opponent dead", "wait 0.5");
			Assert.True(Shown(Game.MultiplayerFinish));
			Assert.Equal("You Win !\nOpponent Crashed", Result);
			Do(home);
		}
		Assert.True(Shown(Game.MainMenu));
		Assert.Null(PhotonNetwork.room);
		// A second match must start clean, with one row and no leftover obstacles.
		Do("click OpenMultiplayerLobby", "click FindMatch", "wait 1");
		Assert.Single(All<GridManager>());
		Assert.Empty(Tagged("Obstacle"));
	}

	[Theory]
	[InlineData("crash", 0, "You Lost !\nYour Ship Crashed")]
	[InlineData("time", 0, "Draw")]
	[InlineData("time", 4, "You Lost !\nScored Less")]
	[InlineData("word", 2, "You Won !\nScored High")]
	[InlineData("leaves", 0, "You Win !\nOpponent Left")]
	public void TheResultComesFromCrashesThenScores(string end, int opponentScore, string result)
	{
		Match();
		Do("opponent score " + opponentScore);
		if (end == "word") ShootAFormation(FallingRow());
		if (end == "leaves") Do("opponent leaves");
		// A crash ends the match at once; otherwise the 62-second wait lets it run out, and scores
		// decide.
		if (end == "crash") Do("click RunDestroyerCoroutine", "wait 1");
		else Do("wait 62");
		Assert.Equal(result, Result);
		Assert.Equal(PhotonNetwork.player.GetScore().ToString(), Game.MultiplayerFinish.transform.Find("MyScore").Find("Score").GetComponent<Text>().text);
	}
}
