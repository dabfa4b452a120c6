/*
 * Tests the results screen after a win, after a loss, on collecting, and for the review prompt.
 * Each test opens the screen through Results with a status name, drives it with Run commands and
 * method calls, then checks label text, PlayerPrefs values, object counts and printed log lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests : Play {

	[Fact]
	public void WinShowsTheRewardsThenAnimatesTheXpBar() {
		Results("GameUp");
		// The three reward labels and the score label are read in one pass, in the order of the
		// name array.
		Assert.Equal(new[] { "50", "2", "10", "77" }, new[] { "LevelRewardCash", "LevelRewardGold", "BonusRewardCash", "ScoreTxt" }.Select(name => Text(name)).ToArray());
		Assert.Equal(3, PlayerPrefs.GetInt("curr_xp"));
		Assert.Equal(77, PlayerPrefs.GetInt("player_score"));
		Assert.Contains("analytics event: Game Completed", Printed());
		// After 1.2 seconds the XP bar reads 2/100, but the collect button shows only after a
		// further 0.5 seconds.
		Run("wait 1.2");
		Assert.Equal("2/100", Text("XPNeededTxt"));
		Assert.Null(GameObject.Find("CollectButtton"));
		Run("wait 0.5");
		Assert.NotNull(GameObject.Find("CollectButtton"));
		// A reward above the new level's need: the bar stops full at that need.
		Run("pref int curr_lvl 4", "pref int XpReward 1650", "scene Main", "wait 760");
		Assert.Equal("1450/1450", Text("XPNeededTxt"));
		Assert.NotNull(GameObject.Find("CollectButtton"));
	}

	[Fact]
	public void LossShowsBonusAndScoreWithCollectAtOnce() {
		Results("GameOver");
		Assert.Equal("10", Text("BonusRewardCash"));
		Assert.Equal("77", Text("ScoreTxt"));
		Assert.NotNull(GameObject.Find("CollectButtton"));
		Assert.Equal(0, PlayerPrefs.GetInt("curr_xp"));
		Assert.Contains("analytics event: Game Over", Printed());
	}

	[Fact]
	public void CollectCountsTheRewardsUpAndClosesThePanel() {
		Results("GameOver");
		// Setting isOver first lets the test check that collectReward clears it.
		GamePlayController.isOver = true;
		// The two-second wait lets the count-up finish before the totals are read.
		Run("call \"GameUp Menu\" collectReward", "wait 2");
		Assert.Equal(560, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(22, PlayerPrefs.GetInt("total_gold"));
		Assert.False(PlayerPrefs.HasKey("CashReward") || PlayerPrefs.HasKey("GameStatus") || PlayerPrefs.HasKey("PlayerGameScore"));
		Assert.False(GamePlayController.isOver);
		Assert.Equal(0, Count("GameUp Menu"));
		Assert.Contains("BroadcastMessage UpdateRecords", Printed());
	}

	[Fact]
	public void ReviewIsAskedFromTheThirdResultsOnUntilDone() {
		// No popup exists before any of the first three screens; it first appears after the third
		// Continue.
		for (int screen = 1; screen <= 3; screen++) {
			Assert.Equal(0, Count("popup(Clone)"));
			Results("GameOver");
			Run("call \"GameUp Menu\" Continue");
		}
		Assert.Contains("AdMob interstitial shown", Printed());
		Assert.Equal("REVIEW", Text("buttonTxt", "popup(Clone)"));
		Run("call popup(Clone) OnButton");
		Assert.Contains("open URL", Printed());
		// Once the review button has been pressed, three more results screens raise no popup.
		for (int screen = 1; screen <= 3; screen++) {
			Results("GameOver");
			Run("call \"GameUp Menu\" Continue");
		}
		Assert.Equal(0, Count("popup(Clone)"));
	}
}
