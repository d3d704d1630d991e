// The host's part (Unity's player is absent): starts the scene, runs the frame loop and takes typed input.
//   a key name (Return, Escape, UpArrow, N ...)  presses that key for one frame
//   click NAME                                   clicks the named object (a path such as MainMenuWindow/Ptr_NewBtn, or a name)
//   wait SECONDS                                 runs frames for that long
//   show                                         prints the text of every visible Text (the screen's stand-in)
//                                                and the buttons that can be clicked, as [path]
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Start();
		Console.WriteLine(Screen());
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string answer = Do(line);
			if (answer != null) Console.WriteLine(answer);
		}
		return 0;
	}

	/// <summary>Builds the scene and runs the first frame, in which MapEngine starts the game.</summary>
	public static void Start()
	{
		// A desktop build keeps Settings.cfg and Saves/ in its working folder: the game runs in its data folder.
		Environment.CurrentDirectory = Application.persistentDataPath;
		Scene.Build();
		StandIn.RunFrame();
	}

	/// <summary>Carries out one typed input; gives the screen afterwards, or what was wrong with the input.</summary>
	public static string Do(string line)
	{
		string[] w = line.Trim().Split(' ', 2);
		if (w[0] == "") return null;
		if (w[0] == "wait")
			for (float t = 0; t < float.Parse(w[1], CultureInfo.InvariantCulture); t += StandIn.FrameTime) StandIn.RunFrame();
		else if (w[0] == "click")
		{
			GameObject go = Scene.Find(w[1]);
			if (go == null) return "no object " + w[1];
			StandIn.Click(go);
			StandIn.RunFrame();
		}
		else if (Enum.TryParse(w[0], out KeyCode key)) StandIn.RunFrame(key);
		else if (w[0] != "show") return "unknown input: " + line;
		return Screen();
	}

	public static string Screen()
	{
		string s = "---";
		foreach (string t in StandIn.VisibleTexts()) s += "\n" + t;
		foreach (string b in StandIn.Buttons()) s += "\n[" + b + "]";
		return s;
	}
}
