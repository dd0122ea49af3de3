/*
 * Keeps the player's level and room progress as one persistent Unity component, reached through
 * the lazy Instance singleton. Gameplay code drives it through the On* hooks: login clears session
 * counters, spawning sets the run's starting level, and level starts, room clears and deaths
 * update the counters. The camelCase fields describe only the current run. The snake_case fields
 * are what GetJSON and LoadJSON exchange as a flat dictionary of strings. Level passes also report
 * to Analytics_Controller and read curse and room-count data from Dungeon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

[System.Serializable]
public class DB_ProgressData : MonoBehaviour
{

	/// <summary>
	/// Run-local state that GetJSON never writes; OnPlayerSpawned and OnLevelInitialize rebuild it
	/// each run.
	/// </summary>
	public int startingLevel;
	public int currentLevel;
	public int roomsToNextLevel;
	public int roomsClearedThisLevel;
	public int totalRoomsCleared;
	/// <summary>
	/// Persisted fields. current_level is only raised, in OnPlayerDied, so it holds the highest run
	/// level seen at a death, and a spawn with fromStart false resumes there.
	/// </summary>
	public int current_level;
	public bool player_completed_curse;
	public int total_deaths_this_level;
	public int total_deaths_this_session;
	public int total_deaths;
	public int total_rooms_this_session;
	public int total_rooms_cleared;
	public int high_score_rooms_cleared;

	/// <summary>
	/// Backing field for Instance; it stays null until the first Instance call.
	/// </summary>
	protected static DB_ProgressData instance;
	
	/// <summary>
	/// Returns an existing DB_ProgressData in the scene if there is one. Otherwise it builds a new
	/// GameObject, marks it DontDestroyOnLoad and adds this component. Only the created object gets
	/// DontDestroyOnLoad, not one found in the scene.
	/// </summary>
	public static DB_ProgressData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(DB_ProgressData)) as DB_ProgressData;
				if (instance == null)
				{
					GameObject dbObject = new GameObject(typeof(DB_ProgressData).ToString());
					DontDestroyOnLoad(dbObject);

					instance = dbObject.AddComponent<DB_ProgressData>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Unity runs Awake as soon as AddComponent attaches the component, so an instance made by
	/// Instance is zeroed before the getter returns it.
	/// </summary>
	void Awake()
	{
		Initialize();
	}

	void Initialize()
	{

		player_completed_curse = false;

		startingLevel = 0;
		currentLevel = 0;
		roomsToNextLevel = 0;
		roomsClearedThisLevel = 0;
		totalRoomsCleared = 0;

		current_level = 0;
		total_deaths_this_level = 0;
		total_deaths_this_session = 0;
		total_deaths = 0;
		total_rooms_this_session = 0;
		total_rooms_cleared = 0;
		high_score_rooms_cleared = 0;

	}

	/// <summary>
	/// Each value is stored as its ToString form, so bools appear as "True"/"False", which
	/// bool.Parse in LoadJSON accepts back.
	/// </summary>
	public string GetJSON()
	{
		Dictionary<string, string> memberDictionary = new Dictionary<string, string> ();

		memberDictionary.Add("player_completed_curse", player_completed_curse.ToString ());
		memberDictionary.Add("current_level", current_level.ToString ());
		memberDictionary.Add("total_deaths_this_level", total_deaths_this_level.ToString ());
		memberDictionary.Add("total_deaths_this_session", total_deaths_this_session.ToString ());
		memberDictionary.Add("total_deaths", total_deaths.ToString ());
		memberDictionary.Add("total_rooms_this_session", total_rooms_this_session.ToString ());
		memberDictionary.Add("total_rooms_cleared", total_rooms_cleared.ToString ());
		memberDictionary.Add("high_score_rooms_cleared", high_score_rooms_cleared.ToString ());

		return JsonWriter.Serialize(memberDictionary);
	}

	/// <summary>
	/// A missing key leaves that field at false or 0. A present but malformed value makes
	/// bool.Parse or int.Parse throw, stopping the load partway. Run-local fields are not touched.
	/// </summary>
	public void LoadJSON(string jsonData)
	{
		Dictionary<string, string> memberDictionary = (Dictionary<string, string>)JsonReader.Deserialize(jsonData, typeof(Dictionary<string, string>));

		player_completed_curse = memberDictionary.ContainsKey("player_completed_curse") ? bool.Parse(memberDictionary["player_completed_curse"]) : false;
		current_level = memberDictionary.ContainsKey("current_level") ? int.Parse(memberDictionary["current_level"]) : 0;
		total_deaths_this_level = memberDictionary.ContainsKey("total_deaths_this_level") ? int.Parse(memberDictionary["total_deaths_this_level"]) : 0;
		total_deaths_this_session = memberDictionary.ContainsKey("total_deaths_this_session") ? int.Parse(memberDictionary["total_deaths_this_session"]) : 0;
		total_deaths = memberDictionary.ContainsKey("total_deaths") ? int.Parse(memberDictionary["total_deaths"]) : 0;
		total_rooms_this_session = memberDictionary.ContainsKey("total_rooms_this_session") ? int.Parse(memberDictionary["total_rooms_this_session"]) : 0;
		total_rooms_cleared = memberDictionary.ContainsKey("total_rooms_cleared") ? int.Parse(memberDictionary["total_rooms_cleared"]) : 0;
		high_score_rooms_cleared = memberDictionary.ContainsKey("high_score_rooms_cleared") ? int.Parse(memberDictionary["high_score_rooms_cleared"]) : 0;

	}

	/// <summary>
	/// Only the session counters reset here; all-time totals and the high score carry over.
	/// </summary>
	public void OnPlayerLogin ()
	{
		total_deaths_this_session = 0;
		total_rooms_this_session = 0; 
	}

	/// <summary>
	/// fromStart restarts at level 0. Otherwise the run begins at the saved current_level; for
	/// example, a saved 3 sets both currentLevel and startingLevel to 3. In both cases the room
	/// counters restart at zero.
	/// </summary>
	public void OnPlayerSpawned(bool fromStart)
	{
		if (fromStart) {
			startingLevel = 0;
			currentLevel = 0; 
		} else {
			currentLevel = current_level;
			startingLevel = currentLevel;
		}

		roomsToNextLevel = 0;
		roomsClearedThisLevel = 0;
		totalRoomsCleared = 0; 

	}

	/// <summary>
	/// Example: current_level 2, death at currentLevel 4, so current_level becomes 4. A later death
	/// at level 3 leaves it at 4.
	/// </summary>
	public void OnPlayerDied()
	{
		total_deaths_this_level++;
		total_deaths_this_session++;
		total_deaths++;

		if (currentLevel > current_level) {
			current_level = currentLevel; 
		}
	}

	public void OnLevelInitialize(bool levelPassed)
	{
		// These per-level counters reset whether or not the level was passed.
		roomsClearedThisLevel = 0;
		total_deaths_this_level = 0;

		// check to see if the level passed successfully
		if (levelPassed) {

			// The analytics event fires before currentLevel is incremented, so it receives the
			// level just completed.
			Analytics_Controller.Instance.OnEventDungeonProgression(Analytics_Controller.ProgressionStatus.StatusComplete, DB_User.Instance, DB_ProgressData.Instance);

			currentLevel++;

			// This latches the flag: once true it is never set back to false here.
			if (!player_completed_curse && Dungeon.Instance.player.curseCompleted) {
				player_completed_curse = Dungeon.Instance.player.curseCompleted; 
			}
		}

		// get the number of rooms that need to be cleared this level
		roomsToNextLevel = Dungeon.Instance.GetNumRoomsToLevel(currentLevel);
	}

	public void OnRoomCleared(bool startRoom)
	{
		// track room count information
		roomsClearedThisLevel++;
		// totalRoomsCleared is per run, while the two snake_case totals are persisted.
		totalRoomsCleared++;
		total_rooms_this_session++;
		total_rooms_cleared++;
	}

	/// <summary>
	/// Example: high score 12, this run cleared 15, so the high score becomes 15. A later run with
	/// 9 leaves it at 15.
	/// </summary>
	public void OnUpdateHighScores ()
	{
		if (totalRoomsCleared > high_score_rooms_cleared) {
			high_score_rooms_cleared = totalRoomsCleared;
		}
	}
}
