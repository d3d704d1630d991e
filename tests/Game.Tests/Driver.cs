using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the Player's scene the way typed input does, with saves and settings in a temporary folder.</summary>
public static class Driver
{
	public static string DataPath;

	/// <summary>A fresh start: empty data folder, new scene, first frame (the main menu).</summary>
	public static void Start()
	{
		DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		UnityEngine.Random.InitState(1);
		Program.Start();
		Assert.Empty(UnityEngine.StandIn.Errors);
	}

	/// <summary>A new game with the first class (or the one that many classes on: 3 is the mage), the default name and
	/// medium difficulty, its intro skipped and the king's dialogs read: the party (hero and captain) stands at the
	/// gate of the first town, map 1.</summary>
	public static MapEngine NewGame(int heroClass = 0)
	{
		Start();
		Do("N");
		for (int i = 0; i < heroClass; i++) Do("D");
		foreach (string input in new[] { "click ClassSelectWindow/Ptr_Done", "Return", "Return", "wait 1", "click MapEngine/Ptr_SkipBtn" })
			Do(input);
		MapEngine engine = Scene.Get<MapEngine>();
		for (int i = 0; i < 60 && (engine.SaveData.currentmap != 1 || engine.SaveData.PlayerParty.members.Count < 2 || engine.ThereAreEvents()); i++)
		{
			Do("Return");
			Do("wait 0.5");
		}
		Assert.Equal(1, engine.SaveData.currentmap);
		return engine;
	}

	/// <summary>One typed input (a key name, "click PATH", "wait SECONDS", "show"); returns the screen.</summary>
	public static string Do(string input)
	{
		string screen = Program.Do(input);
		Assert.False(screen.StartsWith("no object") || screen.StartsWith("unknown input"), screen);
		Assert.Empty(UnityEngine.StandIn.Errors);
		return screen;
	}
}
