/*
 * Runs a hex-grid, turn-based battle inside a Unity scene. Parties queued with an approach
 * direction are loaded into three lists (bench, field and graveyard), placed in start areas, and
 * then driven by a phase state machine. SetPhase does one-time entry work for a phase, while
 * Update does per-frame work for whichever phase is current. Most visible actions are queued as
 * CombatEventClass objects on CombatEventHandler and played back during PHASE_EXECUTEEVENTS. Init
 * must run before DoWaitingCombat. Player input arrives through pointer handlers, on-screen
 * buttons and keyboard shortcuts, and each path checks Status.Phase before acting.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Many members index into Units by position: Status.Unit, pressedunit, and the integers stored in
/// queued events. Adding or removing a field unit shifts those indices, so the list is changed only
/// through the load, bury, resurrect and delete paths below.
/// </summary>
public class CombatEngine:MonoBehaviour {

	public List<Color> PhysicalHitFlash = new List<Color>();
	/// <summary>
	/// DeathFlash supplies the colours copied into FLASH_TARGET_COLOR events when a dead unit's
	/// turn comes up or a summoned unit is dismissed.
	/// </summary>
	public List<Color> DeathFlash = new List<Color>();

	public GameObject[] SpecialEffects;
	/// <summary>
	/// The object holding the MapEngine component. Save data, the skill table, windows, music and
	/// analytics are all reached through it, so it must be assigned before Init.
	/// </summary>
	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_GameEngineObj;
	public GameObject Ptr_BackgroundObj;
	public GameObject Ptr_Grid;
	public GameObject Ptr_Units;
	public GameObject Ptr_HexObj;
	public GameObject Ptr_UnitGFXObj;
	public GameObject Ptr_UnitTextObj;
	public GameObject Ptr_SwordsObj;
	public GameObject Ptr_CombatWindow;
	public GameObject Ptr_GridWindow;
	public GameObject Ptr_HEXCoordsObj;
	public GameObject Ptr_SpellNamePopup;
	public GameObject Ptr_SpellInfoPopup;
	public GameObject Ptr_SpellAreaPopup;
	public GameObject Ptr_TintLayer;
	public GameObject Ptr_FlashLayer;
	public GameObject Ptr_Results;
	public GameObject Ptr_CombatDialog;
	public GameObject Ptr_Overlay;
	public GameObject Ptr_Tutorial;
	public GameObject Ptr_Message;
	public GameObject Btn_Done;
	public GameObject Btn_Info;
	public GameObject Btn_Defend;
	public GameObject Btn_Auto;
	public GameObject Btn_Cancel;
	public GameObject Btn_Item;
	public GameObject Btn_Options;
	public GameObject Btn_Run;
	public GameObject Btn_Spell;

	/// <summary>
	/// Sound and Music are not set in the inspector; Init copies them from MapEngine.
	/// </summary>
	private SoundClass Sound;
	private MusicClass Music;
	public CombatGridClass Grid;
	/// <summary>
	/// Pathfinding nodes are re-sized to the grid at the start of every battle in DoWaitingCombat.
	/// </summary>
	public CombPathfindClass Pathfind = new CombPathfindClass();
	/// <summary>
	/// Units that loaded alive but have no hex yet. OrganizeUnits moves them onto the field and
	/// then empties this list.
	/// </summary>
	private List<CombatUnitClass> Benchwarmers = new List<CombatUnitClass>();
	/// <summary>
	/// Units currently on the field, whether alive or awaiting removal. ENDUNITTURN moves dead ones
	/// out to Graveyard.
	/// </summary>
	private List<CombatUnitClass> Units = new List<CombatUnitClass>();
	/// <summary>
	/// Dead units kept for the rest of the battle. Loot, gold and experience are read from the
	/// enemy entries here. Dead player units also start here when a party loads.
	/// </summary>
	private List<CombatUnitClass> Graveyard = new List<CombatUnitClass>();
	private CombatAIClass AIEngine;
	/// <summary>
	/// Direction codes used for cue directions, start areas and unit.direction. The enemy-entry
	/// loop in Update walks the values from 0 to DIRECTION_CENTER-1, so the four edge directions
	/// must stay 0 to 3.
	/// </summary>
	public const int DIRECTION_UP = 0;
	public const int DIRECTION_RIGHT = 1;
	public const int DIRECTION_DOWN = 2;
	public const int DIRECTION_LEFT = 3;
	public const int DIRECTION_CENTER = 4;
	/// <summary>
	/// The side the player's party starts on. DoWaitingCombat derives it from the enemies'
	/// directions.
	/// </summary>
	private int playerdirection;
	/// <summary>
	/// Phase ids stored in Status.Phase and consumed by the switches in SetPhase and Update. Some
	/// are also carried inside queued events as the phase to enter afterwards.
	/// </summary>
	public const int PHASE_PLAYERSETUNITS = 1;
	public const int PHASE_ADVANCETIMETILLUNITTURN = 2;
	public const int PHASE_ENDUNITTURN = 3;
	public const int PHASE_BEFOREUNITTURN = 4;
	public const int PHASE_MOVEUNIT = 5;
	public const int PHASE_EXECUTEEVENTS = 6;
	public const int PHASE_CONFIRMMOVE = 7;
	public const int PHASE_INFOUNITSELECT = 8;
	public const int PHASE_UNITINFOSCREEN = 9;
	public const int PHASE_RUNYESNO = 10;
	public const int PHASE_RUNFROMCOMBAT = 11;
	public const int PHASE_SETTINGS = 12;
	public const int PHASE_SELECTSPELL = 13;
	public const int PHASE_SELECTCASTRANGE = 14;
	public const int PHASE_CONFIRMCASTAREA = 15;
	public const int PHASE_OPENBACKPACK = 16;
	public const int PHASE_CHECKFORLEVELUP = 17;
	public const int PHASE_LEVELUPUNIT = 18;
	public const int PHASE_UNITPRETURN = 19;
	public const int PHASE_DIALOG = 20;
	public const int PHASE_TUTORIAL = 21;
	public const int PHASE_ENTERENEMYUNITS = 22;
	public const int PHASE_VIEWCOMBATRESULTS = 100;
	/// <summary>
	/// Holds the battle outcome as the literals 1, 2 or 3, which equal BATTLERESULT_WIN,
	/// BATTLERESULT_LOSS and BATTLERESULT_FLED. ReturnToMap and the results screen branch on it.
	/// </summary>
	private int Combat_Result;
	private bool isbossbattle = false;
	/// <summary>
	/// ValidTargets holds the attackable hexes for the current unit. It is rebuilt by
	/// HighLightValidTargets and read by IsValidTarget.
	/// </summary>
	private List<Coords> ValidTargets = new List<Coords>();
	/// <summary>
	/// ValidMoves holds the reachable hexes for the current unit, set by HighLightMovementArea or
	/// SetValidCrossingHexes.
	/// </summary>
	private List<Coords> ValidMoves = new List<Coords>();
	/// <summary>
	/// ValidRange holds the hexes a spell centre may be placed on. It is checked in
	/// ClickAndSelectCastArea.
	/// </summary>
	private List<Coords> ValidRange = new List<Coords>();
	/// <summary>
	/// ValidArea holds the hexes covered by the chosen spell centre. A click inside it confirms the
	/// cast.
	/// </summary>
	private List<Coords> ValidArea = new List<Coords>();
	/// <summary>
	/// Map event sequence to run after a win. The last loaded party with a positive WinEvent sets
	/// it.
	/// </summary>
	private int WinEvent = 0;
	private int MapMusic = 0;
	/// <summary>
	/// Parties waiting to fight. AddToCombatCue fills it, and LoadAllParties drains it front to
	/// back.
	/// </summary>
	private List<CombatCueClass> CombatCue = new List<CombatCueClass>();
	private int results_enemieskilled = 0;
	private int results_experienceearned = 0;
	private int results_experienceperunit = 0;

	/// <summary>
	/// Anchor hexes for the five start areas, recomputed from the grid size in DoWaitingCombat.
	/// </summary>
	private Coords CenterHexCENTER = new Coords();
	private Coords CenterHexUP = new Coords();
	private Coords CenterHexRIGHT = new Coords();
	private Coords CenterHexDOWN = new Coords();
	private Coords CenterHexLEFT = new Coords();
	private List<Coords> StartAreaCENTER = new List<Coords>();
	private List<Coords> StartAreaUP = new List<Coords>();
	private List<Coords> StartAreaRIGHT = new List<Coords>();
	private List<Coords> StartAreaDOWN = new List<Coords>();
	private List<Coords> StartAreaLEFT = new List<Coords>();
	/// <summary>
	/// A reference to one of the five StartArea lists, not a copy. Placement clicks are limited to
	/// these hexes.
	/// </summary>
	private List<Coords> Ptr_PlayerArea = new List<Coords>();

	private float Timer_Icon = 0;
	private int Icon_Flash = 0;
	private float Timer_BeforeTurnWait = 0;
	private float swords_Timer = 0;
	/// <summary>
	/// Flips between 0 and 1 every 0.1 s in Update.
	/// </summary>
	public byte Swords_Blink = 0;
	/// <summary>
	/// Index into Units of the unit being dragged during placement, or -1 when none is held.
	/// ReleaseHex resets it after every release.
	/// </summary>
	private int pressedunit = -1;
	public CombatPhaseClass Status = new CombatPhaseClass();
	/// <summary>
	/// Initiative a unit needs before it may act. The amount is subtracted, not zeroed, when the
	/// unit takes its turn.
	/// </summary>
	public const int TURN_LENGTH = 10000;
	public const int BATTLERESULT_UNDECIDED = 0;
	public const int BATTLERESULT_WIN = 1;
	public const int BATTLERESULT_LOSS = 2;
	public const int BATTLERESULT_FLED = 3;
	/// <summary>
	/// Plays the queued CombatEventClass actions. Its return_to_phase is the phase the engine moves
	/// to once the queue runs out.
	/// </summary>
	public CombatEventSystem CombatEventHandler = new CombatEventSystem();

	/// <summary>
	/// Wires up the sub-systems from the scene objects. Grid must be initialised before the event
	/// handler and AI, which are given this engine to read the grid and unit lists.
	/// </summary>
	public void Init(){
		Sound = Ptr_MapEngineObj.GetComponent<MapEngine>().Sound;
		Music = Ptr_MapEngineObj.GetComponent<MapEngine>().Music;
		
		Grid = Ptr_Grid.GetComponent<CombatGridClass>();
		Grid.Init(Ptr_HexObj, Ptr_Grid, this);

		CombatEventHandler.Init(this, Ptr_MapEngineObj.GetComponent<MapEngine>());

		AIEngine = new CombatAIClass();
		AIEngine.Init(this);
		
		Ptr_GridWindow.GetComponent<GridWindow>().Init(Grid);
		Ptr_Tutorial.SetActive(false);
	}

	public int CountCombatCue(){
		return CombatCue.Count;
	}

	/// <summary>
	/// Starts a battle if any party is queued and returns false otherwise. It resets the grid for
	/// the current terrain, decides the player's side, builds start areas, loads and places all
	/// units, picks the music, and enters PHASE_ENTERENEMYUNITS so the next Update queues the enemy
	/// entrance.
	/// </summary>
	public bool DoWaitingCombat(){
		int amt = CountCombatCue();
		if (amt < 1) return false;
		
		Pathfind.InitPathFindingNodes(Grid.Width, Grid.Height);
		Debug.Log ("-----------DO WAITING COMBAT--------------");

		Ptr_Results.SetActive(false);

		Grid.SetBattleTerrain(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData);
		
		WinEvent = 0;

		bool top = false;
		bool bottom = false;
		bool left = false;
		bool right = false;
		// The player starts opposite the enemies. For example, enemies only from UP give DOWN.
		// Later tests override earlier ones, so enemies from UP and LEFT give RIGHT. Enemies on
		// both opposite sides put the player in the centre.
		foreach(CombatCueClass tmpcue in CombatCue){
			if (tmpcue.direction == DIRECTION_UP) top = true;
			if (tmpcue.direction == DIRECTION_DOWN) bottom = true;
			if (tmpcue.direction == DIRECTION_LEFT) left = true;
			if (tmpcue.direction == DIRECTION_RIGHT) right = true;
		}
		playerdirection = DIRECTION_CENTER;
		if (bottom) playerdirection = DIRECTION_UP;
		if (top) playerdirection = DIRECTION_DOWN;
		if (right) playerdirection = DIRECTION_LEFT;
		if (left) playerdirection = DIRECTION_RIGHT;
		if (top && bottom) playerdirection = DIRECTION_CENTER;
		if (left && right) playerdirection = DIRECTION_CENTER;

		// The player party is queued last so it is loaded after the enemies. AddToCombatCue
		// ignores it if it is already queued.
		AddToCombatCue( Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty, playerdirection );

		// On a 20 by 14 grid these anchors come out as CENTER (10,7), UP (10,11), RIGHT (17,7),
		// DOWN (10,2) and LEFT (2,7).
		CenterHexCENTER = new Coords((Grid.Width/2),(Grid.Height/2),0);
		CenterHexUP = new Coords((Grid.Width/2),Grid.Height-3,0);
		CenterHexRIGHT = new Coords(Grid.Width-3,(Grid.Height/2),0);
		CenterHexDOWN = new Coords((Grid.Width/2),2,0);
		CenterHexLEFT = new Coords(2,(Grid.Height/2),0);

		
		// Ranges here are on the same hundreds scale as the (range+1)*100 used for attacks. That
		// makes the side areas four steps around their anchor and the centre area three.
		StartAreaLEFT = Grid.FindHexesForRange(CenterHexLEFT.x, CenterHexLEFT.y, 400, false, false, -1, false, false, false);
		StartAreaRIGHT = Grid.FindHexesForRange(CenterHexRIGHT.x, CenterHexRIGHT.y, 400, false, false, -1, false, false, false);
		StartAreaUP = Grid.FindHexesForRange(CenterHexUP.x, CenterHexUP.y, 400, false, false, -1, false, false, false);
		StartAreaDOWN = Grid.FindHexesForRange(CenterHexDOWN.x,CenterHexDOWN.y, 400, false, false, -1, false, false, false);
		StartAreaCENTER = Grid.FindHexesForRange(CenterHexCENTER.x,CenterHexCENTER.y, 300, false, false, -1, false, false, false);
		
		// Overlapping hexes are removed in a fixed order. UP and DOWN take precedence over LEFT
		// and RIGHT, and CENTER takes precedence over all four. UP and DOWN are not trimmed
		// against each other.
		foreach(Coords hC in StartAreaUP){
			StartAreaRIGHT.RemoveAll(delegate(Coords hE){return ((hE.x == hC.x) && (hE.y == hC.y));});
			StartAreaLEFT.RemoveAll(delegate(Coords hE){return ((hE.x == hC.x) && (hE.y == hC.y));});
		}
		foreach(Coords hC in StartAreaDOWN){
			StartAreaRIGHT.RemoveAll(delegate(Coords hE){return ((hE.x == hC.x) && (hE.y == hC.y));});
			StartAreaLEFT.RemoveAll(delegate(Coords hE){return ((hE.x == hC.x) && (hE.y == hC.y));});
		}
		
		foreach(Coords hC in StartAreaCENTER){
			StartAreaUP.RemoveAll(delegate(Coords hE){return ((hE.x == hC.x) && (hE.y == hC.y));});
			StartAreaRIGHT.RemoveAll(delegate(Coords hE){return ((hE.x == hC.x) && (hE.y == hC.y));});
			StartAreaDOWN.RemoveAll(delegate(Coords hE){return ((hE.x == hC.x) && (hE.y == hC.y));});
			StartAreaLEFT.RemoveAll(delegate(Coords hE){return ((hE.x == hC.x) && (hE.y == hC.y));});
		}
		
		switch(playerdirection){
		case DIRECTION_CENTER: Ptr_PlayerArea = StartAreaCENTER; break;
		case DIRECTION_DOWN: Ptr_PlayerArea = StartAreaDOWN; break;
		case DIRECTION_LEFT: Ptr_PlayerArea = StartAreaLEFT; break;
		case DIRECTION_RIGHT: Ptr_PlayerArea = StartAreaRIGHT; break;
		case DIRECTION_UP: Ptr_PlayerArea = StartAreaUP; break;
		default: Ptr_PlayerArea = StartAreaCENTER; break;
		}
	
		// LoadAllParties empties the cue into Benchwarmers, and OrganizeUnits then puts each bench
		// unit on a hex of its own direction's area.
		LoadAllParties();
		OrganizeUnits();

		Grid.LoadStartArea(Ptr_PlayerArea);
		
		Ptr_BackgroundObj.SetActive(true);
		Ptr_FlashLayer.GetComponent<FlashLayerClass>().SetVisibility(false);

		ClearCombatCue();

		Grid.ResetGridStuff();

		PrintUnitList();

		// The hex lens starts on the grid centre before the entrance events move it around.
		Coords newhex = new Coords((Grid.Width/2),(Grid.Height/2),0);
		Vector2 vec  = Grid.GetPosForHex(newhex);

		Grid.SetHexLensePos(vec);
		Grid.SetHexLenseOrder(Grid.GetDrawOrderForHex(newhex));
		
		CenterViewOnPos(vec);
		
		SetPhase(PHASE_ENTERENEMYUNITS);
		
		// Any field unit with FLAG_BOSSMUSIC selects song 4 instead of 1. It also sets
		// isbossbattle, which keeps the Run button hidden in SetPlayerButtons.
		isbossbattle = false;
		foreach(CombatUnitClass unit in Units){
			if (unit.Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_BOSSMUSIC)) isbossbattle = true;
		}
		int combatsong = 1;
		if (isbossbattle) combatsong = 4;

		RefreshAllUnitBars();
		
		// The map's current music is saved so ReturnToMap can resume it after the battle.
		SetMapMusic(Ptr_MapEngineObj.GetComponent<MapEngine>().Music.GetMusicPlaying());
		Ptr_MapEngineObj.GetComponent<MapEngine>().Music.Play(combatsong, false);
		
		// OpenCombatWindow is handed to the map event system as the callback for this step.
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().FinFunctionFout(new Color(0,0,0), new MapEventClass.Ptr_Func(OpenCombatWindow));
		
		MapEventClass tmpevent = new MapEventClass();
		tmpevent.type=PHASE_OPENBACKPACK;
		tmpevent.objects.Add (Ptr_MapEngineObj);
		tmpevent.truefalse = false;
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(tmpevent);
		
		return true;
	}

	public void SetMapMusic(int m){
		MapMusic = m;
	}

	public void ClearCombatCue(){
		CombatCue.Clear ();
	}

	/// <summary>
	/// Only field units are refreshed. Bench and graveyard units keep their old bars.
	/// </summary>
	void RefreshAllUnitBars(){
		foreach(CombatUnitClass usr in Units){
			usr.UnitGFX.GetComponent<UnitGFXClass>().UpdateBars( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT );
		}
	}
	
	/// <summary>
	/// The callback given to the map event system in DoWaitingCombat.
	/// </summary>
	void OpenCombatWindow(){
		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(PHASE_CONFIRMCASTAREA);
	}
	public void HideAllButtons(){
		Btn_Done.SetActive(false);
		Btn_Info.SetActive(false);
		Btn_Defend.SetActive(false);
		Btn_Auto.SetActive(false);
		Btn_Cancel.SetActive(false);
		Btn_Item.SetActive(false);
		Btn_Options.SetActive(false);
		Btn_Run.SetActive(false);
		Btn_Spell.SetActive(false);
	}
	/// <summary>
	/// Each button must carry a UI Image component for the tint to apply.
	/// </summary>
	public void SetColorAllButtons(Color col){
		Btn_Done.GetComponent<Image>().color = col;
		Btn_Info.GetComponent<Image>().color = col;
		Btn_Defend.GetComponent<Image>().color = col;
		Btn_Auto.GetComponent<Image>().color = col;
		Btn_Cancel.GetComponent<Image>().color = col;
		Btn_Item.GetComponent<Image>().color = col;
		Btn_Options.GetComponent<Image>().color = col;
		Btn_Run.GetComponent<Image>().color = col;
		Btn_Spell.GetComponent<Image>().color = col;
	}
	
	void HideAllPopups(){
		Ptr_SpellNamePopup.SetActive(false);
		Ptr_SpellAreaPopup.SetActive(false);
		Ptr_SpellInfoPopup.SetActive(false);
		Ptr_CombatDialog.SetActive(false);
		Ptr_Overlay.SetActive(false);
		Ptr_Message.SetActive(false);
	}
	
	/// <summary>
	/// Shows the actions open to a player-controlled unit. Callers reach this after the previous
	/// phase hid every button, so Done and Cancel stay hidden here. Run is withheld in boss
	/// battles.
	/// </summary>
	void SetPlayerButtons(int unit){
		Btn_Info.SetActive(true);
		Btn_Defend.SetActive(true);
		Btn_Auto.SetActive(true);
		Btn_Item.SetActive(true);
		Btn_Options.SetActive(true);
		if (!isbossbattle) Btn_Run.SetActive(true);
		Btn_Spell.SetActive(true);
	}
	void SetMoveConfirmMoveButtons(int unit){
		Btn_Done.SetActive(true);
		Btn_Cancel.SetActive(true);
	}
	public void CenterViewOnPos(Vector2 pos){
		Grid.CenterPosOnLoc(pos);
	}
	/// <summary>
	/// Returns the live field list, so callers see and affect later changes.
	/// </summary>
	public List<CombatUnitClass> GetUnitList(){
		return Units;
	}
	public void PrintUnitList(){
		for(int i=0; i<Benchwarmers.Count; i++){
			Debug.Log ("Benchwarmers["+i+"] = " + Benchwarmers[i].Ptr_ShapeShift.name);
		}
		Debug.Log ("Total Benchwarmers = "+Benchwarmers.Count);
		for(int i=0; i<Units.Count; i++){
			Debug.Log ("Units["+i+"] = " + Units[i].Ptr_ShapeShift.name);
		}
		Debug.Log ("Total Units = "+Units.Count);
		for(int i=0; i<Graveyard.Count; i++){
			Debug.Log ("Graveyard["+i+"] = " + Graveyard[i].Ptr_ShapeShift.name);
		}
		Debug.Log ("Total Graveyard = "+Graveyard.Count);
	}


	/// <summary>
	/// Stores the phase and resets Status.Wait, then does that phase's entry work. Several cases
	/// call SetPhase or EndCombat again, so Status.Phase may already differ from the argument when
	/// this returns. The unit argument is read only by PHASE_UNITINFOSCREEN and PHASE_SELECTSPELL;
	/// the other cases act on Status.Unit.
	/// </summary>
	public void SetPhase(int phase, int unit=-1){
		Status.Phase = phase; Status.Wait=0;
		switch(Status.Phase){
		// The tutorial is shown once per save by clearing its flag. Otherwise this falls straight
		// into PHASE_ENDUNITTURN, which starts the turn cycle.
		case PHASE_TUTORIAL:
			Debug.Log ("PHASE_TUTORIAL");
			CombatEventHandler.return_to_phase = PHASE_TUTORIAL;
			HideAllButtons();
			HideAllPopups();
			Grid.StopAllFlashingHexes();
			Grid.SetHexLenseVisibility(false);
			if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.showbattletutorial){
				Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.showbattletutorial = false;
				Ptr_Tutorial.SetActive(true);
				Ptr_Tutorial.GetComponent<CombatTutoral>().BeginTutorial(Ptr_MapEngineObj, this);
			} else {
				SetPhase(PHASE_ENDUNITTURN);
			}
			break;
		// Entry only hides the UI. Update runs the entrance on the next frame and leaves this
		// phase at once.
		case PHASE_ENTERENEMYUNITS:
			Debug.Log ("PHASE_ENTERENEMYUNITS");
			CombatEventHandler.return_to_phase = PHASE_ENTERENEMYUNITS;
			HideAllButtons();
			HideAllPopups();
			Grid.StopAllFlashingHexes();
			Grid.SetHexLenseVisibility(false);
			break;
		// The player may drag units around inside their start area until Done is pressed; OK_Btn
		// handles that press.
		case PHASE_PLAYERSETUNITS:
			Debug.Log ("PHASE_PLAYERSETUNITS");
			HideAllButtons();
			HideAllPopups();
			Grid.StopAllFlashingHexes();
			Btn_Done.SetActive(true);
			List<Coords> hexlist = new List<Coords>();
			switch(playerdirection){
			case DIRECTION_DOWN: hexlist = StartAreaDOWN; break;
			case DIRECTION_UP: hexlist = StartAreaUP; break;
			case DIRECTION_LEFT: hexlist = StartAreaLEFT; break;
			case DIRECTION_RIGHT: hexlist = StartAreaRIGHT; break;
			case DIRECTION_CENTER: hexlist = StartAreaCENTER; break;
			default: hexlist = StartAreaCENTER; break;
			}
			Grid.FlashPlayerArea(hexlist);
			Grid.SetHexLenseVisibility(false);
			Ptr_Message.SetActive(true);
			Ptr_Message.GetComponent<CombatMessage>().SetMessage("点击并拖拽调整单位位置", new Color(0.5f,1.0f,0.8f,1.0f));
			break;
		// Stats are refreshed once here. Update then calls AdvanceTimeTillUnitTurn every frame
		// until a unit is chosen.
		case PHASE_ADVANCETIMETILLUNITTURN:
			Debug.Log ("PHASE_ADVANCETIMETILLUNITTURN");
			HideAllButtons();
			HideAllPopups();
			Grid.StopAllFlashingHexes();
			foreach(CombatUnitClass uClass in Units){
				uClass.RefreshUnitStats(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
			}
			break;
		case PHASE_ENDUNITTURN:
			Debug.Log ("PHASE_ENDUNITTURN");

			// BuryUnit removes from Units while the for loop runs, which skips the entry that
			// slides into the freed index. The outer while therefore repeats until a full pass
			// finds nobody dead.
			bool lookforunitstocull = false;
			bool cowardyboss = false;
			bool dialog = false;
			while (lookforunitstocull == false){
				lookforunitstocull = true;
				for(int i=0; i<Units.Count; i++){
					if (Units[i].Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_ALIVE) == false){
						if (Units[i].Ptr_ShapeShift.IsFlagOn(PHASE_OPENBACKPACK)){
							dialog = true;
						}
						if (Units[i].Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_COWARDLYBOSS)){
							cowardyboss = true;
						}
						BuryUnit(Units[i]);
						lookforunitstocull = false;
					}
				}
			}
			
			// Precedence: a dead cowardly boss ends the battle as a loss (2) even if every enemy
			// is gone. Otherwise a wiped-out side decides the result. Otherwise the dialog flag
			// gathered above forces a win. If none applies, the phase stays ENDUNITTURN and Update
			// moves on to the next turn.
			Combat_Result = CheckForWinLoss();
			if (cowardyboss){
				Combat_Result = 2;
				EndCombat(false);
			}
			else{
				if (Combat_Result == 1) {
					EndCombat(true);
				}
				else{
					if (Combat_Result == 2){
						EndCombat(false);
					} else {
						if (dialog){
							Combat_Result = 1;
							EndCombat(true);
						}
					}
				}
			}
			break;
		case PHASE_UNITPRETURN:
			Debug.Log ("PHASE_UNITPRETURN");
			break;
		// Defending lasts only until the unit's next turn, so it is cleared here. Cancel and
		// close-window paths also return to this phase, which rebuilds the turn's view. The wait
		// timer is zeroed so Update acts on the next frame.
		case PHASE_BEFOREUNITTURN:
			Debug.Log ("PHASE_BEFOREUNITTURN");
			Units[Status.Unit].isdefending = false;
			Units[Status.Unit].RefreshUnitStats(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
			Units[Status.Unit].UnitGFX.GetComponent<UnitGFXClass>().UpdateBars( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT );
			
			HideAllButtons();
			HideAllPopups();
			Grid.StopAllFlashingHexes();
			CenterViewOnPos( Grid.GetPosForHex( Units[Status.Unit].hex ) );
			Grid.SetHexLenseVisibility(true);
			Grid.SetHexLensePos(  Grid.GetPosForHex( Units[Status.Unit].hex )  );
			Grid.SetHexLenseOrder( Grid.GetDrawOrderForHex( Units[Status.Unit].hex ) );
			Timer_BeforeTurnWait = 0;
			break;
		// Guard units, any unit whose alignment is not 0, and berserk units are moved by the AI.
		// Only a free player unit gets the action buttons.
		case PHASE_MOVEUNIT:
			Debug.Log ("PHASE_MOVEUNIT = " + Status.Unit + " name = " + Units[Status.Unit].Ptr_ShapeShift.name);
			if(Units[Status.Unit].Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_GUARD) || Units[Status.Unit].alignment != 0 || Units[Status.Unit].Ptr_ShapeShift.Effects.HasEffect(EffectsClass.TYPE_BERZERK)) {
				AutoMove(Status.Unit);
			} else {
				SetPlayerButtons(Status.Unit);
			}
			break;
		case PHASE_EXECUTEEVENTS:
			Debug.Log ("PHASE_EXECUTEEVENTS");
			HideAllButtons();
			HideAllPopups();
			break;
		// Entered after a player move has been played. Done ends the turn, Cancel puts the unit
		// back on Status.hex, and clicking a valid target attacks from the new hex.
		case PHASE_CONFIRMMOVE:
			Debug.Log ("PHASE_CONFIRMMOVE");
			HideAllButtons();
			HideAllPopups();
			SetMoveConfirmMoveButtons(Status.Unit);
			Grid.SetHexToFlash(Units[Status.Unit].hex.x, Units[Status.Unit].hex.y, 3);
			break;
		// Every field unit's hex flashes in slot 5. Clicking one opens its info window through
		// ReleaseHex.
		case PHASE_INFOUNITSELECT:
			Debug.Log ("PHASE_INFOUNITSELECT");
			HideAllButtons();
			HideAllPopups();
			Btn_Cancel.SetActive(true);
			Grid.StopAllFlashingHexes();
			
			HighLightValidTargets(Units[Status.Unit], false);
			
			foreach(CombatUnitClass tmpunit in Units){
				Grid.SetHexToFlash(tmpunit.hex.x, tmpunit.hex.y, 5);
			}
			break;
		// unit is an index into Units. Closing the window returns to PHASE_INFOUNITSELECT through
		// CloseUnitInfoScreen.
		case PHASE_UNITINFOSCREEN:
			Debug.Log ("PHASE_UNITINFOSCREEN");
			HideAllButtons();
			HideAllPopups();
			
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().SetPos(new Vector2(0,0) );
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().Load(false,true, Units[unit].Ptr_ShapeShift, null, -1, false,false, CloseUnitInfoScreen, null);
			break;
		case PHASE_OPENBACKPACK:
			Debug.Log ("PHASE_OPENBACKPACK");
			HideAllButtons();
			HideAllPopups();
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().SetPos(new Vector2(0,0) );
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().Load(0,true,"背包",true,true,true,false,true,false,false, null, null, CloseBackPack);
			break;
		case PHASE_RUNYESNO:
			Debug.Log ("PHASE_RUNYESNO");
			HideAllButtons();
			HideAllPopups();
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_YesNo.GetComponent<YesNoWindow>().Load ("逃跑？",RunYes,RunNo);
			break;
		// Fleeing records result 3 and ends the battle without experience.
		case PHASE_RUNFROMCOMBAT:
			Debug.Log ("PHASE_RUNFROMCOMBAT");
			HideAllButtons();
			HideAllPopups();
			Combat_Result = 3;
			EndCombat(false);
			break;
		case PHASE_SETTINGS:
			Debug.Log ("PHASE_SETTINGS");
			HideAllButtons();
			HideAllPopups();
			
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings, true, true);
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings.GetComponent<SettingsWindow>().Load(CloseSettingsWindow, false,false,true,true);
			break;
		case PHASE_SELECTSPELL:
			Debug.Log ("PHASE_SELECTSPELL");
			HideAllButtons();
			HideAllPopups();
		
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells.GetComponent<SpellsWindow>().SetPos(new Vector2(0,0) );
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells.GetComponent<SpellsWindow>().Load(true,true, Units[unit].Ptr_ShapeShift, -1, CloseSpellsWindow);
			break;
		// Relies on Status.spellinfo having been set by PlayerCastSpell before this phase is
		// entered.
		case PHASE_SELECTCASTRANGE:
			Debug.Log ("PHASE_SELECTCASTRANGE");
			HighlightSpellEffectRange(Units[Status.Unit], Status.spellinfo);
			Btn_Cancel.SetActive(true);
			break;
		case PHASE_CONFIRMCASTAREA:
			Debug.Log ("PHASE_CONFIRMCASTAREA");
			Btn_Cancel.SetActive(true);
			Btn_Done.SetActive(true);
			break;
		// All the work for this phase is done in Update.
		case PHASE_CHECKFORLEVELUP:
			Debug.Log ("PHASE_CHECKFORLEVELUP");
			break;
		case PHASE_LEVELUPUNIT:
			Debug.Log ("PHASE_LEVELUPUNITS");
			HideAllButtons();
			HideAllPopups();
			Grid.StopAllFlashingHexes();
			HighLightValidTargets(null, false);
			break;
		// The battle's kill count is added to the saved total before the results are shown.
		case PHASE_VIEWCOMBATRESULTS:
			Debug.Log ("PHASE_VIEWCOMBATRESULTS");
			HideAllButtons();
			HideAllPopups();
			Grid.StopAllFlashingHexes();
			HighLightValidTargets(null, false);
			
			Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.enemies_killed += results_enemieskilled;
			switch(Combat_Result){
				case 2: 
					Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map "+Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap,"Combat Loss", string.Empty,0);  
					Ptr_Results.GetComponent<ResultsWindow>().SetResultsLost();
					break;
				case 1: 
					Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map "+Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap,"Combat Win", string.Empty,0);  
					Ptr_Results.GetComponent<ResultsWindow>().SetResultsWon(results_enemieskilled, results_experienceearned, results_experienceperunit);
					break;
				case 3:	
					Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map "+Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap,"Combat Fled", string.Empty,0);  
					// Fleeing costs a quarter of the gold, rounded down by integer division. 1000
					// gold loses 250; 3 gold loses nothing.
					int goldwaswon = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count() *25 / 100;
					Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Give(-goldwaswon, 0);
					Ptr_Results.GetComponent<ResultsWindow>().SetResultsFled(goldwaswon);
					break;
			}
			Ptr_Results.SetActive(true);
			break;
		case PHASE_DIALOG:
			Debug.Log ("PHASE_DIALOG");
			HideAllButtons();
			HideAllPopups();
			Grid.StopAllFlashingHexes();
			HighLightValidTargets(null, false);
			Ptr_CombatDialog.SetActive(true);
			Ptr_Overlay.SetActive(true);
			Sound.Play(44);
			break;
		default:
			break;
		}
	}
	
	int FindUnitByName(string name){
		for(int i=0; i<Units.Count; i++){
			if (Units[i].Ptr_ShapeShift.name.Equals(name)) return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Each frame handles one keyboard shortcut, then advances timers and grid effects, then runs
	/// the per-frame work of the current phase. A shortcut fires only when its button is visible
	/// and enabled. The first shortcut taken returns early, so that frame skips the grid update and
	/// phase work.
	/// </summary>
	void Update(){
		swords_Timer += Time.deltaTime;
		// Alternates 0, 1, 0, 1 at 0.1 s intervals.
		if (swords_Timer >= 0.1f){
			swords_Timer = 0;
			if (Swords_Blink > 0) Swords_Blink = 0;
			else Swords_Blink++;
		}
		
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)){
			if (Btn_Done.activeSelf && Btn_Done.GetComponent<Button>().enabled){
				OK_Btn();
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.I) && Btn_Info.activeSelf && Btn_Info.GetComponent<Button>().enabled){
			Info_Btn();
			return;
		}
		// D prefers Defend and falls back to Done, so it also confirms placement or a move.
		if (Input.GetKeyDown(KeyCode.D)){
			if (Btn_Defend.activeSelf && Btn_Defend.GetComponent<Button>().enabled){
				Defend_Btn();
				return;
			}
			else if (Btn_Done.activeSelf && Btn_Done.GetComponent<Button>().enabled){
				OK_Btn();
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.R) && Btn_Run.activeSelf && Btn_Run.GetComponent<Button>().enabled){
			Run_Btn();
			return;
		}
		if (Input.GetKeyDown(KeyCode.O) || Input.GetKeyDown(KeyCode.M)){
			if (Btn_Options.activeSelf && Btn_Options.GetComponent<Button>().enabled){
				Settings_Btn();
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.A) && Btn_Auto.activeSelf && Btn_Auto.GetComponent<Button>().enabled){
			AI_Btn();
			return;
		}
		if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.Tab)){
			if (Btn_Spell.activeSelf && Btn_Spell.GetComponent<Button>().enabled){
				Spell_Btn();
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.U) || Input.GetKeyDown(KeyCode.B)){
			if (Btn_Item.activeSelf && Btn_Item.GetComponent<Button>().enabled){
				Item_Btn();
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)){
			if (Btn_Cancel.activeSelf && Btn_Cancel.GetComponent<Button>().enabled){
				Cancel_Btn();
				return;
			}
		}
		
		Grid.UpdateGrid(Time.deltaTime);
		
		Ptr_FlashLayer.GetComponent<FlashLayerClass>().UpdateFlashLayer(Time.deltaTime);
		Ptr_TintLayer.GetComponent<TintLayerClass>().UpdateTintLayer(Time.deltaTime);
		
		Timer_Icon += Time.deltaTime;
		// Same 0.1 s toggle as the swords blink, kept in a separate counter.
		if (Timer_Icon >= 0.1f){
			Timer_Icon = 0.0f;
			if (Icon_Flash == 1) Icon_Flash = 0;
			else Icon_Flash = 1;
		}
		
		
		switch(Status.Phase){
		// Runs for a single frame. For each edge direction that has enemies (alignment 2) not yet
		// shown, it queues a lens move, a shutter sound, the fade-in visibility event and a 1.2 s
		// wait. hasappeared keeps any unit from entering twice. Grid.Hexes is indexed [y, x].
		case PHASE_ENTERENEMYUNITS:
			for(int phase=0; phase < DIRECTION_CENTER; phase++){
				bool activecue = false;
				Coords start = CenterHexUP;
				int startdir = DIRECTION_UP;
				switch(phase){
				case DIRECTION_UP: start = CenterHexUP;
					startdir = DIRECTION_UP;
					break;
				case DIRECTION_RIGHT: start = CenterHexRIGHT;
					startdir = DIRECTION_RIGHT;
					break;
				case DIRECTION_DOWN: start = CenterHexDOWN;
					startdir = DIRECTION_DOWN;
					break;
				case DIRECTION_LEFT: start = CenterHexLEFT;
					startdir = DIRECTION_LEFT;
					break;
				default: break;
				}
				
				CombatEventClass viewevent = new CombatEventClass();
				Vector2 viewpos = Grid.Hexes[start.y,start.x].GetPos();
				viewevent.MoveHexLense(viewpos, Grid.TranslateHexToGridPos(viewpos), Grid.GetDrawOrderForHex(start), 10.0f);
				
				CombatEventClass unitappeartevent = new CombatEventClass();
				unitappeartevent.type = EVENTS.SET_UNIT_SPRITE_VISIBILITY;
				unitappeartevent.truefalse = true;
				
				
				foreach(CombatUnitClass unit in Units){
					if (unit.alignment == 2){
						if (unit.hasappeared == false){
							if (unit.direction == startdir){
								unit.hasappeared = true;
								activecue = true;
								unit.UnitGFX.GetComponent<UnitGFXClass>().FadeIn(1.0f);
								unitappeartevent.units.Add(unit);
							}
						}
					}
				}
				
				if (activecue == true){
					CombatEventHandler.AddEvent(viewevent);
					
					CombatEventClass camclickevent = new CombatEventClass();
					camclickevent.type = EVENTS.PLAY_SOUND;
					camclickevent.intvars.Add (AudioSound.CAMERASHUTTERCLICK);
					CombatEventHandler.AddEvent(camclickevent);
					
					CombatEventHandler.AddEvent(unitappeartevent);

					CombatEventClass viewwait = new CombatEventClass();
					viewwait.Wait(1.2f);
					CombatEventHandler.AddEvent(viewwait);
				}
			}

			// Once the queued entrance has played, the handler moves to placement.
			CombatEventHandler.return_to_phase = PHASE_PLAYERSETUNITS;
			
			
			Coords playerviewhex = CenterHexCENTER;
			switch(playerdirection){
			case DIRECTION_CENTER: playerviewhex = CenterHexCENTER; break;
			case DIRECTION_DOWN: playerviewhex = CenterHexDOWN; break;
			case DIRECTION_LEFT: playerviewhex = CenterHexLEFT; break;
			case DIRECTION_RIGHT: playerviewhex = CenterHexRIGHT; break;
			case DIRECTION_UP: playerviewhex = CenterHexUP; break;
			default: break;
			}
			
			CombatEventClass playerviewevent = new CombatEventClass();
			Vector2 movepos = Grid.Hexes[playerviewhex.y,playerviewhex.x].GetPos();
			playerviewevent.MoveHexLense(movepos, Grid.TranslateHexToGridPos(movepos), Grid.GetDrawOrderForHex(CenterHexCENTER), 10.0f);
			CombatEventHandler.AddEvent(playerviewevent);
			
			SetPhase(PHASE_EXECUTEEVENTS);
			break;
		case PHASE_PLAYERSETUNITS:
			
			break;
		case PHASE_ADVANCETIMETILLUNITTURN:
			 AdvanceTimeTillUnitTurn();
			break;
		// Runs once per turn before the unit acts. It applies poison damage, then health and magic
		// regeneration, each shown as rising text (white, green and blue). A unit poisoned to
		// death stays on the field here; the dead-unit branch of PHASE_BEFOREUNITTURN handles it
		// next.
		case PHASE_UNITPRETURN:
			
			//check for poison
			
			if (Units[Status.Unit].Ptr_ShapeShift.Effects.HasEffect(EffectsClass.TYPE_POISON)){
				int dmg = Units[Status.Unit].Ptr_ShapeShift.TakePoisonDamage(false);
				// As with a killing hit, a shape-shifted unit killed by poison turns back instead of dying.
				if (!Units[Status.Unit].Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_ALIVE) && Units[Status.Unit].Ptr_ShapeShift.Effects.HasEffect(EffectsClass.TYPE_SHAPESHIFT)) {
					Units[Status.Unit].RevertForm();
					CombatEventHandler.ShapeShiftAnim(new List<CombatUnitClass>{ Units[Status.Unit] }, 51);
				}
				string tmpdmg = "";
				tmpdmg += UsefulFunctions.ToMiniStat(dmg);
				Coords dmghex = Units[Status.Unit].hex;
				GameObject DmgText = MapEngine.MakeCopyOfObj(Ptr_UnitTextObj);
				DmgText.transform.SetParent (Grid.Hexes[dmghex.y, dmghex.x].GetHexObj().transform);
				DmgText.transform.localPosition = new Vector2(0,0);
				DmgText.GetComponent<SpriteTextClass>().
					DisplayRisingText(0.0f, tmpdmg, "CombatFX",30, 0.05f, new Color32(255, 255, 255, 255), new Vector2(0.006f,0.008f));
			}
			
			if (Units[Status.Unit].Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH_REGEN].Has(true)){
				int amt = Units[Status.Unit].Ptr_ShapeShift.RegenerateHealth();
				if (amt > 0){
					string tmpdmg = "";
					tmpdmg += UsefulFunctions.ToMiniStat(amt);
					Coords dmghex = Units[Status.Unit].hex;
					GameObject DmgText = MapEngine.MakeCopyOfObj(Ptr_UnitTextObj);
					DmgText.transform.SetParent (Grid.Hexes[dmghex.y, dmghex.x].GetHexObj().transform);
					DmgText.transform.localPosition = new Vector2(0,0);
					DmgText.GetComponent<SpriteTextClass>().
						DisplayRisingText(0.0f, tmpdmg, "CombatFX",30, 0.05f, new Color32(60, 255, 100, 255), new Vector2(0.006f,0.008f));
				}
			}
			
			if (Units[Status.Unit].Ptr_ShapeShift.Skills[SkillLUTClass.MAGIC_REGEN].Has(true)){
				int amt = Units[Status.Unit].Ptr_ShapeShift.RegenerateMagic();
				if (amt > 0){
					string tmpdmg = "";
					tmpdmg += UsefulFunctions.ToMiniStat(amt);
					Coords dmghex = Units[Status.Unit].hex;
					GameObject DmgText = MapEngine.MakeCopyOfObj(Ptr_UnitTextObj);
					DmgText.transform.SetParent (Grid.Hexes[dmghex.y, dmghex.x].GetHexObj().transform);
					DmgText.transform.localPosition = new Vector2(0,0);
					DmgText.GetComponent<SpriteTextClass>().
						DisplayRisingText(0.0f, tmpdmg, "CombatFX",30, 0.05f, new Color32(60, 100, 255, 255), new Vector2(0.006f,0.008f));
				}
			}
			
			SetPhase(PHASE_BEFOREUNITTURN);
			break;
		case PHASE_BEFOREUNITTURN:
			// The timer is set to 0 on entry, so this branch normally acts on the first frame.
			Timer_BeforeTurnWait -= Time.deltaTime;
			if (Timer_BeforeTurnWait <= 0) {
				Timer_BeforeTurnWait = 0;
				
				bool letstakeaturn = true;
				
				// A dead unit loses its turn. Its death is shown as a sound, a flash, a 0.5 s wait
				// and a hidden sprite, and the removal itself happens at PHASE_ENDUNITTURN.
				if (Units[Status.Unit].Ptr_ShapeShift.IsFlagOn (ShapeShifter.FLAG_ALIVE) == false) {

					letstakeaturn = false;
					
					CombatEventClass soundevent = new CombatEventClass();
					soundevent.type = EVENTS.PLAY_SOUND;
					soundevent.intvars.Add(16);
					CombatEventHandler.AddEvent(soundevent);

					CombatEventClass flashevent = new CombatEventClass();
					flashevent.type = EVENTS.FLASH_TARGET_COLOR;
					foreach(Color tmpcol in DeathFlash){
						flashevent.colors.Add (new ByteColor (tmpcol));
					}
					flashevent.time = 0.5f;
					flashevent.objects.Add(Units[Status.Unit].UnitGFX);
					flashevent.truefalse = true;
					CombatEventHandler.AddEvent(flashevent);

					CombatEventClass checkforlevelupwait = new CombatEventClass();
					checkforlevelupwait.Wait(0.5f);
					CombatEventHandler.AddEvent(checkforlevelupwait);
					
					CombatEventClass removeevent = new CombatEventClass();
					removeevent.type = EVENTS.SET_UNIT_SPRITE_VISIBILITY;
					removeevent.truefalse = false;
					removeevent.units.Add(Units[Status.Unit]);
					CombatEventHandler.AddEvent(removeevent);

					SetPhase(PHASE_EXECUTEEVENTS);
			
				}
				// A summoned unit lacking effect 1 is dismissed instead of acting. Floating text,
				// a flash and a wait are queued, then DELETE_UNIT_FROM_COMBAT.
				if (Units[Status.Unit].is_summoned == true && !Units[Status.Unit].Ptr_ShapeShift.Effects.HasEffect(1)){ //dismiss
					
					letstakeaturn = false;
					
					CombatEventClass soundevent = new CombatEventClass();
					soundevent.type = EVENTS.PLAY_SOUND;
					soundevent.intvars.Add(16);
					CombatEventHandler.AddEvent(soundevent);
					
					CombatEventClass textevent = new CombatEventClass();
					textevent.FloatHexTextSingle(0.0f, Units[Status.Unit].hex, "取消召唤",0.04f, new ByteColor (255,60,100,255));
					CombatEventHandler.AddEvent(textevent);
					
					CombatEventClass flashevent = new CombatEventClass();
					flashevent.type = EVENTS.FLASH_TARGET_COLOR;
					foreach(Color tmpcol in DeathFlash){
						flashevent.colors.Add (new ByteColor (tmpcol));
					}
					flashevent.time = 0.5f;
					flashevent.objects.Add(Units[Status.Unit].UnitGFX);
					flashevent.truefalse = true;
					CombatEventHandler.AddEvent(flashevent);
					
					CombatEventClass wait = new CombatEventClass();
					wait.Wait(0.5f);
					CombatEventHandler.AddEvent(wait);
					
					CombatEventClass removeevent = new CombatEventClass();
					removeevent.type = EVENTS.DELETE_UNIT_FROM_COMBAT;
					removeevent.units.Add(Units[Status.Unit]);
					CombatEventHandler.AddEvent(removeevent);
					
					SetPhase(PHASE_EXECUTEEVENTS);
				}
				
				// Movement hexes are highlighted before targets, and both are ready before
				// PHASE_MOVEUNIT decides between AI and buttons.
				if (letstakeaturn){
					HighLightMovementArea(Units[Status.Unit]);
					HighLightValidTargets(Units[Status.Unit], true);
					SetPhase(PHASE_MOVEUNIT);
				}
			}
			break;
		case PHASE_MOVEUNIT:
			break;
		case PHASE_EXECUTEEVENTS:
			CombatEventHandler.Update(Time.deltaTime);
			break;
		case PHASE_CONFIRMMOVE:
			break;
		// Reached only when the entry work did not end the battle. It refreshes every bar, then
		// starts looking for the next unit to act.
		case PHASE_ENDUNITTURN:
			RefreshAllUnitBars();
			SetPhase(PHASE_ADVANCETIMETILLUNITTURN);
			break;
		// Takes the first player unit in list order that is ready to level. It queues focus,
		// sound, flash, text and the level-up window for it. CloseUnitLevelupWindow returns to
		// this phase, so ready units are handled one by one until none is left and the results are
		// shown.
		case PHASE_CHECKFORLEVELUP:
			int unittolevel = 0;
			bool fnd = false;
			for(int i=0; i<Units.Count; i++){
				if (Units[i].alignment == 0){
					if (Units[i].Ptr_ShapeShift.IsReadyToLevel()){
						unittolevel = i;
						fnd = true;
						break;
					}
				}
			}
			if (fnd){
				
				CombatEventClass focusevent = new CombatEventClass();
				Vector2 movepos_lvl = Grid.Hexes[Units[unittolevel].hex.y,Units[unittolevel].hex.x].GetPos();
				focusevent.MoveHexLense(movepos_lvl, Grid.TranslateHexToGridPos(movepos_lvl), Grid.GetDrawOrderForHex(Units[unittolevel].hex), 8.0f);
				CombatEventHandler.AddEvent(focusevent);
				
				CombatEventClass soundevent = new CombatEventClass();
				soundevent.type = EVENTS.PLAY_SOUND;
				soundevent.intvars.Add(31);
				CombatEventHandler.AddEvent(soundevent);
				
				CombatEventClass flashevent = new CombatEventClass();
				flashevent.type = EVENTS.FLASH_TARGET_COLOR;
				foreach(Color tmpcol in Ptr_MapEngineObj.GetComponent<MapEngine>().LevelUpFlash){
					flashevent.colors.Add (new ByteColor (tmpcol));
				}
				flashevent.time = 1.0f;
				flashevent.objects.Add(Units[unittolevel].UnitGFX);
				CombatEventHandler.AddEvent(flashevent);
				
				CombatEventClass wait = new CombatEventClass();
				wait.Wait(0.2f);
				CombatEventHandler.AddEvent(wait);
				
				CombatEventClass steventc = new CombatEventClass();
				steventc.FloatHexTextSingle(0.0f, Units[unittolevel].hex, "升级！", 0.04f, new ByteColor (200,150,255,255));
				CombatEventHandler.AddEvent(steventc);
				
				wait = new CombatEventClass();
				wait.Wait(1.0f);
				CombatEventHandler.AddEvent(wait);
				
				CombatEventClass eventd = new CombatEventClass();
				eventd.type = EVENTS.OPEN_UNIT_LEVEL_UP_WINDOW;
				eventd.intvars.Add(unittolevel);
				CombatEventHandler.AddEvent(eventd);
				
				SetPhase(PHASE_EXECUTEEVENTS);
			}
			else{
				SetPhase(PHASE_VIEWCOMBATRESULTS);
			}
			break;
		case PHASE_LEVELUPUNIT:
			break;
		case PHASE_DIALOG:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Pending events are cleared so the AI's queued actions play on their own.
	/// </summary>
	void AutoMove(int unit){
		CombatEventHandler.ClearEvents();
		AIEngine.AutoMoveUnit(unit, Units[unit]);
		SetPhase(PHASE_EXECUTEEVENTS);
	}

	/// <summary>
	/// Valid only while Status.Unit indexes a field unit.
	/// </summary>
	public CombatUnitClass GetCurrentMovingUnit(){
		return Units[Status.Unit];
	}

	/// <summary>
	/// Advances time in whole ticks until a living unit reaches TURN_LENGTH. That unit's initiative
	/// is reduced by TURN_LENGTH, keeping any surplus (12500 becomes 2500). A lens focus and a
	/// SELECT_UNIT event carrying its index are queued, and play resumes through
	/// PHASE_EXECUTEEVENTS.
	/// </summary>
	void AdvanceTimeTillUnitTurn(){
		bool letsstop = false;
		while (letsstop == false){
			int nextunit = GetNextUnitWhichHasTurn();
			if (nextunit != -1){
				Grid.SetHexLenseVisibility(true);
				
				// The counter drops once per turn of this unit and is floored at 0.
				Units[nextunit].summonedunitcount --;
				if (Units[nextunit].summonedunitcount < 0) Units[nextunit].summonedunitcount = 0;
				
				Units[nextunit].initiative -= TURN_LENGTH;
				CombatEventClass focusevent = new CombatEventClass();
				Vector2 movepos = Grid.Hexes[Units[nextunit].hex.y,Units[nextunit].hex.x].GetPos();
				focusevent.MoveHexLense(movepos, Grid.TranslateHexToGridPos(movepos), Grid.GetDrawOrderForHex(Units[nextunit].hex), 8.0f);
				CombatEventHandler.AddEvent(focusevent);
				
				CombatEventClass unitpreturnevent = new CombatEventClass();
				unitpreturnevent.type = EVENTS.SELECT_UNIT;
				unitpreturnevent.intvars.Add (nextunit);
				CombatEventHandler.AddEvent(unitpreturnevent);
				
				// When the concentration skill trains on this turn, a floating text announcing it
				// is queued.
				if (Units[nextunit].Ptr_OriginalUnit.TrainSkill(ShapeShifter.SKILLTYPE_CONCENTRATION,0)){
					CombatEventClass statupevent = new CombatEventClass();
					statupevent.FloatHexTextSingle(0.0f, Units[nextunit].hex, Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[ShapeShifter.SKILLTYPE_CONCENTRATION].name+"强化！", 0.05f, new ByteColor (100,150,240,255));
					CombatEventHandler.AddEvent(statupevent);
				}
				
				SetPhase(PHASE_EXECUTEEVENTS);
				letsstop = true;
			} else {
				AdvanceTime();
			}
		}
	}
	/// <summary>
	/// Only living units gain initiative. The turn bar shows initiative as a percentage of
	/// TURN_LENGTH capped at 100: 7500 shows 75, and 12000 shows 100.
	/// </summary>
	void AdvanceTime(){
		for(int i=0; i<Units.Count; i++){
			if (Units[i].Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_ALIVE)){
				Units[i].AdvanceInitiative();
				int newinit = Units[i].initiative * 100 / TURN_LENGTH;
				if (newinit > 100) newinit = 100;
				Units[i].UnitGFX.GetComponent<UnitGFXClass>().UpdateTurnIndicator(newinit,false);
			}
		}
	}
	/// <summary>
	/// Picks the living unit with the most initiative at or above TURN_LENGTH. Because the
	/// comparison is strict, a tie goes to the lower index. Returns -1 when nobody is ready.
	/// </summary>
	int GetNextUnitWhichHasTurn(){
		int max = -1;
		for(int i=0; i<Units.Count; i++){
			if (Units[i].Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_ALIVE)){
				if (Units[i].initiative >= TURN_LENGTH){
					if (max != -1){
						if (Units[i].initiative > Units[max].initiative){
							max = i;
						}
					} else {
						max = i;
					}
					
				}
			}
		}
		return max;
	}
	/// <summary>
	/// Counts alignment 0 as the player side and 2 as the enemy side; other alignments count for
	/// neither. The player side is checked first, so if both are empty the result is a loss (2).
	/// Returns 0 while both sides remain.
	/// </summary>
	int CheckForWinLoss(){
		int numenemies = 0;
		int numfriendlies = 0;
		foreach(CombatUnitClass unit in Units){
			if (unit.alignment == 0) numfriendlies ++;
			if (unit.alignment == 2) numenemies ++;
		}
		
		if (numfriendlies < 1) return 2;
		if (numenemies < 1) return 1;
		
		return 0;
	}
	/// <summary>
	/// Linear search returning the first field unit on the hex, or -1. Units moved off-grid have
	/// hex -1 and never match.
	/// </summary>
	public int CheckHexForUnit(int x, int y){
		for(int i=0; i<Units.Count; i++){
			if (Units[i].hex.x == x && Units[i].hex.y == y) return i;
		}
		return -1;
	}
	/// <summary>
	/// Returns null when the hex is empty.
	/// </summary>
	public CombatUnitClass GetUnitPtrInHex(int x, int y){
		CombatUnitClass ptr = null;
		int index = CheckHexForUnit(x,y);
		if (index != -1) ptr = Units[index];
		return ptr;
	}
	
	public bool IsHexIsAvailable(int x, int y){
		if (Grid.CanPutUnitOnHex(x,y) == false) return false;
		if (CheckHexForUnit(x,y) != -1) return false;
		return true;
	}
	
	/// <summary>
	/// Builds the hex set for a spell. It starts from all hexes within range and then reshapes the
	/// set by the skill's targets type. isrange is true for choosing the centre and false for the
	/// area around it. outerchecklos lets hexes holding the caster's side through, and
	/// innerchecklos lets hexes holding the other side through. Empty hexes are always kept, except
	/// for TARGETS_EMPTY_BATTLE_HEX. For example, an area check for TARGETS_ENEMIES_IN_RANGE keeps
	/// empty and enemy hexes and drops hexes holding the caster's allies.
	/// </summary>
	public List<Coords> GetValidHexesForSpell(CombatUnitClass Ptr_Caster, SpellInfoClass spellinfo, int centerx, int centery, int range, bool isrange){
		List<Coords> tmpvalids = Grid.FindHexesForRange(centerx,centery, range, false, false, -1, false, false, false);
		if (Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].ignorecaster){
			tmpvalids.RemoveAll (delegate(Coords h){return ((h.x == Ptr_Caster.hex.x) && (h.y == Ptr_Caster.hex.y));});
		}
		
		
		
		bool outerchecklos = false;
		bool innerchecklos = false;
		
		// While choosing the centre, both kinds of occupied hex are allowed.
		if (isrange) {
			innerchecklos = true;
			outerchecklos = true;
		}
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == SkillLUTClass.TARGETS_ALL_IN_RANGE ) 
		{
			innerchecklos = true;
			outerchecklos = true;
		}
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == SkillLUTClass.TARGETS_ALLIES_IN_RANGE )
		{
			outerchecklos = true;
		}
		// Range is ignored here. The list becomes every hex on the grid holding a unit of the
		// caster's alignment, scanning rows first, then columns.
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == SkillLUTClass.TARGETS_ALLIES_IGNORE_RANGE )
		{
			outerchecklos = true;
			tmpvalids.Clear();
			for (int ii=0; ii < Grid.Hexes.GetLength(0); ii++){
				for (int i=0; i < Grid.Hexes.GetLength(1); i++){
					HexClass tmphex = Grid.Hexes[ii,i];
					int unitid = CheckHexForUnit(tmphex.posx, tmphex.posy);
					if (unitid != -1 && Units[unitid].alignment == Ptr_Caster.alignment){
						tmpvalids.Add (new Coords(tmphex.posx,tmphex.posy,0));
					}
				}
			}
		}
		// For targets type 8, the area is the hex line from caster to centre with the caster's own
		// hex removed. The range-choosing step keeps the range set.
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == 8 )
		{
			innerchecklos = true;
			if (isrange == false)
			{
				tmpvalids = Grid.GetHexLine(Ptr_Caster.hex, new Coords(centerx, centery, 0));
				tmpvalids.RemoveAll (delegate(Coords h){return ((h.x == Ptr_Caster.hex.x) && (h.y == Ptr_Caster.hex.y));});
			}
		}
		// In the area step, the area is the centre's adjacent hexes only, leaving out the centre
		// itself.
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == SkillLUTClass.TARGETS_ENEMIES_AROUND_HEX )
		{
			innerchecklos = true;
			if (isrange == false)
			{
				tmpvalids.Clear();
				foreach(Coords tmpH in Grid.Hexes[centery, centerx].AdjHexes){
					tmpvalids.Add (new Coords(tmpH.x, tmpH.y, 0));
				}
			}
		}
		
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == SkillLUTClass.TARGETS_ENEMIES_IGNORE_RANGE )
		{
			innerchecklos = true;
		}
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == SkillLUTClass.TARGETS_ENEMIES_IN_RANGE )
		{
			innerchecklos = true;
		}
		// Self spells reduce the set to the caster's hex and admit it through the same-side rule.
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == SkillLUTClass.TARGETS_SELF ){
			outerchecklos = true;
			tmpvalids.Clear();
			tmpvalids.Add (new Coords(Ptr_Caster.hex.x,Ptr_Caster.hex.y,0));
		}
		
		List<Coords> validsum = new List<Coords>();
		
		foreach(Coords hex in tmpvalids){
			int unitid = CheckHexForUnit(hex.x,hex.y);
			if (unitid != -1){
				if (Units[unitid].alignment == Ptr_Caster.alignment){
					if(outerchecklos) validsum.Add( new Coords(hex.x, hex.y, hex.r) );
				} else {
					if(innerchecklos) validsum.Add( new Coords(hex.x, hex.y, hex.r) );
				}
			} else {
				validsum.Add( new Coords(hex.x, hex.y, hex.r) );
			}
		}
		
		// TARGETS_EMPTY_BATTLE_HEX discards the unit filtering and keeps only hexes that are free and open to
		// units.
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[spellinfo.spell.type].targets == SkillLUTClass.TARGETS_EMPTY_BATTLE_HEX )
		{
			validsum.Clear ();
			foreach(Coords hex in tmpvalids){
				if ( IsHexIsAvailable(hex.x, hex.y) ){
					validsum.Add( new Coords(hex.x, hex.y, hex.r) );
				}
			}
		}
		
		return validsum;
	}
	
	/// <summary>
	/// Samples points every 0.2 along the screen-space line between hex centres and maps each to a
	/// hex. Off-grid samples and the two end hexes are ignored. A hex holding a unit of a different
	/// alignment from the viewer, or a hex that cannot hold a unit, blocks the line. Units of the
	/// viewer's alignment never block.
	/// </summary>
	public bool ThereIsLineOfSight(Coords fromhex, Coords tohex, int alignment){
		List<Vector2> linepoints = Grid.GetVectorLine(Grid.GetPosForHex(fromhex), Grid.GetPosForHex(tohex), 0.2f);

		foreach(Vector2 point in linepoints){
			Coords hit = Grid.GetHexForScreenPos(point, 0.61f);
			if (hit.x == -1 || hit.y == -1) continue;
			if (hit.x == fromhex.x && hit.y == fromhex.y) continue;
			if (hit.x == tohex.x && hit.y == tohex.y) continue;
			int unittoblock = CheckHexForUnit(hit.x, hit.y);
			if (unittoblock != -1){
				if (Units[unittoblock].alignment != alignment) return false;
			}
			if (Grid.CanPutUnitOnHex(hit.x, hit.y) == false) return false;
		}
		return true;
	}
	
	/// <summary>
	/// Attack reach is one hex more than the unit's physical attack range, on the hundreds scale:
	/// range 1 searches 200. Targets must be of a different alignment and have line of sight from
	/// the given hex.
	/// </summary>
	public List<Coords> GetValidTargetsForUnit(CombatUnitClass Ptr_U, int x, int y){
		Grid.ClearMovementCalcs();
		List<Coords> inrange = Grid.FindHexesForRange(x,y, (Ptr_U.Ptr_ShapeShift.GetPhysicalAttackRange()+1)*100, false, false, -1, false, false, false);
		List<Coords> targets = new List<Coords>();
		foreach(Coords tmpH in inrange){
			int unittoattack = CheckHexForUnit(tmpH.x,tmpH.y);
			if (unittoattack != -1 && Units[unittoattack].alignment != Ptr_U.alignment && ThereIsLineOfSight(new Coords(x,y,0), tmpH, Ptr_U.alignment)){
				targets.Add( new Coords(tmpH.x, tmpH.y, 0 ) );
			}
		}
		return targets;
	}
	public bool IsThisLineFreeOfObstacles(Coords from, Coords to){
		return true;
	}
	/// <summary>
	/// Always clears swords icons and hit chances on every field unit first, so passing false just
	/// wipes the display. With showtargets it rebuilds ValidTargets, which requires Ptr_U to be
	/// non-null.
	/// </summary>
	public void HighLightValidTargets(CombatUnitClass Ptr_U, bool showtargets){
		Grid.StopHexFlashingOfType(4);
		
		foreach(CombatUnitClass tmpUnit in Units){
			tmpUnit.UnitGFX.GetComponent<UnitGFXClass>().SetSwordsVisibility(false);
			tmpUnit.UnitGFX.GetComponent<UnitGFXClass>().HideChanceToHit();
		}
		
		if (showtargets){
			ValidTargets = GetValidTargetsForUnit(Ptr_U, Ptr_U.hex.x, Ptr_U.hex.y);
			Grid.HighlightHexes(ValidTargets, 4);
			
			foreach(Coords target in ValidTargets){
				CombatUnitClass TargetUnit = GetUnitPtrInHex(target.x, target.y);
				TargetUnit.RefreshUnitStats(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);

				// Percentages appear only when the acting unit is a free player unit, the same
				// test PHASE_MOVEUNIT uses to hand control to the player. AI turns therefore show
				// none.
				if (Units[Status.Unit].Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_GUARD) == false && 
					Units[Status.Unit].alignment == 0 &&
					!Units[Status.Unit].Ptr_ShapeShift.Effects.HasEffect(EffectsClass.TYPE_BERZERK)
				    ){
					// Averages the hit chance over the hands that can attack. Hands at 70 and 50
					// show 60%. No usable hand shows 0%.
					int total = 0;
					int samt = 0;
					int dist = CombatUnitClass.GetDistanceBetween2Units(Ptr_U.hex, target, this);
					if (Ptr_U.Ptr_ShapeShift.CanAttackWithHand(0)){
						total += Ptr_U.GetChanceToHit(0, dist, new CombatUnitClass.AttackBonusClass(), Ptr_U.Ptr_ShapeShift, TargetUnit.Ptr_ShapeShift);
						samt ++;
					}
					if (Ptr_U.Ptr_ShapeShift.CanAttackWithHand(1)){
						total += Ptr_U.GetChanceToHit(1, dist, new CombatUnitClass.AttackBonusClass(), Ptr_U.Ptr_ShapeShift, TargetUnit.Ptr_ShapeShift);
						samt ++;
					}
					if (samt < 1) samt = 1;
					total /= samt;
					
					string text = total + "%";
					TargetUnit.UnitGFX.GetComponent<UnitGFXClass>().ShowChanceToHit(text);
					TargetUnit.UnitGFX.GetComponent<UnitGFXClass>().SetSwordsVisibility(true);
				}
			}
		}
	}
	/// <summary>
	/// Clears other highlights, then shows the spell name and the range and area in whole steps
	/// (300 shows as 3). Valid centre hexes flash in slot 6.
	/// </summary>
	public void HighlightSpellEffectRange(CombatUnitClass Ptr_U, SpellInfoClass info){
		HighLightValidTargets(Ptr_U, false);
		Grid.StopAllFlashingHexes();
		HideAllButtons();
		HideAllPopups();
		
		Ptr_SpellNamePopup.SetActive(true);
		Ptr_SpellNamePopup.GetComponent<NamePopupClass>().ChangeName( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].name );
		Ptr_SpellAreaPopup.SetActive(true);
		Ptr_SpellAreaPopup.GetComponent<AreaPopupClass>().SetInfo(info.range/100, info.area/100);
		
		CenterViewOnPos( Grid.GetPosForHex( Ptr_U.hex ) );
		Grid.SetHexLensePos(  Grid.GetPosForHex( Ptr_U.hex )  );
		Grid.SetHexLenseOrder( Grid.GetDrawOrderForHex( Ptr_U.hex ) );
		
		ValidRange = GetValidHexesForSpell(Units[Status.Unit], info, Ptr_U.hex.x, Ptr_U.hex.y, info.range, true);
		Grid.HighlightHexes(ValidRange, 6);
	}
	
	/// <summary>
	/// Flashes the area around the chosen centre in slot 7 and fills the info popup. enemycount
	/// counts alignment-0 units for all-target and ally-target types. allycount counts alignment-2
	/// units for all-target and enemy-target types.
	/// </summary>
	public void HighlightSpellEffectArea(SpellInfoClass info){
		Ptr_SpellNamePopup.SetActive(true);
		Ptr_SpellNamePopup.GetComponent<NamePopupClass>().ChangeName( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].name );
		Ptr_SpellAreaPopup.SetActive(false);
		Ptr_SpellInfoPopup.SetActive(true);
		
		ValidArea = GetValidHexesForSpell(Units[Status.Unit], info, info.x, info.y, info.area, false);
		Grid.HighlightHexes(ValidArea, 7);
				
		int total = 0;
		int enemycount = 0;
		int allycount = 0;
		foreach(Coords hex in ValidArea){
			total ++;
			int unitid = CheckHexForUnit(hex.x, hex.y);
			bool checkenemies = false;
			bool checkallies = false;
			
			if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].targets == SkillLUTClass.TARGETS_ALL_IN_RANGE ) 
			{
				checkallies = true;
				checkenemies = true;
			}
			if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].targets == SkillLUTClass.TARGETS_ALLIES_IN_RANGE )
			{
				checkenemies = true;
			}
			if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].targets == SkillLUTClass.TARGETS_ALLIES_IGNORE_RANGE )
			{
				checkenemies = true;
			}
			
			if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].targets == SkillLUTClass.TARGETS_ENEMIES_IGNORE_RANGE )
			{
				checkallies = true;
			}
			if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].targets == SkillLUTClass.TARGETS_ENEMIES_IN_RANGE )
			{
				checkallies = true;
			}
			
			
			if (unitid != -1){
				if (Units[unitid].alignment == 0 && checkenemies) enemycount ++;
				if (Units[unitid].alignment == 2 && checkallies) allycount ++;
			}
		}
		Ptr_SpellInfoPopup.GetComponent<InfoPopupClass>().SetInfo(total, enemycount, allycount);
		
		CenterViewOnPos( Grid.GetPosForHex( new Coords(info.x, info.y, 0) ) );
	}
	
	/// <summary>
	/// A skill with a positive rangebase first asks the player to pick a centre. Otherwise the
	/// centre is the caster's hex. Self, whole-side and around-hex types cast at once, and the rest
	/// go to the area confirmation.
	/// </summary>
	public void PlayerCastSpell(SpellInfoClass info){
		Status.spellinfo = info;
		if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].rangebase > 0){
			SetPhase(PHASE_SELECTCASTRANGE);
		} else {
			HighlightSpellEffectRange( Units[Status.Unit], Status.spellinfo );
			
			if ( Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].targets == SkillLUTClass.TARGETS_SELF 
				|| Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].targets == SkillLUTClass.TARGETS_ALLIES_IGNORE_RANGE
			    || Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[info.spell.type].targets == SkillLUTClass.TARGETS_ENEMIES_AROUND_HEX){
				Status.spellinfo.x = Units[Status.Unit].hex.x;
				Status.spellinfo.y = Units[Status.Unit].hex.y;
				CombatMoveClass amove = AIEngine.Skill(Status.spellinfo, Status.spellinfo.x, Status.spellinfo.y);
				Units[Status.Unit].UseSpell(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.difficulty, false, Units, amove, Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT, this, 1.0f);
				SetPhase(PHASE_EXECUTEEVENTS);
			} else {
				// forcevalidhex skips the ValidRange check so the caster's own hex is accepted.
				ClickAndSelectCastArea( Units[Status.Unit].hex.x, Units[Status.Unit].hex.y, true);
			}
		}
	}
	
	public void SetValidCrossingHexes(CombatUnitClass Ptr_U){
		ValidMoves = Grid.FindHexesForRange(Ptr_U.hex.x, Ptr_U.hex.y, Ptr_U.Ptr_ShapeShift.GetMovementRange(Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates), false, true, Ptr_U.alignment, false, true, false);
	}
	
	/// <summary>
	/// Reachable hexes and the unit's own hex flash in slot 3. The result is kept in ValidMoves for
	/// ReleaseHex.
	/// </summary>
	public void HighLightMovementArea(CombatUnitClass Ptr_U){
		ValidMoves = Grid.FindHexesForRange(Ptr_U.hex.x, Ptr_U.hex.y, Ptr_U.Ptr_ShapeShift.GetMovementRange(Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates), true, true, Ptr_U.alignment, true, true, true);
		int flashslot = 3;
		Grid.HighlightHexes(ValidMoves, flashslot);
		Grid.SetHexToFlash(Ptr_U.hex.x, Ptr_U.hex.y, flashslot);
	}
	/// <summary>
	/// Works on copies of the start areas so that taking hexes leaves the StartArea lists, and
	/// Ptr_PlayerArea, whole. Room is cleared in each area for the number of bench units facing
	/// that way. Each bench unit then takes the next hex of its area in list order. A unit left
	/// over after its area's hexes are used up is not placed and leaves Benchwarmers when the list
	/// is cleared.
	/// </summary>
	public void OrganizeUnits(){
		List<Coords> hexlist1 = new List<Coords>();
		List<Coords> hexlist2 = new List<Coords>();
		List<Coords> hexlist3 = new List<Coords>();
		List<Coords> hexlist4 = new List<Coords>();
		List<Coords> hexlist5 = new List<Coords>();
		foreach(Coords h in StartAreaCENTER){
			hexlist1.Add(new Coords(h.x, h.y, 0));
		}
		foreach(Coords h in StartAreaUP){
			hexlist2.Add(new Coords(h.x, h.y, 0));
		}
		foreach(Coords h in StartAreaRIGHT){
			hexlist3.Add(new Coords(h.x, h.y, 0));
		}
		foreach(Coords h in StartAreaDOWN){
			hexlist4.Add(new Coords(h.x, h.y, 0));
		}
		foreach(Coords h in StartAreaLEFT){
			hexlist5.Add(new Coords(h.x, h.y, 0));
		}
	
		// The counters map to areas as c0 UP, c1 DOWN, c2 LEFT, c3 RIGHT and c4 CENTER.
		int c0=0; int c1=0; int c2=0; int c3=0; int c4=0;
		
		foreach(CombatUnitClass benchclass in Benchwarmers){
			if(benchclass.direction == DIRECTION_UP) c0 ++;
			if(benchclass.direction == DIRECTION_DOWN) c1 ++;
			if(benchclass.direction == DIRECTION_LEFT) c2 ++;
			if(benchclass.direction == DIRECTION_RIGHT) c3 ++;
			if(benchclass.direction == DIRECTION_CENTER) c4 ++;
		}
		
		Grid.ClearRoomForUnits(c0, hexlist2);
		Grid.ClearRoomForUnits(c1, hexlist4);
		Grid.ClearRoomForUnits(c2, hexlist5);
		Grid.ClearRoomForUnits(c3, hexlist3);
		Grid.ClearRoomForUnits(c4, hexlist1);
		
		Grid.LoadStartArea(hexlist2);
		Grid.LoadStartArea(hexlist4);
		Grid.LoadStartArea(hexlist5);
		Grid.LoadStartArea(hexlist3);
		Grid.LoadStartArea(hexlist1);
		
		foreach(CombatUnitClass benchclass in Benchwarmers){
			List<Coords> hexlisttouse = hexlist1;
			switch(benchclass.direction){
			case DIRECTION_UP: hexlisttouse = hexlist2; break;
			case DIRECTION_RIGHT: hexlisttouse = hexlist3; break;
			case DIRECTION_DOWN: hexlisttouse = hexlist4; break;
			case DIRECTION_LEFT: hexlisttouse = hexlist5; break;
			case DIRECTION_CENTER: hexlisttouse = hexlist1; break;
			default: break;
			}
			
			if (hexlisttouse.Count > 0){
				benchclass.SetOnHex(hexlisttouse[0].x, hexlisttouse[0].y, Grid);
				Units.Add(benchclass);
				hexlisttouse.RemoveAt(0);
			}
			
		}
		Benchwarmers.Clear();
	}
	/// <summary>
	/// Deletes every unit from the previous battle, then loads each queued party in queue order. A
	/// later party with a positive WinEvent replaces an earlier one's. The player party is queued
	/// last.
	/// </summary>
	private void LoadAllParties(){
		
		while(Benchwarmers.Count > 0){
			DeleteBattleUnit(Benchwarmers, 0);
		}
		while(Units.Count > 0){
			DeleteBattleUnit(Units, 0);
		}
		while(Graveyard.Count > 0){
			DeleteBattleUnit(Graveyard, 0);
		}
		Benchwarmers.Clear();
		Units.Clear();
		Graveyard.Clear();
		
		while(CombatCue.Count > 0){
			
			LoadParty(CombatCue[0].Party, CombatCue[0].direction);
			if (CombatCue[0].Party.WinEvent > 0){
				WinEvent = CombatCue[0].Party.WinEvent;
			}
			CombatCue.RemoveAt(0);
		}
	}
	/// <summary>
	/// Passing -1 for the hex sends every living member to the bench for OrganizeUnits to place.
	/// </summary>
	void LoadParty(PartyClass p, int direction){
		foreach(UnitClass member in p.members){
			AddBattleUnit(member, p.alignment, -1, -1, direction);
		}
	}
	/// <summary>
	/// Each dead enemy is worth 250 plus its item value. Two dead enemies with item values 100 and
	/// 0 give 600.
	/// </summary>
	public int TallyGoldFromDeadEnemies(){
		int totalgold = 0;
		foreach(CombatUnitClass battlers in Graveyard){
			if (battlers.alignment == 2){
				totalgold += 250 + battlers.Ptr_ShapeShift.TallyItemValue();
			}
		}
		return totalgold;
	}
	/// <summary>
	/// Scans lootable items equipped by dead enemies. The result never goes below 1, including when
	/// there are no items.
	/// </summary>
	public int GetMaxItemLevelFromBattle(){
		List<ItemSlotClass> itemslist = new List<ItemSlotClass>();
		int highestlevel = 1;
		
		foreach(CombatUnitClass battlers in Graveyard){
			if (battlers.alignment == 2){
				if (battlers.Ptr_ShapeShift.Head.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Head);
				if (battlers.Ptr_ShapeShift.RHand.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.RHand);
				if (battlers.Ptr_ShapeShift.LHand.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.LHand);
				if (battlers.Ptr_ShapeShift.Body.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Body);
				if (battlers.Ptr_ShapeShift.Feet.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Feet);
				if (battlers.Ptr_ShapeShift.Charm1.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Charm1);
				if (battlers.Ptr_ShapeShift.Charm2.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Charm2);
			}
		}
		
		itemslist.RemoveAll(delegate(ItemSlotClass islot){return !islot.item.CanLoot();
		});
		
		foreach(ItemSlotClass item in itemslist){
			int itemlevel = item.item.level;
			if (itemlevel > highestlevel){
				highestlevel = itemlevel;
			}
		}
		
		return highestlevel;
	}
	
	/// <summary>
	/// Builds a pool of the lootable items worn by dead enemies and adds as many random items (at
	/// least one) at the highest item level found. Empty slots are dropped, then one entry is
	/// picked uniformly. With three lootable items at a top level of 4, three level-4 random items
	/// join and each of six entries has a 1 in 6 chance. A picked looted entry is the dead unit's
	/// own slot object.
	/// </summary>
	public ItemSlotClass GetRandomItemFromBattle(){
		List<ItemSlotClass> itemslist = new List<ItemSlotClass>();
		
		foreach(CombatUnitClass battlers in Graveyard){
			if (battlers.alignment == 2){
				if (battlers.Ptr_ShapeShift.Head.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Head);
				if (battlers.Ptr_ShapeShift.RHand.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.RHand);
				if (battlers.Ptr_ShapeShift.LHand.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.LHand);
				if (battlers.Ptr_ShapeShift.Body.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Body);
				if (battlers.Ptr_ShapeShift.Feet.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Feet);
				if (battlers.Ptr_ShapeShift.Charm1.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Charm1);
				if (battlers.Ptr_ShapeShift.Charm2.IsEmpty() == false) itemslist.Add (battlers.Ptr_ShapeShift.Charm2);
			}
		}
		
		itemslist.RemoveAll(delegate(ItemSlotClass islot){return !islot.item.CanLoot();
		});
		
		int highestlevel = 1;
		foreach(ItemSlotClass item in itemslist){
			int itemlevel = item.item.level;
			if (itemlevel > highestlevel){
				highestlevel = itemlevel;
			}
		}
		
		int extraitms = itemslist.Count;
		if (extraitms < 1)extraitms = 1;
		for(int i=0; i<extraitms; i++){
			ItemSlotClass tmpitm = new ItemSlotClass();
			tmpitm.Put_Random_Item(highestlevel, highestlevel);
			itemslist.Add(tmpitm);
		}
		
		itemslist.RemoveAll(delegate(ItemSlotClass itm){return itm.IsEmpty();
		});
		
		if (itemslist.Count < 1)return new ItemSlotClass();
		
		// The int overload of Random.Range excludes the upper bound, so every index in the list
		// can be chosen.
		return itemslist[UnityEngine.Random.Range(0, itemslist.Count)];
	}
	
	/// <summary>
	/// Returns the live graveyard list.
	/// </summary>
	public List<CombatUnitClass> GetGraveYardList(){
		return Graveyard;
	}
	private void DeleteBattleUnit(List<CombatUnitClass> UnitList, int index){
		UnitList[index].Delete();
		UnitList.RemoveAt(index);
	}
	
	/// <summary>
	/// Wraps a party member in a CombatUnitClass and marks it off-grid. Enemy sprites start hidden
	/// until the entrance fades them in. A living unit goes straight onto a given hex only if that
	/// hex can hold a unit and is empty; otherwise it goes to the bench. A dead player unit goes to
	/// the graveyard. A dead unit of any other alignment is hidden and kept in no list.
	/// </summary>
	private void AddBattleUnit(UnitClass Ptr_Unit, int alignment, int hx, int hy, int direction){
		CombatUnitClass TempUnit = new CombatUnitClass();
		TempUnit.Create(false, Ptr_Unit, alignment, Ptr_MapEngineObj, Ptr_UnitGFXObj, Ptr_Units);
		
		if (alignment == 2){
			TempUnit.UnitGFX.GetComponent<UnitGFXClass>().SetCombatVisibility(false);
		}

		TempUnit.direction = direction;
		TempUnit.hex.x = -1;
		TempUnit.hex.y = -1;
		
		
		if (TempUnit.Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_ALIVE)){
			bool benchwarmer = true;
			if (hx != -1 && hy !=-1 ){
				if (Grid.CanPutUnitOnHex(hx,hy)){
					int existinghx = CheckHexForUnit(hx, hy);
					if (existinghx == -1){
						TempUnit.SetOnHex(hx, hy, Grid);
						Units.Add(TempUnit);
						benchwarmer = false;
					}
				}
			}
			if (benchwarmer == true){
				Benchwarmers.Add(TempUnit);
			}
		} else {
			TempUnit.SetVisibility(false);
			if (TempUnit.alignment == 0) Graveyard.Add(TempUnit);
		}
	}
	public bool CombatIsWaiting(){
		if (CombatCue.Count > 0) return true;
		return false;
	}
	/// <summary>
	/// A party already queued, compared by reference, is ignored, so its first direction stands.
	/// </summary>
	public void AddToCombatCue(PartyClass Ptr_Party, int direction){
		foreach(CombatCueClass cue in CombatCue){
			if (cue.Party == Ptr_Party) return;
		}
		CombatCueClass newcue = new CombatCueClass();
		newcue.direction = direction;
		newcue.Party = Ptr_Party;
		CombatCue.Add(newcue);
	}
	
	private class CombatCueClass{
		public int direction;
		public PartyClass Party;
	}
	/// <summary>
	/// Presses that do not land on a hex are dropped.
	/// </summary>
	public void PointerDown(Vector2 pos){
		Coords hit = Grid.GetHexForScreenPos(pos, 0.52f);
		if (hit.x != -1 && hit.y != -1){
			PressHex(hit.x, hit.y);
		}
	}
	/// <summary>
	/// The release is forwarded even off the grid as (-1,-1), so a dragged unit snaps back and
	/// pressedunit resets. Grid_Drag is cleared only after ReleaseHex has run, so the end of a
	/// scroll is not treated as a click.
	/// </summary>
	public void PointerUp(Vector2 pos){
		Coords hit = Grid.GetHexForScreenPos(pos, 0.52f);
		ReleaseHex(hit.x, hit.y);
		
		Status.Grid_Drag = false;
	}
	/// <summary>
	/// During placement with a unit held, its sprite follows the pointer with sort order 1000. With
	/// no unit held, dragging in the listed phases scrolls the grid and sets Grid_Drag, which stops
	/// Press/ReleaseHex from acting until release.
	/// </summary>
	public void Drag(Vector2 movepos, Vector2 worldpos){
		if (Status.Phase == PHASE_PLAYERSETUNITS && pressedunit != -1){
			Units[pressedunit].UnitGFX.GetComponent<UnitGFXClass>().SetPos( new DVec2(worldpos.x, worldpos.y) );
			Units[pressedunit].UnitGFX.GetComponent<UnitGFXClass>().SetSortOrder(1000);
		}
		if (Status.Phase == PHASE_PLAYERSETUNITS || Status.Phase == PHASE_MOVEUNIT || Status.Phase == PHASE_CONFIRMMOVE
		|| Status.Phase == PHASE_INFOUNITSELECT || Status.Phase == PHASE_SELECTCASTRANGE || Status.Phase == PHASE_CONFIRMCASTAREA){
			if (pressedunit == -1){
				Status.Grid_Drag = true;
				Grid.DragGrid (movepos);
			}
		}
	}
	
	/// <summary>
	/// Per-battle turn state. Unit is an index into Units. hex stores the acting unit's hex before
	/// a player move so Cancel can put it back. Grid_Drag marks that the current touch is a scroll.
	/// </summary>
	public class CombatPhaseClass{
		public int Phase;
		public float Wait;
		public int Unit = -1;
		public SpellInfoClass spellinfo;
		public Coords hex = new Coords(-1,-1,0);
		public bool Grid_Drag;
	}

	/// <summary>
	/// Only placement uses presses. A unit can be picked up only from a hex inside the player's
	/// area. Its sprite is re-parented to this object while dragged, and ReleaseHex returns it to
	/// Ptr_Units.
	/// </summary>
	public void PressHex(int x, int y){
		if (Status.Grid_Drag)return;
		if (Status.Phase == PHASE_PLAYERSETUNITS){
				pressedunit = CheckHexForUnit(x,y);
				
				bool inside = false;
				foreach(Coords h in Ptr_PlayerArea){
					if (h.x == x && h.y == y){
						inside = true;
						break;
					}
				}
				
				if (!inside){
					pressedunit = -1;
				}
				
				if (pressedunit != -1){
					Units[pressedunit].UnitGFX.GetComponent<UnitGFXClass>().SetParent(gameObject);
				}
		}
	}
	
	/// <summary>
	/// Returns to the unit-picking phase rather than the turn, so another unit can be inspected.
	/// </summary>
	public void CloseUnitInfoScreen(){
		Sound.Play(12);
		
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, false, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Combat, true, true);
		
		SetPhase(PHASE_INFOUNITSELECT, -1);
	}
	
	public bool IsValidMove(int x, int y){
		return IsValidHexInList(x,y,ValidMoves);
	}
	
	public bool IsValidHexInList(int x, int y, List<Coords> Ptr_Hexes){
		foreach(Coords c in Ptr_Hexes){
			if (x == c.x && y == c.y) return true;
		}
		return false;
	}
	
	public bool IsValidTarget(int x, int y){
		foreach(Coords c in ValidTargets){
			if (x == c.x && y == c.y) return true;
		}
		return false;
	}
	
	/// <summary>
	/// The phase blocks are separate ifs, tested in order, and several of them change the phase. A
	/// block can therefore see a phase set by an earlier block in the same call, so their order
	/// matters. pressedunit is reset at the end of every release.
	/// </summary>
	public void ReleaseHex(int x, int y){
		if (Status.Grid_Drag)return;
		
		if (Status.Phase == PHASE_PLAYERSETUNITS && pressedunit != -1){
			Units[pressedunit].UnitGFX.GetComponent<UnitGFXClass>().SetParent(Ptr_Units);
			
			bool inside = false;
			foreach(Coords h in Ptr_PlayerArea){
				if (h.x == x && h.y == y){
					inside = true;
					break;
				}
			}
			
			// Dropping on a placeable hex inside the area swaps with any unit already there. Any
			// other drop puts the unit back on its own hex.
			if (Grid.CanPutUnitOnHex(x,y) && inside){
				int unitofftheother = CheckHexForUnit(x,y);
				Coords oldhex = new Coords(Units[pressedunit].hex.x, Units[pressedunit].hex.y, 0);
				Units[pressedunit].SetOnHex(x,y, Grid);
				if (unitofftheother != -1){
					Units[unitofftheother].SetOnHex(oldhex.x, oldhex.y, Grid);
				}
			}
			else{
				Units[pressedunit].SetOnHex( Units[pressedunit].hex.x, Units[pressedunit].hex.y, Grid);
			}
		}
		
		if (Status.Phase == PHASE_MOVEUNIT){
			// Clicking a reachable hex other than its own moves the unit and records where it came
			// from in Status.hex. The walk is queued before the event carrying PHASE_CONFIRMMOVE,
			// so the confirm step comes after the walk has played.
			if (IsValidHexInList(x, y, ValidMoves) && (x != Units[Status.Unit].hex.x || y != Units[Status.Unit].hex.y)){
				Status.hex.x = Units[Status.Unit].hex.x;
				Status.hex.y = Units[Status.Unit].hex.y;
				Units[Status.Unit].MoveToHex(false, new Coords(x, y, 0), 1.0f, this);
				
				
				CombatEventClass finfunctionevent = new CombatEventClass();
				finfunctionevent.type= 2;
				finfunctionevent.intvars.Add (PHASE_CONFIRMMOVE);
				CombatEventHandler.AddEvent(finfunctionevent);
				
				SetPhase(PHASE_EXECUTEEVENTS);
				
			} else {
				if (IsValidTarget(x,y)){
					Units[Status.Unit].AttackUnitWithWeapon(false,Units[Status.Unit].hex, GetUnitPtrInHex(x,y), Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT, this, 1.0f);
					SetPhase(PHASE_EXECUTEEVENTS);
				}
			}
		}
		if (Status.Phase == PHASE_CONFIRMMOVE){
			if (IsValidTarget(x,y)){
				Units[Status.Unit].AttackUnitWithWeapon(false,Units[Status.Unit].hex, GetUnitPtrInHex(x,y), Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT, this, 1.0f);
				SetPhase(PHASE_EXECUTEEVENTS);
			} else {
				// Clicking the unit's own hex ends the turn, just as Done does.
				if(Units[Status.Unit].hex.x == x && Units[Status.Unit].hex.y == y){
					Sound.Play(12);
					Grid.SetHexLensePos(  Grid.GetPosForHex( Units[Status.Unit].hex )  );
					Grid.SetHexLenseOrder( Grid.GetDrawOrderForHex( Units[Status.Unit].hex ) );
					SetPhase(PHASE_ENDUNITTURN);
				}
			}
		}
		if (Status.Phase == PHASE_INFOUNITSELECT){
			int unit = CheckHexForUnit(x, y);
			if (unit != -1){
				Sound.Play(12);
				SetPhase(PHASE_UNITINFOSCREEN,unit);
			}
		}
		if (Status.Phase == PHASE_SELECTCASTRANGE){
			ClickAndSelectCastArea(x, y, false);
		}
		if (Status.Phase == PHASE_CONFIRMCASTAREA){
			// Clicking the chosen centre also casts, even when that hex is not in ValidArea.
			if (IsValidHexInList(x, y, ValidArea) || (x == Status.spellinfo.x && y == Status.spellinfo.y) ){
				CombatMoveClass amove = AIEngine.Skill(Status.spellinfo, Status.spellinfo.x, Status.spellinfo.y);
				Units[Status.Unit].UseSpell(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.difficulty, false, Units, amove, Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT, this, 1.0f);
				SetPhase(PHASE_EXECUTEEVENTS);
			}
		}
		pressedunit = -1;
	}
	
	/// <summary>
	/// Clicks outside ValidRange are ignored unless forced. A valid centre is stored in
	/// Status.spellinfo. Once SelectSpellAreaHex's events have played, the queued event carrying
	/// PHASE_CONFIRMCASTAREA leads to the confirm step.
	/// </summary>
	public void ClickAndSelectCastArea(int hx, int hy, bool forcevalidhex){
		bool isvalidhex = IsValidHexInList(hx, hy, ValidRange);
		
		if (forcevalidhex)isvalidhex = true;
		if (isvalidhex){
			Sound.Play(12);
			HideAllButtons();
			Status.spellinfo.x = hx;
			Status.spellinfo.y = hy;
			
			CombatEventHandler.SelectSpellAreaHex(Units[Status.Unit], Status.spellinfo);
			
			CombatEventClass finfunctionevent = new CombatEventClass();
			finfunctionevent.type= 2;
			finfunctionevent.intvars.Add (PHASE_CONFIRMCASTAREA);
			CombatEventHandler.AddEvent(finfunctionevent);
			
			SetPhase(PHASE_EXECUTEEVENTS);
		}
	}
	public void OK_Btn(){
		// Placement ends only when no unit is being held. Player positions are saved on the units
		// as shorts before the tutorial check starts the turns.
		if (Status.Phase == PHASE_PLAYERSETUNITS && pressedunit == -1){
			Sound.Play(12);
			foreach(CombatUnitClass unit in Units){
				if (unit.alignment == 0){
					unit.Ptr_ShapeShift.combatposx = (short)unit.hex.x;
					unit.Ptr_ShapeShift.combatposy = (short)unit.hex.y;
				}
			}
			Grid.StopAllFlashingHexes();
			
			SetPhase(PHASE_TUTORIAL);
		}
		if (Status.Phase == PHASE_CONFIRMMOVE){
			Sound.Play(12);
			Grid.SetHexLensePos(  Grid.GetPosForHex( Units[Status.Unit].hex )  );
			Grid.SetHexLenseOrder( Grid.GetDrawOrderForHex( Units[Status.Unit].hex ) );
			SetPhase(PHASE_ENDUNITTURN);
		}
		if (Status.Phase == PHASE_CONFIRMCASTAREA){
			Sound.Play(12);
			CombatMoveClass amove = AIEngine.Skill(Status.spellinfo, Status.spellinfo.x, Status.spellinfo.y);
			Units[Status.Unit].UseSpell(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.difficulty, false, Units, amove, Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT, this, 1.0f);
			SetPhase(PHASE_EXECUTEEVENTS);
		}
	}
	
	/// <summary>
	/// Phase 0 matches no case in Update, so the engine idles until the next battle. The win event
	/// runs only when the result is 1.
	/// </summary>
	public void ReturnToMap(){
		Status.Phase = 0;
		
		Ptr_MapEngineObj.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
		Ptr_MapEngineObj.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().RefreshPartyBars();
		
		
		Music.Play(MapMusic, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(MapEngine.WINDOW_MAP);
		Ptr_MapEngineObj.GetComponent<MapEngine>().AdvanceTime();
		Ptr_MapEngineObj.GetComponent<MapEngine>().CheckForMapForDeadParties();
		
		
		if (Combat_Result == 1 && WinEvent > 0){
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().RunEventSequence(WinEvent);
		}
	}
	
	/// <summary>
	/// The click sound plays in every phase. Cancelling a move puts the unit back with SetOnHex and
	/// restarts its turn without spending initiative again. Cancelling a cast area goes back to
	/// PlayerCastSpell when the spell has range, and restarts the turn otherwise.
	/// </summary>
	public void Cancel_Btn(){
		Sound.Play(12);
		if (Status.Phase == PHASE_CONFIRMMOVE){
			Units[Status.Unit].SetOnHex(Status.hex.x, Status.hex.y, Grid);
			SetPhase(PHASE_BEFOREUNITTURN);
		}
		if (Status.Phase == PHASE_INFOUNITSELECT){
			SetPhase(PHASE_BEFOREUNITTURN);
		}
		if (Status.Phase == PHASE_SELECTCASTRANGE){
			SetPhase(PHASE_BEFOREUNITTURN);
		}
		if (Status.Phase == PHASE_CONFIRMCASTAREA){
				if (Status.spellinfo.range > 0){
					PlayerCastSpell(Status.spellinfo);
				}
				else {
					SetPhase(PHASE_BEFOREUNITTURN);
				}
		}
	}
	
	/// <summary>
	/// The sound plays before the phase check. The defending flag stays set until
	/// PHASE_BEFOREUNITTURN clears it on this unit's next turn.
	/// </summary>
	public void Defend_Btn(){
		Sound.Play(12);
		if (Status.Phase != PHASE_MOVEUNIT) return;
		Units[Status.Unit].isdefending = true;
		Units[Status.Unit].Defend(false,1.0f,this);
		SetPhase(PHASE_EXECUTEEVENTS);
	}
	
	public void Run_Btn(){
		Sound.Play(12);
		if (Status.Phase != PHASE_MOVEUNIT) return;
		SetPhase(PHASE_RUNYESNO);
	}
	
	public void Info_Btn(){
		Sound.Play(12);
		if (Status.Phase != PHASE_MOVEUNIT) return;
		SetPhase(PHASE_INFOUNITSELECT);
	}
	
	public void AI_Btn(){
		Sound.Play(12);
		if (Status.Phase != PHASE_MOVEUNIT) return;
		AutoMove(Status.Unit);
	}
	
	public void Spell_Btn(){
		Sound.Play(12);
		if (Status.Phase != PHASE_MOVEUNIT) return;
		SetPhase(PHASE_SELECTSPELL, Status.Unit);
	}
	public void CloseSpellsWindow(){
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells, false, false);
		SetPhase(PHASE_BEFOREUNITTURN);
	}
	
	public void Item_Btn(){
		Sound.Play(12);
		if (Status.Phase != PHASE_MOVEUNIT) return;
		SetPhase(PHASE_OPENBACKPACK);
	}
	public void CloseBackPack(){
		SetPhase(PHASE_BEFOREUNITTURN);
	}
	public void Settings_Btn(){
		Sound.Play(12);
		if (Status.Phase != PHASE_MOVEUNIT) return;
		SetPhase(PHASE_SETTINGS);
	}
	
	public void RunYes(){
		SetPhase(PHASE_RUNFROMCOMBAT);
	}
	
	public void RunNo(){
		SetPhase(PHASE_BEFOREUNITTURN);
	}
	
	public void CloseSettingsWindow(){
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings, false, false);
		
		SetPhase(PHASE_BEFOREUNITTURN);
	}
	
	/// <summary>
	/// Finds the unit's position in the player party by reference. If it is not found, index 0 is
	/// passed to the window.
	/// </summary>
	public void OpenUnitLevelupWindow(int unit){
		int id = 0;
		for(int i=0; i<Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members.Count; i++){
			if (Units[unit].Ptr_ShapeShift == Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[i]){
				id = i;
				break;
			}
		}
		
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().SetPos(new Vector2(0,0) );
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().Load(true,false, Units[unit].Ptr_ShapeShift, Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty, id, false,true, CloseUnitLevelupWindow, null);
		SetPhase(PHASE_LEVELUPUNIT);
	}
	
	public void CloseUnitLevelupWindow(){
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, false, false);
		SetPhase(PHASE_CHECKFORLEVELUP);
	}
	
	/// <summary>
	/// Callers set Combat_Result before calling. Every unit reverts its form, and enemies are fully
	/// restored with battle effects cleared. Player members lose battle effects. On a win, kill
	/// experience is scaled by (99 + kills)/100 and split evenly among present members. Play then
	/// moves to the level-up check.
	/// </summary>
	public void EndCombat(bool giveexperience){
		
		results_enemieskilled = 0;
		results_experienceearned = 0;
		
		foreach(CombatUnitClass unit in Units){
			unit.RevertForm();
			if (unit.alignment == 2){
				unit.Ptr_ShapeShift.FullRestore(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
				unit.Ptr_ShapeShift.Effects.ClearAllBattleEffects();
			}
		}
		foreach(CombatUnitClass unit in Benchwarmers){
			unit.RevertForm();
		}
		foreach(CombatUnitClass unit in Graveyard){
			unit.RevertForm();
		}
		
		foreach(UnitClass unit in Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members){
			unit.Effects.ClearAllBattleEffects();
			unit.LowerSkillTrainResistances();
		}
		
		if (giveexperience){
			foreach(CombatUnitClass tmpU in Graveyard){
				if (tmpU.alignment == 2){
					results_enemieskilled ++;
					results_experienceearned += tmpU.Ptr_ShapeShift.GetExpForKilling();
				}
			}
			// Three kills worth 500 in total give 500 * 102 / 100 = 510. A single kill leaves the
			// sum unchanged.
			results_experienceearned = results_experienceearned*(99+results_enemieskilled)/100;
			
			foreach(CombatUnitClass unit in Units){
				if (unit.alignment==0){
					unit.Ptr_ShapeShift.GiveExperience(unit.bonusexperience, false);
					unit.bonusexperience = 0;
				}
			}
			
			int members = 0;
			foreach(UnitClass unit in Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members){
				if (unit.IsFlagOn(UnitClass.FLAG_PRESENT)) members ++;
			}
			if (members > 0){
				// Integer division drops the remainder: 510 among 4 members gives 127 each.
				results_experienceperunit = results_experienceearned / members;
				foreach(UnitClass unit in Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members){
					if (unit.IsFlagOn(UnitClass.FLAG_PRESENT)){
						unit.GiveExperience(results_experienceperunit, false);
					}
				}
			}
		}
		
		RefreshAllUnitBars();
		
		SetPhase(PHASE_CHECKFORLEVELUP);
	}
	
	/// <summary>
	/// Copies keep the same order as Units, so their indices match the field list.
	/// </summary>
	public List<CombatUnitClass> MakeCopyOfUnits(){
		List<CombatUnitClass> allunits = new List<CombatUnitClass>();
		foreach(CombatUnitClass unit in Units){
			CombatUnitClass ctmp = unit.GetCopyOfUnit();
			allunits.Add(ctmp);
		}
		return allunits;
	}
	
	/// <summary>
	/// Returns a dead unit to the end of the field list with zero initiative, so it waits a full
	/// cycle before acting.
	/// </summary>
	public void ResurrectUnit(CombatUnitClass u){
		Debug.Log ("复活单位" + u.Ptr_ShapeShift.name);
		Graveyard.Remove(u);
		Units.Add (u);
		u.initiative = 0;
		u.UnitGFX.GetComponent<UnitGFXClass>().SetFreezeAnimUpdate(false);
		PrintUnitList();
	}
	
	/// <summary>
	/// Takes the unit off the grid and hides it. A unit with effect 1 is not added to the
	/// graveyard, so it counts toward neither loot nor experience.
	/// </summary>
	public void BuryUnit(CombatUnitClass u){
		Debug.Log ("移除单位" + u.Ptr_ShapeShift.name + "前往墓园");
		u.hex.x = -1;
		u.hex.y = -1;
		u.SetVisibility(false);
		if (!u.Ptr_ShapeShift.Effects.HasEffect(1)){
			Graveyard.Add(u);
		}
		Units.Remove(u);
		PrintUnitList();
	}
	
	/// <summary>
	/// Like BuryUnit, but the unit is never added to the graveyard.
	/// </summary>
	public void DeleteUnit(CombatUnitClass u){
		u.hex.x = -1;
		u.hex.y = -1;
		u.SetVisibility(false);
		Units.Remove(u);
		PrintUnitList();
	}
	
	/// <summary>
	/// Kills every enemy except cowardly bosses, then lets PHASE_ENDUNITTURN cull them and decide
	/// the result.
	/// </summary>
	public void Debug_WinCombat(){
		for(int i=0; i<Units.Count; i++){
			
			if (Units[i].alignment == 2 && !Units[i].Ptr_ShapeShift.IsFlagOn(ShapeShifter.FLAG_COWARDLYBOSS)) Units[i].Ptr_ShapeShift.Damage(1, ShapeShifter.DIE_KILLED, 0, false, true, true);
		}
		SetPhase(PHASE_ENDUNITTURN);
	}
	
}
