using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The central controller: owns the save data, the lookup tables, sound and music, every window
/// and the map loop (event queue, parties, player input, battles).
/// </summary>
public class MapEngine : MonoBehaviour
{
	public const int WINDOW_MAP = 1;
	public const int WINDOW_SETTINGS = 2;
	public const int WINDOW_SAVES = 3;
	public const int WINDOW_MAINMENU = 4;
	public const int WINDOW_SHOP = 5;
	public const int WINDOW_CHURCH = 9;
	public const int WINDOW_TAVERN = 10;
	public const int WINDOW_DIALOG = 11;
	public const int WINDOW_CLASSSELECT = 12;
	public const int WINDOW_DIFFICULTY = 13;
	public const int WINDOW_COMBAT = 15;
	public const int WINDOW_SELECTPARTYUNIT = 17;
	public const int WINDOW_END = 18;
	public const int WINDOW_BACKPACK = 19;

	// The map and Tiled tile the game starts on once the intro is over (the castle, by the
	// king's scene of sequence 2 and the exit of sequence 4).
	public const int FIRSTMAP = 6;
	public const int FIRSTMAP_X = 13;
	public const int FIRSTMAP_Y = 33;

	public const int MAX_GOLD = 9999999;
	public const int EXPLORE_RADIUS = 5;
	public const int MAPVIEW_SIZE = 15;
	public const int MINIMAP_SIZE = 25;
	public const float FLASHTEXT_HOLD = 1.5f;
	public const float FLASHTEXT_FADE = 0.5f;

	/// <summary>
	/// Everything a save slot holds; written whole with BinaryFormatter. A new one is a fresh game.
	/// </summary>
	[System.Serializable]
	public class SaveDataClass
	{
		public PartyClass PlayerParty;
		public MapClass[] Maps;
		public int currentmap;
		public ShopsClass Shops;
		public CurrencyClass Gold;
		public BagClass Backpack;
		public QuestLUTClass Quests;
		public int difficulty;
		public int steps_taken;
		public int enemies_killed;
		public bool showbattletutorial;
		public bool timepasses;

		public SaveDataClass()
		{
			// The player is party 1 on the friendly side and never picks goals of its own.
			PlayerParty = new PartyClass();
			PlayerParty.UniqueID = 1;
			PlayerParty.alignment = (byte)GlobalHelp.PARTY_ALIGNMENT_FRIENDLY;
			PlayerParty.AI = (byte)GlobalHelp.PARTY_AI_STANDSTILL;
			PlayerParty.ClearActionsAndGoals();

			Maps = new MapClass[MapClass.MAX_MAPS];
			for (int m = 0; m < Maps.Length; m++) Maps[m] = new MapClass();

			Shops = new ShopsClass();
			Gold = new CurrencyClass();
			Gold.SetMax(MAX_GOLD);
			Backpack = new BagClass();
			Quests = new QuestLUTClass();
			Quests.Init();

			showbattletutorial = true;
			timepasses = true;
		}
	}

	public SaveDataClass SaveData;

	public SoundClass Sound;
	public MusicClass Music;
	public GoogleAnalyticsV4 googleAnalytics;

	public SkillLUTClass SkillLUT;
	public UnitClassLUTClass UnitTemplates;
	public PartyLUTClass PartyTemplates;
	public ItemLUTClass ItemLUT;
	private TileLUTClass TileLUT;
	public List<Color> LevelUpFlash = new List<Color>();

	public GameObject MapEventSystemObj;
	public GameObject CombatObj;
	public GameObject GameEngineObj;
	public GameObject CameraObj;
	public GameObject ControlPadObj;
	public GameObject PlayerUnitPanel;
	public GameObject UnitGFXObj;
	public GameObject[] UnitObjLUT;
	public GameObject MapEffectsObj;
	public GameObject Ptr_FullMapObjs;
	public GameObject Ptr_MapPartiesObj;
	public GameObject Ptr_MapWindow;
	public GameObject Ptr_MiniMapWindow;
	public GameObject Ptr_GUI;
	public GameObject Ptr_GuiTextObj;
	public GameObject Ptr_SkipBtn;
	public GameObject Ptr_Appirater;

	public GameObject Window_Backpack;
	public GameObject Window_Church;
	public GameObject Window_ClassSelect;
	public GameObject Window_Combat;
	public GameObject Window_Dialog;
	public GameObject Window_Difficulty;
	public GameObject Window_End;
	public GameObject Window_Equip;
	public GameObject Window_ItemConfirm;
	public GameObject Window_ItemInfo;
	public GameObject Window_Keyboard;
	public GameObject Window_MainMenu;
	public GameObject Window_Map;
	public GameObject Window_Saves;
	public GameObject Window_SelectPartyUnit;
	public GameObject Window_Settings;
	public GameObject Window_Shop;
	public GameObject Window_Skill;
	public GameObject Window_Spells;
	public GameObject Window_Tavern;
	public GameObject Window_TownListWindow;
	public GameObject Window_Unit;
	public GameObject Window_UnitListWindow;
	public GameObject Window_YesNo;

	private int currentwindow;
	private bool paused;
	private bool screenlocked;
	private DVec2 lockpos = new DVec2(0, 0);
	private bool hideplayer;
	private bool maploaded;
	private int skipbtnmode;
	// Set while parties walk for a running event sequence, so their steps start no battles or
	// tile events of their own.
	private bool scriptedmove;
	private List<GuiTextClass> GuiTexts = new List<GuiTextClass>();

	/// <summary>
	/// A text on the GUI that fades in, stays, fades out and is deleted.
	/// </summary>
	private class GuiTextClass
	{
		public GameObject obj;
		public Color color;
		public float fadein;
		public float hold;
		public float fadeout;
		public float time;
	}

	//----------------------------------------------------------------------
	//Start
	//----------------------------------------------------------------------
	void Start()
	{
		ItemClass.Ptr_MapEngine = this;

		Sound.Init();
		Music.Init();
		Window_Settings.GetComponent<SettingsWindow>().LoadAndRefreshSettings();

		SkillLUT = new SkillLUTClass();
		SkillLUT.Init();
		UnitTemplates = new UnitClassLUTClass();
		UnitTemplates.Init();
		PartyTemplates = new PartyLUTClass();
		PartyTemplates.Init(UnitTemplates);
		ItemLUT = new ItemLUTClass();
		ItemLUT.Init();
		TileLUT = new TileLUTClass();
		TileLUT.Init(Ptr_MapWindow.GetComponent<MapWindow>().TileMaterial);

		CameraObj.GetComponent<CameraFunc>().Init(Ptr_GUI);
		UnitAttackClass.Init(SkillLUT, UnitTemplates, GetCE());
		GetCE().Init();
		GetES().Init();

		// The full view is centred on the screen; the minimap sits where its object is placed.
		MapWindow full = Ptr_MapWindow.GetComponent<MapWindow>();
		full.Create(MapWindow.TYPE_FULL, MAPVIEW_SIZE, MAPVIEW_SIZE, new Vector2(0, 0), "Map", 0);
		full.SetToUpperLeft(full.TileLayer.tilesizex, full.TileLayer.tilesizey);
		Ptr_MiniMapWindow.GetComponent<MapWindow>().Create(MapWindow.TYPE_MINI, MINIMAP_SIZE, MINIMAP_SIZE, new Vector2(0, 0), "GUI", 10);
		SetMapVisible(false);

		SaveData = new SaveDataClass();

		Ptr_SkipBtn.SetActive(false);
		Ptr_GuiTextObj.SetActive(false);
		CloseAllWindows();
		Window_MainMenu.GetComponent<MainMenuWindow>().Load();

		Ptr_Appirater.GetComponent<Appirater.Test.MyAppiraterClass>().Init();
	}

	//----------------------------------------------------------------------
	//Update
	//----------------------------------------------------------------------
	void Update()
	{
		float dt = Time.deltaTime;

		// The event queue runs on every screen, the title screen included (loading a save goes
		// through it).
		bool halt = GetES().HandleEvents(dt);

		UpdateGuiTexts(dt);

		if (!maploaded) return;

		MapClass Map = GetCurrentMapPtr();
		Map.UpdateMap(dt);

		bool dialogopen = Window_Dialog.GetComponent<DialogWindow>().isopen;
		bool onmap = (currentwindow == WINDOW_MAP || currentwindow == WINDOW_DIALOG);

		if (!halt && !paused && onmap)
		{
			bool events = ThereAreEvents();

			if (!events && !dialogopen)
			{
				RemoveBeatenParties();
				ReadPlayerInput(Map);
			}

			// A click on a member's party button opens the unit window (a click during a sequence is dropped).
			int clicked = GetPanel().CheckForClickOnPartyButton();
			if (clicked != -1 && !events && !dialogopen) OpenPartyMemberWindowFromMap(clicked);

			// While a dialog is up only scripted walks go on.
			if (events || !dialogopen)
			{
				scriptedmove = events;
				SaveData.PlayerParty.Update(1, dt, SaveData.PlayerParty.GetMapPos(), Map, this);

				// Other parties pick goals of their own only while time passes and no sequence
				// runs; walks already queued (a sequence's paths) always go on. A copy, since a
				// step can add or remove parties.
				List<PartyClass> parties = new List<PartyClass>(Map.UnitGroups);
				foreach (PartyClass party in parties)
				{
					if (!Map.UnitGroups.Contains(party)) continue;
					if ((SaveData.timepasses && !events) || party.ActionList.Count > 0)
						party.Update(0, dt, SaveData.PlayerParty.GetMapPos(), Map, this);
				}
				scriptedmove = false;
			}

			// A queued battle starts once nothing else is going on.
			if (!ThereAreEvents() && !dialogopen && GetCE().CombatIsWaiting())
			{
				SaveData.PlayerParty.ClearActionsAndGoals();
				GetCE().DoWaitingCombat();
			}
		}

		if (maploaded) UpdateMapViews(dt);
	}

	/// <summary>
	/// Arrow keys or keypad 8/2/4/6 give the player a goal one tile away: walk there, meet the
	/// party standing there, or approach what is there (chest, sign, switch, door).
	/// </summary>
	private void ReadPlayerInput(MapClass Map)
	{
		PartyClass player = SaveData.PlayerParty;
		if (!player.IsReadyToAcceptNewObjectives()) return;
		if (player.Goal.type != GlobalHelp.PARTY_GOAL_NONE) return;

		int dx = 0;
		int dy = 0;
		if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Keypad8)) dy = 1;
		else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.Keypad2)) dy = -1;
		else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Keypad4)) dx = -1;
		else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.Keypad6)) dx = 1;
		if (dx == 0 && dy == 0) return;

		Coords ppos = player.GetMapPos();
		int x = ppos.x + dx;
		int y = ppos.y + dy;

		MapClass.TileMoveAttemptClass attempt = Map.CanMoveOnTile(1, ppos, x, y);

		PartyClass.PartyGoalClass goal = new PartyClass.PartyGoalClass();
		goal.posx = (short)x;
		goal.posy = (short)y;
		if (attempt.possible)
		{
			goal.type = (byte)GlobalHelp.PARTY_GOAL_GOTO;
		}
		else if (attempt.ptr_party != null)
		{
			goal.type = (byte)GlobalHelp.PARTY_GOAL_MEET;
			goal.ID = attempt.ptr_party.UniqueID;
		}
		else if (attempt.info.type > 0 || attempt.info.mapevent > 0)
		{
			goal.type = (byte)GlobalHelp.PARTY_GOAL_APPROACH;
		}
		else return;

		player.Goal = goal;
	}

	//----------------------------------------------------------------------
	//Helpers
	//----------------------------------------------------------------------
	private MapEventSystem GetES()
	{
		return MapEventSystemObj.GetComponent<MapEventSystem>();
	}

	private CombatEngine GetCE()
	{
		return CombatObj.GetComponent<CombatEngine>();
	}

	private PlayerUnitPanelClass GetPanel()
	{
		return PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>();
	}

	public static GameObject MakeCopyOfObj(GameObject src)
	{
		return Instantiate(src, new Vector3(0, 0, 0), Quaternion.identity);
	}

	public static void DeleteObj(GameObject obj)
	{
		if (obj != null) Destroy(obj);
	}

	//----------------------------------------------------------------------
	//Windows
	//----------------------------------------------------------------------
	/// <summary>
	/// Shows or hides a window; interactive switches every Button under it on or off, which is what
	/// the windows' key loops test. A button the window itself had turned off (a reward already
	/// taken) when it was switched off stays off when it is switched on again.
	/// </summary>
	public void SetWindowEnabled(GameObject window, bool active, bool interactive)
	{
		window.SetActive(active);
		bool wasinteractive;
		if (!windowsInteractive.TryGetValue(window, out wasinteractive)) wasinteractive = true;
		windowsInteractive[window] = interactive;
		SetButtonsEnabled(window.transform, interactive, wasinteractive);
	}

	private Dictionary<GameObject, bool> windowsInteractive = new Dictionary<GameObject, bool>();
	private HashSet<Button> buttonsLeftOff = new HashSet<Button>();

	private void SetButtonsEnabled(Transform t, bool enabled, bool wasinteractive)
	{
		Button b = t.GetComponent<Button>();
		if (b != null)
		{
			if (!enabled && wasinteractive)
			{
				if (b.enabled) buttonsLeftOff.Remove(b);
				else buttonsLeftOff.Add(b);
			}
			if (!enabled || !buttonsLeftOff.Contains(b)) b.enabled = enabled;
		}
		foreach (Transform child in t) SetButtonsEnabled(child, enabled, wasinteractive);
	}

	private void CloseAllWindows()
	{
		GameObject[] windows = {
			Window_Backpack, Window_Church, Window_ClassSelect, Window_Combat, Window_Dialog,
			Window_Difficulty, Window_End, Window_Equip, Window_ItemConfirm, Window_ItemInfo,
			Window_Keyboard, Window_MainMenu, Window_Map, Window_Saves, Window_SelectPartyUnit,
			Window_Settings, Window_Shop, Window_Skill, Window_Spells, Window_Tavern,
			Window_TownListWindow, Window_Unit, Window_UnitListWindow, Window_YesNo };
		foreach (GameObject w in windows) SetWindowEnabled(w, false, false);
		PlayerUnitPanel.SetActive(false);
	}

	/// <summary>
	/// Switches the screen: every window is closed, then the ones of this id are opened. The map
	/// screen, the dialog over it and the party-panel screens keep the party panel up.
	/// </summary>
	public void OpenWindow(int window)
	{
		CloseAllWindows();
		currentwindow = window;

		switch (window)
		{
		case WINDOW_MAP:
			// Back on the map screen nothing is left open over it, so a unit window's pause ends.
			paused = false;
			SetWindowEnabled(Window_Map, true, true);
			PlayerUnitPanel.SetActive(true);
			// On the map the buttons can also be dragged onto each other to reorder the party.
			GetPanel().ActivatePartyButtons(true, true);
			break;
		case WINDOW_SETTINGS:
			SetWindowEnabled(Window_Settings, true, true);
			break;
		case WINDOW_SAVES:
			// The slots show what is on disk each time the window opens.
			SetWindowEnabled(Window_Saves, true, true);
			Window_Saves.GetComponent<SaveWindowClass>().LoadSaveNames();
			break;
		case WINDOW_MAINMENU:
			SetWindowEnabled(Window_MainMenu, true, true);
			break;
		case WINDOW_SHOP:
			SetWindowEnabled(Window_Shop, true, true);
			PlayerUnitPanel.SetActive(true);
			break;
		case WINDOW_CHURCH:
			SetWindowEnabled(Window_Church, true, true);
			PlayerUnitPanel.SetActive(true);
			break;
		case WINDOW_TAVERN:
			SetWindowEnabled(Window_Tavern, true, true);
			PlayerUnitPanel.SetActive(true);
			break;
		case WINDOW_DIALOG:
			SetWindowEnabled(Window_Map, true, true);
			PlayerUnitPanel.SetActive(true);
			SetWindowEnabled(Window_Dialog, true, true);
			break;
		case WINDOW_CLASSSELECT:
			SetWindowEnabled(Window_ClassSelect, true, true);
			break;
		case WINDOW_DIFFICULTY:
			SetWindowEnabled(Window_Difficulty, true, true);
			break;
		case WINDOW_COMBAT:
			SetWindowEnabled(Window_Combat, true, true);
			break;
		case WINDOW_SELECTPARTYUNIT:
			SetWindowEnabled(Window_Map, true, false);
			PlayerUnitPanel.SetActive(true);
			SetWindowEnabled(Window_SelectPartyUnit, true, true);
			break;
		case WINDOW_END:
			SetWindowEnabled(Window_End, true, true);
			break;
		case WINDOW_BACKPACK:
			SetWindowEnabled(Window_Map, true, false);
			PlayerUnitPanel.SetActive(true);
			SetWindowEnabled(Window_Backpack, true, true);
			break;
		}
	}

	/// <summary>
	/// A short-lived toast on the GUI at pos.
	/// </summary>
	public void FlashText(string text, Vector2 pos, int size)
	{
		PutGuiText(text, pos, Ptr_GuiTextObj.GetComponent<Text>().color, size, 0.0f, FLASHTEXT_HOLD, FLASHTEXT_FADE);
	}

	/// <summary>
	/// A GUI text that fades in, stays and fades out over the given seconds (the credits).
	/// </summary>
	public void PutGuiText(string text, Vector2 pos, Color color, int size, float fadein, float hold, float fadeout)
	{
		GameObject obj = MakeCopyOfObj(Ptr_GuiTextObj);
		obj.name = "GuiText";
		obj.transform.SetParent(Ptr_GUI.transform);
		obj.transform.localPosition = pos;
		obj.SetActive(true);
		Text t = obj.GetComponent<Text>();
		t.text = text;
		t.fontSize = size;

		GuiTextClass gt = new GuiTextClass();
		gt.obj = obj;
		gt.color = color;
		gt.fadein = fadein;
		gt.hold = hold;
		gt.fadeout = fadeout;
		gt.time = 0.0f;
		GuiTexts.Add(gt);
		SetGuiTextAlpha(gt);
	}

	private void UpdateGuiTexts(float dt)
	{
		for (int i = GuiTexts.Count - 1; i >= 0; i--)
		{
			GuiTextClass gt = GuiTexts[i];
			gt.time += dt;
			if (gt.time >= gt.fadein + gt.hold + gt.fadeout)
			{
				DeleteObj(gt.obj);
				GuiTexts.RemoveAt(i);
				continue;
			}
			SetGuiTextAlpha(gt);
		}
	}

	private void SetGuiTextAlpha(GuiTextClass gt)
	{
		float a = 1.0f;
		if (gt.time < gt.fadein) a = gt.time / gt.fadein;
		else if (gt.time > gt.fadein + gt.hold) a = 1.0f - ((gt.time - gt.fadein - gt.hold) / gt.fadeout);
		if (a < 0.0f) a = 0.0f;
		Color c = gt.color;
		c.a = gt.color.a * a;
		gt.obj.GetComponent<Text>().color = c;
	}

	/// <summary>
	/// which: 1 = skip the intro, 2 = skip the credits.
	/// </summary>
	public void ShowSkipBtn(bool show, int which)
	{
		skipbtnmode = which;
		Ptr_SkipBtn.SetActive(show);
	}

	/// <summary>
	/// The skip button's click: drops the running sequence and goes to where it would end.
	/// </summary>
	public void SkipBtn()
	{
		Sound.Play(12);
		int mode = skipbtnmode;
		ShowSkipBtn(false, 0);

		GetES().ClearEvents();
		DialogWindow dialog = Window_Dialog.GetComponent<DialogWindow>();
		dialog.isopen = false;
		dialog.ShutDown();

		if (mode == 1)
		{
			// The castle as the intro leaves it (sequences 410 and 417): the king at T(13,30),
			// the guards and the intro's parties gone.
			SetPartyPos(FindPartyByUniqueID(100, -1), new Coords(13, 30, 0), false);
			int[] introparties = { 200, 201, 202, 203, 204, 300 };
			foreach (int id in introparties) DeletePartyFromMap(FindPartyByUniqueID(id, -1), -1);
			EnterFirstMap();
		}
		else if (mode == 2)
		{
			Window_End.GetComponent<EndingWindow>().Load();
		}
	}

	/// <summary>
	/// The done callback of a unit window opened over the map; the next member ready to level
	/// then gets its level-up.
	/// </summary>
	public void CloseUnitWindow()
	{
		// The whole map screen comes back: the save window opened from the unit window's settings
		// has switched the screen since (OpenWindow WINDOW_SAVES, then WINDOW_SETTINGS).
		OpenWindow(WINDOW_MAP);
		LevelupNextPlayerUnit();
	}

	public void CloseBackPack()
	{
		OpenWindow(WINDOW_MAP);
	}

	/// <summary>
	/// Opens a party member's unit window over the paused map.
	/// </summary>
	public void OpenPartyMemberWindowFromMap(int member)
	{
		GetPanel().ActivatePartyButtons(false, false);
		SetWindowEnabled(Window_Map, true, false);
		SetWindowEnabled(Window_Unit, true, true);
		SetPauseEngine(true);

		UnitWindow uw = Window_Unit.GetComponent<UnitWindow>();
		uw.SetPos(new Vector2(70, 0));
		uw.Load(true, false, SaveData.PlayerParty.members[member], SaveData.PlayerParty, member, false, false, CloseUnitWindow, null);
	}

	/// <summary>
	/// Swaps two party members after a party button was dropped on another.
	/// </summary>
	public void SwapUnitButtons(int a, int b)
	{
		List<UnitClass> members = SaveData.PlayerParty.members;
		UnitClass temp = members[a];
		members[a] = members[b];
		members[b] = temp;
		GetPanel().ReloadPartyButtons();
		UpdatePlayerMapGraphic();
	}

	/// <summary>
	/// The player's map sprite shows the first living member.
	/// </summary>
	public void UpdatePlayerMapGraphic()
	{
		SaveData.PlayerParty.RefreshLeaderGraphic();
		if (SaveData.PlayerParty.Ptr_MapGraphic != null)
			SaveData.PlayerParty.Ptr_MapGraphic.GetComponent<UnitGFXClass>().SetGraphic(SaveData.PlayerParty.graphic);
	}

	public void PlayMusicForMap()
	{
		int m = GetCurrentMapPtr().GetMusicForMap(SaveData.currentmap);
		if (m >= 0) Music.Play(m, false);
	}

	//----------------------------------------------------------------------
	//Engine state
	//----------------------------------------------------------------------
	public bool ThereAreEvents()
	{
		return GetES().AreEventsRunning();
	}

	public bool IsTheEnginePaused()
	{
		return paused;
	}

	public void SetPauseEngine(bool pause)
	{
		paused = pause;
	}

	/// <summary>
	/// The view centres on pos (map coordinates) instead of the player.
	/// </summary>
	public void LockScreenAtPosition(DVec2 pos)
	{
		lockpos = new DVec2(pos.x, pos.y);
		screenlocked = true;
	}

	public void UnlockScreenPosition()
	{
		screenlocked = false;
	}

	/// <summary>
	/// Hides the player's marker on the minimap.
	/// </summary>
	public void HidePlayerMM(bool hide)
	{
		hideplayer = hide;
	}

	//----------------------------------------------------------------------
	//Lookups
	//----------------------------------------------------------------------
	public TileLUTClass GetTileLUT()
	{
		return TileLUT;
	}

	public MapClass GetCurrentMapPtr()
	{
		return SaveData.Maps[SaveData.currentmap];
	}

	public MapWindow GetMapViewWindow()
	{
		return Ptr_MapWindow.GetComponent<MapWindow>();
	}

	/// <summary>
	/// ID 1 is the player's party; other IDs are looked up among the parties of map (-1 = the
	/// current map). Null when there is none.
	/// </summary>
	public PartyClass FindPartyByUniqueID(int id, int map)
	{
		if (id == 1) return SaveData.PlayerParty;
		if (map == -1) map = SaveData.currentmap;
		foreach (PartyClass party in SaveData.Maps[map].UnitGroups)
		{
			if (party.UniqueID == id) return party;
		}
		return null;
	}

	/// <summary>
	/// Searches the backpack (and, with searchequipped, the members' equipment) for the item;
	/// take removes one.
	/// </summary>
	public bool FindItemOnPlayer(int item, bool searchequipped, bool take)
	{
		foreach (ItemSlotClass slot in SaveData.Backpack.itemlist)
		{
			if (slot.MatchesID(item))
			{
				if (take) SaveData.Backpack.RemoveItem(slot, 1);
				return true;
			}
		}

		if (searchequipped)
		{
			foreach (UnitClass unit in SaveData.PlayerParty.members)
			{
				ItemSlotClass[] slots = { unit.Head, unit.Body, unit.Feet, unit.LHand, unit.RHand, unit.Charm1, unit.Charm2 };
				foreach (ItemSlotClass slot in slots)
				{
					if (slot.MatchesID(item))
					{
						if (take) slot.Clear();
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Quest experience for every member; members who can level up get the map level-up sequence.
	/// </summary>
	public void GivePlayerPartyExp(int exp)
	{
		SaveData.PlayerParty.GiveExp(exp);
		LevelupNextPlayerUnit();
	}

	/// <summary>
	/// Queues the level-up of the first living member ready to level, one at a time as in battle:
	/// closing its unit window (CloseUnitWindow) queues the next, until none is left to level.
	/// </summary>
	private void LevelupNextPlayerUnit()
	{
		PartyClass party = SaveData.PlayerParty;
		for (int i = 0; i < party.members.Count; i++)
		{
			if (party.members[i].IsFlagOn(GlobalHelp.UNIT_FLAG_ALIVE) && party.members[i].IsReadyToLevel())
			{
				GetES().LevelupPlayerUnit(i, SkillLUT);
				return;
			}
		}
	}

	/// <summary>
	/// Dismisses a member into the taverns' pool of mercenaries.
	/// </summary>
	public void FireMerc(UnitClass unit, int tavern)
	{
		if (unit == null) return;
		SaveData.PlayerParty.members.Remove(unit);
		SaveData.Shops.Mercenaries.Add(unit);
		GetPanel().ReloadPartyButtons();
		UpdatePlayerMapGraphic();
	}

	//----------------------------------------------------------------------
	//Parties on maps
	//----------------------------------------------------------------------
	/// <summary>
	/// A map not yet read is read first, so the party is not lost when the map is loaded later.
	/// </summary>
	public void AddPartyToMap(int map, PartyClass party)
	{
		MapClass Map = SaveData.Maps[map];
		if (!Map.loaded) Map.InitFromTMX(map, this);
		// Parties made empty and filled afterwards (one per member) take their leader's look here.
		party.SetGraphic();
		Map.UnitGroups.Add(party);
		if (map == SaveData.currentmap && maploaded) MakePartyGraphic(party);
	}

	public void DeletePartyFromMap(PartyClass party, int map)
	{
		if (party == null) return;
		if (map == -1) map = SaveData.currentmap;
		SaveData.Maps[map].UnitGroups.Remove(party);
		DeleteObj(party.Ptr_MapGraphic);
		party.Ptr_MapGraphic = null;
	}

	/// <summary>
	/// Places a party at a tile given in Tiled coordinates; player = the player was moved, so the
	/// fog around the new tile is cleared.
	/// </summary>
	public void SetPartyPos(PartyClass party, Coords pos, bool player)
	{
		if (party == null) return;
		Coords c = GetCurrentMapPtr().ConvertFromTiledCoords(pos);
		party.ClearActionsAndGoals();
		party.location.SetAllTile(c.x, c.y);
		if (player) ExploreMap(c.x, c.y);
		if (maploaded) PositionPartyGraphic(party);
	}

	/// <summary>
	/// Places a party at a tile given in map coordinates; effect plays the warp sound.
	/// </summary>
	public void WarpPartyTo(PartyClass party, Coords pos, bool effect)
	{
		party.ClearActionsAndGoals();
		party.location.SetAllTile(pos.x, pos.y);
		if (effect) Sound.Play(48);
		if (party == SaveData.PlayerParty) ExploreMap(pos.x, pos.y);
		if (maploaded) PositionPartyGraphic(party);
	}

	/// <summary>
	/// Finds the shortest 4-neighbour path to pos (or next to it) and queues the moves. A normal
	/// path queues only the first step, so every step is checked again; a forced (scripted) path
	/// ignores fog and parties and queues the whole walk. False when there is no path.
	/// </summary>
	public bool PathfindPartyToPos(Coords pos, int who, PartyClass party, bool stopnextto, bool forced)
	{
		MapClass Map = GetCurrentMapPtr();
		if (!Map.loaded) return false;
		if (forced) party.ClearActionsAndGoals();

		int w = Map.mapwidth;
		int h = Map.mapheight;
		Coords start = party.GetMapPos();
		Coords ppos = SaveData.PlayerParty.GetMapPos();

		if (IsPathGoal(start.x, start.y, pos, stopnextto)) return true;
		if (start.x < 0 || start.y < 0 || start.x >= w || start.y >= h) return false;

		int[] from = new int[w * h];
		for (int i = 0; i < from.Length; i++) from[i] = -1;
		Queue<int> open = new Queue<int>();
		int s = start.y * w + start.x;
		from[s] = s;
		open.Enqueue(s);
		int[] dirx = { 0, 1, 0, -1 };
		int[] diry = { 1, 0, -1, 0 };
		int found = -1;

		while (open.Count > 0 && found == -1)
		{
			int cell = open.Dequeue();
			int cx = cell % w;
			int cy = cell / w;
			for (int d = 0; d < 4; d++)
			{
				int nx = cx + dirx[d];
				int ny = cy + diry[d];
				if (nx < 0 || ny < 0 || nx >= w || ny >= h) continue;
				int n = ny * w + nx;
				if (from[n] != -1) continue;
				bool passable;
				if (forced) passable = IsTilePassable(Map, nx, ny);
				else passable = Map.CanMoveOnTile(who, ppos, nx, ny).possible;
				if (!passable) continue;
				from[n] = cell;
				if (IsPathGoal(nx, ny, pos, stopnextto)) { found = n; break; }
				open.Enqueue(n);
			}
		}
		if (found == -1) return false;

		List<int> path = new List<int>();
		for (int c = found; c != s; c = from[c]) path.Insert(0, c);
		if (!forced) path.RemoveRange(1, path.Count - 1);

		foreach (int c in path)
		{
			PartyClass.PartyActionClass PA = new PartyClass.PartyActionClass();
			PA.type = (byte)GlobalHelp.PARTY_ACTION_MOVE;
			PA.posx = (short)(c % w);
			PA.posy = (short)(c / w);
			party.ActionList.Add(PA);
		}
		return true;
	}

	private bool IsPathGoal(int x, int y, Coords pos, bool stopnextto)
	{
		if (stopnextto) return MapClass.IsNextToTile(x, y, pos.x, pos.y);
		return (x == pos.x && y == pos.y);
	}

	/// <summary>
	/// The ground and object rules of CanMoveOnTile for the player, without fog and parties.
	/// </summary>
	private bool IsTilePassable(MapClass Map, int x, int y)
	{
		int obj = Map.objectlayer.GetTileAt(x, y);
		if (obj > 0)
		{
			if (Map.tileLUT[obj].Pass == 0) return false;
			if (Map.tileLUT[obj].Pass == 3) return true;
		}
		int tile = Map.tilelayer.GetTileAt(x, y);
		if (tile <= 0) return false;
		if (Map.tileLUT[tile].Pass == 0) return false;
		return true;
	}

	/// <summary>
	/// Clears the fog in a square around the player's tile.
	/// </summary>
	public void ExploreMap(int x, int y)
	{
		int size = (EXPLORE_RADIUS * 2) + 2;
		GetCurrentMapPtr().Explore(x - EXPLORE_RADIUS, y - EXPLORE_RADIUS, size, size);
	}

	/// <summary>
	/// Disarms every trigger of this event on the map.
	/// </summary>
	public void EraseEventFromMap(int map, int mapevent)
	{
		foreach (MapClass.InfoLayerClass info in SaveData.Maps[map].infolayer)
		{
			if (info.mapevent == mapevent) info.mapevent = 0;
		}
	}

	/// <summary>
	/// Runs the event sequence of the tile the player stepped on, once: the trigger is used up,
	/// since a sequence adds its parties anew each time it runs. The player stops there.
	/// </summary>
	public void CheckForTileEvents(int x, int y)
	{
		if (scriptedmove) return;
		MapClass.InfoLayerClass info = GetCurrentMapPtr().GetInfoForPos(x, y);
		if (info.mapevent > 0)
		{
			SaveData.PlayerParty.ClearActionsAndGoals();
			QueueMapEvent(info.mapevent);
			info.mapevent = 0;
		}
	}

	private void QueueMapEvent(int sequence)
	{
		MapEventClass ev = new MapEventClass();
		ev.type = MapEventDefs.TYPE_LOADMAPEVENT;
		ev.vars.Add(sequence);
		GetES().AddEvent(ev);
	}

	/// <summary>
	/// On an exit (new map, door, warp, portal) the player leaves for map index at the Tiled tile
	/// (mapx, mapy); on a shop door the shop opens, or says it is locked.
	/// </summary>
	public void CheckForDoorsOrPortals(int x, int y)
	{
		MapClass.InfoLayerClass info = GetCurrentMapPtr().GetInfoForPos(x, y);

		switch (info.type)
		{
		case MapClass.INFO_NEWMAP:
		case MapClass.INFO_DOOR:
		case MapClass.INFO_WARPBASE:
		case MapClass.INFO_WARPRETURN:
		case MapClass.INFO_PORTAL:
		{
			if (info.locked > 0)
			{
				Sound.Play(22);
				return;
			}
			SaveData.PlayerParty.ClearActionsAndGoals();
			if (info.type != MapClass.INFO_NEWMAP && info.type != MapClass.INFO_DOOR) Sound.Play(48);

			GetES().ExitMapAnim();
			MapEventClass ev = new MapEventClass();
			ev.type = MapEventDefs.TYPE_LOADNEWMAP;
			ev.vars.Add(info.index);
			ev.vars.Add(0);
			ev.truefalse = (info.index != SaveData.currentmap);
			ev.tiles.Add(new Coords(info.mapx, info.mapy, 0));
			GetES().AddEvent(ev);
			GetES().EnterMapAnim();
		}
		break;

		case MapClass.INFO_SHOP:
		{
			SaveData.PlayerParty.ClearActionsAndGoals();
			ShopsClass.Shop shop = SaveData.Shops.ShopList[info.index];
			if (shop.doorislocked)
				Window_Dialog.GetComponent<DialogWindow>().OpenAnimation(MapEventDefs.TYPE_DIAG_DOORLOCKED, info.index, x, y, 49);
			else
				GetES().EnterShop(shop.type, info.index);
		}
		break;
		}
	}

	/// <summary>
	/// The player acts on what is at (x, y) next to it: chest, sign, switch, door, party or event.
	/// Other parties do nothing here.
	/// </summary>
	public void UseTileOrObjAt(int x, int y, int who)
	{
		if (who != 1) return;
		MapClass Map = GetCurrentMapPtr();
		MapClass.InfoLayerClass info = Map.GetInfoForPos(x, y);
		DialogWindow dialog = Window_Dialog.GetComponent<DialogWindow>();

		switch (info.type)
		{
		case MapClass.INFO_CHEST:
			dialog.OpenAnimation(MapEventDefs.TYPE_DIAG_OPENCHEST, 0, x, y, 36);
			return;
		case MapClass.INFO_SIGN:
			dialog.OpenAnimation(MapEventDefs.TYPE_DIAG_READSIGN, info.index, x, y, 49);
			return;
		case MapClass.INFO_SWITCH:
		{
			int graphic = Map.objectlayer.GetTileAt(x, y);
			Map.TriggerSwitch(x, y);
			Sound.Play(37);
			if (info.index > 0)
			{
				MapEventClass ev = new MapEventClass();
				ev.type = MapEventDefs.TYPE_DIAG_SWITCH;
				ev.vars.Add(graphic);
				ev.vars.Add(info.index);
				ev.strings.Add(string.Empty);
				GetES().AddEvent(ev);
			}
			if (info.mapevent > 0) QueueMapEvent(info.mapevent);
		}
		return;
		case MapClass.INFO_NEWMAP:
		case MapClass.INFO_SHOP:
		case MapClass.INFO_DOOR:
		case MapClass.INFO_WARPBASE:
		case MapClass.INFO_WARPRETURN:
		case MapClass.INFO_PORTAL:
			CheckForDoorsOrPortals(x, y);
			return;
		}

		PartyClass party = Map.CheckForPartyAtPos(x, y);
		if (party != null)
		{
			MapMeetWithNPC(party);
			return;
		}

		if (info.mapevent > 0) QueueMapEvent(info.mapevent);
	}

	/// <summary>
	/// The player meets a party: a finished quest's event, else its meet event, else its talk.
	/// Enemies fight instead.
	/// </summary>
	public void MapMeetWithNPC(PartyClass party)
	{
		if (party == null) return;

		if (party.IsEnemyOfAlignment(SaveData.PlayerParty.alignment))
		{
			CheckForPlayerBattleWithAI();
			return;
		}

		int questevent = SaveData.Quests.CheckNPCForQuest(party, this);
		if (questevent > 0)
		{
			QueueMapEvent(questevent);
			return;
		}
		if (party.MeetEvent > 0)
		{
			QueueMapEvent(party.MeetEvent);
			return;
		}
		if (party.Dialog > 0)
		{
			Window_Dialog.GetComponent<DialogWindow>().OpenAnimation(MapEventDefs.TYPE_DIAG_TALKTOPARTY, party.UniqueID, party.location.GetTileNowX(), party.location.GetTileNowY(), 49);
		}
	}

	//----------------------------------------------------------------------
	//Battles and time
	//----------------------------------------------------------------------
	/// <summary>
	/// Queues every living enemy party next to the player for battle, each from its side; the
	/// battle starts from Update once the event queue is empty.
	/// </summary>
	public void CheckForPlayerBattleWithAI()
	{
		if (scriptedmove) return;
		Coords p = SaveData.PlayerParty.GetMapPos();
		foreach (PartyClass party in GetCurrentMapPtr().UnitGroups)
		{
			if (!party.IsEnemyOfAlignment(SaveData.PlayerParty.alignment)) continue;
			if (party.CountLivingMembers() < 1) continue;
			int x = party.location.GetTileNowX();
			int y = party.location.GetTileNowY();
			if (!MapClass.IsNextToTile(x, y, p.x, p.y)) continue;

			int dir = CombatEngine.DIRECTION_UP;
			if (x > p.x) dir = CombatEngine.DIRECTION_RIGHT;
			if (x < p.x) dir = CombatEngine.DIRECTION_LEFT;
			if (y < p.y) dir = CombatEngine.DIRECTION_DOWN;
			GetCE().AddToCombatCue(party, dir);
		}
	}

	/// <summary>
	/// An enemy party that reached the player starts a battle (with every enemy next to it).
	/// </summary>
	public void CheckForAIBattleWithPlayer(PartyClass party)
	{
		if (party == null) return;
		if (scriptedmove) return;
		if (!party.IsEnemyOfAlignment(SaveData.PlayerParty.alignment)) return;
		Coords p = SaveData.PlayerParty.GetMapPos();
		if (!MapClass.IsNextToTile(party.location.GetTileNowX(), party.location.GetTileNowY(), p.x, p.y)) return;
		CheckForPlayerBattleWithAI();
	}

	/// <summary>
	/// After a battle: parties with no living member count for kill quests and leave the map. A
	/// battle with a win sequence keeps them until that sequence is over, since the sequence
	/// fades them out itself (RemoveBeatenParties).
	/// </summary>
	public void CheckForMapForDeadParties()
	{
		List<PartyClass> parties = new List<PartyClass>(GetCurrentMapPtr().UnitGroups);
		bool winsequence = parties.Exists(p => IsBeaten(p) && p.WinEvent > 0);
		foreach (PartyClass party in parties)
		{
			if (IsBeaten(party))
			{
				SaveData.Quests.MapQuestKillPartiesCheck(party.UniqueID, this);
				if (!winsequence) DeletePartyFromMap(party, -1);
			}
		}
		UpdatePlayerMapGraphic();
	}

	private static bool IsBeaten(PartyClass party)
	{
		return party.members.Count > 0 && party.CountLivingMembers() == 0;
	}

	/// <summary>
	/// Beaten parties still on the map once no sequence runs leave it.
	/// </summary>
	private void RemoveBeatenParties()
	{
		foreach (PartyClass party in new List<PartyClass>(GetCurrentMapPtr().UnitGroups))
		{
			if (IsBeaten(party)) DeletePartyFromMap(party, -1);
		}
	}

	/// <summary>
	/// One unit of time (an hour) for the player's party: regeneration and effects, unless time
	/// is stopped.
	/// </summary>
	public void AdvanceTime()
	{
		if (!SaveData.timepasses) return;
		foreach (UnitClass unit in SaveData.PlayerParty.members)
		{
			if (!unit.IsFlagOn(GlobalHelp.UNIT_FLAG_ALIVE)) continue;
			unit.RegenerateHealth();
			unit.RegenerateMagic();
			unit.Effects.AdvanceTimeOnEffects(100);
		}
		GetPanel().RefreshPartyBars();
	}

	//----------------------------------------------------------------------
	//Game flow
	//----------------------------------------------------------------------
	/// <summary>
	/// A fresh save with the named hero of the chosen class, then the intro (sequence 400).
	/// </summary>
	public void NewGame(string playername, int playerclass, int difficulty)
	{
		CloseCurrentMap();
		SaveData = new SaveDataClass();
		SaveData.difficulty = difficulty;
		SaveData.Backpack.SetPlayerStartItems();

		UnitClass hero = new UnitClass();
		hero.Create(playername, (short)playerclass, 1, true, UnitTemplates);
		hero.FullRestore(SkillLUT);
		SaveData.PlayerParty.AddMember(hero);
		SaveData.PlayerParty.SetGraphic();

		paused = false;
		screenlocked = false;
		hideplayer = false;

		GetPanel().ReloadPartyButtons();
		GetES().ClearEvents();
		GetES().RunEventSequence(400);
	}

	/// <summary>
	/// The end of the intro: undoes its view settings and enters the first map.
	/// </summary>
	public void EnterFirstMap()
	{
		UnlockScreenPosition();
		HidePlayerMM(false);
		ShowSkipBtn(false, 0);

		LoadMap(FIRSTMAP, true, false, FIRSTMAP_X, FIRSTMAP_Y);
		SaveData.PlayerParty.Ptr_MapGraphic.SetActive(true);
		GetES().EnterMapAnim();

		// The intro ends faded to black; fade back in.
		MapEventClass ev = new MapEventClass();
		ev.type = MapEventDefs.TYPE_GUI_FADEOUT;
		ev.colors.Add(new ByteColor(0, 0, 0, 255));
		ev.floats.Add(2f);
		GetES().AddEvent(ev);
	}

	/// <summary>
	/// Makes map the current map: reads it the first time, puts the player at the Tiled tile
	/// (x, y) unless it is (-1, -1) (a loaded save keeps its position), builds the party graphics
	/// and shows the map screen. playmusic plays the map's track. The arrival tile's event runs
	/// (map 1's arrival tile gets one from sequence 3).
	/// </summary>
	public void LoadMap(int map, bool playmusic, bool usemusicwindow, int x, int y)
	{
		CloseCurrentMap();

		SaveData.currentmap = map;
		MapClass Map = SaveData.Maps[map];
		if (!Map.loaded) Map.InitFromTMX(map, this);
		Map.VisitMap();

		if (x != -1 || y != -1)
		{
			Map.playerstartpos = new Coords(x, y, 0);
			SetPartyPos(SaveData.PlayerParty, new Coords(x, y, 0), true);
		}
		ExploreMap(SaveData.PlayerParty.location.GetTileNowX(), SaveData.PlayerParty.location.GetTileNowY());

		maploaded = true;
		MakePartyGraphic(SaveData.PlayerParty);
		foreach (PartyClass party in Map.UnitGroups) MakePartyGraphic(party);
		UpdatePlayerMapGraphic();
		SetMapVisible(true);

		OpenWindow(WINDOW_MAP);
		if (playmusic) PlayMusicForMap();
		UpdateMapViews(0.0f);

		if (x != -1 || y != -1) CheckForTileEvents(SaveData.PlayerParty.location.GetTileNowX(), SaveData.PlayerParty.location.GetTileNowY());
	}

	/// <summary>
	/// Deletes every map object built from the current save (party graphics, map effects).
	/// </summary>
	public void CloseCurrentMap()
	{
		DeleteObj(SaveData.PlayerParty.Ptr_MapGraphic);
		SaveData.PlayerParty.Ptr_MapGraphic = null;
		foreach (PartyClass party in GetCurrentMapPtr().UnitGroups)
		{
			DeleteObj(party.Ptr_MapGraphic);
			party.Ptr_MapGraphic = null;
		}

		List<GameObject> effects = new List<GameObject>();
		foreach (Transform child in MapEffectsObj.transform) effects.Add(child.gameObject);
		foreach (GameObject effect in effects) DeleteObj(effect);

		maploaded = false;
		SetMapVisible(false);
	}

	/// <summary>
	/// Back to the title screen; runs as a fade callback.
	/// </summary>
	public void QuitToMainMenu()
	{
		CloseCurrentMap();
		paused = false;
		screenlocked = false;
		hideplayer = false;
		ShowSkipBtn(false, 0);
		Music.StopAllPausedTracks();
		GetCE().ClearCombatCue();
		Window_MainMenu.GetComponent<MainMenuWindow>().Load();
	}

	//----------------------------------------------------------------------
	//Map graphics
	//----------------------------------------------------------------------
	private void SetMapVisible(bool visible)
	{
		Ptr_MapWindow.GetComponent<MapWindow>().SetVisible(visible);
		Ptr_MiniMapWindow.GetComponent<MapWindow>().SetVisible(visible);
		Ptr_MapPartiesObj.SetActive(visible);
	}

	private void MakePartyGraphic(PartyClass party)
	{
		DeleteObj(party.Ptr_MapGraphic);
		GameObject obj = MakeCopyOfObj(UnitGFXObj);
		obj.name = "Party " + party.UniqueID;
		obj.transform.SetParent(Ptr_MapPartiesObj.transform);
		obj.SetActive(true);
		UnitGFXClass gfx = obj.GetComponent<UnitGFXClass>();
		gfx.Init(0, "Map", true);
		gfx.SetGraphic(party.graphic);
		gfx.ColorMapFrame(party.GetColorForAlignment());
		party.Ptr_MapGraphic = obj;
		PositionPartyGraphic(party);
	}

	/// <summary>
	/// The view's lower-left tile: centred on the locked position or on the player.
	/// </summary>
	private DVec2 GetViewPos(MapWindow win)
	{
		DVec2 centre;
		if (screenlocked) centre = lockpos;
		else centre = SaveData.PlayerParty.location.GetMapPos();
		return GetCurrentMapPtr().GetObjectMapPos(centre, win.TileLayer.windowwidth, win.TileLayer.windowheight);
	}

	/// <summary>
	/// Puts a party's sprite over its (drawn) map position in the full view.
	/// </summary>
	private void PositionPartyGraphic(PartyClass party)
	{
		if (party.Ptr_MapGraphic == null) return;
		MapClass Map = GetCurrentMapPtr();
		MapWindow win = Ptr_MapWindow.GetComponent<MapWindow>();
		MeshLayerWindow layer = win.TileLayer;
		DVec2 view = win.GetRealPosition(GetViewPos(win), layer.windowwidth, layer.windowheight, Map.mapwidth, Map.mapheight);
		DVec2 ppos = party.location.GetMapPos();
		Vector2 basepos = layer.GetBasePos();
		DVec2 pos = new DVec2(basepos.x + ((ppos.x - view.x) * layer.tilescalex), basepos.y + ((ppos.y - view.y) * layer.tilescaley));
		party.Ptr_MapGraphic.GetComponent<UnitGFXClass>().SetPos(pos);
	}

	private void UpdateMapViews(float dt)
	{
		MapClass Map = GetCurrentMapPtr();
		Coords ptile = SaveData.PlayerParty.GetMapPos();
		if (hideplayer) ptile = new Coords(-1, -1, 0);

		MapWindow full = Ptr_MapWindow.GetComponent<MapWindow>();
		full.UpdateWindow(GetViewPos(full), dt, Map, this, ptile);
		MapWindow mini = Ptr_MiniMapWindow.GetComponent<MapWindow>();
		mini.UpdateWindow(GetViewPos(mini), dt, Map, this, ptile);

		PositionPartyGraphic(SaveData.PlayerParty);
		foreach (PartyClass party in Map.UnitGroups) PositionPartyGraphic(party);
	}
}
