/*
 * Drives a unit detail window for one unit at a time. Load records the mode (player party or not,
 * combat, hiring, level-up) and the callbacks. LoadUnitInfo then binds the shared Ptr_Unit,
 * Ptr_Party and unitindex state to one unit and shows or hides buttons according to that mode.
 * Update polls keyboard shortcuts that mirror the active, enabled buttons, animates the portrait
 * and lets the party panel switch units. Child windows set Window_Unit to (true, false) when they
 * open and back to (true, true) in their close callbacks. In level-up mode the player picks one
 * skill slot through IncreaseSkill, can undo the pick with Back, and Close commits it before
 * calling the done callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UnitWindow : MonoBehaviour
{
	/// <summary>
	/// Three consecutive sprite indices starting at the unit's graphic. ReloadGraphic indexes this
	/// array with a frame number, so any frame passed must be 0 to 2.
	/// </summary>
	private int[] frames = new int[3];
	/// <summary>
	/// Indices into Ptr_Unit.Skills in display order, rebuilt by every RefreshSkills call. Its
	/// Count bounds scrolling.
	/// </summary>
	private List<int> skilllist = new List<int>();
	/// <summary>
	/// Skill indices offered on top of the placed skills during level-up, fetched from the class
	/// template in LoadUnitInfo. They are appended to skilllist only while the skill choice is
	/// still open.
	/// </summary>
	private List<int> learnskills = new List<int>();

	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_GameEngineObj;
	public GameObject Ptr_PlayerUnitPanel;
	public GameObject Ptr_SkillSLotObj;
	public GameObject Ptr_YesNoWindow;
	public GameObject Ptr_EquipWindow;
	public GameObject Ptr_EffectsWindow;

	public GameObject Ptr_SkillSlots;

	public GameObject Ptr_Hire_Btn;
	public GameObject Ptr_Fire_Btn;
	public GameObject Ptr_Equip_Btn;
	public GameObject Ptr_AI_Btn;
	public GameObject Ptr_Done_Btn;
	public GameObject Ptr_Back_Btn;
	public GameObject Ptr_Spell_Btn;
	public GameObject Ptr_Settings_Btn;
	public GameObject Ptr_Backpack_Btn;
	public GameObject Ptr_SkillsUp_Btn;
	public GameObject Ptr_SkillsDown_Btn;

	public GameObject Ptr_LevelUP;
	public GameObject Ptr_Sprite;
	public GameObject Ptr_InfoObj;
	public GameObject Ptr_Background;
	public GameObject Ptr_ButtonsObj;
    
	public GameObject Ptr_Name;
	public GameObject Ptr_Class;
	public GameObject Ptr_Level;
	public GameObject Ptr_ExpNow;
	public GameObject Ptr_ExpNext;
	public GameObject Ptr_Status;
	public GameObject Ptr_Move;
	public GameObject Ptr_Kills;

	public Sprite AISprite1;
	public Sprite AISprite2;

	/// <summary>
	/// Nine skill slot objects, built once in Load and reused for every unit. Slot i shows
	/// skilllist[i + skillindex].
	/// </summary>
	private GameObject[] Skills_Btn;
	private UnitClass Ptr_Unit;
	private PartyClass Ptr_Party;
	/// <summary>
	/// Position of Ptr_Unit in its party, used for firing, hiring, spells and the party panel
	/// selection.
	/// </summary>
	private int unitindex;
	/// <summary>
	/// Guards the one-time slot creation and listener wiring, so repeated Load calls do not add
	/// duplicate slots or listeners.
	/// </summary>
	private bool initialized;
	/// <summary>
	/// Last walk frame drawn. Update reloads the sprite only when the game engine's frame differs
	/// from this.
	/// </summary>
	private int currentframe;

	/// <summary>
	/// Invoked at the end of Close, after this window has done its own level-up commit and party
	/// panel refresh.
	/// </summary>
	public delegate void Ptr_DoneFunction();
	private Ptr_DoneFunction Ptr_DoneFunc;
	/// <summary>
	/// Receives unitindex when the player confirms a hire.
	/// </summary>
	public delegate void Ptr_HireUnitFunc(int u);
	private Ptr_HireUnitFunc Ptr_HireFunc;

	private bool islevelup;
	/// <summary>
	/// Slot index, not skill index, of the skill picked during level-up. RefreshSkills can move it
	/// to the slot a newly learned skill is placed in, and Close reads it.
	/// </summary>
	private int levelwhichskill;

	private bool isplayerparty;
	private bool canhire;
	/// <summary>
	/// True only for the player's party outside combat. It enables arrow-key unit cycling and is
	/// one of the conditions for allowing a save in the settings window.
	/// </summary>
	private bool UnitCycleEnabled;
	private bool incombat;

	/// <summary>
	/// Scroll offset into skilllist. At 0 the slots show the first nine entries.
	/// </summary>
	private int skillindex;

	/// <summary>
	/// Must be called before the window is used, because Update and the refresh methods dereference
	/// Ptr_Unit and Skills_Btn. The mode fields are set first because LoadUnitInfo reads them to
	/// decide which buttons are visible.
	/// </summary>
	public void Load(bool playerparty, bool combat, UnitClass Ptr_U, PartyClass Ptr_P, int indx, bool hire, bool levelup, Ptr_DoneFunction DF, Ptr_HireUnitFunc HF)
	{
		this.incombat = combat;

		UnitCycleEnabled = false;
		if (playerparty == true && combat == false)
			UnitCycleEnabled = true;

		this.isplayerparty = playerparty;
		this.canhire = hire;
		this.levelwhichskill = 0;
		this.skillindex = 0;

		islevelup = levelup;
        
		Ptr_DoneFunc = DF;
		Ptr_HireFunc = HF;

		// Each plus-button listener captures a fixed slot number, so slot i always reports i to
		// IncreaseSkill, whatever skill it shows after scrolling.
		if (initialized == false)
		{
			initialized = true;

			Skills_Btn = new GameObject[9];
			for (int i = 0; i < Skills_Btn.Length; i++)
			{
				Skills_Btn[i] = MakeSkillSlot(i);
				Skills_Btn[i].SetActive(true);
			}

			Skills_Btn[0].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(0);});
			Skills_Btn[1].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(1);});
			Skills_Btn[2].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(2);});
			Skills_Btn[3].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(3);});
			Skills_Btn[4].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(4);});
			Skills_Btn[5].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(5);});
			Skills_Btn[6].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(6);});
			Skills_Btn[7].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(7);});
			Skills_Btn[8].GetComponent<SkillSlot>().Ptr_Plus_Btn.GetComponent<Button>().onClick.AddListener(delegate{IncreaseSkill(8);});
		}
		// Party buttons follow the cycling rule. Level-up mode turns them off again inside
		// LoadUnitInfo.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(UnitCycleEnabled, false);
		LoadUnitInfo(Ptr_U, Ptr_P, indx, false);
	}

	public UnitClass GetUnitPtr()
	{
		return Ptr_Unit;
	}
    
	public void SetPos(Vector2 pos)
	{
		Ptr_Background.transform.localPosition = pos;
	}
    
	/// <summary>
	/// Rebinds all per-unit state and rebuilds the view. Load calls it without sound, and Update
	/// calls it with sound when the player switches units. It ends with RefreshInfo and
	/// RefreshSkills(false), so the stats and the skill list both reflect the newly bound unit.
	/// </summary>
	private void LoadUnitInfo(UnitClass Ptr_U, PartyClass Ptr_P, int indx, bool playsound)
	{
		if (playsound == true)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		}

		Ptr_Unit = Ptr_U;
		Ptr_Party = Ptr_P;
		unitindex = indx;
        
		// Example: graphic 40 gives frames 40, 41 and 42, and the window starts on 40.
		int basegraph = Ptr_Unit.graphic;
		frames[0] = basegraph + 0;
		frames[1] = basegraph + 1;
		frames[2] = basegraph + 2;
		currentframe = 0;
        
		ReloadGraphic(currentframe);
        
		Ptr_Status.SetActive(false);
        
		// The tint is reset to opaque white on every load, so a tint applied for a previous unit
		// does not carry over.
		Ptr_Sprite.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        
		//dead?
		if(Ptr_Unit.IsFlagOn(2) == false)
		{
			Ptr_Status.SetActive(true);
			Ptr_Status.GetComponent<Text>().text = "死亡";
			Ptr_Sprite.GetComponent<Image>().color = new Color32(150, 150, 200, 255);
		}        
        
		// The spell button needs the player party, no combat and no level-up. It is then hidden
		// again when flag 2 is clear.
		Ptr_Spell_Btn.SetActive(false);
		if (isplayerparty == true && incombat == false && islevelup == false)
		{
			Ptr_Spell_Btn.SetActive(true);
		}

		//can't cast while dead?
		if (Ptr_Unit.IsFlagOn(2) == false)
		    Ptr_Spell_Btn.SetActive(false);
        
		// In level-up mode the equip button is replaced by the level-up banner.
		Ptr_Equip_Btn.SetActive(!islevelup);
		Ptr_LevelUP.SetActive(islevelup);
        
        
        
		// Back becomes visible only after a level-up skill has been picked in IncreaseSkill.
		Ptr_Back_Btn.SetActive(false);

		Ptr_AI_Btn.SetActive(false);
		Ptr_Fire_Btn.SetActive(false);
		// Hire visibility comes straight from the caller's hire argument, independent of party,
		// combat or level-up.
		Ptr_Hire_Btn.SetActive(canhire);
		if (isplayerparty == true && incombat == false && islevelup == false)
		{
			Ptr_AI_Btn.SetActive(true);
			Ptr_Fire_Btn.SetActive(true);
		}
		//the last member of the party can't be fired; the battle's unit info has no party
		if (Ptr_Party == null || Ptr_Party.members.Count < 2 || Ptr_Unit.IsFlagOn(4) == false)
		    Ptr_Fire_Btn.SetActive(false);
        
        
		RefreshAIBtn();

		Ptr_SkillsDown_Btn.SetActive(false);
		Ptr_SkillsUp_Btn.SetActive(false);
        
		// Highlights the shown unit on the party panel. In level-up outside combat, this is
		// repeated after the party buttons are turned off.
		if (isplayerparty == true)
		{
			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(unitindex, false);
			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectWithController(true);
		}

		Ptr_SkillsDown_Btn.SetActive(false);
		Ptr_SkillsUp_Btn.SetActive(false);

		// Level-up applies LevelUp(100) and a full restore as soon as the unit is shown. It also
		// hides Done, so the window cannot close until a skill is chosen in IncreaseSkill.
		if (islevelup == true)
		{
			Ptr_Unit.LevelUp(100);
			Ptr_Unit.FullRestore(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
			Ptr_Done_Btn.SetActive(false);
            
			Ptr_AI_Btn.SetActive(false);
            
			// Learnable skills are fetched after LevelUp and FullRestore, so the template receives
			// the unit in its updated state.
			learnskills = Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates.Table[Ptr_Unit.unitclass].SkillTemplate.GetFullSkillListForLevelUp(Ptr_Unit);

			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(false, false);
			if (incombat == false)
			{
				Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(unitindex, false);
				Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectWithController(true);
			}
		}

		// The R shortcut in Update checks this interactable flag before calling RenameUnit.
		// Renaming is therefore allowed only in the same mode that shows the spell, AI and fire
		// buttons.
		Ptr_InfoObj.GetComponent<Button>().interactable = false;

		if (incombat == false && isplayerparty == true && islevelup == false)
		{
			Ptr_InfoObj.GetComponent<Button>().interactable = true;
		}

		RefreshInfo();
		RefreshSkills(false);
	}

	/// <summary>
	/// Handles at most one shortcut per frame: each branch returns after acting, so their order
	/// sets priority, for example Escape prefers Back over Close. Every shortcut checks that its
	/// button is both active and enabled, so keys can do only what the visible UI allows. Portrait
	/// animation and party-button clicks run only when no shortcut fired this frame.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Ptr_Back_Btn.activeSelf == true && Ptr_Back_Btn.GetComponent<Button>().enabled == true)
			{
				Back();
				return;
			}

			if (Ptr_Done_Btn.activeSelf == true && Ptr_Done_Btn.GetComponent<Button>().enabled == true)
			{
				Close();
				return;
			}
		}

		// Arrow keys cycle units only while Done is usable. When Done is hidden, as in level-up
		// before a pick, they fall through to the skill scrolling below.
		if (Ptr_Done_Btn.activeSelf == true && Ptr_Done_Btn.GetComponent<Button>().enabled == true)
		{
			if (UnitCycleEnabled == true && islevelup == false)
			{
				if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.PageUp))
				{
					Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().UpButton();
					// The index is read back from the panel after the move rather than computed
					// here, so whatever selection rule the panel applies decides which member
					// loads.
					int indx = Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetSelectedButton();
					LoadUnitInfo(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[indx], Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty, indx, true);
					return;
				}

				if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.PageDown))
				{
					Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().DownButton();
					int indx = Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetSelectedButton();
					LoadUnitInfo(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[indx], Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty, indx, true);
					return;
				}
			}
		}

		// During level-up the same arrow keys scroll the skill list, gated by the scroll buttons
		// that RefreshSkills shows.
		if (islevelup == true)
		{
			if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.PageUp))
			{
				if (Ptr_SkillsUp_Btn.activeSelf == true && Ptr_SkillsUp_Btn.GetComponent<Button>().enabled == true)
				{
					SkillsUp();
					return;
				}
			}

			if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.PageDown))
			{
				if (Ptr_SkillsDown_Btn.activeSelf == true && Ptr_SkillsDown_Btn.GetComponent<Button>().enabled == true)
				{
					SkillsDown();
					return;
				}
			}
		}
        
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
		{
			if (Ptr_Done_Btn.activeSelf == true && Ptr_Done_Btn.GetComponent<Button>().enabled == true)
			{
				Close();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.E) == true)
		{
			if (Ptr_Equip_Btn.activeSelf == true && Ptr_Equip_Btn.GetComponent<Button>().enabled == true)
			{
				Equip();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.H) == true)
		{
			if (Ptr_Hire_Btn.activeSelf == true && Ptr_Hire_Btn.GetComponent<Button>().enabled == true)
			{
				Hire();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.F) == true)
		{
			if (Ptr_Fire_Btn.activeSelf == true && Ptr_Fire_Btn.GetComponent<Button>().enabled == true)
			{
				Fire();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.B) == true)
		{
			if (Ptr_Back_Btn.activeSelf == true && Ptr_Back_Btn.GetComponent<Button>().enabled == true)
			{
				Back();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.S) == true)
		{
			if (Ptr_Spell_Btn.activeSelf == true && Ptr_Spell_Btn.GetComponent<Button>().enabled == true)
			{
				Spell(true);
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.A) == true)
		{
			if (Ptr_AI_Btn.activeSelf == true && Ptr_AI_Btn.GetComponent<Button>().enabled == true)
			{
				AIBtn();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.R) == true)
		{
			if (Ptr_InfoObj.activeSelf == true && Ptr_InfoObj.GetComponent<Button>().interactable == true)
			{
				RenameUnit();
				return;
			}
		}

		// Number keys 1 to 9 click the slot at that position on screen, which after scrolling is
		// skilllist[n - 1 + skillindex].
		if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
		{
			if (Skills_Btn[0].activeSelf == true && Skills_Btn[0].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[0].GetComponent<SkillSlot>().Click();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
		{
			if (Skills_Btn[1].activeSelf == true && Skills_Btn[1].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[1].GetComponent<SkillSlot>().Click();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
		{
			if (Skills_Btn[2].activeSelf == true && Skills_Btn[2].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[2].GetComponent<SkillSlot>().Click();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
		{
			if (Skills_Btn[3].activeSelf == true && Skills_Btn[3].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[3].GetComponent<SkillSlot>().Click();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
		{
			if (Skills_Btn[4].activeSelf == true && Skills_Btn[4].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[4].GetComponent<SkillSlot>().Click();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
		{
			if (Skills_Btn[5].activeSelf == true && Skills_Btn[5].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[5].GetComponent<SkillSlot>().Click();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
		{
			if (Skills_Btn[6].activeSelf == true && Skills_Btn[6].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[6].GetComponent<SkillSlot>().Click();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
		{
			if (Skills_Btn[7].activeSelf == true && Skills_Btn[7].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[7].GetComponent<SkillSlot>().Click();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
		{
			if (Skills_Btn[8].activeSelf == true && Skills_Btn[8].GetComponent<Button>().enabled == true)
			{
				Skills_Btn[8].GetComponent<SkillSlot>().Click();
				return;
			}
		}
        
		//animate the graphic
		if (Ptr_Unit.IsFlagOn(2) == true)
		{
			// The portrait animates only while flag 2 is set. GFX_WalkFrame is used directly as an
			// index into frames, so it must stay within 0 to 2.
			if (currentframe != Ptr_GameEngineObj.GetComponent<GameEngine>().GFX_WalkFrame)
			{
				currentframe = Ptr_GameEngineObj.GetComponent<GameEngine>().GFX_WalkFrame;
				ReloadGraphic(currentframe);
			}
		}
        
		//clicking a party button
		int result = Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().CheckForClickOnPartyButton();
		// A result of -1 means no party button was clicked this frame. Otherwise the selected
		// index is used directly into the saved player party's members.
		if (result != -1)
		{
			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(result, true);
			int indx = Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetSelectedButton();
			LoadUnitInfo(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[indx], Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty, indx, true);
		}
	}

	/// <summary>
	/// Shows AISprite2 when flag 32 is set and AISprite1 otherwise. LoadUnitInfo and AIBtn call it
	/// so the icon follows the flag.
	/// </summary>
	private void RefreshAIBtn()
	{
		Ptr_AI_Btn.GetComponent<Image>().sprite = AISprite1;
        
		if (Ptr_Unit.IsFlagOn(32) == true)
		{
			Ptr_AI_Btn.GetComponent<Image>().sprite = AISprite2;
		}
		else
		{
			Ptr_AI_Btn.GetComponent<Image>().sprite = AISprite1;
		}
	}

	/// <summary>
	/// Stats are recomputed from the skill table before anything is read, so the values shown after
	/// equipment or skill changes are current.
	/// </summary>
	private void RefreshInfo()
	{
		Ptr_Unit.RefreshStats(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
        
		Ptr_Name.GetComponent<Text>().text = Ptr_Unit.name;
		Ptr_Class.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates.Table[Ptr_Unit.unitclass].unitclass;

		Ptr_Level.GetComponent<Text>().text = "等级：" + Ptr_Unit.level.ToString();
		Ptr_ExpNow.GetComponent<Text>().text = "经验值：" + Ptr_Unit.experience.ToString();
		Ptr_ExpNext.GetComponent<Text>().text = "下一级：" + UnitClass.GetExpForNextLevel(Ptr_Unit.level).ToString();

		// Displays (range - 100) / 100: a returned 350 shows as 2.5, and 100 shows as 0.
		float moverange = (float)Ptr_Unit.GetMovementRange(Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates);
		moverange -= 100.0f;
		moverange /= 100.0f;
		Ptr_Move.GetComponent<Text>().text = "移动：" + moverange.ToString();

		Ptr_Kills.GetComponent<Text>().text = "杀死：" + Ptr_Unit.kills.ToString();

		Ptr_EffectsWindow.GetComponent<EffectsWindow>().Load(Ptr_Unit);
	}

	/// <summary>
	/// Commits the level-up choice, then hands control back through the done callback and clears
	/// the party panel selection. A newly learned skill is taken at its GetLevelHigh level. An
	/// existing skill is raised by 50 only if the slot's SkillClass is the same object as an entry
	/// in Ptr_Unit.Skills, since the comparison is by reference. FullRestore runs again after the
	/// skill change.
	/// </summary>
	public void Close()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		if (islevelup == true)
		{
			SkillClass skills;
			skills = Skills_Btn[levelwhichskill].GetComponent<SkillSlot>().Ptr_Skill;

			if (Skills_Btn[levelwhichskill].GetComponent<SkillSlot>().isnewskill == true)
			{
				Ptr_Unit.IncreaseOrLearnSkill(skills.type, (short)skills.GetLevelHigh());
			}
			else
			{
				for (int i = 0; i < Ptr_Unit.Skills.Length; i++)
				{
					if (skills == Ptr_Unit.Skills[i])
					{
						Ptr_Unit.IncreaseOrLearnSkill(skills.type, 50);
						break;
					}
				}
			}

			Ptr_Unit.FullRestore(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
		}
		// Party buttons are reloaded after the callback, so any party change the callback makes is
		// reflected on the panel.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().RefreshPartyBars();
		Ptr_DoneFunc();
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(-1, false);
	}

	/// <summary>
	/// Copies the sprite of the unit object at frames[frame] in UnitObjLUT into the UI Image.
	/// </summary>
	private void ReloadGraphic(int frame)
	{
		Ptr_Sprite.GetComponent<Image>().sprite = Ptr_MapEngineObj.GetComponent<MapEngine>().UnitObjLUT[frames[frame]].GetComponent<SpriteRenderer>().sprite;
	}

	/// <summary>
	/// Instantiates the slot prefab under Ptr_SkillSlots. The scale is reset to 1 because SetParent
	/// keeps the world transform by default, which would otherwise rescale the slot relative to its
	/// parent.
	/// </summary>
	public GameObject MakeSkillSlot(int num)
	{
		GameObject slot = Instantiate(Ptr_SkillSLotObj, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
        
		slot.name = "技能槽 -" + num;
        
		slot.transform.SetParent(Ptr_SkillSlots.transform);
		slot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        
		return slot;
	}

	/// <summary>
	/// Disables input to this window and asks for confirmation, showing the hire cost. HireNo
	/// restores the window, while HireYes leaves that to the hire callback.
	/// </summary>
	public void Hire()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, false);
		Ptr_YesNoWindow.GetComponent<YesNoWindow>().Load("雇佣" + Ptr_Unit.name + "为" + Ptr_Unit.GetCostToHire().ToString() + "?", HireYes, HireNo);
	}

	/// <summary>
	/// Same confirmation pattern as Hire. The actual dismissal happens in FireYes.
	/// </summary>
	public void Fire()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, false);
		Ptr_YesNoWindow.GetComponent<YesNoWindow>().Load("解散" + Ptr_Unit.name + "?", FireYes, FireNo);
	}

	/// <summary>
	/// resetpos both decides whether the click sound plays and is passed on to the spells window.
	/// The S shortcut passes true.
	/// </summary>
	public void Spell(bool resetpos)
	{
		if (resetpos == true)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		}
        
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells.GetComponent<SpellsWindow>().SetPos(new Vector2(70.0f, 0.0f));
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells.GetComponent<SpellsWindow>().Load(resetpos, false, Ptr_Unit, unitindex, SpellCancel);
	}

	public void SpellCancel()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
	}

	/// <summary>
	/// Reports the position of the shown unit. This window stays disabled unless the caller's
	/// function re-enables it.
	/// </summary>
	private void HireYes()
	{
		Ptr_HireFunc(unitindex);
	}

	private void HireNo()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
	}

	/// <summary>
	/// Dismisses the member at unitindex to the tavern on the current map. It then closes through
	/// the normal Close path, which also runs the done callback.
	/// </summary>
	private void FireYes()
	{
		int mindex = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap;
		int tavindex = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Maps[mindex].GetTavernOnMap(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops);

		Ptr_MapEngineObj.GetComponent<MapEngine>().FireMerc(Ptr_Party.members[unitindex], tavindex);
		Close();
	}

	private void FireNo()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
	}

	/// <summary>
	/// Toggles flag 32 and flashes a message whose x follows the window: with the background at x =
	/// 100 it appears at 410 + 50 = 460.
	/// </summary>
	public void AIBtn()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		Vector2 pos = Ptr_Background.transform.localPosition;

		if(Ptr_Unit.IsFlagOn(32) == true)//automated turning off
		{
			Ptr_Unit.RemoveFlag(32);
			Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("AI关闭！", new Vector2(410.0f + (pos.x / 2.0f), 250.0f), 25);
		}
		else
		{
			Ptr_Unit.SetFlag(32);
			Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("AI开启！", new Vector2(410.0f + (pos.x / 2.0f), 250.0f), 25);
		}
        
		RefreshAIBtn();
	}

	/// <summary>
	/// The equip window is loaded with ep true only for the player party outside combat, and with
	/// false otherwise.
	/// </summary>
	public void Equip()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip, true, true);

		bool ep = false;
		if (isplayerparty == true && incombat == false)
		{
			ep = true;
		}

		Ptr_EquipWindow.GetComponent<EquipWindow>().Load(Ptr_Unit, CloseEquip, ep);
	}

	/// <summary>
	/// Refreshes stats and skills after the equip window closes, since both are derived from the
	/// unit's current state.
	/// </summary>
	public void CloseEquip()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip, false, false);
		RefreshInfo();
		RefreshSkills(false);
	}

	/// <summary>
	/// Saving is offered only when no map events are running, the party is idle, and the window is
	/// in unit-cycling mode (player party, out of combat). The same flag is passed for two of the
	/// settings options.
	/// </summary>
	public void OpenSettingsWindow()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings, true, true);

		bool saveok = true;
		if (Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AreEventsRunning() == true)
			saveok = false;
		if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.IsntDoingAnything() == false)
			saveok = false;
		if (UnitCycleEnabled == false)
			saveok = false;

		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings.GetComponent<SettingsWindow>().Load(CloseSettingsWindow, saveok, saveok, true, true);
	}

	public void CloseSettingsWindow()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings, false, false);
	}
    
    
    
    
	/// <summary>
	/// Opens the backpack beside the unit window at x = 70, passing incombat through. CloseBackPack
	/// reverses both window states.
	/// </summary>
	public void OpenBackPack()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack, true, true);
        
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().SetPos(new Vector2(70.0f, 0.0f));
        
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().Load(0, true, "背包", incombat, true, true, false, true, false, false, null, null, CloseBackPack);
	}

	public void CloseBackPack()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack, false, false);
	}

	/// <summary>
	/// Reloads every slot from the unit's skills and hides Done and Back, so a skill must be picked
	/// again before the window can close.
	/// </summary>
	public void Back()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		RefreshSkills(false);

		Ptr_Done_Btn.SetActive(false);
		Ptr_Back_Btn.SetActive(false);
	}

	/// <summary>
	/// Party buttons are disabled while the keyboard is open, so the bound unit cannot change
	/// mid-rename. Both the confirm and the cancel callback turn them back on.
	/// </summary>
	public void RenameUnit()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard, true, true);

		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(false, false);

		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard.GetComponent<KeyboardWindow>().Load(10, Ptr_Unit.name, StopRename, CancelRename);
	}

	public	void CancelRename()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard, false, false);

		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(true, false);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
	}

	public void StopRename(string newname)
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard, false, false);

		// Assigns the new name to the unit and to the name label in one statement.
		Ptr_Name.GetComponent<Text>().text = Ptr_Unit.name = newname;

		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(true, false);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
	}

	/// <summary>
	/// Handles a plus-button press during level-up. It records the slot, rebuilds the list locked
	/// (no clicks, no learnable skills), applies AddLevelUpStat to the chosen slot, and reveals
	/// Done and Back. The slot is read from levelwhichskill after RefreshSkills(true), because a
	/// newly learned skill can be moved to another slot there.
	/// </summary>
	public void IncreaseSkill(int skill)
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		levelwhichskill = skill;
		RefreshSkills(true);
        
		Debug.Log("levelwhichskill = "+levelwhichskill+" name = "+Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[Skills_Btn[levelwhichskill].GetComponent<SkillSlot>().Ptr_Skill.type].name);
		Skills_Btn[levelwhichskill].GetComponent<SkillSlot>().AddLevelUpStat();
		Ptr_Done_Btn.SetActive(true);
		Ptr_Back_Btn.SetActive(true);

	}

	/// <summary>
	/// Clamps the offset so the last nine entries fill the slots. With 12 entries, max is 12 - 9 =
	/// 3, so the offset stops at 3 and shows entries 3 to 11. The down button is shown only when
	/// the offset is below that max.
	/// </summary>
	public void SkillsDown()
	{
		skillindex++;
		int max = skilllist.Count - Skills_Btn.Length;
		if (skillindex > max)
			skillindex = max;

		RefreshSkills(false);

		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
	}

	/// <summary>
	/// Clamps at 0, the top of the list. The up button is shown only when the offset is above 0.
	/// </summary>
	public void SkillsUp()
	{
		skillindex--;
		if (skillindex < 0)
			skillindex = 0;

		RefreshSkills(false);

		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
	}
    
	/// <summary>
	/// Rebuilds skilllist and all nine slots. Here saveok means learnable skills are listed and
	/// scroll buttons are allowed; it is true only in level-up before a pick. canclick enables plus
	/// buttons for the player party outside combat or in level-up, and is forced off once a skill
	/// has been picked.
	/// </summary>
	public void RefreshSkills(bool alreadyselectedskill)
    {
		bool saveok = islevelup;
		bool canclick = false;
		if (isplayerparty == true && incombat == false)
			canclick = true;
		if (islevelup == true)
			canclick = true;

		SkillClass keepthis = null;
		bool keepthisflag = false;
		// Remembers the picked slot's skill and its isnewskill flag before the slots are reloaded,
		// since the reload overwrites the slot's Ptr_Skill.
		if (alreadyselectedskill == true)
		{
			canclick = false;
			saveok = false;
			keepthis = Skills_Btn[levelwhichskill].GetComponent<SkillSlot>().Ptr_Skill;
			keepthisflag = Skills_Btn[levelwhichskill].GetComponent<SkillSlot>().isnewskill;
		}

		skilllist.Clear();
		// Positions 1 to 9 are queried, and -1 means nothing is placed there. Gaps therefore
		// collapse, and the list can be shorter than nine.
		for (int i = 1; i <= 9; i++)
		{
			int skill = Ptr_Unit.GetSkillPlacedAt(i);
			if (skill != -1)
			{
				skilllist.Add(skill);
			}
		}

		if(saveok == true)
		{
			foreach(int thing in learnskills)
			{
				skilllist.Add(thing);
			}
		}

		Ptr_SkillsDown_Btn.SetActive(false);
		Ptr_SkillsUp_Btn.SetActive(false);

		// After a new skill is picked, the list no longer includes learnable skills, so the offset
		// returns to 0 to show the placed skills from the start.
		if (islevelup == true && alreadyselectedskill == true && keepthisflag == true)
		    skillindex = 0;
        
		for (int i = 0; i < Skills_Btn.Length; i++)
		{
			// Every slot is first loaded with a blank skill of type 0. Slots left empty or hidden
			// keep type 0, which the placement loop below searches for.
			SkillClass info = new SkillClass();
			info.type = 0;
            
			Skills_Btn[i].GetComponent<SkillSlot>().Load(info, false, false, false);
			Skills_Btn[i].SetActive(true);
            
			int newtestindex = (i + skillindex);
			if (newtestindex < skilllist.Count)
			{
				SkillClass skillinst = Ptr_Unit.Skills[skilllist[newtestindex]];
				// Skills the unit has get a plus button when canclick allows. Others are loaded
				// with the third flag set and are never clickable.
				if (skillinst.Has(false) == true)
				{
					Skills_Btn[i].GetComponent<SkillSlot>().Load(skillinst, saveok, false, canclick);
				}
				else
				{
					Skills_Btn[i].GetComponent<SkillSlot>().Load(skillinst, saveok, true, false);
				}
			}
			else
			{
				Skills_Btn[i].SetActive(false);
			}
		}

		if (saveok == true)
		{
			if (skillindex > 0)
				Ptr_SkillsUp_Btn.SetActive(true);
			// Scrolling down also requires CanLearnAnotherSkill, so learnable entries past the
			// first nine are reachable only while the unit can still learn.
			if (skillindex < (skilllist.Count - Skills_Btn.Length) && Ptr_Unit.CanLearnAnotherSkill() == true)
				Ptr_SkillsDown_Btn.SetActive(true);
		}

		// Puts the picked new skill into the first type-0 slot, which is the first slot after the
		// placed skills and may be inactive, so it is reactivated. levelwhichskill moves to that
		// slot so IncreaseSkill and Close read it.
		if (islevelup == true && alreadyselectedskill == true && keepthisflag == true)
		{
			for (int i = 0; i < Skills_Btn.Length; i++)
			{
				if (Skills_Btn[i].GetComponent<SkillSlot>().Ptr_Skill.type == 0)
				{
					Skills_Btn[i].GetComponent<SkillSlot>().Load(keepthis, false, true, false);
					levelwhichskill = i;

					Skills_Btn[i].SetActive(true);
					break;
				}

			}
		}
	}
}
