// Stand-in for the Google Analytics v4 Unity plugin: no network; each session, screen and event
// prints one line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
	public void StartSession() => Debug.Log("analytics session started");

	public void LogScreen(string title) => Debug.Log("analytics screen: " + title);

	public void LogEvent(EventHitBuilder builder) => Debug.Log("analytics event: " + builder.category + " / " + builder.action);
}

public class EventHitBuilder {
	internal string category;
	internal string action;

	public EventHitBuilder SetEventCategory(string eventCategory) {
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction) {
		action = eventAction;
		return this;
	}
}
