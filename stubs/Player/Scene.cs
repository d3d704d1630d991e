// The host's part (Unity's player is absent): the scene that Unity keeps in a scene file, built in code.
// One object for each scene component; their public object fields point at the scene object they name, or
// at a blank child that gets the components and children the code asks it for; buttons call the handler
// of the same name; prefabs the code loads are registered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>Components of which the scene has one object each; every other component lives on copies
	/// (prefabs) or on the blank object a field names.</summary>
	static readonly Type[] PrefabOnly = { typeof(UnitGFXClass), typeof(ItemsWindow), typeof(MapWindow), typeof(SkillSlot),
		typeof(MercSlotClass), typeof(ShopEquipSlot), typeof(HexEffectClass), typeof(CastingAnimClass), typeof(DestroyGameObject),
		typeof(SpriteButton), typeof(SpriteTextClass), typeof(GUIBoxClass), typeof(ItemDrag), typeof(ItemDrop), typeof(MapEffectClass) };

	/// <summary>The scene objects that are active from the start; every window and window part starts hidden
	/// until the code shows it.</summary>
	static readonly Type[] ActiveAtStart = { typeof(MapEngine), typeof(GameEngine), typeof(MapEventSystem), typeof(SoundClass),
		typeof(MusicClass), typeof(CameraFunc), typeof(GoogleAnalyticsV4), typeof(Appirater.Test.MyAppiraterClass), typeof(ControlPadClass) };

	/// <summary>Fields whose name is not the name of the scene component they point at.</summary>
	static readonly Dictionary<string, Type> FieldAliases = new Dictionary<string, Type>
	{
		{ "Ptr_Grid", typeof(CombatGridClass) }, { "Ptr_Message", typeof(CombatMessage) }, { "Ptr_Tutorial", typeof(CombatTutoral) },
		{ "Ptr_SpellAreaPopup", typeof(AreaPopupClass) }, { "Ptr_SpellInfoPopup", typeof(InfoPopupClass) }, { "Ptr_SpellNamePopup", typeof(NamePopupClass) },
		{ "CameraObj", typeof(CameraFunc) }, { "Ptr_Camera", typeof(CameraFunc) }, { "CombatObj", typeof(CombatEngine) }, { "Window_Combat", typeof(CombatEngine) },
		{ "Window_End", typeof(EndingWindow) }, { "Window_Saves", typeof(SaveWindowClass) }, { "Ptr_Appirater", typeof(Appirater.Test.MyAppiraterClass) },
		{ "ControlPadObj", typeof(ControlPadClass) }, { "Window_TownListWindow", typeof(TownWindow) },
	};

	/// <summary>Fields named like a scene component that hold something else (a text).</summary>
	static readonly string[] NotSceneObjects = { "Ptr_Dialog", "Ptr_Difficulty" };

	/// <summary>How many blank objects the scene's object lists hold (tables of sprites and effects the code indexes).</summary>
	static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>
	{
		{ "UnitObjLUT", 256 }, { "IconGFX", 33 }, { "SpecialEffects", 64 }, { "Ptr_Skills", 6 }, { "Ptr_Options", 2 },
		{ "Ptr_Names", 5 }, { "Ptr_Times", 5 }, { "TileGFX", 6 }, { "ObjectGFX", 14 },
	};

	/// <summary>Tiles in the shared tileset of the maps.</summary>
	const int TILES = 128;

	/// <summary>Buttons whose handler has another name than the button.</summary>
	static readonly Dictionary<string, string> ButtonAliases = new Dictionary<string, string>
	{
		{ "MainMenuWindow.Ptr_NewBtn", "NewGame" }, { "MainMenuWindow.Ptr_LoadBtn", "LoadSave" },
		{ "ClassSelectWindow.Ptr_PrefBtn", "PrevButton" }, { "ClassSelectWindow.Ptr_Done", "OKButton" }, { "KeyboardWindow.OK_Btn", "Close" },
		{ "SettingsWindow.Ptr_ExitBtn", "Close" }, { "SettingsWindow.Ptr_FPSBtn", "ShowFPSBtn" }, { "SettingsWindow.Ptr_AnimBtn", "UnitFlipAnim" },
		{ "SettingsWindow.Ptr_SaveBtn", "SaveGame" }, { "SettingsWindow.Ptr_LoadBtn", "LoadGame" }, { "SettingsWindow.Ptr_QuitBtn", "QuitToMainMenu" },
	};

	/// <summary>Buttons of the scene that no field names, put under their window: name, handler, the handler's argument.</summary>
	static readonly (Type window, string name, string handler, object arg)[] SceneButtons =
	{
		(typeof(KeyboardWindow), "ToggleCase", "ToggleCase", null), (typeof(KeyboardWindow), "Delete", "Delete", null),
		(typeof(KeyboardWindow), "Cancel", "Cancel", null),
		(typeof(SettingsWindow), "MusicDown", "MusicSliderButton", false), (typeof(SettingsWindow), "MusicUp", "MusicSliderButton", true),
		(typeof(SettingsWindow), "SoundDown", "SoundSliderButton", false), (typeof(SettingsWindow), "SoundUp", "SoundSliderButton", true),
		(typeof(SettingsWindow), "SpeedDown", "SpeedSliderButton", false), (typeof(SettingsWindow), "SpeedUp", "SpeedSliderButton", true),
	};

	static Dictionary<Type, GameObject> scene;

	/// <summary>Builds the scene anew; MapEngine's Start (the first frame) then opens the main menu.</summary>
	public static void Build()
	{
		StandIn.Reset();
		StandIn.Wire = Wire;
		scene = new Dictionary<Type, GameObject>();
		var types = typeof(MapEngine).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !PrefabOnly.Contains(t)).ToList();
		types.Add(typeof(GoogleAnalyticsV4));
		foreach (Type t in types)
		{
			GameObject go = StandIn.NewBlank(t.Name, null);
			go.AddComponent(t);
			go.SetActive(ActiveAtStart.Contains(t));
			scene[t] = go;
		}
		scene[typeof(CameraFunc)].AddComponent<Camera>();
		GameObject tiles = StandIn.NewBlank("TileObjs", null);
		for (int i = 0; i < TILES; i++) StandIn.NewBlank("Tile" + i, tiles.transform).AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Tile" + i };
		StandIn.Register("Tiles/TileObjs", tiles);
		foreach (var kv in scene.ToList()) Wire(kv.Value.GetComponent(kv.Key));
		foreach (var b in SceneButtons)
		{
			Component c = Get(b.window);
			MethodInfo handler = b.window.GetMethod(b.handler);
			object[] args = b.arg == null ? null : new[] { b.arg };
			StandIn.NewBlank(b.name, c.transform).GetComponent<Button>().onClick.AddListener(() => handler.Invoke(c, args));
		}
	}

	public static T Get<T>() where T : Component { return scene[typeof(T)].GetComponent<T>(); }

	static Component Get(Type t) { return scene[t].GetComponent(t); }

	/// <summary>An active object by path from a scene object ("MainMenuWindow/Ptr_NewBtn"), or by name.</summary>
	public static GameObject Find(string path)
	{
		string[] p = path.Split('/', 2);
		GameObject root = scene.Values.FirstOrDefault(g => g.name == p[0]);
		if (root != null && p.Length == 2)
		{
			Transform t = root.transform.Find(p[1]);
			return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
		}
		return StandIn.Find(path);
	}

	static string Norm(string s)
	{
		s = s.ToLowerInvariant();
		foreach (string part in new[] { "ptr_", "window", "class", "obj", "_" }) s = s.Replace(part, "");
		return s;
	}

	static GameObject SceneObjectFor(Type owner, string field)
	{
		if (FieldAliases.TryGetValue(field, out Type t)) return scene[t];
		if (NotSceneObjects.Contains(field)) return null;
		string n = Norm(field);
		foreach (var kv in scene)
			if (kv.Key != owner && Norm(kv.Key.Name) == n) return kv.Value;
		return null;
	}

	/// <summary>Fills the component's empty object fields the way the scene file would.</summary>
	static void Wire(Component c)
	{
		Type type = c.GetType();
		if (scene.TryGetValue(type, out GameObject own) && own != c.gameObject)
			Console.Error.WriteLine("scene: " + c.gameObject.name + " got its own " + type.Name);
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(GameObject))
			{
				GameObject go = SceneObjectFor(type, f.Name) ?? StandIn.NewBlank(f.Name, c.transform);
				f.SetValue(c, go);
				WireButton(c, f.Name, go);
			}
			else if (scene.TryGetValue(f.FieldType, out GameObject so))
				f.SetValue(c, so.GetComponent(f.FieldType));
			else if (f.FieldType == typeof(GameObject[]) && ListLengths.TryGetValue(f.Name, out int n))
				f.SetValue(c, Enumerable.Range(0, n).Select(i => StandIn.NewBlank(f.Name + i, c.transform)).ToArray());
			else if (f.FieldType == typeof(Sprite[]) && ListLengths.TryGetValue(f.Name, out n))
				f.SetValue(c, Enumerable.Range(0, n).Select(i => new Sprite { name = f.Name + i }).ToArray());
			else if (f.FieldType == typeof(Sprite))
				f.SetValue(c, new Sprite { name = f.Name });
			else if (f.FieldType == typeof(Material))
				f.SetValue(c, new Material { name = f.Name, mainTexture = new Texture { width = 1024, height = 1024 } });
		}
	}

	static string NormButton(string s)
	{
		s = s.ToLowerInvariant();
		foreach (string part in new[] { "ptr_", "button", "btn", "_" }) s = s.Replace(part, "");
		return s;
	}

	static void WireButton(Component c, string field, GameObject go)
	{
		Type type = c.GetType();
		if (!ButtonAliases.TryGetValue(type.Name + "." + field, out string name))
			name = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
				.Where(m => m.GetParameters().Length == 0 && NormButton(m.Name) == NormButton(field)).Select(m => m.Name).FirstOrDefault();
		if (name == null) return;
		MethodInfo handler = type.GetMethod(name, Type.EmptyTypes);
		// A slider's handler runs when its value changes (the Scrollbar's onValueChanged).
		if (field.EndsWith("Slider")) go.GetComponent<Scrollbar>().onValueChanged.AddListener(v => handler.Invoke(c, null));
		else go.GetComponent<Button>().onClick.AddListener(() => handler.Invoke(c, null));
	}
}
