// The start: does the Unity player's part. It registers the three scenes, loads Splash, steps frames
// in real time, turns typed lines into input and prints a screen line whenever what is drawn changes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
		// Console.ReadLine blocks, so lines are read on their own thread while frames keep
		// stepping; the concurrent queue is what the two threads share.
		Thread reader = new Thread(delegate()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				typed.Enqueue(line.Trim());
			// When input ends, ReadLine gives null, and queuing quit ends the frame loop instead
			// of leaving it running with no input.
			typed.Enqueue("quit");
		});
		// A background thread does not keep the process alive, so Main can return while ReadLine
		// is still blocked.
		reader.IsBackground = true;
		reader.Start();

		// Register must come first, because Splash can only be loaded once it is registered.
		// InitData and Gameplay are registered for the level loader built in Splash to load.
		Scenes.Register(args);
		Application.LoadLevelAdditive("Splash");
		string shown = null;
		while (!Application.hasQuit)
		{
			// One typed line a frame, so each tap is a frame of its own.
			string command;
			if (typed.TryDequeue(out command))
				Scenes.Type(command);
			// A 1/30 s step with a 33 ms sleep keeps game time close to real time: 30 frames take
			// about 990 ms.
			Engine.Step(1 / 30f);

			string screen = Scenes.Screen();
			// String != compares contents, so a line is printed only when the drawn text changes.
			// Because shown starts as null, the first frame always prints.
			if (screen != shown)
				Console.WriteLine("[screen] " + screen);
			shown = screen;
			Thread.Sleep(33);
		}
	}
}

// The scenes, each built inactive, wired, then activated, as Unity loads a scene.
public static class Scenes
{
	static string[] settings;

	// Save controller settings come as name=value, e.g. switch_global_debug_page=true.
	public static void Register(params string[] saveSettings)
	{
		settings = saveSettings;
		Application.RegisterScene("Splash", Splash);
		Application.RegisterScene("InitData", InitData);
		Application.RegisterScene("Gameplay", Gameplay);
	}

	// tap, back, start, resume, pause, unpause, quit; the buttons only while they are shown.
	public static void Type(string command)
	{
		GameOverPage gameOver = UIController.Instance.gameOverPage;
		// Start and resume are ignored unless the buttons are active and the page accepts input,
		// so typing them early does nothing.
		bool buttonsShown = gameOver.runAgainButtons.activeInHierarchy && gameOver.inputEnabled;

		if (command == "tap")
			Input.Tap();
		else if (command == "back")
			Input.PressKey(KeyCode.Escape);
		else if (command == "start" && buttonsShown)
			gameOver.OnStartFromBeginning();
		else if (command == "resume" && buttonsShown)
			gameOver.OnResumeRunning();
		else if (command == "pause" || command == "unpause")
			Engine.SendToAll("OnApplicationPause", command == "pause");
		else if (command == "quit")
			Application.Quit();
	}

	// Visible text meshes by their text, visible sprites by name and position in whole units.
	public static string Screen()
	{
		List<string> drawn = new List<string>();
		// Every behaviour is checked, but only text meshes and sprites with an enabled renderer
		// make it onto the line.
		foreach (MonoBehaviour item in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			tk2dTextMesh text = item as tk2dTextMesh;
			tk2dBaseSprite sprite = item as tk2dBaseSprite;
			if (!item.renderer || !item.renderer.enabled)
				continue;
			if (text != null)
				drawn.Add("\"" + text.text + "\"");
			else if (sprite != null)
				drawn.Add(sprite.spriteNames[sprite.spriteId] + "(" + (int)Math.Round(item.transform.position.x) + "," + (int)Math.Round(item.transform.position.y) + ")");
		}
		return string.Join(" ", drawn);
	}

	static void Splash()
	{
		GameObject root = Root("Splash");
		// Only Splash, InitData and Gameplay are registered. The loader leaves the other listed
		// scenes unbuilt, as RuleTests checks.
		Add<LevelLoader_Controller>(root, "LevelLoader", 0, 0).sceneList = new List<string> { "Splash", "InitData", "LoadGame", "PostLoadLogic", "MainGameUI", "Gameplay" };
		Add<AS_SplashScreen>(root, "AppStep", 0, 0).appStepType = GlobalReferences.AppStepType.AppStep_Splash;
		SaveData_Local_Controller saveData = Add<SaveData_Local_Controller>(root, "SaveData", 0, 0);
		// Settings are applied while the root is still inactive, so the save controller holds them
		// before the scene is activated.
		foreach (string setting in settings)
		{
			string[] pair = setting.Split('=');
			FieldInfo field = typeof(SaveData_Local_Controller).GetField(pair[0]);
			// Each name must be a public field of SaveData_Local_Controller. An unknown name, or a
			// setting with no '=', throws and stops the start. Enums parse by member name, e.g.
			// publishSettings=PUBLISH_PRODUCTION; other fields are converted, e.g. "true" to bool.
			field.SetValue(saveData, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, pair[1]) : Convert.ChangeType(pair[1], field.FieldType));
		}

		UIController ui = Add<UIController>(root, "UI", 0, 0);
		// The loading page is the only page visible at start.
		ui.loadingPage = Page<LoadingPage>(ui.gameObject, true);
		ui.loadingPage.loadingText = Text(ui.loadingPage.pageRoot, "Loading...", 0, 1);
		ui.loadingPage.progressMeter = Meter(ui.loadingPage.pageRoot, 0);
		ui.loadingPage.progressMeter.loop = true;
		ui.loadingPage.progressMeter.animating = true;

		GameplayPage gameplay = ui.gameplayPage = Page<GameplayPage>(ui.gameObject, false);
		gameplay.roomsCleared = Text(gameplay.pageRoot, "0", 0, 5);
		ChaseMeter chase = gameplay.chaseMeter = Add<ChaseMeter>(gameplay.pageRoot, "ChaseMeter", 0, 4);
		chase.chaseData = chase.gameObject.AddComponent<ChaseMeterData>();
		chase.distanceToBuffer = 20;
		chase.startPosition = Child(chase.gameObject, "Start", -5, 0);
		chase.endPosition = Child(chase.gameObject, "End", 5, 0);
		chase.chaseMeter = Sprite<tk2dSlicedSprite>(chase.gameObject, 0, 0, "chase_meter");
		chase.redChaseMeter = Sprite<tk2dSlicedSprite>(chase.gameObject, 0, 0, "chase_meter_red");
		chase.monsterIcon = Sprite<tk2dSprite>(chase.gameObject, -5, 0, "ghost_icon");
		chase.playerIcon = Sprite<tk2dSprite>(chase.gameObject, 5, 0, "player_icon");

		GameOverPage gameOver = ui.gameOverPage = Page<GameOverPage>(ui.gameObject, false);
		gameOver.gameOverTitle = Text(gameOver.pageRoot, "GAME OVER", 0, 4).gameObject;
		gameOver.totalDeaths = Item(gameOver.pageRoot, "Total Deaths", 3);
		gameOver.roomsCleared = Item(gameOver.pageRoot, "Rooms Cleared", 2);
		gameOver.roomsOldBest = Item(gameOver.pageRoot, "Best", 1);
		// Old best and new best share a row, and the game-over page shows only one of them at a
		// time.
		gameOver.roomsNewBest = Item(gameOver.pageRoot, "New Best!", 1);
		gameOver.levelNumber = Text(gameOver.pageRoot, "", -3, 0);
		gameOver.totalRooms = Text(gameOver.pageRoot, "", 3, 0);
		gameOver.levelProgressMeter = Meter(gameOver.pageRoot, -1);
		gameOver.levelProgressMeter.animateSpeed = 50;
		gameOver.runAgainButtons = Child(gameOver.pageRoot, "RunAgainButtons", 0, -3);
		Sprite<tk2dSprite>(gameOver.runAgainButtons, -2, 0, "button_start_over");
		Sprite<tk2dSprite>(gameOver.runAgainButtons, 2, 0, "button_resume");

		CursePromptPage curse = ui.cursePromptPage = Page<CursePromptPage>(ui.gameObject, false);
		curse.yourCurseRooot = Child(curse.pageRoot, "YourCurse", 0, 1);
		curse.sprite_your = Sprite<tk2dSprite>(curse.yourCurseRooot, -3, 0, "word_your");
		curse.sprite_curse = Sprite<tk2dSprite>(curse.yourCurseRooot, -1, 0, "word_curse");
		curse.sprite_manifests = Sprite<tk2dSprite>(curse.yourCurseRooot, 1, 0, "word_manifests");
		curse.sprite_itself = Sprite<tk2dSprite>(curse.yourCurseRooot, 3, 0, "word_itself");
		curse.inputPrompt = TapToContinue(curse.pageRoot);

		MessagePromptPage message = ui.messagePromptPage = Page<MessagePromptPage>(ui.gameObject, false);
		message.messageRoot = Child(message.pageRoot, "Messages", 0, 1);
		message.showMessage = new List<tk2dTextMesh>();
		message.inputPrompt = TapToContinue(message.pageRoot);
		message.gameObject.AddComponent<AudioSource>();

		// The debug page hangs off the scene root with no UI field, so it is found by type. It
		// stays hidden unless its switch is set.
		DebugPage debug = Page<DebugPage>(root, false);
		debug.roomsCleared = Text(debug.pageRoot, "", -6, -5);
		debug.roomsToLevel = Text(debug.pageRoot, "", 0, -5);
		debug.levelsCleared = Text(debug.pageRoot, "", 6, -5);
		// Activation comes last, so every field is wired before the scene's components start.
		root.SetActive(true);
	}

	static void InitData()
	{
		GameObject root = Root("InitData");
		Add<AS_InitData>(root, "AppStep", 0, 0).appStepType = GlobalReferences.AppStepType.AppStep_InitData;
		root.SetActive(true);
	}

	static void Gameplay()
	{
		GameObject root = Root("Gameplay");
		Add<AS_Gameplay>(root, "AppStep", 0, 0).appStepType = GlobalReferences.AppStepType.AppStep_Gameplay;
		Dungeon dungeon = Add<Dungeon>(root, "Dungeon", 0, 0);
		dungeon.player = Add<Player>(root, "Player", 0, 0);

		MonsterHand hand = dungeon.monsterHand = Add<MonsterHand>(root, "MonsterHand", 0, 0);
		hand.normalHand = "hand_normal";
		hand.grabbingHand = "hand_grabbing";
		hand.attackingHand = "hand_attacking";
		hand.onScreenPosition = Child(hand.gameObject, "OnScreen", 0, -2);
		hand.offScreenPosition = Child(hand.gameObject, "OffScreen", 0, -8);
		// The hand starts at the off-screen y of -8. Its three names are the sprites that spriteId
		// can pick between.
		hand.monsterHand = Sprite<tk2dSprite>(hand.gameObject, 0, -8, "hand_normal", "hand_grabbing", "hand_attacking");

		ScreenScratches scratches = dungeon.screenScratches = Add<ScreenScratches>(root, "ScreenScratches", 0, 0);
		scratches.monsterScratchLeft = Sprite<tk2dSprite>(scratches.gameObject, -2, 0, "scratch_left");
		scratches.monsterScratchRight = Sprite<tk2dSprite>(scratches.gameObject, 2, 0, "scratch_right");
		scratches.gameObject.AddComponent<AudioSource>().clip = Clip("monster_scratch");

		GameObject templates = Child(root, "LevelPassedMessage", 0, 0);
		// The holder is deactivated, so the LEVEL and PASSED! texts stay hidden until the dungeon
		// uses them.
		templates.SetActive(false);
		dungeon.levelPassedMessage = new List<tk2dTextMesh> { Text(templates, "LEVEL", 0, 1), Text(templates, "PASSED!", 0, 0) };
		dungeon.levelPassedShowSound = Clip("message_show");
		dungeon.levelPassedCompleteSound = Clip("level_passed");
		root.SetActive(true);
	}

	static GameObject Root(string sceneName)
	{
		GameObject root = new GameObject(sceneName);
		// A root built inactive keeps its components from starting until SetActive(true), as when
		// Unity loads a scene.
		root.SetActive(false);
		return root;
	}

	static GameObject Child(GameObject parent, string name, float x, float y)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(x, y);
		return child;
	}

	static T Add<T>(GameObject parent, string name, float x, float y) where T : Component
	{
		return Child(parent, name, x, y).AddComponent<T>();
	}

	static T Sprite<T>(GameObject parent, float x, float y, params string[] spriteNames) where T : tk2dBaseSprite
	{
		// The first name also names the object, so at least one name is needed.
		T sprite = Add<T>(parent, spriteNames[0], x, y);
		sprite.spriteNames.AddRange(spriteNames);
		return sprite;
	}

	static tk2dTextMesh Text(GameObject parent, string text, float x, float y)
	{
		tk2dTextMesh mesh = Add<tk2dTextMesh>(parent, text, x, y);
		mesh.text = text;
		return mesh;
	}

	static tk2dTextMesh TapToContinue(GameObject parent)
	{
		tk2dTextMesh prompt = Text(parent, "tap to continue", 0, -3);
		// The prompt starts hidden; its page enables it once tapping is allowed.
		prompt.renderer.enabled = false;
		return prompt;
	}

	static T Page<T>(GameObject parent, bool visible) where T : UIPage
	{
		T page = Add<T>(parent, typeof(T).Name, 0, 0);
		page.pageRoot = Child(page.gameObject, "Root", 0, 0);
		// The root's active state and the visible flag are set together so the two agree.
		page.pageRoot.SetActive(visible);
		page.visible = visible;
		return page;
	}

	static HighScoreItem Item(GameObject parent, string description, float y)
	{
		HighScoreItem item = Add<HighScoreItem>(parent, description, 0, y);
		item.itemRoot = Child(item.gameObject, "Root", 0, 0);
		item.itemDescription = Text(item.itemRoot, description, -2, 0);
		item.itemValue = Text(item.itemRoot, "", 2, 0);
		return item;
	}

	static ProgressMeter Meter(GameObject parent, float y)
	{
		ProgressMeter meter = Add<ProgressMeter>(parent, "ProgressMeter", 0, y);
		meter.startPosition = Child(meter.gameObject, "Start", -4, 0);
		meter.endPosition = Child(meter.gameObject, "End", 4, 0);
		meter.meter = Sprite<tk2dSlicedSprite>(meter.gameObject, 0, 0, "progress_meter");
		meter.movingIcon = Sprite<tk2dSprite>(meter.gameObject, -4, 0, "progress_icon");
		meter.targetIcon = Sprite<tk2dSprite>(meter.gameObject, 4, 0, "progress_target");
		return meter;
	}

	static AudioClip Clip(string name)
	{
		// A clip carries only its name, which is what the audio log line shows.
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}
}
