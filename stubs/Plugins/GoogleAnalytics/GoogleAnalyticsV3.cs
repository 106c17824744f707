// Stand-in for GoogleAnalyticsV3: sessions and events go to the log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public string androidTrackingCode;
	public void StartSession() => Debug.Log("[GA] session start " + androidTrackingCode);
	public void StopSession() => Debug.Log("[GA] session stop");
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
		Debug.Log("[GA] event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
}
