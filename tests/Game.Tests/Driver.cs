using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the Player's scene the way typed input does, with saves and settings in a temporary folder.</summary>
public static class Driver
{
	public static string DataPath;

	/// <summary>A fresh start: empty data folder, new scene, first frame (the main menu).</summary>
	public static void Start(int seed = 1)
	{
		DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		UnityEngine.Random.InitState(seed);
		Program.Start();
	}

	/// <summary>One typed input (a key name, "click PATH", "wait SECONDS", "show"); returns the screen.</summary>
	public static string Do(string input)
	{
		string screen = Program.Do(input);
		Assert.False(screen.StartsWith("no object") || screen.StartsWith("unknown input"), screen);
		return screen;
	}
}
