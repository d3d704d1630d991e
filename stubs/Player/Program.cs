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
		Scene.Build();
		StandIn.RunFrame();
		Show();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', 2);
			if (w[0] == "") continue;
			if (w[0] == "show") { Show(); continue; }
			if (w[0] == "wait")
				for (float t = 0; t < float.Parse(w[1], CultureInfo.InvariantCulture); t += StandIn.FrameTime) StandIn.RunFrame();
			else if (w[0] == "click")
			{
				GameObject go = Scene.Find(w[1]);
				if (go == null) { Console.WriteLine("no object " + w[1]); continue; }
				StandIn.Click(go);
				StandIn.RunFrame();
			}
			else if (Enum.TryParse(w[0], out KeyCode key)) StandIn.RunFrame(key);
			else { Console.WriteLine("unknown input: " + line); continue; }
			Show();
		}
		return 0;
	}

	static void Show()
	{
		Console.WriteLine("---");
		foreach (string t in StandIn.VisibleTexts()) Console.WriteLine(t);
		foreach (string b in StandIn.Buttons()) Console.WriteLine("[" + b + "]");
	}
}
