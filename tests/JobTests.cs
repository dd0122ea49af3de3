/*
 * Each test starts a fresh game with World.Start on a new temporary save file, drives it with
 * typed commands and 0.1-second frames, then checks scene objects, progress data, the save file's
 * text and the console log. World.Start resets the engine and sends Console output to a new
 * StringWriter, so log checks see only output since the latest start. Tests that need the chase
 * call PassCurse first, which waits one second and taps.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One test a job, through the scenes that the start builds.
public class JobTests
{
	[Fact]
	public void StartLoadsTheScenesAndTheChaseRuns()
	{
		// World.Start already runs two seconds after loading Splash, so the loading page is
		// expected to be gone here.
		World.Start(World.NewSave());
		Assert.False(World.UI.loadingPage.visible);
		Assert.True(World.UI.gameplayPage.visible);
		Assert.True(LevelLoader_Controller.ins.IsLevelLoaded(LevelLoader_Controller.eSCENE_LIST.SCENE_GAMEPLAY));

		World.PassCurse();
		// Three seconds of chase give the monster icon time to move past its start marker.
		World.Run(3);
		Assert.True(World.Chase.ghostIsChasing);
		Assert.True(World.Chase.distanceToPlayer > 0);
		Assert.True(World.Chase.monsterIcon.transform.position.x > World.Chase.startPosition.transform.position.x);
		Assert.Equal("0", World.UI.gameplayPage.roomsCleared.text);
	}

	[Fact]
	public void ASecondStartResumesAtTheSavedLevelWithoutTheCurse()
	{
		// The same path is passed to both starts, so the second start reads back what the first
		// wrote; Engine.Reset clears the world but not this file.
		string save = World.NewSave();
		World.Start(save);
		World.PassCurse();
		// Five rooms pass level 0, as DoorsClearRoomsAndPassALevelWithItsMessage shows; the tap
		// after two seconds dismisses the level message so the chase can kill the idle player.
		for (int room = 0; room < 5; room++)
			World.Type("tap");
		World.Run(2);
		World.Type("tap");
		// RunUntil fails the test after 600 frames, one minute of game time.
		World.RunUntil(delegate { return World.Progress.total_deaths == 1; });
		World.Type("quit");

		World.Start(save);
		Assert.Equal(2, DB_User.Instance.app_sessions);
		Assert.False(DB_User.Instance.new_user);
		Assert.Equal(1, World.Progress.currentLevel);
		Assert.Equal(7, World.Progress.roomsToNextLevel);
		Assert.False(World.UI.cursePromptPage.visible);
		Assert.True(World.Chase.ghostIsChasing);
	}

	[Fact]
	public void BackTwiceWithinThreeSecondsSavesAndQuits()
	{
		string save = World.NewSave();
		World.Start(save);
		World.Type("back");
		// 3.5 seconds is past the three-second window, so the next back only starts a new pair.
		World.Run(3.5f);
		World.Type("back");
		World.Run(1);
		Assert.False(Application.hasQuit);
		// No user_progression key in the file means nothing was saved yet.
		Assert.DoesNotContain("user_progression", File.ReadAllText(save));

		// This back comes 1.1 seconds after the last one, inside the window, so it saves and
		// quits.
		World.Type("back");
		Assert.True(Application.hasQuit);
		Assert.Contains("user_progression", File.ReadAllText(save));
	}

	[Fact]
	public void PauseSavesAndTellsTheListeners()
	{
		string save = World.NewSave();
		World.Start(save);
		World.Type("pause");
		// One frame after pause is enough for the save to reach the file.
		Assert.Contains("user_progression", File.ReadAllText(save));
		Assert.Contains("Analytics: pause True", World.log.ToString());
	}

	[Fact]
	public void DoorsClearRoomsAndPassALevelWithItsMessage()
	{
		World.Start(World.NewSave());
		World.PassCurse();
		World.Run(3);
		float distance = World.Chase.distanceToPlayer;
		World.Type("tap");
		Assert.Equal(1, World.Progress.totalRoomsCleared);
		Assert.True(World.Chase.distanceToPlayer < distance);

		// One room is already cleared, so four more taps make the five that level 0 needs.
		for (int room = 1; room < 5; room++)
			World.Type("tap");
		MessagePromptPage message = World.UI.messagePromptPage;
		Assert.Equal(1, World.Progress.currentLevel);
		Assert.Equal(7, World.Progress.roomsToNextLevel);
		Assert.True(message.visible);
		Assert.False(World.Chase.ghostIsChasing);
		Assert.False(message.inputPrompt.renderer.enabled);

		// The message's input prompt stays hidden for a moment and is shown by 1.5 seconds.
		World.Run(1.5f);
		Assert.True(message.inputPrompt.renderer.enabled);
		Assert.Contains("Audio: level_passed", World.log.ToString());
		World.Type("tap");
		Assert.False(message.visible);
		Assert.True(World.Chase.ghostIsChasing);
		// The tap that dismisses the message does not count as a room, so the total stays at 5.
		Assert.Equal(5, World.Progress.totalRoomsCleared);
	}

	[Fact]
	public void AnIdlePlayerIsGrabbedThenScratchedAndDies()
	{
		World.Start(World.NewSave());
		World.PassCurse();
		MonsterHand hand = Dungeon.Instance.monsterHand;
		// With no tap after the curse, the hand reaches Grabbing on its own.
		World.RunUntil(delegate { return hand.handState == MonsterHand.eHandState.Grabbing; });
		Assert.True(hand.monsterHand.renderer.enabled);
		Assert.Equal(0, World.Progress.total_deaths);

		World.Run(2);
		Assert.Equal(MonsterHand.eHandState.Attacking, hand.handState);
		Assert.True(Dungeon.Instance.screenScratches.monsterScratchLeft.renderer.enabled);
		Assert.Equal(1, World.Progress.total_deaths);
		Assert.True(World.UI.gameOverPage.visible);
	}

	[Fact]
	public void ADoorInTheGraceTimeLosesTheMonster()
	{
		World.Start(World.NewSave());
		World.PassCurse();
		MonsterHand hand = Dungeon.Instance.monsterHand;
		World.RunUntil(delegate { return hand.handState == MonsterHand.eHandState.Grabbing; });
		World.Type("tap");
		Assert.Equal(MonsterHand.eHandState.Normal, hand.handState);

		World.Run(3);
		Assert.Equal(0, World.Progress.total_deaths);
		// The hand's y is compared to the off-screen marker to two decimal places.
		Assert.Equal(hand.offScreenPosition.transform.position.y, hand.monsterHand.transform.position.y, 2);
	}

	[Fact]
	public void GameOverShowsTheRunThenItsButtonsRunAgain()
	{
		World.Start(World.NewSave());
		World.PassCurse();
		// Two rooms are cleared; then the idle player dies, giving 1 death and 2 rooms.
		World.Type("tap");
		World.Type("tap");
		GameOverPage page = World.UI.gameOverPage;
		World.RunUntil(delegate { return page.runAgainButtons.activeInHierarchy; });
		Assert.Equal("1", page.totalDeaths.itemValue.text);
		Assert.Equal("2", page.roomsCleared.itemValue.text);
		Assert.True(page.roomsNewBest.itemRoot.activeSelf);
		Assert.False(page.roomsOldBest.itemRoot.activeSelf);
		Assert.Equal("Level 1", page.levelNumber.text);
		Assert.Equal("5 Rooms", page.totalRooms.text);
		// 2 of the level's 5 rooms gives 40 percent.
		Assert.Equal(40, page.levelProgressMeter.progress, 2);
		Assert.Equal(2, World.Progress.high_score_rooms_cleared);

		World.Type("start");
		Assert.False(page.visible);
		Assert.Equal(0, World.Progress.totalRoomsCleared);
		Assert.True(World.Chase.ghostIsChasing);

		// The second run clears no rooms, so the first run's 2 now shows as the old best.
		World.RunUntil(delegate { return page.runAgainButtons.activeInHierarchy; });
		Assert.Equal("2", page.roomsOldBest.itemValue.text);
		Assert.True(page.roomsOldBest.itemRoot.activeSelf);
		World.Type("resume");
		Assert.False(page.visible);
		Assert.True(World.Chase.ghostIsChasing);
	}

	[Fact]
	public void TheCurseIsShownUntilTappedThroughThenTheChaseStarts()
	{
		World.Start(World.NewSave());
		CursePromptPage curse = World.UI.cursePromptPage;
		Assert.True(curse.visible);
		Assert.False(World.Chase.ghostIsChasing);
		// A tap before the curse's words are shown does not dismiss it.
		World.Type("tap");
		Assert.True(curse.visible);

		World.Run(1);
		Assert.True(curse.sprite_itself.renderer.enabled);
		Assert.True(curse.inputPrompt.renderer.enabled);
		World.Type("tap");
		Assert.False(curse.visible);
		// Passing the curse marks the player but leaves the saved player_completed_curse flag
		// false.
		Assert.True(Dungeon.Instance.player.curseCompleted);
		Assert.False(World.Progress.player_completed_curse);
		Assert.True(World.Chase.ghostIsChasing);
	}

	[Fact]
	public void TheDebugPageFollowsItsSwitchAndShowsProgressLive()
	{
		World.Start(World.NewSave());
		Assert.False(((DebugPage)Object.FindObjectOfType(typeof(DebugPage))).visible);

		// Extra setting strings go to Scenes.Register.
		World.Start(World.NewSave(), "switch_global_debug_page=true");
		DebugPage debug = (DebugPage)Object.FindObjectOfType(typeof(DebugPage));
		Assert.True(debug.visible);
		World.PassCurse();
		World.Type("tap");
		// One frame lets the debug page refresh; 5 rooms minus 1 cleared gives "To Level: 4".
		World.Run(0.1f);
		Assert.Equal("Total Rooms: 1", debug.roomsCleared.text);
		Assert.Equal("To Level: 4", debug.roomsToLevel.text);
		Assert.Equal("Level: 0", debug.levelsCleared.text);
	}

	[Fact]
	public void AnalyticsHearsLoginPlayProgressionScreenPauseAndQuit()
	{
		World.Start(World.NewSave());
		World.PassCurse();
		for (int room = 0; room < 5; room++)
			World.Type("tap");
		World.Type("pause");
		World.Type("quit");
		string log = World.log.ToString();
		Assert.Contains("Analytics: event login_user new_user=True app_sessions=1", log);
		Assert.Contains("Analytics: event play_game", log);
		Assert.Contains("Analytics: progression StatusComplete dungeon level_1", log);
		Assert.Contains("Analytics: screen AppStep_Splash", log);
		Assert.Contains("Analytics: pause True", log);
		Assert.Contains("Analytics: quit", log);
	}

	[Fact]
	public void DebugLogIsQuietInAProductionBuildUnlessItsSwitchIsOn()
	{
		// The production setting hides AS_InitData output unless the second switch is also given.
		World.Start(World.NewSave(), "publishSettings=PUBLISH_PRODUCTION");
		Assert.DoesNotContain("AS_InitData", World.log.ToString());

		World.Start(World.NewSave(), "publishSettings=PUBLISH_PRODUCTION", "switch_debug_log_production=true");
		Assert.Contains("AS_InitData", World.log.ToString());
	}
}
