// Stand-in for the analytics logger plug-in that MapEngine.googleAnalytics holds: each event is one Debug.Log line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogEvent(string category, string action)
	{
		Debug.Log("analytics: " + category + " / " + action);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}
