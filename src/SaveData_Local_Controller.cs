using UnityEngine;

[System.Serializable]
public class SaveData_Local_Controller : MonoBehaviour
{

	// write constants

	protected const string	GAME_DATA_INITIALIZED					= "game_data_initialized";							// - this is writing the first time no matter what
	protected const string	CE_FRAMEWORK_DATA_LOCAL_USER_ACCOUNT_DATA	= "user_account";											// - this writes locally (user data)
	protected const string	CE_FRAMEWORK_DATA_LOCAL_PROGRESSION_DATA		= "user_progression";											// - this writes locally (user progress data)

	//
	//	public interface
	//
	
	public PublishSettings							publishSettings;
	public enum PublishSettings
	{
		PUBLISH_DEV = 0,
		PUBLISH_STAGING = 1,
		PUBLISH_PRODUCTION = 2,
	}


	// save/load data

	public string									clientPlatform	= string.Empty;				// - indicates which platform this app is running on (google, facebook, amazon)
	public string									clientVersion	= "1.0";						// - app version

	protected bool									_initialized						= false;					// - has this class already been initialized
	public bool										dataLoaded							= false;					// - is the data loaded
	public string									deviceDataInitialized;		// - is this the first time the deviceDataInitialized is running 
	public string									_ceUserAccountJSON					= string.Empty;		// - CE user account data
	public string									_ceUserProgressJSON					= string.Empty;		// - CE user game progress
	public bool										switch_debug_delete_player_prefs	= false;					// - [D] run the debug code to delete all player prefs out of PlayerPrefsEx 
	public bool										switch_global_debug_page			= false;					// - [D] control the debug page from within the editor
	public bool										switch_debug_log_production			= false;					// - [D] enable console logging for a production build
	public bool										switch_global_banner_ads			= false;					// - [G] turn off global banner ads, if we cant get fill rate configured
	public bool										switch_endgame_interstitials		= false;					// - [G] show fullscreen interstitial ads at the end of game
	public bool										switch_endgame_video_ads			= false;					// - [G] show fullscreen video ads instead of interstitial ads at the end of the game
	
	public delegate void							EventUserDataUpdateSuccess_EventHandler();										// - events for the clever end to see if the write was successful
	public event EventUserDataUpdateSuccess_EventHandler		eventUserDataUpdateSuccess;												//----

	public delegate void							EventUserDataUpdateFailed_EventHandler( string response );						// - events for the clever end to see if the write was successful
	public event EventUserDataUpdateFailed_EventHandler			eventUserDataUpdateFailed;												//----

	// data accessor

	public bool initialized
	{
		get
		{
			return _initialized;
		}
	}

	//
	//	public operations
	//

	protected virtual void Awake()
	{
		clientPlatform = GlobalReferences.CLIENT_PLATFORM_GOOGLE_PLAY;
	}

	//
	//	public accessors
	//

	protected static SaveData_Local_Controller ins;

	/// <summary>
	/// This lazy singleton first looks for a component in the scene and creates a new GameObject
	/// only if none exists.
	/// </summary>
	public static SaveData_Local_Controller Instance
	{
		get
		{
			if(ins == null)
			{
				ins = FindObjectOfType(typeof(SaveData_Local_Controller)) as SaveData_Local_Controller;

				if (ins == null)
					ins = (new GameObject("SaveData_Local_Controller")).AddComponent<SaveData_Local_Controller>();
			}
			return ins;
		}
	}

	/// <summary>
	/// Initialize is guarded by _initialized, so calling it again does not read or wipe anything a
	/// second time.
	/// </summary>
	public virtual void Initialize()
	{
		if(!_initialized)
		{
			// Publish settings are applied before the debug wipe and the first read, so the build
			// flavour decides the setup before any data is touched.
			InitializePublishSettings();
			// This debug switch clears every stored key at each start, which makes every launch
			// look like a first run.
			if (switch_debug_delete_player_prefs == true)
				PlayerPrefs.DeleteAll();
			//
			// CE_FRAMEWORK NECESSARY FIRST-TIME READS
			//
			if(PlayerPrefsEx.HasKey(GAME_DATA_INITIALIZED))
			{
				// The saved blobs are read only when the marker key exists, so a first run starts
				// both databases untouched.
				ReadData();
				dataLoaded = true;
			}
			else
			{
				// A device without the marker is treated as a fresh install, so every saved key is
				// cleared before anything is written.
				PlayerPrefs.DeleteAll ();
			}
			// This is set even on a first run with nothing loaded, since WriteData refuses to save
			// until the flag is true.
			_initialized = true;			
		}
	}

	private void InitializePublishSettings()
	{
		if(publishSettings == PublishSettings.PUBLISH_DEV)
		{
			InitializeDevBuild ();
		}
		if(publishSettings == PublishSettings.PUBLISH_STAGING)
		{
			InitializeStagingBuild ();
		}
		if(publishSettings == PublishSettings.PUBLISH_PRODUCTION)
		{
			InitializeProdBuild ();
		}

	}

	private void InitializeDevBuild()
	{

	}

	private void InitializeStagingBuild()
	{
	}

	private void InitializeProdBuild()
	{

	}
	
	
	//
	//	read / write data
	//
	
	protected virtual void ReadData()
	{
		//
		// read the initialized state of the data
		//
		
		deviceDataInitialized = PlayerPrefsEx.GetString(GAME_DATA_INITIALIZED);
		
		// - if the data is valid, we read it, 
		// - otherwise we ignore loading it because it will be bad and we restart with default settings.

		if(deviceDataInitialized != string.Empty)						// this is derived using the actual value that was written, not some reverse logic of something it wasnt written as (thats wrong!)
		{
			//
			// CE_FRAMEWORK READS
			//
			
			// user data
			if(PlayerPrefsEx.HasKey(CE_FRAMEWORK_DATA_LOCAL_USER_ACCOUNT_DATA))
			{
				_ceUserAccountJSON = PlayerPrefsEx.GetString(CE_FRAMEWORK_DATA_LOCAL_USER_ACCOUNT_DATA);
			}
			
			// A stored literal "null" is turned into an empty string before it reaches the JSON
			// loaders.
			if(_ceUserAccountJSON == "null")																// FireTV Workaround. FireTV kept serializing "null".
				_ceUserAccountJSON = string.Empty;
			
			// progression data
			if(PlayerPrefsEx.HasKey(CE_FRAMEWORK_DATA_LOCAL_PROGRESSION_DATA))
			{
				_ceUserProgressJSON = PlayerPrefsEx.GetString(CE_FRAMEWORK_DATA_LOCAL_PROGRESSION_DATA);
			}

			// The same literal "null" guard as for the user account data is applied to the
			// progress data.
			if(_ceUserProgressJSON == "null")																// FireTV Workaround. FireTV kept serializing "null".
				_ceUserProgressJSON = string.Empty;


			// load up the databases		
			DB_User.Instance.LoadJSON( _ceUserAccountJSON );
			// Both databases are loaded on every valid read, even when a key was missing and its
			// JSON stayed empty.
			DB_ProgressData.Instance.LoadJSON( _ceUserProgressJSON );
			
			Util.Instance.DebugLog(_ceUserAccountJSON);						// FireTV logging needs to be above the "debug" level
			Util.Instance.DebugLog(_ceUserProgressJSON);						// FireTV logging needs to be above the "debug" level		
		}
	}

	/// <summary>
	/// blockingCall is not read here; the write is the same whatever its value.
	/// </summary>
	public virtual void WriteData(bool blockingCall)
	{
		//
		// WRITE FIRST
		// - (repeated writes are ok.)
		//
		
		if(_initialized == true)				// only write once the data has been initialized
		{
			// The marker is written first and unconditionally, so the next launch reads the other
			// keys back even if they hold empty JSON.
			PlayerPrefsEx.SetString(GAME_DATA_INITIALIZED, "true");
			
			//
			// CE_FRAMEWORK WRITES
			//

			// user data
			_ceUserAccountJSON = DB_User.Instance.GetJSON();
			PlayerPrefsEx.SetString(CE_FRAMEWORK_DATA_LOCAL_USER_ACCOUNT_DATA, _ceUserAccountJSON );
			
			// ce progression data
			_ceUserProgressJSON = DB_ProgressData.Instance.GetJSON();
			PlayerPrefsEx.SetString(CE_FRAMEWORK_DATA_LOCAL_PROGRESSION_DATA , _ceUserProgressJSON);
		}
	}

}

/* usage notes */

// [1] - anytime we want to change the order of the save/load, we need to version up the gamestate.
//
