// Stand-in for the Android AdMob and Google Analytics plugin: no network and no real ads. The
// controllers are singletons on objects kept across scenes; each show or view prints one line.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
}

public enum GADBannerSize { SMART_BANNER }

public enum GoogleGender { Male }

public enum AndroidMonth { MARCH }

public class GoogleMobileAdBanner {
	public bool IsOnScreen { get; private set; }

	public void Show() {
		IsOnScreen = true;
		Debug.Log("AdMob banner shown");
	}

	public void Hide() {
		IsOnScreen = false;
		Debug.Log("AdMob banner hidden");
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController> {
	private bool interstitialLoaded;

	public void Init(string bannersUnitId) => Debug.Log("AdMob set up");

	public void SetInterstisialsUnitID(string unitId) {
	}

	public void SetGender(GoogleGender gender) {
	}

	public void AddKeyword(string keyword) {
	}

	public void SetBirthday(int year, AndroidMonth month, int day) {
	}

	public void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) {
	}

	public void StartInterstitialAd() {
	}

	public void LoadInterstitialAd() {
		interstitialLoaded = true;
		Debug.Log("AdMob interstitial loaded");
	}

	/// <summary>Shows only a loaded interstitial, and uses it up.</summary>
	public void ShowInterstitialAd() {
		if (interstitialLoaded) {
			interstitialLoaded = false;
			Debug.Log("AdMob interstitial shown");
		}
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
		Debug.Log("AdMob banner created");
		return new GoogleMobileAdBanner();
	}
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics> {
	public void SendView(string view) => Debug.Log("analytics view: " + view);
}
