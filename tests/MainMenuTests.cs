/*
 * Starts the Main scene fresh and checks the menu controller: the defaults it writes to
 * PlayerPrefs, the header texts and energy bar, which menu canvas is visible, the ad and analytics
 * start-up lines, menu navigation and Back, and the counting and table rules for cash, gold, XP,
 * level, energy, power-ups and kills. A menu counts as shown when its CanvasGroup alpha is exactly
 * 1.
 */
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Play {

	[Fact]
	public void StartWritesDefaultsShowsTheHeaderAndStartsTheAds() {
		string printed = Printed();
		string[] keys = { "total_cash", "total_gold", "curr_energy", "total_energy", "curr_xp", "curr_lvl", "hunt" };
		// These are the defaults other tests rely on: 500 cash, 20 gold, 10 of 10 energy, and
		// level 1 with no XP.
		Assert.Equal(new[] { 500, 20, 10, 10, 0, 1, 0 }, keys.Select(key => PlayerPrefs.GetInt(key)).ToArray());
		Assert.Equal(new[] { "500", "20", "0/100", "1" }, new[] { "cashTxt", "goldTxt", "xpText", "lvlTxt" }.Select(name => Text(name)).ToArray());
		Assert.Equal(1f, Find<Image>("energyBar").fillAmount);
		// Only the main menu's canvas group is visible at start.
		Assert.Equal(new[] { "MainMenu" }, Engine.Objects.Where(go => go.GetComponent<CanvasGroup>()?.alpha > 0f).Select(go => go.name).ToArray());
		Assert.Equal("Exit", Text("backBtnTxt"));
		Assert.True(Advertisement.isInitialized);
		Assert.True(HZIncentivizedAd.isAvailable() && HZVideoAd.IsAvailable());
		Assert.Contains("Heyzap started", printed);
		Assert.Contains("AdMob set up", printed);
		Assert.Contains("AdMob interstitial loaded", printed);
		Assert.True(AllAds.Instance.isBannerOnScreen());
		Assert.Contains("analytics session started", printed);
		Assert.Contains("analytics screen: Home Screen", printed);
		AllAds first = AllAds.Instance;
		// Reloading Main keeps the same ad manager and makes no second one.
		Run("scene Main");
		Assert.Same(first, AllAds.Instance);
		Assert.Equal(1, Count("AllAds"));
	}

	[Fact]
	public void MenusAndTasksOpenAloneAndExitAsksOnce() {
		Run("call GameController OpenMenu LevelSelection", "call GameController OpenTask Task2");
		Assert.True(Shown("LevelSelection") && !Shown("MainMenu"));
		Assert.NotNull(GameObject.Find("LiveDeerObj"));
		Assert.Equal("Back", Text("backBtnTxt"));
		Assert.True(Shown("Task2") && !Shown("Task1"));
		Run("call GameController OpenMenu DailySpin");
		Assert.Null(GameObject.Find("LiveDeerObj"));
		Printed();
		Run("call GameController Back");
		Assert.True(Shown("MainMenu"));
		Assert.Contains("Unity ad shown", Printed());
		// Back from the main menu followed by two Escape presses opens a single exit popup.
		Run("call GameController Back", "key Escape", "key Escape");
		Assert.Equal(1, Count("Exit"));
		Assert.Equal("Yes", Text("buttonTxt", "Exit"));
		Assert.Contains("Unity ad shown", Printed());
		Assert.Null(GameObject.Find("Claim"));
		Run("call Exit OnButton");
		Assert.True(Engine.quit);
	}

	[Theory]
	[InlineData("SeasonSelection", "MainMenu", "Home Screen")]
	[InlineData("LevelSelection", "SeasonSelection", "Season Screen")]
	[InlineData("Tasks", "MainMenu", "Home Screen")]
	[InlineData("GunStore", "LevelSelection", "Level Selection Screen")]
	[InlineData("GameStore", "MainMenu", "Home Screen")]
	[InlineData("HealthPacks", "MainMenu", "Home Screen")]
	[InlineData("Settings", "MainMenu", "Home Screen")]
	[InlineData("MoreGames", "MainMenu", "Home Screen")]
	public void BackOpensTheParentMenuAndSendsItsView(string menu, string parent, string view) {
		Run("call GameController OpenMenu " + menu);
		Printed();
		Run("call GameController Back");
		Assert.True(Shown(parent));
		Assert.Contains("analytics view: " + view, Printed());
	}

	[Fact]
	public void CashAndGoldCountUpThenStoreTheExactTotal() {
		Run("call GameController UpdateCash 250", "call GameController UpdateGold 5", "wait 0.3");
		// While counting, the cash text is cyan and shows a value between the old and new totals;
		// PlayerPrefs still holds 500 until the count ends.
		Assert.Equal(Color.cyan, Find<Text>("cashTxt").color);
		Assert.InRange(int.Parse(Text("cashTxt")), 510, 740);
		Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
		Run("wait 3");
		// Once the count is done, 500 + 250 = 750 is stored, the text turns white, and gold ends
		// at 20 + 5 = 25.
		Assert.Equal(750, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal("750", Text("cashTxt"));
		Assert.Equal(Color.white, Find<Text>("cashTxt").color);
		Assert.Equal(25, PlayerPrefs.GetInt("total_gold"));
		Assert.Equal("25", Text("goldTxt"));
		Run("call GameController UpdateCash 250", "call GameController UpdateGold 5", "wait 0.2", "call GameController UpdateCash 100",
			"call GameController UpdateGold 3", "wait 5");
		// Overlapping counts still store the exact sums: 750 + 250 + 100 = 1100 and 25 + 5 + 3 =
		// 33.
		Assert.Equal(1100, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(33, PlayerPrefs.GetInt("total_gold"));
	}

	[Fact]
	public void XpCarriesOverIntoTheNextLevelOfTheTable() {
		Run("call GameController UpdateXP 50");
		Assert.Equal("50/100", Text("xpText"));
		Run("call GameController UpdateXP 80");
		// Level 1 needs 100 XP, so 50 + 80 = 130 gives level 2 with 30 carried over and a need of
		// 200.
		Assert.Equal(30, PlayerPrefs.GetInt("curr_xp"));
		Assert.Equal("30/200", Text("xpText"));
		Assert.Equal("2", Text("lvlTxt"));
		Run("call GameController UpdateLevel 1", "call GameController UpdateScore 40");
		Assert.Equal("Level 1 Up", Text("callback"));
		Assert.Equal(3, PlayerPrefs.GetInt("curr_lvl"));
		Assert.Equal("40", Text("scoreTxt"));
		Run("pref int curr_lvl 6", "scene Main", "call GameController UpdateXP 10");
		// At level 6 the need is 1100, and the 30 kept plus 10 shows as 40/1100.
		Assert.Equal("40/1100", Text("xpText"));
	}

	[Fact]
	public void CarryOverThatStillMeetsTheOldNeedLevelsUpAgain() {
		Run("call GameController UpdateXP 250");
		// 250 - 100 = 150 still meets the old need of 100, so another 100 is taken, leaving 50 at
		// level 3, whose need is 350.
		Assert.Equal(50, PlayerPrefs.GetInt("curr_xp"));
		Assert.Equal(3, PlayerPrefs.GetInt("curr_lvl"));
		Assert.Equal("50/350", Text("xpText"));
	}

	[Fact]
	public void EnergyIsSpentAndBoughtForCash() {
		Run("call GameController PurchaseEnergy");
		Assert.Equal("Energy FULL", Text("titleTxt", "EnergyPurchase"));
		Run("call EnergyPurchase OnClose", "call GameController UpdateEnergy 1");
		// Spending 1 of 10 energy leaves the bar at 0.9; refilling to 10 costs 100 cash, taking it
		// from 500 to 400.
		Assert.Equal(0.9f, Find<Image>("energyBar").fillAmount, 3);
		Run("call GameController PurchaseEnergy", "call EnergyPurchase OnButton");
		Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
		Assert.Equal(400, PlayerPrefs.GetInt("total_cash"));
		Run("pref int total_cash 50", "call GameController UpdateEnergy 1", "call GameController PurchaseEnergy", "call NotEnoughCash OnButton");
		// Without 100 cash the purchase is refused and the popup's button opens the game store.
		Assert.Equal(50, PlayerPrefs.GetInt("total_cash"));
		Assert.True(Shown("GameStore"));
	}

	[Fact]
	public void EnergyBelowZeroRefillsToTen() {
		Run("call GameController UpdateEnergy 11");
		Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
		Assert.Equal(1f, Find<Image>("energyBar").fillAmount);
	}

	[Fact]
	public void PowerUpsAreStoredAndPurchasesNeedTheBalance() {
		Run("call GameController UpdateHp 2", "call GameController UpdateArm 3", "call GameController UpdateMissile 4");
		Assert.Equal(new[] { 2, 3, 4 }, new[] { "HealthPack", "Armor", "Missile" }.Select(key => PlayerPrefs.GetInt(key)).ToArray());
		Assert.Equal("4", Text("PowerUpText"));
		GameController controller = Find<GameController>("GameController");
		// A purchase needs at least the price: 501 fails on 500 cash, while 500 succeeds and
		// leaves 0; gold works the same way at 20.
		Assert.False(controller.buyFromCash(501));
		Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
		Assert.True(controller.buyFromCash(500));
		Assert.Equal("0", Text("cashTxt"));
		Assert.False(controller.buyFromGold(21));
		Assert.True(controller.buyFromGold(20));
		Assert.Equal(0, PlayerPrefs.GetInt("total_gold"));
	}

	private class KillCounter : MonoBehaviour {
		public int hunt;

		/// <summary>
		/// The private method is still called by the game's UpdateKills broadcast, which passes the
		/// lifetime count.
		/// </summary>
		private void UpdateKills(int count) => hunt = count;
	}

	[Fact]
	public void HuntCountsKillsAndBroadcastsTheLifetimeCount() {
		KillCounter counter = GameObject.Find("GameController").AddComponent<KillCounter>();
		Run("pref int hunt 5", "call GameController Hunt", "call GameController Hunt");
		Assert.Equal(7, PlayerPrefs.GetInt("hunt"));
		// Two hunts raise the stored 5 to 7, while the text counts only this session's 2.
		Assert.Equal("Killed : 2", Text("callback"));
		Assert.Equal(7, counter.hunt);
	}
}
