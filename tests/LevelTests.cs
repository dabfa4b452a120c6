/*
 * Plays a level from the prefs StartLevel sets and checks what the Game scene does with them: the
 * hint pause, the countdown shown from GPTime, hit text and scores, level completion, game over,
 * the continue countdown and the pause menu. Time moves only by "wait", and results are read from
 * on-screen texts and PlayerPrefs, including the return to Main.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play {

	[Fact]
	public void FirstLevelStartsPausedBehindTheHint() {
		// LevelBonus starts at 9 so that its reset to 0 on entering the level shows.
		Run("pref string Musics True", "pref int LevelBonus 9");
		Time.timeScale = 0f;
		Printed();
		StartLevel(hintSeen: false);
		GamePlayController play = Find<GamePlayController>("GamePlayController");
		Assert.True(play.Musics.isPlaying);
		Run("wait 1");
		// While the hint is up the timer text stays empty; one second after the hint closes it
		// reads 2:04, counted from GPTime 125.7.
		Assert.Equal("", Text("GameTimerTxt"));
		Run("call Hint OnButton", "wait 1");
		Assert.Equal("2:04", Text("GameTimerTxt"));
		string printed = Printed();
		Assert.Contains("analytics screen: Game Play Screen", printed);
		Assert.Contains("analytics event: Game Play  Rifle Level 0 / Playing", printed);
		Assert.Equal(0, PlayerPrefs.GetInt("LevelBonus"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AllAds.Instance.isBannerOnScreen());
		Assert.Equal("6", Text("targetText"));
		Assert.Equal("Animal(s) Remaining", Text("progressTxt"));
	}

	[Fact]
	public void SniperLevelsTargetDeerOnlyAndMusicNeedsTrue() {
		StartLevel("Sniper");
		// Sniper levels count only the 3 deer, where the Rifle level counts 6, and music stays off
		// because Musics is not set to True.
		Assert.Equal("3", Text("targetText"));
		Assert.Equal("Deer(s) Remaining", Text("progressTxt"));
		Assert.False(Find<GamePlayController>("GamePlayController").Musics.isPlaying);
	}

	[Fact]
	public void AnimalsArePlacedOnTheGroundRabbitsFirst() {
		StartLevel();
		Run("wait 0.5");
		GameObject[] animals = GameObject.FindGameObjectsWithTag("EnemyBody");
		// The one rhino in the prefs appears as a Boar object.
		Assert.Equal("Rabit Rabit Rabit Rabit Deer Deer Deer Bear Bear Boar", string.Join(" ", animals.Select(a => a.name.Replace("Obj(Clone)", ""))));
		Assert.All(animals, animal => Assert.Equal(0f, animal.transform.position.y));
	}

	[Fact]
	public void TimerCountsDownAndStopsAtZero() {
		StartLevel();
		// 125.7 seconds shows as 2:05; 60 seconds later it reads 1:05, and after 130 it holds at
		// 0:00 instead of going negative.
		Assert.Equal("2:05", Text("GameTimerTxt"));
		Run("wait 60");
		Assert.Equal("1:05", Text("GameTimerTxt"));
		Run("wait 70");
		Assert.Equal("0:00", Text("GameTimerTxt"));
	}

	[Fact]
	public void HitsShowAndFadeAndScoresAddUp() {
		StartLevel();
		Run("call GamePlayController getHitPoint Head", "wait 1.5");
		Text hit = Find<Text>("hitText");
		Assert.Equal("Head Shot", hit.text);
		// The hit text is fully shown 1.5 seconds after the hit and fully faded one second later.
		Assert.Equal(1f, hit.alpha);
		Run("wait 1");
		Assert.Equal(0f, hit.alpha);
		Run("call GamePlayController getScore 30", "call GamePlayController getScore 20", "call GamePlayController addBonus 15",
			"call GamePlayController addBonus 5");
		// Scores add up to 30 + 20 = 50; bonuses go separately into LevelBonus, 15 + 5 = 20.
		Assert.Equal("50", Text("scoreTxt", "GamePlayController"));
		Assert.Equal(50, PlayerPrefs.GetInt("PlayerGameScore"));
		Assert.Equal(20, PlayerPrefs.GetInt("LevelBonus"));
	}

	[Fact]
	public void CompletedLevelAdvancesAndReturnsToTheResults() {
		Run("pref int WinterRifle_Level 4", "pref int WinterRifle_LevelComp 5");
		StartLevel();
		Run("call GamePlayController OnGameComplete");
		Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
		// LevelComp moves from 5 to 6 because it is one above the finished level 4; with level 2
		// it stays at 5.
		Assert.Equal(6, PlayerPrefs.GetInt("WinterRifle_LevelComp"));
		Run("wait 2");
		// Two seconds in, the black overlay is mid-fade; by 3.1 seconds an ad has shown and Main
		// is loaded.
		Assert.InRange(Find<Image>("blacky").alpha, 0.3f, 0.7f);
		Printed();
		Run("wait 1.1");
		Assert.Contains("Unity ad shown", Printed());
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(Shown("LevelSelection"));
		Assert.NotNull(Find<GameUp>("GameUp Menu"));
		// A level run without the ad manager still leaves.
		Object.Destroy(AllAds.Instance.gameObject);
		StartLevel();
		Run("call GamePlayController OnGameComplete", "wait 3.1");
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void LevelCompStaysUnlessOneAboveTheLevel() {
		Run("pref int WinterRifle_Level 2", "pref int WinterRifle_LevelComp 5");
		StartLevel();
		Run("call GamePlayController OnGameComplete");
		Assert.Equal(5, PlayerPrefs.GetInt("WinterRifle_LevelComp"));
	}

	[Fact]
	public void GameOverReturnsToTheResults() {
		StartLevel();
		Run("call GamePlayController GameOver", "wait 2.5");
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.NotNull(Find<GameOver>("GameUp Menu"));
	}

	[Fact]
	public void ContinueCountdownDrainsTheBarThenEndsTheGame() {
		StartLevel();
		Run("call GamePlayController OnContinue", "wait 2.5");
		Assert.NotNull(GameObject.Find("ContinueObj"));
		Assert.Null(GameObject.Find("ControllerObj"));
		Assert.Null(GameObject.Find("Player"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyBody"));
		Run("wait 5");
		// After OnContinue the level is torn down; five seconds into the countdown the bar is
		// about half drained, and the countdown ends in GameOver.
		Assert.InRange(Find<Image>("ContinueBar").fillAmount, 0.4f, 0.6f);
		Run("wait 6");
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
		Run("wait 2.5");
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("True")]
	[InlineData("False")]
	public void PauseFreezesTheTimerAndItsButtonsLeaveTheLevel(string sounds) {
		Run("pref string Sounds " + sounds);
		StartLevel();
		Run("call GamePlayController Hud pause", "wait 2");
		Assert.Equal(1, Count("PauseMenu"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("2:05", Text("GameTimerTxt"));
		GamePlayController first = Find<GamePlayController>("GamePlayController");
		Run("call GamePlayController pauseButtonsAction replay", "wait 0.1");
		Assert.NotSame(first, Find<GamePlayController>("GamePlayController"));
		// Replay builds a fresh controller and leaves a positive Timer saved.
		Assert.True(PlayerPrefs.GetFloat("Timer") > 0f);
		Run("call GamePlayController Hud pause", "call GamePlayController pauseButtonsAction main", "wait 0.1");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
		Assert.Equal(1f, Time.timeScale);
	}
}
