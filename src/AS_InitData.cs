/*
 * Runs the data-loading step on Start. It sets up utilities and local save data, logs in a guest
 * user, loads their progress and reports the login. It then prepares adverts, requests the
 * gameplay scene and signals completion.
 */
using UnityEngine;

public class AS_InitData : AppStep
{	

	void Start()
	{
		Initialize ();
	}


	protected override void Initialize()
	{
		Util.Instance.Initialize ();
		Util.Instance.DebugLog (">>>>> AS_InitData <<<<<  Load Data!");
		
		SaveData_Local_Controller.Instance.Initialize();
		DB_User.Instance.LoginGuest();
		DB_ProgressData.Instance.OnPlayerLogin();
		
		// Update our analytics
		Analytics_Controller.Instance.OnEventLoginUser(DB_User.Instance, DB_ProgressData.Instance);
		
		// initialize our adverts
		Advertisements_Controller.Instance.Initialize();
		AdvertisementQueue.Instance.Initialize();

		// LoadLevel returns without loading if the scene is already tracked or not fully streamed,
		// and completion below does not wait for the scene to finish.
		LevelLoader_Controller.ins.LoadLevel(LevelLoader_Controller.eSCENE_LIST.SCENE_GAMEPLAY, false);		// Load the game board.

		// Finish.
		base.Complete();
	}
}
