// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no network and no real ads. Each show
// prints one line; what the viewer does is what the host chose (Finished when it chose nothing).
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		/// <summary>Host: what the viewer does at the next show; null while no ad is ready.</summary>
		public static ShowResult? next = ShowResult.Finished;

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId) => isInitialized = true;

		public static bool IsReady(string placementId = null) => isInitialized && next != null;

		public static void Show(string placementId = null, ShowOptions options = null) {
			string placement = placementId ?? "default";
			if (!IsReady(placementId)) {
				Debug.Log("Unity ad not ready: " + placement);
				return;
			}
			Debug.Log("Unity ad shown: " + placement);
			ShowResult result = next.Value;
			next = ShowResult.Finished;
			options?.resultCallback?.Invoke(result);
		}

		internal static void Reset() {
			isInitialized = false;
			next = ShowResult.Finished;
		}
	}
}
