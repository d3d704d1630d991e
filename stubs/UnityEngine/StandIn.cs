// Stand-in for Unity (the host, absent here): the scene's root list, registered prefabs and assets, and the
// frame loop with its input, driven by the host program (stubs/Player) and by the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class StandIn
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static float FrameTime = 1f / 30f;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Empties the scene, the registered assets and the input (a new start).</summary>
		public static void Reset()
		{
			roots.Clear();
			assets.Clear();
			Input.ResetInputAxes();
			Application.quitRequested = false;
			Errors.Clear();
		}

		/// <summary>What Resources.Load gives for the path (a prefab that stays out of the scene, or an asset).</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) roots.Remove(go);
			assets[path] = asset;
		}

		/// <summary>Called on each component that a blank object gets on demand, so that the host can fill its fields.</summary>
		public static Action<Component> Wire;

		/// <summary>A blank object: it gets the components and named children that the code asks it for.</summary>
		public static GameObject NewBlank(string name, Transform parent)
		{
			var go = new GameObject(name) { blank = true };
			if (parent != null) go.transform.SetParent(parent);
			return go;
		}

		internal static Component Supply(GameObject go, Type t)
		{
			Component c = go.AddComponent(t);
			Wire?.Invoke(c);
			return c;
		}

		/// <summary>Calls a message method (Start, Update, OnMouseDown ...) of the component when its class has one.</summary>
		public static void Send(Component c, string message)
		{
			Type t = c.GetType();
			if (!methods.TryGetValue((t, message), out MethodInfo m))
				methods[(t, message)] = m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) Guard(() => m.Invoke(c, null));
		}

		/// <summary>What the game's code threw in a frame or a click since the start: as Unity does, the frame goes on, and
		/// the exception is printed to standard error.</summary>
		public static List<Exception> Errors = new List<Exception>();

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Errors.Add(e);
				Console.Error.WriteLine(e);
			}
		}

		static List<Behaviour> Live()
		{
			var list = new List<Behaviour>();
			var stack = new Stack<GameObject>();
			List<GameObject> order = roots.OrderBy(g => g.shownAt).ToList();
			for (int i = order.Count - 1; i >= 0; i--) stack.Push(order[i]);
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				if (go.destroyed || !go.activeSelf) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour b && b.enabled) list.Add(b);
				for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
			}
			return list;
		}

		/// <summary>One frame: Start once on components not yet started, then Update on every enabled component of
		/// every active object; a window shown earlier updates before one shown over it, so that a key the top window
		/// closes on is not taken again by the window it hands back to. Keys given are down for this frame only.</summary>
		public static void RunFrame(params KeyCode[] keys)
		{
			Input.down.Clear();
			foreach (KeyCode k in keys) Input.down.Add(k);
			foreach (Behaviour b in Live())
				if (!b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
			foreach (Behaviour b in Live())
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
			Input.down.Clear();
		}

		/// <summary>A click on an object: its button's onClick (a disabled or non-interactable button ignores it), else its
		/// OnMouseDown, OnMouseUp and OnMouseUpAsButton.</summary>
		public static void Click(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Button b) { if (b.enabled && b.interactable) Guard(b.onClick.Invoke); }
				else { Send(c, "OnMouseDown"); Send(c, "OnMouseUp"); Send(c, "OnMouseUpAsButton"); }
		}

		/// <summary>The first active object of the scene with that name (depth first).</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in All())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		static IEnumerable<GameObject> All()
		{
			var stack = new Stack<GameObject>();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				yield return go;
				for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
			}
		}

		/// <summary>The screen's stand-in: the non-empty text of every Text and TextMesh on an active object.</summary>
		public static List<string> VisibleTexts()
		{
			var list = new List<string>();
			foreach (GameObject go in All())
			{
				if (!go.activeInHierarchy) continue;
				Text t = go.GetComponent<Text>();
				if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) list.Add(t.text);
				TextMesh m = go.GetComponent<TextMesh>();
				if (m != null && !string.IsNullOrEmpty(m.text)) list.Add(m.text);
			}
			return list;
		}

		/// <summary>The active objects whose button does something when clicked, as paths from their root.</summary>
		public static List<string> Buttons()
		{
			var list = new List<string>();
			foreach (GameObject go in All())
			{
				Button b = go.components.Find(c => c is Button) as Button;
				if (b == null || b.onClick.Count == 0 || !b.enabled || !b.interactable || !go.activeInHierarchy) continue;
				string path = go.name;
				for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
				list.Add(path);
			}
			return list;
		}

		public static void SetMouse(Vector3 position) { Input.mousePosition = position; }
	}
}
