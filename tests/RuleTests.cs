/*
 * Each test builds one controller or data object directly after Engine.Reset, with no scene
 * loading. Tests that touch saving set PlayerPrefs.path themselves, and tests that need time call
 * Engine.Step by hand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, with no scene.
public class RuleTests
{
	[Fact]
	public void SavedDataIsWrittenOnlyOnceInitializedAndReadBackAfterAFirstStartWipes()
	{
		Engine.Reset();
		string save = World.NewSave();
		PlayerPrefs.path = save;
		PlayerPrefs.SetString("stray", "left by an older install");
		// Writing before Initialize puts nothing in the file.
		SaveData_Local_Controller.Instance.WriteData(false);
		Assert.False(PlayerPrefs.HasKey("user_progression"));

		// With no user_progression key, Initialize clears every key, so the stray one is gone and
		// dataLoaded stays false.
		SaveData_Local_Controller.Instance.Initialize();
		Assert.False(PlayerPrefs.HasKey("stray"));
		Assert.False(SaveData_Local_Controller.Instance.dataLoaded);
		DB_ProgressData.Instance.current_level = 3;
		DB_ProgressData.Instance.player_completed_curse = true;
		DB_User.Instance.app_sessions = 4;
		SaveData_Local_Controller.Instance.WriteData(false);

		// A second reset on the same path must find the values written above.
		Engine.Reset();
		PlayerPrefs.path = save;
		SaveData_Local_Controller.Instance.Initialize();
		Assert.True(SaveData_Local_Controller.Instance.dataLoaded);
		Assert.Equal(3, DB_ProgressData.Instance.current_level);
		Assert.True(DB_ProgressData.Instance.player_completed_curse);
		Assert.Equal(4, DB_User.Instance.app_sessions);
	}

	[Fact]
	public void LoginGuestCountsSessionsAndDays()
	{
		Engine.Reset();
		DB_User user = DB_User.Instance;
		user.LoginGuest();
		Assert.True(user.new_user);
		Assert.Equal(1, user.app_sessions);

		// Just over three days since first login gives 3 days played; just over two since the last
		// login gives 2 days off.
		user.first_login = DateTime.UtcNow.AddDays(-3).AddHours(-1);
		user.last_login = DateTime.UtcNow.AddDays(-2).AddHours(-1);
		user.LoginGuest();
		Assert.False(user.new_user);
		Assert.Equal(2, user.app_sessions);
		Assert.Equal(3, user.days_played);
		Assert.Equal(2, user.days_off);
	}

	[Fact]
	public void DeathsCountTheSavedLevelOnlyRisesAndTheBestIsTheBestRun()
	{
		Engine.Reset();
		DB_ProgressData progress = DB_ProgressData.Instance;
		progress.current_level = 3;
		// Spawning with false takes startingLevel from the saved current_level, here 3.
		progress.OnPlayerSpawned(false);
		Assert.Equal(3, progress.startingLevel);
		progress.OnRoomCleared(false);
		progress.OnRoomCleared(false);
		progress.currentLevel = 5;
		// Dying stores the run's level 5 as the saved current_level.
		progress.OnPlayerDied();
		Assert.Equal(5, progress.current_level);
		Assert.Equal(1, progress.total_deaths);
		progress.OnUpdateHighScores();
		Assert.Equal(2, progress.high_score_rooms_cleared);

		// The second run clears one room and dies; the saved level stays 5, the best stays 2
		// rather than 3, and the total rooms add up to 3.
		progress.OnPlayerSpawned(true);
		progress.OnRoomCleared(false);
		progress.OnPlayerDied();
		progress.OnUpdateHighScores();
		Assert.Equal(5, progress.current_level);
		Assert.Equal(2, progress.total_deaths_this_session);
		Assert.Equal(2, progress.high_score_rooms_cleared);
		Assert.Equal(3, progress.total_rooms_cleared);
	}

	[Fact]
	public void OfferStatisticsRoundTripAndMissingMapsKeepTheirContents()
	{
		Engine.Reset();
		GameOfferControllerData offers = new GameObject("Offers").AddComponent<GameOfferControllerData>();
		offers.totalOfferRuns = 7;
		offers.gameOfferShown["rate_us"] = 3;
		offers.gameOfferReward["free_gift"] = 2;
		offers.gameOfferTotalAverage["rate_us"] = 0.5f;

		GameOfferControllerData loaded = new GameObject("Loaded").AddComponent<GameOfferControllerData>();
		loaded.LoadJSON(offers.GetJSON());
		Assert.Equal(7, loaded.totalOfferRuns);
		Assert.Equal(3, loaded.gameOfferShown["rate_us"]);
		Assert.Equal(2, loaded.gameOfferReward["free_gift"]);
		Assert.Equal(0.5f, loaded.gameOfferTotalAverage["rate_us"]);

		// An empty object resets totalOfferRuns to 0 but leaves the dictionary entries as they
		// were.
		loaded.LoadJSON("{}");
		Assert.Equal(0, loaded.totalOfferRuns);
		Assert.Equal(3, loaded.gameOfferShown["rate_us"]);
	}

	[Fact]
	public void TheLevelLoaderLoadsEachSceneOnceAndOnlyScenesInTheBuild()
	{
		Engine.Reset();
		int builds = 0;
		// The counter shows when each registered scene is actually built.
		Application.RegisterScene("Menu", delegate { builds++; });
		Application.RegisterScene("Gameplay", delegate { builds++; });
		LevelLoader_Controller loader = new GameObject("Loader").AddComponent<LevelLoader_Controller>();
		// The list maps the enum to names, with SCENE_MAINGAMEUI as "Menu"; "LoadGame" has no
		// registered scene.
		loader.sceneList = new List<string> { "Splash", "InitData", "LoadGame", "PostLoadLogic", "Menu", "Gameplay" };
		List<string> loaded = new List<string>();
		loader.onLevelLoaded += loaded.Add;

		loader.LoadLevel(LevelLoader_Controller.eSCENE_LIST.SCENE_MAINGAMEUI, false);
		loader.LoadLevel(LevelLoader_Controller.eSCENE_LIST.SCENE_MAINGAMEUI, false);
		loader.LoadLevel(LevelLoader_Controller.eSCENE_LIST.SCENE_LOADGAME, false);
		// The repeated Menu load builds nothing, and the unregistered LoadGame neither builds nor
		// stays loading.
		Assert.Equal(1, builds);
		Assert.False(loader.IsLevelLoading(LevelLoader_Controller.eSCENE_LIST.SCENE_LOADGAME));
		Engine.Step(0.1f);
		Engine.Step(0.1f);
		Assert.Equal(new[] { "Menu" }, loaded);
		Assert.True(loader.IsLevelLoaded(LevelLoader_Controller.eSCENE_LIST.SCENE_MAINGAMEUI));

		// The async load raises the background loading priority, builds Gameplay on the second
		// frame, then sets the priority back to Normal.
		loader.LoadLevelAsync(LevelLoader_Controller.eSCENE_LIST.SCENE_GAMEPLAY, true);
		Assert.Equal(1, builds);
		Assert.Equal(ThreadPriority.High, Application.backgroundLoadingPriority);
		Engine.Step(0.1f);
		Assert.Equal(1, builds);
		Assert.Equal(new[] { "Menu" }, loaded);
		Engine.Step(0.1f);
		Assert.Equal(2, builds);
		Assert.Equal(new[] { "Menu", "Gameplay" }, loaded);
		Assert.Equal(ThreadPriority.Normal, Application.backgroundLoadingPriority);
	}
}
