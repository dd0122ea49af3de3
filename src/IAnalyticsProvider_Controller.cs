/*
 * Abstract contract for an analytics provider: subclasses implement event, screen and progression
 * logging plus quit and pause hooks. The base keeps an initialized flag and reduces an event path
 * to one string.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class IAnalyticsProvider_Controller
{
	public bool initialized;
	
	public virtual void Initialize()
	{
		if (initialized == false)
		{
			initialized = true;
		}
	}
	
	/// <summary>
	/// The default keeps only the first path element, and an empty list throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public virtual string BuildPathString(List<string> eventPath)
	{
		return eventPath[0];
	}
	
	public abstract void OnApplicationQuitEvent();
	public abstract void OnApplicationPauseEvent(bool didPause);
	
	public abstract void LogEvent(string eventName);
	public abstract void LogEvent(string eventName, Dictionary<string, string> eventDictionary);
	public abstract void LogScreen(string screenName);
	public abstract void LogProgressEvent(Analytics_Controller.ProgressionStatus progression, string step1 = "", string step2 = "", string step3 = "", string value = "");
}
