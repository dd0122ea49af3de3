using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands the game's events to the analytics provider, built from the user and progress records, and
/// passes the app's pause, quit and step changes on to it.
/// </summary>
public class Analytics_Controller : MonoBehaviour
{
	public enum ProgressionStatus
	{
		StatusComplete
	}

	private IAnalyticsProvider_Controller provider;

	private static Analytics_Controller ins;
	/// <summary>
	/// Lazily finds an existing controller in the scene, or creates one on a new GameObject.
	/// </summary>
	public static Analytics_Controller Instance
	{
		get
		{
			if (ins == null)
			{
				ins = FindObjectOfType(typeof(Analytics_Controller)) as Analytics_Controller;

				if (ins == null)
					ins = new GameObject("Analytics_Controller").AddComponent<Analytics_Controller>();
			}
			return ins;
		}
	}

	/// <summary>
	/// Only the first call creates the provider and joins it to the app state's events.
	/// </summary>
	public void Initialize()
	{
		if (provider == null)
		{
			provider = new AnalyticsProvider_Log();
			provider.Initialize();

			UnityAppState_Controller appState = UnityAppState_Controller.Instance;
			appState.eventApplicationPause += provider.OnApplicationPauseEvent;
			appState.eventApplicationQuit += provider.OnApplicationQuitEvent;
			appState.eventApplicationStateChanged += cbApplicationStateChanged;
		}
	}

	private void cbApplicationStateChanged(GlobalReferences.AppStepType newAppStepType)
	{
		provider.LogScreen(newAppStepType.ToString());
	}

	public void OnEventLoginUser(DB_User user, DB_ProgressData progressData)
	{
		provider.LogEvent("login_user", BuildEventData(user, progressData));
	}

	public void OnEventPlayGame(DB_User user, DB_ProgressData progressData)
	{
		provider.LogEvent("play_game", BuildEventData(user, progressData));
	}

	public void OnEventDungeonProgression(ProgressionStatus progression, DB_User user, DB_ProgressData progressData)
	{
		// The level counts from one, as the game-over page shows it.
		provider.LogProgressEvent(progression, "dungeon", "level_" + (progressData.currentLevel + 1), "", progressData.totalRoomsCleared.ToString());
	}

	private Dictionary<string, string> BuildEventData(DB_User user, DB_ProgressData progressData)
	{
		Dictionary<string, string> eventData = new Dictionary<string, string>();

		eventData.Add("new_user", user.new_user.ToString());
		eventData.Add("app_sessions", user.app_sessions.ToString());
		eventData.Add("days_played", user.days_played.ToString());
		eventData.Add("days_off", user.days_off.ToString());
		eventData.Add("current_level", progressData.current_level.ToString());
		eventData.Add("total_deaths", progressData.total_deaths.ToString());
		eventData.Add("high_score_rooms_cleared", progressData.high_score_rooms_cleared.ToString());

		return eventData;
	}
}
