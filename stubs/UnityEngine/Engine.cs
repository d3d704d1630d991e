// Stand-in for Unity (the host, absent here): time, input, application, logging, JSON, resources,
// screen and device facts. Input and time are fed by the driver (StandIn).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Fixed step of one frame of the stand-in's loop.</summary>
		public static float deltaTime { get { return StandIn.FrameTime; } }
	}

	public enum KeyCode
	{
		Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Period = 46,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad1 = 257, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		PageUp = 280, PageDown = 281,
		CapsLock = 301, RightShift = 303, LeftShift = 304
	}

	/// <summary>Keys are the ones the driver pressed for the current frame.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey { get { return down.Count > 0; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name)
		{
			foreach (KeyCode k in down)
				if (KeyName(k) == name) return true;
			return false;
		}
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		/// <summary>No wheel or stick: every axis rests at 0.</summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static void ResetInputAxes() { down.Clear(); }

		/// <summary>Unity's key name of a letter or digit key ("a", "1").</summary>
		static string KeyName(KeyCode k)
		{
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return (k - KeyCode.Alpha0).ToString();
			return k.ToString().ToLowerInvariant();
		}
	}

	public static class Debug
	{
		/// <summary>Goes to the standard error stream when UNITY_LOG is set, so the screen stays readable.</summary>
		public static void Log(object message)
		{
			if (Environment.GetEnvironmentVariable("UNITY_LOG") != null) Console.Error.WriteLine(message);
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static bool isEditor { get { return false; } }
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; }

		/// <summary>UNITY_PERSISTENT_DATA_PATH points it elsewhere (tests use a temporary folder).</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HexBattle");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		/// <summary>UNITY_STREAMING_ASSETS_PATH points it elsewhere (tests read their own small maps).</summary>
		public static string streamingAssetsPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets") : p;
			}
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public enum DeviceType { Handheld, Desktop }

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>Hands on to System.Text.Json, public fields included.</summary>
	public static class JsonUtility
	{
		static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
		public static string ToJson(object obj) { return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json, options); }
	}

	/// <summary>A prefab or asset the scene registered under the path; otherwise a blank placeholder named after
	/// it (a sprite, or an audio clip for the type-less loads, which are the game's sounds and music).</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(AudioClip)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (StandIn.assets.TryGetValue(path, out Object o)) return o;
			if (systemTypeInstance == typeof(GameObject)) return null;
			if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = path };
			return new Sprite { name = path };
		}
	}
}
