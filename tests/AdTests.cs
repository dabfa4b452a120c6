/*
 * Drives the ad manager through the host's text commands: "call" invokes a method by object and
 * name, "ad" sets or delivers a fake network's result, and "wait" advances time. Checks then read
 * the banner flag, the printed log, the popups opened, and the cash and gold in PlayerPrefs, which
 * start each test at 500 and 20.
 */
using System.Text.RegularExpressions;
using Heyzap;
using UnityEngine;
using Xunit;

public class AdTests : Play {

	[Fact]
	public void BannerAndInterstitialsShowAndTheNextIsLoaded() {
		AllAds ads = AllAds.Instance;
		Run("call AllAds hideBanner");
		Assert.False(ads.isBannerOnScreen());
		Run("call AllAds showBanner");
		Assert.True(ads.isBannerOnScreen());
		Run("call AllAds createBannerNew");
		Assert.False(ads.isBannerOnScreen());
		Run("call AllAds showBannerNew");
		Assert.True(ads.isBannerOnScreen());
		// Clears the captured output so the next Printed holds only what the five ad calls print.
		Printed();
		Run("call AllAds ShowInterstitialAd", "call AllAds ShowInterstitialAd", "call AllAds HZVidoAdsShow", "call AllAds HZVidoAdsShow",
			"call AllAds RandomAdsShow");
		string printed = Printed();
		// Two interstitial calls give two AdMob lines, but the two Heyzap video calls print that
		// phrase only once.
		Assert.Equal(2, Regex.Matches(printed, "AdMob interstitial shown").Count);
		Assert.Single(Regex.Matches(printed, "Heyzap video"));
		// The random pick may go to either network, so either line passes.
		Assert.Matches("Unity ad shown|Heyzap interstitial shown", printed);
	}

	[Fact]
	public void NoAdsSuppressesTheBannerInterstitialsAndUnityAds() {
		Run("call AllAds hideBanner");
		PlayerPrefs.SetString("NoAds", "true");
		Printed();
		Run("call AllAds showBanner", "call AllAds ShowInterstitialAd", "call AllAds ShowUnityAds", "call AllAds ShowHeyzApp");
		Assert.False(AllAds.Instance.isBannerOnScreen());
		Assert.DoesNotContain("shown", Printed());
	}

	[Fact]
	public void FinishedRewardedVideosGiveCashAndGold() {
		// Starting from 500 cash and 20 gold, 500 + 100 = 600 and 20 + 5 = 25; the wait lets the
		// completed popup appear.
		Run("call AllAds showUnityAdRewarded Cash 100", "call AllAds showUnityAdRewarded Gold 5", "wait 1.5");
		Assert.Equal("You have been rewarded with 100 Cash.", Text("messageTxt", "VideoCompleted"));
		Assert.Equal(600, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(25, PlayerPrefs.GetInt("total_gold"));
		Printed();
		Run("call AllAds RandomIncentivizedAdsShow");
		Assert.Matches("Unity ad shown: rewardedVideo|Heyzap incentivized ad shown", Printed());
	}

	[Theory]
	[InlineData("Skipped", "VideoSkipped", "Video Skipped")]
	[InlineData("Failed", "VideoFailure", "Connection Failure")]
	[InlineData("none", "VideoFailure", "Video Unavailable")]
	public void EachUnityAdResultOpensItsPopupWithoutReward(string result, string popup, string title) {
		// Whatever the result, the reward is withheld and cash stays at its starting 500.
		Run("ad unity " + result, "call AllAds showUnityAdRewarded Cash 100", "wait 1.5");
		Assert.Equal(title, Text("titleTxt", popup));
		Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
	}

	[Fact]
	public void CompletedHeyzapVideoGivesCashOnContinueAndFetchesTheNext() {
		Run("call AllAds IncentivizedHeyApp", "ad heyzap incentivized_result_complete");
		Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
		// The reward waits for the popup's button: cash is 500 before it and 600 after, and a new
		// incentivized ad is fetched.
		Run("call VideoCompleted OnButton", "wait 1.5");
		Assert.Equal(600, PlayerPrefs.GetInt("total_cash"));
		Assert.True(HZIncentivizedAd.isAvailable());
	}

	[Theory]
	[InlineData("call AllAds IncentivizedHeyApp", "ad heyzap incentivized_result_incomplete", "VideoSkipped")]
	[InlineData("call AllAds IncentivizedHeyApp", "ad heyzap fetched_failed", "VideoFailure")]
	[InlineData("ad heyzap none", "call AllAds IncentivizedHeyApp", "VideoNotAvailable")]
	public void EachHeyzapOutcomeOpensItsPopup(string first, string second, string popup) {
		Run(first, second);
		Assert.Equal(1, Count(popup));
	}

	[Fact]
	public void ContinueByVideoResumesTheLevel() {
		StartLevel();
		Run("call GamePlayController OnContinue", "wait 2.5");
		Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyBody"));
		// After the video the level is rebuilt with 10 animals, the 3 + 2 + 4 + 1 that StartLevel
		// sets.
		Run("call AllAds IncentivizedHeyAppContinue", "ad heyzap incentivized_result_complete", "call VideoCompleted OnButton", "wait 12");
		Assert.Null(GameObject.Find("ContinueObj"));
		Assert.NotNull(GameObject.Find("ControllerObj"));
		Assert.NotNull(GameObject.Find("Player"));
		Assert.Equal(10, GameObject.FindGameObjectsWithTag("EnemyBody").Length);
		Assert.True(Find<Enemy_Controller>("DeerObj(Clone)").isAlert);
		Assert.Equal("Game", Application.loadedLevelName);
		Run("call AllAds showUnityAdsOnContnue", "call VideoCompleted OnButton", "wait 1.5");
		Assert.Equal(600, PlayerPrefs.GetInt("total_cash"));
	}
}
