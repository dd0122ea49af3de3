using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game's scenes as the start does, from a clean world, and steps them in fixed frames.
static class World
{
	public static StringWriter log;

	public static string NewSave()
	{
		return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	}

	public static void Start(string save, params string[] settings)
	{
		Engine.Reset();
		PlayerPrefs.path = save;
		log = new StringWriter();
		Console.SetOut(log);
		Scenes.Register(settings);
		Application.LoadLevelAdditive("Splash");
		Run(2);
	}

	public static void Run(float seconds)
	{
		for (float time = 0; time < seconds; time += 0.1f)
			Engine.Step(0.1f);
	}

	public static void Type(string command)
	{
		Scenes.Type(command);
		Engine.Step(0.1f);
	}

	// Waits out the curse's words and taps through it.
	public static void PassCurse()
	{
		Run(1);
		Type("tap");
	}

	public static void RunUntil(Func<bool> condition)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < 600, "waited a minute of game time");
			Engine.Step(0.1f);
		}
	}

	public static UIController UI
	{
		get { return UIController.Instance; }
	}

	public static DB_ProgressData Progress
	{
		get { return DB_ProgressData.Instance; }
	}

	public static ChaseMeter Chase
	{
		get { return UIController.Instance.gameplayPage.chaseMeter; }
	}
}
