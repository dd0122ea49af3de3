/*
 * Keeps account, login and offer-tracking data for the user as one persistent Unity component,
 * reached through the lazy Instance singleton. Initialize sets defaults on Awake, and LoadJSON
 * overwrites them from a flat JSON dictionary of strings. LoginGuest then updates the login dates
 * and session counts. GetJSON writes the fields back in the same key-to-string form, so any field
 * added must be handled in Initialize, GetJSON and LoadJSON alike. new_user is the one field not
 * saved, because LoginGuest works it out at each login.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

[System.Serializable]
public class DB_User : MonoBehaviour
{

	public bool logged_in;
	public bool new_user;
	/// <summary>
	/// The dates default to DateTime.UtcNow, both in Initialize and when missing from loaded data.
	/// So a user with no saved first_login gets days_played 0 at the next login.
	/// </summary>
	public DateTime first_login;
	public DateTime last_login;
	public DateTime last_update;
	public string device_udid;
	public string email;
	public string client_version;
	public bool rated_us_offer_consumed;
	public bool liked_us_offer_consumed;
	public bool follow_us_offer_consumed;
	/// <summary>
	/// Offer and skip counters count up from 0. The three *_offer_consumed bools above only record
	/// whether that offer was used.
	/// </summary>
	public int free_gift_offer_consumed;
	public int banner_offers_consumed;
	public int video_offers_consumed;
	public DateTime nextGiftOfferTime;
	public int rounds_skipped_offer_free_powerup;
	public int rounds_skipped_offer_rate_us;
	public int rounds_skipped_showing_offer;
	public int rounds_skipped_showing_free_gift;
	public int app_sessions;
	public int days_played;
	public int days_off;

	/// <summary>
	/// Backing field for Instance; it stays null until the first Instance call.
	/// </summary>
	protected static DB_User instance;
	
	/// <summary>
	/// Works the same way as DB_ProgressData.Instance: it reuses a scene instance or creates a
	/// DontDestroyOnLoad object. The created component's Awake runs Initialize before the getter
	/// returns.
	/// </summary>
	public static DB_User Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(DB_User)) as DB_User;
				if (instance == null)
				{
					GameObject dbObject = new GameObject(typeof(DB_User).ToString());
					DontDestroyOnLoad(dbObject);

					instance = dbObject.AddComponent<DB_User>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		Initialize();
	}

	/// <summary>
	/// Sets every field except new_user, which keeps its default until LoginGuest sets it.
	/// </summary>
	void Initialize()
	{
		logged_in = false;
		first_login = DateTime.UtcNow;
		last_login = DateTime.UtcNow;
		last_update = DateTime.UtcNow;
		device_udid = String.Empty;
		email = string.Empty;
		client_version = string.Empty;

		rated_us_offer_consumed = false;
		liked_us_offer_consumed = false;
		follow_us_offer_consumed = false;
		free_gift_offer_consumed = 0;
		banner_offers_consumed = 0;
		video_offers_consumed = 0;
		nextGiftOfferTime = DateTime.UtcNow;
		rounds_skipped_offer_free_powerup = 0;
		rounds_skipped_offer_rate_us = 0;
		rounds_skipped_showing_offer = 0;
		rounds_skipped_showing_free_gift = 0;
		app_sessions = 0;
		days_played = 0;
		days_off = 0;

	}

	/// <summary>
	/// Dates go through DateTime.ToString, so their format follows the current culture, and
	/// LoadJSON reads them back with DateTime.Parse. String fields are stored as they are, without
	/// conversion.
	/// </summary>
	public string GetJSON()
	{
		Dictionary<string, string> memberDictionary = new Dictionary<string, string> ();

		memberDictionary.Add("logged_in", logged_in.ToString ());
		memberDictionary.Add("first_login", first_login.ToString ());
		memberDictionary.Add("last_login", last_login.ToString ());
		memberDictionary.Add("last_update", last_update.ToString ());
		memberDictionary.Add("device_udid", device_udid);
		memberDictionary.Add("email", email);
		memberDictionary.Add("client_version", client_version);

		memberDictionary.Add("rated_us_offer_consumed", rated_us_offer_consumed.ToString ());
		memberDictionary.Add("liked_us_offer_consumed", liked_us_offer_consumed.ToString ());
		memberDictionary.Add("follow_us_offer_consumed", follow_us_offer_consumed.ToString ());
		memberDictionary.Add("free_gift_offer_consumed", free_gift_offer_consumed.ToString ());
		memberDictionary.Add("banner_offers_consumed", banner_offers_consumed.ToString ());
		memberDictionary.Add("video_offers_consumed", video_offers_consumed.ToString ());
		memberDictionary.Add("nextGiftOfferTime", nextGiftOfferTime.ToString ());
		memberDictionary.Add("rounds_skipped_offer_free_powerup", rounds_skipped_offer_free_powerup.ToString ());
		memberDictionary.Add("rounds_skipped_offer_rate_us", rounds_skipped_offer_rate_us.ToString ());
		memberDictionary.Add("rounds_skipped_showing_offer", rounds_skipped_showing_offer.ToString ());
		memberDictionary.Add("rounds_skipped_showing_free_gift", rounds_skipped_showing_free_gift.ToString ());
		memberDictionary.Add("app_sessions", app_sessions.ToString ());
		memberDictionary.Add("days_played", days_played.ToString ());
		memberDictionary.Add("days_off", days_off.ToString ());

		return JsonWriter.Serialize(memberDictionary);
	}

	/// <summary>
	/// A missing key falls back to Initialize-style defaults, with dates set to the current UTC
	/// time. A present but malformed bool, int or date makes its Parse call throw, leaving earlier
	/// fields loaded and later ones unchanged.
	/// </summary>
	public void LoadJSON(string jsonData)
	{
		Dictionary<string, string> memberDictionary = (Dictionary<string, string>)JsonReader.Deserialize(jsonData, typeof(Dictionary<string, string>));

		logged_in = memberDictionary.ContainsKey("logged_in") ? bool.Parse(memberDictionary["logged_in"]) : false;
		first_login = memberDictionary.ContainsKey("first_login") ? DateTime.Parse(memberDictionary["first_login"]) : DateTime.UtcNow;
		last_login = memberDictionary.ContainsKey("last_login") ? DateTime.Parse(memberDictionary["last_login"]) : DateTime.UtcNow;
		last_update = memberDictionary.ContainsKey("last_update") ? DateTime.Parse(memberDictionary["last_update"]) : DateTime.UtcNow;
		device_udid = memberDictionary.ContainsKey("device_udid") ? memberDictionary["device_udid"].ToString() : String.Empty;
		email = memberDictionary.ContainsKey("email") ? memberDictionary["email"].ToString() : String.Empty;
		client_version = memberDictionary.ContainsKey("client_version") ? memberDictionary["client_version"].ToString() : String.Empty;

		rated_us_offer_consumed = memberDictionary.ContainsKey("rated_us_offer_consumed") ? bool.Parse(memberDictionary["rated_us_offer_consumed"]) : false;
		liked_us_offer_consumed = memberDictionary.ContainsKey("liked_us_offer_consumed") ? bool.Parse(memberDictionary["liked_us_offer_consumed"]) : false;
		follow_us_offer_consumed = memberDictionary.ContainsKey("follow_us_offer_consumed") ? bool.Parse(memberDictionary["follow_us_offer_consumed"]) : false;
		free_gift_offer_consumed = memberDictionary.ContainsKey("free_gift_offer_consumed") ? int.Parse(memberDictionary["free_gift_offer_consumed"]) : 0;
		banner_offers_consumed = memberDictionary.ContainsKey("banner_offers_consumed") ? int.Parse(memberDictionary["banner_offers_consumed"]) : 0;
		video_offers_consumed = memberDictionary.ContainsKey("video_offers_consumed") ? int.Parse(memberDictionary["video_offers_consumed"]) : 0;
		nextGiftOfferTime = memberDictionary.ContainsKey("nextGiftOfferTime") ? DateTime.Parse(memberDictionary["nextGiftOfferTime"]) : DateTime.UtcNow;
		rounds_skipped_offer_free_powerup = memberDictionary.ContainsKey("rounds_skipped_offer_free_powerup") ? int.Parse(memberDictionary["rounds_skipped_offer_free_powerup"]) : 0;
		rounds_skipped_offer_rate_us = memberDictionary.ContainsKey("rounds_skipped_offer_rate_us") ? int.Parse(memberDictionary["rounds_skipped_offer_rate_us"]) : 0;
		rounds_skipped_showing_offer = memberDictionary.ContainsKey("rounds_skipped_showing_offer") ? int.Parse(memberDictionary["rounds_skipped_showing_offer"]) : 0;
		rounds_skipped_showing_free_gift = memberDictionary.ContainsKey("rounds_skipped_showing_free_gift") ? int.Parse(memberDictionary["rounds_skipped_showing_free_gift"]) : 0;
		app_sessions = memberDictionary.ContainsKey("app_sessions") ? int.Parse(memberDictionary["app_sessions"]) : 0;
		days_played = memberDictionary.ContainsKey("days_played") ? int.Parse(memberDictionary["days_played"]) : 0;
		days_off = memberDictionary.ContainsKey("days_off") ? int.Parse(memberDictionary["days_off"]) : 0;

	}

	/// <summary>
	/// Call this after LoadJSON so the day counts use the saved first_login and last_login rather
	/// than the defaults.
	/// </summary>
	public virtual void LoginGuest()
	{
		DateTime now = DateTime.UtcNow;
		// TimeSpan.Days truncates to whole days. Example: first_login 10 days 5 hours ago gives
		// days_played 10, and last_login 30 hours ago gives days_off 1.
		days_played = now.Subtract (first_login).Days;
		days_off = now.Subtract(last_login).Days;

		// last_login is overwritten only after days_off has read the previous value; swapping
		// these steps would always give days_off 0.
		last_login = now;
		// The check comes before the increment, so only a user whose app_sessions is still 0
		// counts as new. After this call app_sessions is at least 1.
		new_user = (app_sessions == 0);
		logged_in = true;

		app_sessions++;
	}
}
