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
	/// <summary>Components the scene has no object of: they live only on copies (prefabs) or on the blank object a
	/// field names; every other component has one scene object.</summary>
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

	/// <summary>A window's parts that sit inside another of its parts (shown and hidden with it); every other part
	/// that is no button sits inside the window's Ptr_Background when it has one.</summary>
	static readonly Dictionary<string, string> PartParents = new Dictionary<string, string>
	{
		{ "DialogWindow.Ptr_T_Icon", "Ptr_Treasure" }, { "DialogWindow.Ptr_T_Name", "Ptr_Treasure" },
		{ "DialogWindow.Ptr_Number", "Ptr_Treasure" }, { "DialogWindow.Ptr_NumberText", "Ptr_Number" },
		{ "ResultsWindow.Ptr_Options", "Ptr_Options_Box" }, { "ResultsWindow.Ptr_Option1Btn", "Ptr_Options_Box" },
		{ "ResultsWindow.Ptr_Option2Btn", "Ptr_Options_Box" },
		{ "ChurchWindow.Ptr_HealCost", "Ptr_Heal_Btn" }, { "ChurchWindow.Ptr_MagicCost", "Ptr_Magic_Btn" }, { "ChurchWindow.Ptr_AllCost", "Ptr_All_Btn" },
	};

	/// <summary>How many blank objects the scene's object lists hold (tables of sprites and effects the code indexes).</summary>
	static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>
	{
		{ "UnitObjLUT", 256 }, { "IconGFX", 33 }, { "SpecialEffects", 64 }, { "Ptr_Skills", ItemClass.MAX_SKILLS }, { "Ptr_Options", 2 },
		{ "Ptr_Names", 5 }, { "Ptr_Times", 5 }, { "TileGFX", 6 }, { "ObjectGFX", 14 },
	};

	/// <summary>Tiles in the shared tileset of the maps.</summary>
	const int TILES = 128;

	/// <summary>The battle grid in hexes: the start areas (three rings around hexes 2 in from each edge) of
	/// opposite sides stay apart, and the rows' draw orders (40 a row) stay under a dragged unit's 1000.</summary>
	const int GRID_WIDTH = 15, GRID_HEIGHT = 13;

	/// <summary>Buttons whose handler has another name than the button.</summary>
	static readonly Dictionary<string, string> ButtonAliases = new Dictionary<string, string>
	{
		{ "MainMenuWindow.Ptr_NewBtn", "NewGame" }, { "MainMenuWindow.Ptr_LoadBtn", "LoadSave" },
		{ "ClassSelectWindow.Ptr_PrefBtn", "PrevButton" }, { "ClassSelectWindow.Ptr_Done", "OKButton" }, { "KeyboardWindow.OK_Btn", "Close" },
		{ "SettingsWindow.Ptr_ExitBtn", "Close" }, { "SettingsWindow.Ptr_FPSBtn", "ShowFPSBtn" }, { "SettingsWindow.Ptr_AnimBtn", "UnitFlipAnim" },
		{ "SettingsWindow.Ptr_SaveBtn", "SaveGame" }, { "SettingsWindow.Ptr_LoadBtn", "LoadGame" }, { "SettingsWindow.Ptr_QuitBtn", "QuitToMainMenu" },
		{ "UnitWindow.Ptr_Settings_Btn", "OpenSettingsWindow" }, { "SaveWindowClass.Exit_Btn", "Close" },
		{ "UnitWindow.Ptr_Done_Btn", "Close" }, { "UnitWindow.Ptr_Backpack_Btn", "OpenBackPack" }, { "UnitWindow.Ptr_InfoObj", "RenameUnit" },
		{ "EquipWindow.Done_Btn", "Close" }, { "ItemInfoWindow.Exit_Btn", "Close" }, { "SkillWindow.Ptr_UnlearnBtn", "DeleteSkill" },
		{ "BackpackWindow.Exit_Btn", "Close" }, { "BackpackWindow.Use_Btn", "ClickUseButton" }, { "BackpackWindow.Drop_Btn", "ClickDropButton" },
		{ "BackpackWindow.Sell_Btn", "ClickSellButton" }, { "BackpackWindow.Back_Btn", "ClickBackButton" },
		{ "BackpackWindow.None_Btn", "ClickNoneButton" }, { "BackpackWindow.Equip_Btn", "ClickEquipButton" },
		{ "SpellsWindow.Done_Btn", "Close" }, { "SpellsWindow.Cast_Btn", "ClickCast" }, { "TownWindow.Done_Btn", "Close" },
		{ "TownWindow.Cast_Btn", "ClickCast" }, { "UnitListWindow.Cancel_Btn", "ClickCancel" },
		{ "CastLVLWindow.Ptr_Up_Btn", "More" }, { "CastLVLWindow.Ptr_Down_Btn", "Less" }, { "CastLVLWindow.Ptr_OK_Btn", "Cast" },
		{ "CastLVLWindow.Ptr_Cancel_Btn", "Close" }, { "CastLVLWindow.Ptr_Slider", "MoveSlider" }, { "TownWindow.Slider", "MoveSlider" },
		{ "UnitListWindow.Ptr_Slider", "MoveSlider" }, { "SpellsWindow.Slider", "MoveSlider" }, { "ItemsWindow.Slider", "MoveSlider" },
		{ "ShopWindow.Ptr_Buy_Btn", "BuyItem" }, { "ShopWindow.Ptr_Sell_Btn", "SellPlayerItems" }, { "ChurchWindow.Exit_Btn", "Close" },
		{ "TavernWindow.Exit_Btn", "Close" }, { "TavernWindow.Ptr_Up", "Button_Up" }, { "TavernWindow.Ptr_Down", "Button_Down" },
		{ "TavernWindow.Ptr_Slider", "MoveSlider" }, { "EndingWindow.OK_Btn", "Close" },
		{ "ResultsWindow.Ptr_FledBtn", "FledOK" }, { "ResultsWindow.Ptr_Gains", "GainsOK" }, { "CombatEngine.Btn_Done", "OK_Btn" },
		{ "CombatEngine.Btn_Auto", "AI_Btn" }, { "CombatEngine.Btn_Options", "Settings_Btn" },
	};

	/// <summary>Buttons of the scene that no field names, put under their window (a path, or a field's object whose handler
	/// takes an argument): name, handler, the handler's argument.</summary>
	static readonly (Type window, string name, string handler, object arg)[] SceneButtons =
	{
		(typeof(KeyboardWindow), "ToggleCase", "ToggleCase", null), (typeof(KeyboardWindow), "Delete", "Delete", null),
		(typeof(KeyboardWindow), "Cancel", "Cancel", null),
		(typeof(SettingsWindow), "MusicDown", "MusicSliderButton", false), (typeof(SettingsWindow), "MusicUp", "MusicSliderButton", true),
		(typeof(SettingsWindow), "SoundDown", "SoundSliderButton", false), (typeof(SettingsWindow), "SoundUp", "SoundSliderButton", true),
		(typeof(SettingsWindow), "SpeedDown", "SpeedSliderButton", false), (typeof(SettingsWindow), "SpeedUp", "SpeedSliderButton", true),
		(typeof(SaveWindowClass), "Slot1", "ClickSlot", 0), (typeof(SaveWindowClass), "Slot2", "ClickSlot", 1),
		(typeof(SaveWindowClass), "Slot3", "ClickSlot", 2), (typeof(SaveWindowClass), "Slot4", "ClickSlot", 3),
		(typeof(SaveWindowClass), "Slot5", "ClickSlot", 4),
		(typeof(UnitWindow), "Ptr_Spell_Btn", "Spell", true), (typeof(SkillWindow), "Close", "Close", null),
		(typeof(ItemInfoWindow), "Drop", "Drop", null), (typeof(ItemConfirmWindow), "Increase", "Increase", null),
		(typeof(ItemConfirmWindow), "Decrease", "Decrease", null),
		(typeof(EquipWindow), "Ptr_Head/Item", "EquipHead", null), (typeof(EquipWindow), "Ptr_Head/Info", "HeadInfo", null),
		(typeof(EquipWindow), "Ptr_RHand/Item", "EquipRHand", null), (typeof(EquipWindow), "Ptr_RHand/Info", "RHandInfo", null),
		(typeof(EquipWindow), "Ptr_LHand/Item", "EquipLHand", null), (typeof(EquipWindow), "Ptr_LHand/Info", "LHandInfo", null),
		(typeof(EquipWindow), "Ptr_Body/Item", "EquipBody", null), (typeof(EquipWindow), "Ptr_Body/Info", "BodyInfo", null),
		(typeof(EquipWindow), "Ptr_Feet/Item", "EquipFeet", null), (typeof(EquipWindow), "Ptr_Feet/Info", "FeetInfo", null),
		(typeof(EquipWindow), "Ptr_Charm1/Item", "EquipCharm1", null), (typeof(EquipWindow), "Ptr_Charm1/Info", "Charm1Info", null),
		(typeof(EquipWindow), "Ptr_Charm2/Item", "EquipCharm2", null), (typeof(EquipWindow), "Ptr_Charm2/Info", "Charm2Info", null),
		(typeof(ChurchWindow), "Ptr_Heal_Btn", "Heal", ChurchWindow.HEALTYPE_HEALTH), (typeof(ChurchWindow), "Ptr_Magic_Btn", "Heal", ChurchWindow.HEALTYPE_MAGIC),
		(typeof(ChurchWindow), "Ptr_All_Btn", "Heal", ChurchWindow.HEALTYPE_ALL),
		(typeof(DialogWindow), "Ptr_Background/Ptr_YesNoBG/Yes", "Yes", null), (typeof(DialogWindow), "Ptr_Background/Ptr_YesNoBG/No", "No", null),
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
		// Inspector values: the battle grid's size in hexes, and the hex sprite one unit (100 pixels) across.
		Get<CombatGridClass>().Width = GRID_WIDTH;
		Get<CombatGridClass>().Height = GRID_HEIGHT;
		Get<CombatEngine>().Ptr_HexObj.GetComponent<SpriteRenderer>().size = new Vector2(1, 1);
		PutPartsInTheirWindows();
		foreach (var b in SceneButtons)
		{
			Component c = Get(b.window);
			MethodInfo handler = b.window.GetMethod(b.handler);
			object[] args = b.arg == null ? null : new[] { b.arg };
			GameObject go = b.window.GetField(b.name)?.GetValue(c) as GameObject ?? c.transform.Find(b.name).gameObject;
			go.GetComponent<Button>().onClick.AddListener(() => handler.Invoke(c, args));
		}
	}

	/// <summary>A scene object that only one window (hidden at the start) names is a part of that window: its child, so
	/// it shows and hides with the window; inside it, it starts shown and the code shows and hides it.</summary>
	static void PutPartsInTheirWindows()
	{
		var owners = new Dictionary<GameObject, HashSet<Type>>();
		foreach (var kv in scene)
			foreach (FieldInfo f in kv.Key.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object v = f.GetValue(kv.Value.GetComponent(kv.Key));
				GameObject go = v as GameObject ?? (v as Component)?.gameObject;
				if (go == null || go == kv.Value || !scene.ContainsValue(go)) continue;
				if (!owners.TryGetValue(go, out HashSet<Type> set)) owners[go] = set = new HashSet<Type>();
				set.Add(kv.Key);
			}
		foreach (var kv in owners)
		{
			Type owner = kv.Value.First();
			if (kv.Value.Count > 1 || ActiveAtStart.Contains(owner) || kv.Key.activeSelf) continue;
			kv.Key.transform.SetParent(scene[owner].transform);
			kv.Key.SetActive(true);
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
			// A part may sit inside another part of its window: the path from the window may leave those out.
			Transform t = Below(root.transform, p[1]) ?? root.transform.Find(p[1]);
			return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
		}
		return StandIn.Find(path);
	}

	/// <summary>The nearest object below whose path ends in the given one.</summary>
	static Transform Below(Transform root, string path)
	{
		var open = new Queue<(Transform t, string at)>();
		open.Enqueue((root, ""));
		while (open.Count > 0)
		{
			var (t, at) = open.Dequeue();
			foreach (Transform child in t)
			{
				string p = at + child.gameObject.name;
				if (p == path || p.EndsWith("/" + path)) return child;
				open.Enqueue((child, p + "/"));
			}
		}
		return null;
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
		var parts = new List<FieldInfo>();
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(GameObject))
			{
				GameObject go = SceneObjectFor(type, f.Name);
				bool part = go == null;
				go = go ?? StandIn.NewBlank(f.Name, c.transform);
				f.SetValue(c, go);
				if (!WireButton(c, f.Name, go) && part) parts.Add(f);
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
		FieldInfo background = parts.FirstOrDefault(f => f.Name == "Ptr_Background");
		foreach (FieldInfo f in parts)
		{
			FieldInfo parent = PartParents.TryGetValue(type.Name + "." + f.Name, out string p) ? type.GetField(p) : background;
			if (parent != null && parent != f) ((GameObject)f.GetValue(c)).transform.SetParent(((GameObject)parent.GetValue(c)).transform);
		}
		// Buttons and object lists named in PartParents go inside their part too.
		foreach (var kv in PartParents.Where(kv => kv.Key.StartsWith(type.Name + ".")))
		{
			FieldInfo f = type.GetField(kv.Key.Substring(type.Name.Length + 1));
			if (parts.Contains(f)) continue;
			Transform to = ((GameObject)type.GetField(kv.Value).GetValue(c)).transform;
			foreach (GameObject go in f.GetValue(c) as GameObject[] ?? new[] { (GameObject)f.GetValue(c) }) go.transform.SetParent(to);
		}
	}

	static string NormButton(string s)
	{
		s = s.ToLowerInvariant();
		foreach (string part in new[] { "ptr_", "button", "btn", "_" }) s = s.Replace(part, "");
		return s;
	}

	/// <summary>Wires the object as the button of the handler of its name; false when there is none.</summary>
	static bool WireButton(Component c, string field, GameObject go)
	{
		Type type = c.GetType();
		if (!ButtonAliases.TryGetValue(type.Name + "." + field, out string name))
			name = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
				.Where(m => m.GetParameters().Length == 0 && NormButton(m.Name) == NormButton(field)).Select(m => m.Name).FirstOrDefault();
		if (name == null) return false;
		MethodInfo handler = type.GetMethod(name, Type.EmptyTypes);
		// A slider's handler runs when its value changes (the Scrollbar's onValueChanged).
		if (field.EndsWith("Slider")) go.GetComponent<Scrollbar>().onValueChanged.AddListener(v => handler.Invoke(c, null));
		else go.GetComponent<Button>().onClick.AddListener(() => handler.Invoke(c, null));
		return true;
	}
}
