// Stand-in for the Heyzap ads SDK: no network and no real ads. An ad is available once fetched and
// used up by its show, which prints one line. The incentivized ad reports to its display listener
// when the host delivers the viewer's outcome.
using UnityEngine;

namespace Heyzap {

	public static class HeyzapAds {
		private static bool none;

		/// <summary>Host: while set, no ad is available and a fetch brings none.</summary>
		public static bool noFill {
			get => none;
			set {
				none = value;
				if (value) {
					HZInterstitialAd.ready = HZVideoAd.ready = HZIncentivizedAd.ready = false;
				}
			}
		}

		public static void Start(string publisherId, int options) => Debug.Log("Heyzap started");

		internal static void Reset() {
			HZInterstitialAd.ready = HZVideoAd.ready = HZIncentivizedAd.ready = none = false;
			HZIncentivizedAd.listener = null;
		}

		/// <summary>Shows the ad if one is in hand, and uses it up.</summary>
		internal static void Show(ref bool ready, string kind) {
			Debug.Log(ready ? "Heyzap " + kind + " shown" : "Heyzap " + kind + " not available");
			ready = false;
		}
	}

	public static class HZInterstitialAd {
		internal static bool ready;

		public static void Fetch() => ready = !HeyzapAds.noFill;

		public static void show() => HeyzapAds.Show(ref ready, "interstitial");
	}

	public static class HZVideoAd {
		internal static bool ready;

		public static void Fetch() => ready = !HeyzapAds.noFill;

		public static bool IsAvailable() => ready;

		public static void Show() => HeyzapAds.Show(ref ready, "video");
	}

	public static class HZIncentivizedAd {
		internal static bool ready;
		internal static AdDisplayListener listener;

		public delegate void AdDisplayListener(string adState, string adTag);

		public static void Fetch() => ready = !HeyzapAds.noFill;

		public static void fetch() => Fetch();

		public static bool isAvailable() => ready;

		public static void show() => HeyzapAds.Show(ref ready, "incentivized ad");

		public static void setDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

		/// <summary>Host: the viewer's outcome reaches the listener.</summary>
		public static void Deliver(string adState) => listener?.Invoke(adState, "default");
	}
}
