/*
 * Sets up and drives every ad network the game uses (Unity Ads, Heyzap and an AdMob controller for
 * banners and interstitials), plus a Google Analytics session, from one object that survives scene
 * loads. Start initialises each SDK, pre-fetches Heyzap ads, configures AdMob, loads an
 * interstitial and shows the bottom banner. Non-rewarded show methods are skipped when the "NoAds"
 * PlayerPrefs string is exactly "true". Rewarded methods report each outcome by creating a PopUp
 * from GameController.popup and parenting it under the GameController object.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class AllAds : MonoBehaviour {

	#region Constants
	/// <summary>
	/// Ad unit IDs passed to the AdMob controller in Start: the banner ID to Init and the
	/// interstitial ID to SetInterstisialsUnitID.
	/// </summary>
	const string MY_BANNERS_AD_UNIT_ID = @"YOUR_BANNER_AD_UNIT_ID";
	const string MY_INTERSTISIALS_AD_UNIT_ID = @"YOUR_INTERSTITIAL_AD_UNIT_ID";
	#endregion

	#region Variables

	/// <summary>
	/// Set by createBanner or createBannerNew. showBanner, hideBanner and isBannerOnScreen
	/// dereference it without a null check, so one of those must run first.
	/// </summary>
	public GoogleMobileAdBanner banner;

	/// <summary>
	/// Assigned in Start from whatever GoogleAnalyticsV4 is in the scene; it stays null if there is
	/// none, and the session calls are then skipped.
	/// </summary>
	public GoogleAnalyticsV4 GA;

	#endregion

	#region Custom Data

	protected static AllAds _instance;

	/// <summary>
	/// Looks the component up lazily and caches it. It returns null while no AllAds exists in the
	/// loaded scenes.
	/// </summary>
	public static AllAds Instance //this will allow you to call functions in the script from other scripts.
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(AllAds)) as AllAds;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Static, so it outlives scene changes and marks that one AllAds object has already claimed
	/// the persistent role.
	/// </summary>
	public static bool isLoaded = false;

	public bool isBannerOnScreen()
	{
		return banner.IsOnScreen;
	}

	/// <summary>
	/// The first AllAds to wake is kept across scene loads. Any later copy, for example one in a
	/// scene that is loaded again, destroys its own GameObject so only one set of SDK calls stays
	/// active.
	/// </summary>
	void Awake()
	{
		if (!isLoaded) 
		{
			DontDestroyOnLoad (this.gameObject);
			isLoaded = true;
		} 
		else 
		{
			Destroy (this.gameObject);
		}
	}
	#endregion

	/// <summary>
	/// The order matters: the AdMob controller is given its banner ID through Init before the
	/// interstitial ID, targeting and interstitial load, and createBanner must run before
	/// showBanner because showBanner uses banner directly.
	/// </summary>
	public void Start () 
	{
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
		HeyzappFetch ();


		// Analytics is optional. A session starts and the home screen is logged only when a
		// GoogleAnalyticsV4 component is found.
		GA = FindObjectOfType<GoogleAnalyticsV4> ();
		if (GA != null) {
			GA.StartSession ();
			GA.LogScreen ("Home Screen");
		}

	#region AndroidAdMobController
		// Targeting data (gender, keyword, birthday, not child-directed) is set on the shared
		// controller once, before any ad is requested.
		SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.instance.SetGender (GoogleGender.Male);
		SA_Singleton<AndroidAdMobController>.instance.AddKeyword("game");
		SA_Singleton<AndroidAdMobController>.instance.SetBirthday(1989,AndroidMonth.MARCH, 18);
		SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment (false);

		StartInterstitialAd ();
	#endregion
		createBanner ();
		showBanner ();
		// Stops the device from dimming or locking the screen while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	} 
	
	/// <summary>
	/// Guarded so repeated calls reuse the existing banner instead of asking the controller for
	/// another one.
	/// </summary>
	public void createBanner()
	{
		if (banner == null) { 
			banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter , GADBannerSize.SMART_BANNER);

			Debug.Log ("createBanner Banner");
		}
	}

	/// <summary>
	/// Always requests a new smart banner at the bottom centre and overwrites the field, with no
	/// null check first.
	/// </summary>
	public void createBannerNew()
	{
		banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter , GADBannerSize.SMART_BANNER);
	}
	
	/// <summary>
	/// PlayerPrefs.GetString returns an empty string for a missing key, so ads show unless "NoAds"
	/// was stored as exactly "true".
	/// </summary>
	public void showBanner()
	{
		if(PlayerPrefs.GetString("NoAds")=="true"){
			return;
		}
		banner.Show ();
		Debug.Log ("Showing Banner");

	}
	/// <summary>
	/// When no banner exists, this only creates one and does not call Show in the same call. It
	/// does not read the NoAds preference.
	/// </summary>
	public void showBannerNew()
	{
		if (banner == null) {
			createBanner();
		} else {
			banner.Show ();
		}

		Debug.Log ("Showing Banner");

	}

	public void hideBanner()
	{
		Debug.Log ("hideBanner Banner");
		banner.Hide ();
	}

	#region AndroidAdMobController
	
	/// <summary>
	/// The controller is started and then asked to load, so an interstitial is already loading
	/// before ShowInterstitialAd is first called.
	/// </summary>
	void StartInterstitialAd() {
		SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
		LoadInterstitialAd ();
	}
	
	
	void LoadInterstitialAd() {
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}
	
	/// <summary>
	/// After showing, the next interstitial is requested right away so one can be ready for the
	/// following call.
	/// </summary>
	public void ShowInterstitialAd() {
		if(PlayerPrefs.GetString("NoAds")=="true"){
			return;
		}
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd ();
		LoadInterstitialAd ();
	}
	#endregion

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so rand is 0 to 5. Values 1, 2 and 3 pick
	/// Unity Ads and 0, 4 and 5 pick Heyzap, an even split.
	/// </summary>
	public void RandomAdsShow()
	{

		int rand=UnityEngine.Random.Range(0,6);
		if (rand > 0 && rand < 4) {
			ShowUnityAds();
		} else {
			ShowHeyzApp();
		}
	}

	/// <summary>
	/// Uses the same 0 to 5 draw as RandomAdsShow. The Unity branch always grants 100 Cash, while
	/// the Heyzap branch's popup text also states 100 Cash.
	/// </summary>
	public void RandomIncentivizedAdsShow()
	{

		int rand=UnityEngine.Random.Range(0,6);
		if (rand > 0 && rand < 4) {
			showUnityAdRewarded("Cash",100);
		} else {
			IncentivizedHeyApp();
		}
	}

	public void ShowUnityAds()
	{
		if(PlayerPrefs.GetString("NoAds")=="true"){
			return;
		}
		Advertisement.Show ();
		Debug.Log ("Ads Call hui ha");
	}

	/// <summary>
	/// typeOfReward picks what is credited: "Cash" goes to GameController.UpdateCash and "Gold" to
	/// StoreManager.addCoins, each by value.
	/// </summary>
	public void showUnityAdRewarded(string typeOfReward,int value){

		// The "rewardedVideo" placement is shown only once Unity Ads reports it ready. Otherwise
		// the else branch shows a "Video Unavailable" popup.
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = result => {

				// The ShowResult is matched by its enum name, so exactly one of the three branches
				// below runs for each callback.
				if(result.ToString()=="Finished"){

					GameController gameController = FindObjectOfType<GameController>();

					StoreManager store = FindObjectOfType<StoreManager>();

					GameObject popup = Instantiate(gameController.popup);

					// For any other typeOfReward, the popup is still created, named and parented,
					// but setPopUp is not called and nothing is credited.
					if(typeOfReward.Equals("Cash")){
						popup.GetComponent<PopUp> ().setPopUp ("Video Reward", "You have been rewarded with " + value + " Cash.", "CONTINUE","ok");
						gameController.UpdateCash (value);
					}else if(typeOfReward.Equals("Gold")){
						popup.GetComponent<PopUp> ().setPopUp ("Video Reward", "You have been rewarded with "+value+" Gold.", "CONTINUE","ok");
						store.addCoins(value);
					}
					// The popup's name records the outcome ("VideoCompleted", "VideoSkipped" or
					// "VideoFailure"). SetParent with false keeps the popup's local layout under
					// the GameController transform.
					popup.name = "VideoCompleted";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
				}
				if(result.ToString()=="Skipped")
				{
					GameController gameController = FindObjectOfType<GameController>();
					
					GameObject popup = Instantiate(gameController.popup);
					popup.GetComponent<PopUp> ().setPopUp ("Video Skipped", "You have skipped the video.", "CONTINUE","ok");
					popup.name="VideoSkipped";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
				}
				if(result.ToString()=="Failed"){

					GameController gameController = FindObjectOfType<GameController>();
					
					GameObject popup = Instantiate(gameController.popup);
					popup.GetComponent<PopUp> ().setPopUp ("Connection Failure", "Check your internet connection!", "CONTINUE","ok");
					popup.name="VideoFailure";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);

				}
			}
			};
			Advertisement.Show ("rewardedVideo", options);
		} else {
			GameController gameController = FindObjectOfType<GameController>();
			
			GameObject popup = Instantiate(gameController.popup);
			popup.GetComponent<PopUp> ().setPopUp ("Video Unavailable", "Sorry ! Video is not available yet! try again in a moment!", "CONTINUE","ok");
			popup.name="VideoFailure";
			popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
		}
	}

	/// <summary>
	/// Pre-loads the interstitial, video and incentivized Heyzap ads so that their later
	/// availability checks can succeed.
	/// </summary>
	public void HeyzappFetch(){
		Heyzap.HZInterstitialAd.Fetch ();
		Heyzap.HZVideoAd.Fetch ();
		Heyzap.HZIncentivizedAd.Fetch ();
	}


	public void ShowHeyzApp()
	{
		if(PlayerPrefs.GetString("NoAds")=="true"){
			return;
		}
		Debug.Log ("HZInterstitialAd.Fetch");
		Heyzap.HZInterstitialAd.show ();
	}

	/// <summary>
	/// Does nothing when no Heyzap video is cached. It neither fetches a replacement nor reads the
	/// NoAds preference.
	/// </summary>
	public void HZVidoAdsShow()
	{
		if (Heyzap.HZVideoAd.IsAvailable()) {
			Heyzap.HZVideoAd.Show ();
		}
	}

	/// <summary>
	/// This method credits nothing itself. On a completed view it only passes "addreward" as the
	/// popup's fourth argument, with text promising 100 Cash.
	/// </summary>
	public void IncentivizedHeyApp() {


		if(Heyzap.HZIncentivizedAd.isAvailable())
		{

			Heyzap.HZIncentivizedAd.show();

			// The listener reacts to three Heyzap state strings: a failed fetch, a completed view
			// and an incomplete view. Any other state is ignored.
			Heyzap.HZIncentivizedAd.AdDisplayListener myListener = delegate(string adState, string adTag) {

				if(adState.Equals("fetched_failed")){
					
					GameController gameController = FindObjectOfType<GameController>();
					
					GameObject popup = Instantiate(gameController.popup);
					popup.GetComponent<PopUp> ().setPopUp ("Connection Failure", "Check your internet connection!", "CONTINUE","ok");
					popup.name="VideoFailure";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
					
				}
				
				if(adState.Equals("incentivized_result_complete")){
					
					GameController gameController = FindObjectOfType<GameController>();
					
					GameObject popup = Instantiate(gameController.popup);
					popup.GetComponent<PopUp> ().setPopUp ("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE","addreward");
					
					popup.name="VideoCompleted";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
					
				}
				
				if(adState.Equals("incentivized_result_incomplete"))
				{
					
					GameController gameController = FindObjectOfType<GameController>();
					
					GameObject popup = Instantiate(gameController.popup);
					popup.GetComponent<PopUp> ().setPopUp ("Video Skipped", "You have skipped the video.", "CONTINUE","ok");
					popup.name="VideoSkipped";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
				}
			};
			
			// The listener is registered after show() has already been called, and each call
			// replaces the previous listener.
			Heyzap.HZIncentivizedAd.setDisplayListener(myListener);
			
		}
		
		else
		{
			GameController gameController = FindObjectOfType<GameController>();
			
			GameObject popup = Instantiate(gameController.popup);
			popup.GetComponent<PopUp> ().setPopUp ("Video Unavailable", "Check your internet connection or Try again later.", "OK","ok");
			popup.name="VideoNotAvailable";
			popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
		}
		// Runs on both branches, so another incentivized ad is requested whether or not one was
		// just shown.
		Heyzap.HZIncentivizedAd.fetch ();
	}


	/// <summary>
	/// Same flow as IncentivizedHeyApp, but a completed view passes "continuegame" and promises one
	/// more chance rather than cash.
	/// </summary>
	public void IncentivizedHeyAppContinue() {
		if(Heyzap.HZIncentivizedAd.isAvailable())
		{
			
			Heyzap.HZIncentivizedAd.show();
			
			Heyzap.HZIncentivizedAd.AdDisplayListener myListener = delegate(string adState, string adTag) {

				if(adState.Equals("fetched_failed")){

					GameController gameController = FindObjectOfType<GameController>();

					GameObject popup = Instantiate(gameController.popup);
					popup.GetComponent<PopUp> ().setPopUp ("Connection Failure", "Check your internet connection!", "CONTINUE","ok");
					popup.name="VideoFailure";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);

				}

				if(adState.Equals("incentivized_result_complete")){
					
					GameController gameController = FindObjectOfType<GameController>();
					
					GameObject popup = Instantiate(gameController.popup);
					popup.GetComponent<PopUp> ().setPopUp ("Video Reward", "You have been rewarded with One more Chance.", "CONTINUE","continuegame");
					
					popup.name="VideoCompleted";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);

				}
				
				if(adState.Equals("incentivized_result_incomplete"))
				{
					
					GameController gameController = FindObjectOfType<GameController>();
					
					GameObject popup = Instantiate(gameController.popup);
					popup.GetComponent<PopUp> ().setPopUp ("Video Skipped", "You have skipped the video.", "CONTINUE","ok");
					popup.name="VideoSkipped";
					popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
				}
			};
			
			Heyzap.HZIncentivizedAd.setDisplayListener(myListener);
			
		}
		
		else
		{
			GameController gameController = FindObjectOfType<GameController>();
			
			GameObject popup = Instantiate(gameController.popup);
			popup.GetComponent<PopUp> ().setPopUp ("Video Unavailable", "Check your internet connection or Try again later.", "OK","ok");
			popup.name="VideoNotAvailable";
			popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
		}
		Heyzap.HZIncentivizedAd.fetch ();
	}

	/// <summary>
	/// Shows the "rewardedVideoZone" placement without first checking whether it is ready. Outcomes
	/// are reported through the same three ShowResult branches as showUnityAdRewarded.
	/// </summary>
	public void showUnityAdsOnContnue(){
		var options = new ShowOptions { resultCallback = result => {
			
			// Nothing is credited here. A finished video only creates a popup carrying "addreward"
			// and text naming 100 Cash.
			if(result.ToString()=="Finished"){

				GameController gameController = FindObjectOfType<GameController>();

				GameObject popup = Instantiate(gameController.popup);
				popup.GetComponent<PopUp> ().setPopUp ("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE","addreward");

				popup.name="VideoCompleted";
				popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
				
			}
			if(result.ToString()=="Skipped")
			{
				
				GameController gameController = FindObjectOfType<GameController>();
				
				GameObject popup = Instantiate(gameController.popup);
				popup.GetComponent<PopUp> ().setPopUp ("Video Skipped", "You have skipped the video.", "CONTINUE","ok");
				popup.name="VideoSkipped";
				popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
			}
			if(result.ToString()=="Failed"){
				
				GameController gameController = FindObjectOfType<GameController>();
				
				GameObject popup = Instantiate(gameController.popup);
				popup.GetComponent<PopUp> ().setPopUp ("Connection Failure", "Check your internet connection!", "CONTINUE","ok");
				popup.name="VideoFailure";
				popup.gameObject.transform.SetParent (gameController.gameObject.transform, false);
				
			}
		}
		};

		Advertisement.Show("rewardedVideoZone", options);

	}
}
