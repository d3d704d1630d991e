// The host's part (Unity's player is absent): starts the scene, runs the frame loop and takes typed input.
//   a key name (Return, Escape, UpArrow, N ...)  presses that key for one frame
//   click NAME                                   clicks the named object (a path such as MainMenuWindow/Ptr_NewBtn, or a name)
//   wait SECONDS                                 runs frames for that long
//   point NAME X Y [X2 Y2]                       presses the pointer on the named object at the world point X,Y and lets
//                                                go there, or drags it to X2,Y2 and lets go there (the battle grid)
//   drag NAME to OTHER                           drags the sprite NAME with the mouse onto the sprite OTHER and lets go
//                                                there (their OnMouse messages: the party buttons)
//   show                                         prints the text of every visible Text (the screen's stand-in)
//                                                and the buttons that can be clicked, as [path]
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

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
		else if (w[0] == "point")
		{
			string[] a = w[1].Split(' ');
			GameObject go = Scene.Find(a[0]);
			if (go == null) return "no object " + a[0];
			float[] p = a.Skip(1).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
			Point(go, new Vector2(p[0], p[1]), p.Length > 2 ? new Vector2(p[2], p[3]) : new Vector2(p[0], p[1]));
			StandIn.RunFrame();
		}
		else if (w[0] == "drag")
		{
			string[] a = w[1].Split(" to ");
			GameObject go = Scene.Find(a[0]), onto = Scene.Find(a[1]);
			if (go == null || onto == null) return "no object " + (go == null ? a[0] : a[1]);
			Drag(go, onto);
			StandIn.RunFrame();
		}
		else if (Enum.TryParse(w[0], out KeyCode key) && Enum.IsDefined(key)) StandIn.RunFrame(key);
		else if (w[0] != "show") return "unknown input: " + line;
		return Screen();
	}

	/// <summary>The event system's calls for a pointer pressed on the object and let go: down, the drag if it moved, up.</summary>
	static void Point(GameObject go, Vector2 from, Vector2 to)
	{
		Camera cam = Scene.Get<CameraFunc>().GetComponent<Camera>();
		var down = new PointerEventData { position = cam.WorldToScreenPoint(from), pointerDrag = go };
		var up = new PointerEventData { position = cam.WorldToScreenPoint(to), pointerDrag = go };
		go.GetComponent<IPointerDownHandler>()?.OnPointerDown(down);
		if (to != from)
		{
			go.GetComponent<IBeginDragHandler>()?.OnBeginDrag(down);
			go.GetComponent<IDragHandler>()?.OnDrag(up);
		}
		go.GetComponent<IPointerUpHandler>()?.OnPointerUp(up);
		if (to != from) go.GetComponent<IEndDragHandler>()?.OnEndDrag(up);
	}

	/// <summary>The mouse pressed on the object, moved off it onto the other and let go there: the OnMouse messages in Unity's order.</summary>
	static void Drag(GameObject go, GameObject onto)
	{
		Send(go, "OnMouseEnter");
		Send(go, "OnMouseDown");
		StandIn.SetMouse(Input.mousePosition + new Vector3(10, 10, 0));
		Send(go, "OnMouseDrag");
		Send(go, "OnMouseExit");
		Send(onto, "OnMouseEnter");
		Send(go, "OnMouseDrag");
		Send(go, "OnMouseUp");
		Send(onto, "OnMouseExit");
	}

	static void Send(GameObject go, string message)
	{
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) StandIn.Send(b, message);
	}

	public static string Screen()
	{
		string s = "---";
		foreach (string t in StandIn.VisibleTexts()) s += "\n" + t;
		foreach (string b in StandIn.Buttons()) s += "\n[" + b + "]";
		return s;
	}
}
