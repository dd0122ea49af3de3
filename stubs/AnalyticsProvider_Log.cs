// Stand-in for the analytics service (not rebuilt): a provider that writes every call it gets to the log.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsProvider_Log : IAnalyticsProvider_Controller
{
	public override void Initialize()
	{
		base.Initialize();
		Debug.Log("Analytics: initialized");
	}

	public override void OnApplicationQuitEvent()
	{
		Debug.Log("Analytics: quit");
	}

	public override void OnApplicationPauseEvent(bool didPause)
	{
		Debug.Log("Analytics: pause " + didPause);
	}

	public override void LogEvent(string eventName)
	{
		Debug.Log("Analytics: event " + eventName);
	}

	public override void LogEvent(string eventName, Dictionary<string, string> eventDictionary)
	{
		List<string> values = new List<string>();
		foreach (KeyValuePair<string, string> pair in eventDictionary)
			values.Add(pair.Key + "=" + pair.Value);
		Debug.Log("Analytics: event " + eventName + " " + string.Join(" ", values));
	}

	public override void LogScreen(string screenName)
	{
		Debug.Log("Analytics: screen " + screenName);
	}

	public override void LogProgressEvent(Analytics_Controller.ProgressionStatus progression, string step1 = "", string step2 = "", string step3 = "", string value = "")
	{
		Debug.Log("Analytics: progression " + progression + " " + step1 + " " + step2 + " " + step3 + " " + value);
	}
}
