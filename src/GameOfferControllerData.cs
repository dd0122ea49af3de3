/*
 * Keeps a run count and three string-keyed per-offer tables on a Unity component, and converts
 * them to and from nested JSON. Each table is serialized to its own JSON text and stored as a
 * string inside an outer string-to-string object, so LoadJSON expects that same nesting.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class GameOfferControllerData : MonoBehaviour {

	public int totalOfferRuns;

	public Dictionary<string, int> gameOfferShown;
	public Dictionary<string, int> gameOfferReward;
	public Dictionary<string, float> gameOfferTotalAverage;

	/// <summary>
	/// Starting with empty tables means a key missing from LoadJSON input leaves an empty table
	/// rather than null.
	/// </summary>
	void Awake () {
		totalOfferRuns = 0;
		gameOfferShown = new Dictionary<string, int>();
		gameOfferReward = new Dictionary<string, int>();
		gameOfferTotalAverage = new Dictionary<string, float>();
	}

	public string GetJSON() {
		Dictionary<string, string> dict = new Dictionary<string, string>();

		// The count is stored as text because the outer map holds only strings; int.Parse reads it
		// back and throws on non-numeric text.
		dict["totalOfferRuns"] = totalOfferRuns.ToString();

		dict["gameOfferShown"] = JsonWriter.Serialize(gameOfferShown);
		dict["gameOfferReward"] = JsonWriter.Serialize(gameOfferReward);
		dict["gameOfferTotalAverage"] = JsonWriter.Serialize(gameOfferTotalAverage);

		return JsonWriter.Serialize(dict);
	}

	public void LoadJSON(string jsonData) {

		Dictionary<string, string> dict = JsonReader.Deserialize<Dictionary<string, string>>(jsonData);
		
		// A missing count resets to 0, but missing tables keep their current contents; loading
		// {"totalOfferRuns":"5"} sets 5 and leaves existing shown counts.
		totalOfferRuns = (dict.ContainsKey("totalOfferRuns")
		                  ? int.Parse(dict["totalOfferRuns"]) 
		                  : 0);

		gameOfferShown = (dict.ContainsKey("gameOfferShown")
		                       ? JsonReader.Deserialize<Dictionary<string, int>>(dict["gameOfferShown"]) 
		                       : gameOfferShown);

		gameOfferReward = (dict.ContainsKey("gameOfferReward")
		                   ? JsonReader.Deserialize<Dictionary<string, int>>(dict["gameOfferReward"]) 
		                   : gameOfferReward);

		gameOfferTotalAverage = (dict.ContainsKey("gameOfferTotalAverage")
		                    ? JsonReader.Deserialize<Dictionary<string, float>>(dict["gameOfferTotalAverage"]) 
		                    : gameOfferTotalAverage);

	}
}
