/*
 * Runs a three-slot scrolling list of the current unit's usable spells, on the map and in combat,
 * and turns a chosen spell into its effect. Load binds the unit and mode, builds the slots once
 * and calls RefreshButtons, which re-reads the spell list from the unit and redraws the slots
 * around two shared values: index, the top visible spell, and selectedbutton, the highlighted
 * slot. Keys, clicks, drags and the mouse wheel all go through SliderBtn or ClickButton, and a
 * second click on the highlighted slot passes a SpellInfoClass to CastSpell. In combat, CastSpell
 * hands the spell to CombatEngine, with a unit-list step for resurrection. On the map it may first
 * open a party or town picker that calls back into ExecuteSpellMap, which pays the cost and queues
 * animations, texts and state changes as map events.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Update reads Ptr_Unit and SpellButtons, which only Load fills, so Load has to run before the
/// window's Done button is shown.
/// </summary>
public class SpellsWindow : MonoBehaviour
{
	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_CombatEngineObj;
	public GameObject Ptr_BackgroundObj;
	/// <summary>
	/// Callback handed in by each Load call; Close calls it after hiding the window so the opener
	/// can resume.
	/// </summary>
	private Ptr_CloseFunc Ptr_Close;
	public GameObject Done_Btn;
	public GameObject Sort_Btn;
	public GameObject Cast_Btn;
	public GameObject Ptr_SpellSlotObj;
	public GameObject Ptr_SpellBox;
	public GameObject Ptr_MagicText;
	public GameObject Slider;
	public GameObject Up_Btn;
	public GameObject Down_Btn;
	private bool initialized= false;
	private bool incombat;
	private UnitClass Ptr_Unit;
	private SpellInfoClass revivespellinfo;
	/// <summary>
	/// The three slots are created once in Load. This array's Length is the page size used by every
	/// scroll and clamp calculation below.
	/// </summary>
	private GameObject[] SpellButtons= new GameObject[3];//used for combat tooltip info
	private SkillLUTClass Ptr_SkillLUT;
	public GameObject Ptr_PlayerUnitPanel;
	
	public delegate void Ptr_CastSpellFunc(SpellInfoClass info,bool combat);
	public delegate void Ptr_CloseFunc();
	
	/// <summary>
	/// RefreshButtons sets this to -1 when the list is empty and caps it at Count-1, so with two
	/// spells it is at most 1.
	/// </summary>
	public int selectedbutton=0;//the selected button from 0-2 corresponds to the absolute spell  at (index+num)
	/// <summary>
	/// Colour that Update blends with the highlighted slot's own colour to make it pulse.
	/// </summary>
	private Color32 BflashColor= new Color32(103,81,221,255);
	private float Timer_scroll=0f;
	private bool bflash_updown=true;//used for selected button flashing in combat	
	private float bflash_timer=0f;//used for selected button flashing in combat
	private float bflash_timerMAX=.2f;//used for selected button flashing in combat
	private int index=0;//starting absolute index of combat spell to start beginning with

	/// <summary>
	/// Read only at the end of a map spell, as the value passed with the closing refresh event.
	/// </summary>
	private int playerunitindex=-1;//index of current playerunit in party
	
	/// <summary>
	/// Loads SpellsWindow.
	/// </summary>
	/// <param name='resetpositions'>
	/// If true, the window will reset to the top
	/// </param>
	public void Load(bool resetpositions,bool combat,UnitClass Ptr_U,int p_unitindex,Ptr_CloseFunc Ptr_C)
	{
		// When resetpositions is false, the previous scroll and selection are kept, and
		// RefreshButtons later clamps them to the new list.
		if(resetpositions)
		{
			index=0;
			selectedbutton=0;
			Slider.GetComponent<Scrollbar>().value=0;
		}
		Ptr_Unit=Ptr_U;
		incombat=combat;
		playerunitindex=p_unitindex;
		// Shows the window and lets it take input. Close and CastSpell make the same call with
		// false to hide it.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells,true,true);
		Ptr_Close=Ptr_C;
		// Slots and their callbacks are built only on the first Load and reused after that, so
		// nothing wired here may depend on one load's arguments.
		if(!initialized)
		{
			initialized= true;
			Ptr_SkillLUT=Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT;

			for(int i=0;i<SpellButtons.Length;i++)
			{
				SpellButtons[i]=MakeSpellSlot(i);
				// Init and button give each slot its fixed number from 0 to 2. The drag callbacks
				// receive that number and add index to reach the spell.
				SpellButtons[i].GetComponent<ItemDrag>().Init(i);
				SpellButtons[i].GetComponent<ItemDrop>().button=i;
				SpellButtons[i].GetComponent<ItemDrag>().SetFunctions(ClickButton,null,DragSpell,PressSpell,SwapDragSpellWithButton,StopPressingSpell,StopDraggingSpell);
			}
			// Each AI toggle passes its own slot number.
			SpellButtons[0].GetComponent<ItemDrag>().Ptr_AIButton.GetComponent<Button>().onClick.AddListener(delegate {ClickAIButton(0);});
			SpellButtons[1].GetComponent<ItemDrag>().Ptr_AIButton.GetComponent<Button>().onClick.AddListener(delegate {ClickAIButton(1);});
			SpellButtons[2].GetComponent<ItemDrag>().Ptr_AIButton.GetComponent<Button>().onClick.AddListener(delegate {ClickAIButton(2);});

		}
		RefreshButtons();
	}
	
	public void SetPos(Vector2 pos)
	{
		Ptr_BackgroundObj.transform.localPosition= pos;
	}
	///<summary>sets whether or not the selected mapattack button can be used in battle by ai.</summary>
	private void ClickAIButton(int b)
	{
		if(!SpellButtons[b].activeSelf)
		{
			return;
		}
		// Slot number plus index gives the spell in SpellList; for example, slot 1 with index 4
		// toggles spell 5.
		int j= (b+index);
		string s= "AI无法使用"+Ptr_SkillLUT.Table[SpellList[j].type].name;
		// AI is a 0/1 flag stored on the skill itself. The flash text names the new state and the
		// spell.
		if(SpellList[j].AI==1)
		{
			SpellList[j].AI=0;
		}
		else
		{
			SpellList[j].AI=1;
			s= "AI可以使用"+Ptr_SkillLUT.Table[SpellList[j].type].name;
		}
		// The message appears at the window's x and at a fixed y of -250.
		Vector2 position= (Vector2)Ptr_BackgroundObj.transform.localPosition;
		Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText(s,new Vector2(position.x,-250f),25);
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		RefreshButtons();
	}
	
	/// <summary>
	/// Creates one slot from the Ptr_SpellSlotObj prefab under Ptr_SpellBox, named after num. Scale
	/// is forced back to 1 because reparenting keeps world scale.
	/// </summary>
	public GameObject MakeSpellSlot(int num)
	{
		GameObject NewSpellButton;
		Vector3 position = new Vector3(0,0,0);
		NewSpellButton = (GameObject) Instantiate(Ptr_SpellSlotObj, position, Quaternion.identity);
		NewSpellButton.name = "法术槽 -" + num;//name it
		NewSpellButton.transform.SetParent(Ptr_SpellBox.transform);
		NewSpellButton.transform.localScale= new Vector3(1f,1f,1f);
		return NewSpellButton;
	}

	/// <summary>
	/// Each frame, keys are checked in a fixed priority and each one ends the frame; then come drag
	/// scrolling, the mouse wheel and the pulse of the highlighted slot.
	/// </summary>
	void Update()
	{
		if(!Done_Btn.activeSelf)//this function only runs while the done button is active
		{
			return;
		}
		//update UI elements
		Ptr_MagicText.GetComponent<Text>().text= "魔法"+UsefulFunctions.ToMiniStat(Ptr_Unit.Skills[3].GetCurrent(),false).ToString();
		// Keyboard steps move the highlight one slot and play a sound, while wheel and drag steps
		// call SliderBtn silently.
		if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.PageUp))//scroll up keys
		{
			UpButton();
			return;
		}
		if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.PageDown))//scroll down keys
		{
			DownButton();
			return;
		}
		if(Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.S))//sort
		{
			// Sort runs only when its button is shown and enabled, the same conditions a click
			// would need.
			if(Sort_Btn.activeSelf && Sort_Btn.GetComponent<Button>().enabled)
			{
				Sort();
				return;
			}
		}
		// Return or U act like the Cast button, which ClickButton treats as a second click on the
		// highlighted slot.
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.U))
		{
			if(Cast_Btn.activeSelf)
			{
				ClickCast();
				return;
			}
		}
		if(Input.GetKeyDown(KeyCode.A))
		{
			// The A key toggles AI use on the highlighted slot.
			if(selectedbutton!=-1)
			{
				ClickAIButton(selectedbutton);
			}
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))//close
		{
			Close();
			return;
		}
		if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))//select button 1
		{
			ClickButton(0);
			return;
		}
		if(Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))//select button 2
		{
			ClickButton(1);
			return;
		}
		if(Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))//select button 3
		{
			ClickButton(2);
			return;
		}
		//update drag item
		bool scrolled= false;
		// The timer lets DragButton run at most once per 0.1 s, so holding a dragged spell past
		// the box edge scrolls about ten steps a second.
		Timer_scroll+= Time.deltaTime;
		if(Timer_scroll>.1f)
		{
			Timer_scroll=0f;
			for(int i=0;i<SpellButtons.Length;i++)
			{
				if(SpellButtons[i].GetComponent<ItemDrag>().isdragging)
				{
					DragButton(SpellButtons[i].GetComponent<ItemDrag>().GetCopyPosition());
				}
			}
		}
		//update scroll with mousewheel
		if(!scrolled)
		{
			// Any wheel movement in a frame scrolls exactly one step in its direction, whatever
			// its size.
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			if(wheel > 0)//wheel forwards
			{
				SliderBtn(true,false);
			}
			else
			if(wheel < 0)//wheel backwards
			{
				SliderBtn(false,false);
			}
		}
		//update pressed button to flash other colors
		if(selectedbutton!=-1)
		{
			// bflash_updown flips every bflash_timerMAX seconds, so the colour swings from flash
			// to original, then from original to flash.
			bflash_timer+= Time.deltaTime;
			if(bflash_timer>= bflash_timerMAX)
			{
				bflash_timer=0;
				bflash_updown= !bflash_updown;
			}
			Color32 alterColor= new Color32(0,0,0,255);
			Color32 origColor= (Color32)SpellButtons[selectedbutton].GetComponent<ItemDrag>().GetOrigColor();
			if(bflash_updown)
			{//flashcolor->original color
				// The Lerp factor bflash_timer*5 runs from 0 to 1 across the 0.2 s half-cycle; at
				// 0.1 s the slot shows an even mix.
				alterColor= Color32.Lerp(BflashColor,origColor,bflash_timer*5);
			}
			else
			{//original color->flashcolor
				alterColor= Color32.Lerp(origColor,BflashColor,bflash_timer*5);
			}
			SpellButtons[selectedbutton].GetComponent<ItemDrag>().SetColor(alterColor);
		}
	}
	
	/// <summary>
	/// Absolute SpellList index of the spell being dragged, or -1. RefreshButtons hides the button
	/// of the slot showing it.
	/// </summary>
	public int draggingitem= -1;
	/// <summary>
	/// Absolute SpellList index of the spell held down, or -1. RefreshButtons tints the slot
	/// showing it.
	/// </summary>
	public int presseditem= -1;
	
	///<summary>swaps the button number with the drag number</summary>
	public void SwapDragSpellWithButton(int b)
	{
		// Nothing happens unless a drag is active and the drop landed on a slot.
		if(draggingitem==-1 || b==-1)
		{
			return;
		}
		// Slot b becomes an absolute index the same way as elsewhere; dropping a spell onto itself
		// changes nothing.
		int i= b+index;
		int l= draggingitem;
		if(i==l)
		{
			return;
		}
		//swap the order of both spells
		byte tempmove= SpellList[i].order;
		SpellList[i].order=  SpellList[l].order;
		SpellList[l].order= tempmove;
	}
	
	public void PressSpell(int b)
	{
		presseditem= b+index;
		RefreshButtons();
	}
	
	public void StopPressingSpell()
	{
		presseditem=-1;
		RefreshButtons();
	}
	
	public void DragSpell(int b)
	{
		draggingitem= b+index;
		RefreshButtons();
	}
	
	/// <summary>
	/// Scrolls one step when the dragged copy lies beyond half the spell box's height, above or
	/// below, and returns whether it scrolled. For a box 300 high the bounds are +150 and -150.
	/// </summary>
	public bool DragButton(Vector2 position)
	{
		float RColliderCutoff= Ptr_SpellBox.GetComponent<RectTransform>().rect.height/2;
		float LColliderCutoff= (-Ptr_SpellBox.GetComponent<RectTransform>().rect.height/2);
		if(position.y > RColliderCutoff)//slider go up
		{
			SliderBtn(true,false);
			return true;
		}
		else//slider go down
		if(position.y< LColliderCutoff)
		{
			SliderBtn(false,false);
			return true;
		}
		return false;
	}
	
	public void StopDraggingSpell()
	{
		draggingitem= -1;
		RefreshButtons();
	}
	
	public void UpButton()
	{
		SliderBtn(true,true);
	}
	
	public void DownButton()
	{
		SliderBtn(false,true);
	}
	
	/// <summary>
	/// Moves the highlight one slot, and scrolls index only when the highlight would leave the
	/// three slots. For example, with selectedbutton 2 and index 0, a down step keeps slot 2 and
	/// sets index to 1, so the highlighted spell becomes absolute 3.
	/// </summary>
	public void SliderBtn(bool up,bool soundyes)
	{
		// An empty list leaves both index and selection untouched.
		if(SpellList.Count<1)
		{
			return;
		}
		if(soundyes)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		}
		if(up)//slider go up
		{
			selectedbutton--;
			if(selectedbutton<0)
			{
				selectedbutton=0;
				index--;
			}
		}
		else//slider go down
		{
			selectedbutton++;
			if(selectedbutton>(SpellButtons.Length-1))
			{
				selectedbutton=(SpellButtons.Length-1);
				index++;
			}
		}
		// Max is the last valid top index; with 10 spells and 3 slots it is 7.
		int Max= SpellList.Count- SpellButtons.Length;
		if(index<0)
		{
			index=0;
		}
		if(index>Max)
		{
			index=Max;
		}
		// Max is raised to 1 only for the division, after index has been clamped. With 10 spells
		// and index 3 the scrollbar gets 3/7, about 0.43.
		if(Max<1)
		{
			Max=1;
		}
		Slider.GetComponent<Scrollbar>().value= (float)index/(float)Max;
		RefreshButtons();
	}
	
	/// <summary>
	/// Reverse of the scrollbar update in SliderBtn: it reads the bar and jumps the top index to
	/// match, leaving selectedbutton as a slot position.
	/// </summary>
	public void MoveSlider()
	{
		index= GetIndexForSliderPos();
		RefreshButtons();
	}
	
	/// <summary>
	/// Returns index of spell based on position of slider.
	/// </summary>
	private int GetIndexForSliderPos()
	{
		int num=0;
		int Max= SpellList.Count- SpellButtons.Length;
		if(Max<0)
		{
			Max=0;
		}
		// Truncating value*Max gives the top index. With 10 spells, a bar at 0.5 gives 3 (3.5
		// truncated), and only a bar at 1 reaches 7.
		num= (int)(Slider.GetComponent<Scrollbar>().value*Max);
		if(num <0)
		{
			num=0;
		}
		if(num>Max)
		{
			num= Max;
		}
		return num;
	}
	
	
	/// <summary>
	/// Forwards the highlighted slot to ClickButton, which casts because b then equals
	/// selectedbutton.
	/// </summary>
	public void ClickCast()
	{
		ClickButton(selectedbutton);
	}
	
	private void ClickButton(int b)
	{
		// Clicks and number keys do nothing while the Done button is hidden or disabled.
		if(!Done_Btn.activeSelf || !Done_Btn.GetComponent<Button>().enabled)
		{
			return;
		}
		if(!SpellButtons[b].activeSelf)
		{
			return;
		}
		// A first click on a slot only highlights it; clicking the highlighted slot casts.
		if(b==selectedbutton)
		{
			int j= index+b;
			// An unusable spell plays a refusal sound and the window stays open.
			if(!Ptr_Unit.CanUseSkill(SpellList[j],incombat,true,Ptr_SkillLUT))
			{
				Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
				return;
			}
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
			// The SpellInfoClass built from the skill, this unit and the lookup table carries what
			// CastSpell and ExecuteSpellMap read.
			SpellInfoClass info= new SpellInfoClass();
			info.FromSpell(SpellList[j],Ptr_Unit,Ptr_SkillLUT);
			CastSpell(info,incombat);
		}
		else
		{
			//select it
			selectedbutton=b;
		}
	}
	
	public void Close()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells,false,false);
		// Load's callback is called after the window has been hidden.
		Ptr_Close();
	}
	
	public void Sort()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		// The unit's ResetSpellOrder does the work; RefreshButtons then re-reads the list.
		Ptr_Unit.ResetSpellOrder();
		RefreshButtons();
	}
	
	/// <summary>
	/// Holds the current usable spells. Each RefreshButtons replaces it with the unit's
	/// GetValidSpellList for the current mode, and all slot math indexes into it.
	/// </summary>
	private List<SkillClass> SpellList= new List<SkillClass>();
	/// <summary>
	/// Changes the visibility of the buttons
	/// </summary>
	private void RefreshButtons()
	{
		//first deactivate everything
		Sort_Btn.SetActive(false);
		// Everything is hidden first so that slots past the end of a shorter list stay hidden.
		Cast_Btn.SetActive(false);
		for(int j=0;j<SpellButtons.Length;j++)
		{
			SpellButtons[j].SetActive(false);
			SpellButtons[j].GetComponent<ItemDrag>().ResetColor();
		}
		//then enable based on number of spells
		SpellList= Ptr_Unit.GetValidSpellList(incombat,Ptr_SkillLUT);
		// index is clamped to Count-3 and then to 0: with 5 spells it can go up to 2, and with 2
		// spells it is forced to 0.
		if(index> SpellList.Count-SpellButtons.Length)
		{
			index= SpellList.Count-SpellButtons.Length;
		}
		if(index<0)
		{
			index=0;
		}
		//sort
		if(SpellList.Count>0)
		{
			Sort_Btn.SetActive(true);			
		}
		//buttons
		if(SpellList.Count <1)
		{
			selectedbutton=-1;
		}else
		{
			// selectedbutton is a slot number, but capping it by the spell count keeps it off
			// empty slots when fewer than three spells exist.
			if(selectedbutton > SpellList.Count-1)
			{
				selectedbutton= SpellList.Count-1;
			}
		}
		if(selectedbutton!=-1)
		{
			Cast_Btn.SetActive(true);
			Cast_Btn.GetComponent<Button>().enabled= true;
			Cast_Btn.GetComponent<Image>().color= new Color(1f,1f,1f,1f);
			Cast_Btn.transform.Find("Text").GetComponent<Text>().color= new Color(1f,1f,1f,1f);
			// An unusable selected spell leaves Cast visible but greyed out and disabled. The
			// check uses the same arguments as ClickButton.
			if(!Ptr_Unit.CanUseSkill(SpellList[index+selectedbutton],incombat,true,Ptr_SkillLUT))
			{
				Cast_Btn.GetComponent<Image>().color= new Color(.5f,.5f,.5f,1f);
				Cast_Btn.transform.Find("Text").GetComponent<Text>().color= new Color(.5f,.5f,.5f,1f);
				Cast_Btn.GetComponent<Button>().enabled= false;
			}
		}
		//activate stuff if there are more spells than buttons
		Slider.SetActive(true);
		Up_Btn.SetActive(true);
		Down_Btn.SetActive(true);
		// Scroll controls appear only when there are more spells than slots.
		if(SpellList.Count <= SpellButtons.Length)
		{//if enough room, hide scrolling stuffs
			Slider.SetActive(false);
			Up_Btn.SetActive(false);
			Down_Btn.SetActive(false);
		}
		//populate the spell buttons
		for(int i=0;i<SpellButtons.Length;i++)
		{
			// Slot i shows spell index+i. The drag and press markers are compared with that
			// absolute number, so they follow the spell while scrolling.
			int j= index+i;
			if(j<SpellList.Count)
			{
				SpellButtons[i].SetActive(true);
				SpellButtons[i].GetComponent<ItemDrag>().Ptr_Button.SetActive(true);
				SpellButtons[i].GetComponent<ItemDrag>().ResetColor();
				SpellButtons[i].GetComponent<ItemDrag>().SetSpell(j,SpellList[j],Ptr_Unit,incombat,Ptr_SkillLUT);				
				if(draggingitem==j)
				{
					SpellButtons[i].GetComponent<ItemDrag>().Ptr_Button.SetActive(false);
				}
				if(presseditem==j)
				{
					SpellButtons[i].GetComponent<ItemDrag>().SetColor(new Color(1f,.9f,.7f,1f));
				}
			}
		}
	}

	///<summary>Cancels the town selection of the town gate spell</summary>
	public void CancelTownGate()
	{
		// Used as the town list's cancel callback. OpenWindow(1) is the same call ExecuteSpellMap
		// makes first.
		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(1);
	}

	///<summary>Players clicks resurrection target</summary>
	public void CombatClickResurrectUnit(CombatUnitClass cmbtunit)
	{
		// Finishes the resurrection started in CastSpell: the stored revivespellinfo gets its
		// target, both windows are hidden and the combat engine casts it.
		revivespellinfo.Ptr_CombatUnit= cmbtunit;
		
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells,false,false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_UnitListWindow,false,false);
		Ptr_CombatEngineObj.GetComponent<CombatEngine>().PlayerCastSpell(revivespellinfo);
	}



	public void CombatCancelResurrectUnit()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells,false,false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_UnitListWindow,false,false);
		// Backing out hides both windows and calls SetPhase(4,-1) on the combat engine, with
		// nothing cast.
		Ptr_CombatEngineObj.GetComponent<CombatEngine>().SetPhase(4,-1);
	}
	///<summary>player casts a spell</summary>
	public void CastSpell(SpellInfoClass info,bool combat)
	{
		SkillLUTClass Ptr_SkillLUT= Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT;
		if(combat)
		{
			// Items used in combat arrive with info.type 1, so the backpack and item-info windows
			// are hidden as well.
			if(info.type==1)//item
			{
				Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,false,false);
				Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo,false,false);
			}
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells,false,false);
			// Spell type 34 needs a target chosen from the unit list; every other combat spell
			// goes straight to the combat engine.
			switch(info.spell.type)
			{
				case 34://resurrection spell, selects unit to resurrect
				// Kept so that CombatClickResurrectUnit can finish the cast once a unit is picked.
				revivespellinfo= info;
				Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_UnitListWindow,true,true);
				// For spells, though not items, the spell window is shown again behind the list
				// without input, as in the town-gate case.
				if(info.type!=1)
				{
					Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells,true,false);
				}
				Ptr_MapEngineObj.GetComponent<MapEngine>().Window_UnitListWindow.GetComponent<UnitListWindow>().Load("复活谁？",CombatClickResurrectUnit,CombatCancelResurrectUnit);
				break;
				default:
				Ptr_CombatEngineObj.GetComponent<CombatEngine>().PlayerCastSpell(info);
				break;
			}

		}
		else// map battle
		{
			// On the map, the spell's targets value picks the flow. 4 runs at once, 3 and 7 open
			// the party picker with ExecuteSpellMap as its callback, and other values are handled
			// only for spell type 50.
			switch(Ptr_SkillLUT.Table[info.spell.type].targets)
			{
				//no target
				case 4:
				ExecuteSpellMap(info);
				break;
				//one partyunitselection
				case 3:
				Ptr_MapEngineObj.GetComponent<MapEngine>().Window_SelectPartyUnit.GetComponent<SelectPartyUnitWindow>().Load(info,ExecuteSpellMap);
				break;
				//one dead partyunitselection
				case 7:
				Ptr_MapEngineObj.GetComponent<MapEngine>().Window_SelectPartyUnit.GetComponent<SelectPartyUnitWindow>().Load(info,ExecuteSpellMap);
				break;
				default:
					switch(info.spell.type)
					{
						case 50://town gate
						// The spell list stays shown behind the town list but takes no key or click, as for the revive list.
						Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells,true,false);
						// The town list gets ExecuteSpellMap to finish the cast and CancelTownGate
						// to back out.
						Ptr_MapEngineObj.GetComponent<MapEngine>().Window_TownListWindow.GetComponent<TownWindow>().Load(info,ExecuteSpellMap,CancelTownGate);
						break;
					}
				break;
			}
		}
	}
	///<summary>performs the appropriate action based on spell type selected. Sets pointers of Unit and/or Item for further access in subfunctions. also closes the window to show the map action for the spell.</summary>
	public void ExecuteSpellMap(SpellInfoClass info)
	{
		// Window 1 is opened before anything else, so even the book refusal below returns with it
		// open.
		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(1);
		SkillLUTClass Ptr_SkillLUT= Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT;
		// info.target and the unitindex values below index both this party's members list and the
		// party panel's buttons.
		PartyClass Ptr_Party= Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty;
		//change quantity of item if it is a consumable
		if(info.type==1)//item
		{
			// A book is refused only when its skill is new to the target and the target cannot
			// learn another one; skill type 47 always passes.
			if(info.spell.type==81)//book
			{
				bool learn= true;
				// skills[1] of a book item holds the skill it teaches; the category 9 code below
				// reads it the same way.
				int s= info.item.item.skills[1].type;
				//if the skill is not known yet and there is no open space, it can't be learned
				if(!Ptr_Party.members[info.target].Skills[s].Has(false))
				{
					if(!Ptr_Party.members[info.target].CanLearnAnotherSkill())
					{
						learn=false;
					}
				}
				if(s==47)
				{
					learn=true;
				}
				//cant learn skill, cancel
				if(!learn)
				{
					Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
					Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("无法学习新技能。",new Vector2(-67f,0f),25);
					return;
				}
			}
			// For an item, the cost is one copy taken from the backpack, and an analytics event
			// names the item.
			Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack.RemoveItem(info.item,1);
			Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map "+Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap,"已使用道具"+info.item.item.name,string.Empty,0L);
		}
		else
		if(info.type==2 && info.Ptr_Unit!=null)//spell
		{
			// For a spell, info.magic is added as damage to skill 3 of this window's unit, the
			// same skill whose current value Update shows as magic.
			Ptr_Unit.Skills[3].AddToDamage((short)info.magic,true);//deplete min magic
			Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map "+Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap,"已使用法术"+Ptr_SkillLUT.Table[info.spell.type].name,string.Empty,0L);
		}
		// The party bars are redrawn now, so the cost shows at once.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().RefreshPartyBars();
		// i ends as the caster's party index, or 0 when info.Ptr_Unit is not in the party.
		int i=0;
		bool found=false;
		if(info.Ptr_Unit!=null)
		{
			for(int p=0;p<Ptr_Party.members.Count && !found;p++)
			{
				if(info.Ptr_Unit== Ptr_Party.members[p])
				{
					found=true;
					i=p;
				}
			}
			if(info.type== 2)
			{
				//train magic/intelligence
				if(info.Ptr_Unit.TrainSkill(info.spell.type,50))
				{
					MapEventClass tempevent1= new MapEventClass();
					tempevent1.type= 24;
					tempevent1.positions.Add(new Vector2(0.001f,0.006f));
					tempevent1.vars.Add(i);
					tempevent1.strings.Add(Ptr_SkillLUT.Table[info.spell.type].name+"强化！");
					tempevent1.colors.Add(new ByteColor(100,150,240,255));
					tempevent1.floats.Add(.04f);
					Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(tempevent1);
				}
				if(info.Ptr_Unit.TrainSkill(3,0))
				{
					MapEventClass tempevent1= new MapEventClass();
					tempevent1.type= 24;
					tempevent1.positions.Add(new Vector2(0.001f,0.006f));
					tempevent1.vars.Add(i);
					tempevent1.strings.Add(Ptr_SkillLUT.Table[3].name+"强化！");
					tempevent1.colors.Add(new ByteColor(100,150,240,255));
					tempevent1.floats.Add(.04f);
					Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(tempevent1);
				}
			}
			//button flash
			MapEventClass tempevent= new MapEventClass();
			tempevent.type=26;
			tempevent.strings.Add("GUI");
			tempevent.time= .25f;
			tempevent.vars.Add(8);
			tempevent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(i));
			tempevent.positions.Add(new Vector2(0,0));
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(tempevent);
			MapEventClass tempevent2= new MapEventClass();
			tempevent2.Wait(.25f);
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(tempevent2);
		}
		//animate the effects to background
		MapEventClass TempEvent= new MapEventClass();
		TempEvent.type= 20;
		TempEvent.colors.Add(Ptr_SkillLUT.Table[info.spell.type].screentintcolor);
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
		
		//do the general spell effects effects
		List<CombatUnitClass.SpellResultClass> spellresults= new List<CombatUnitClass.SpellResultClass>();//create a list of spell Effects based on how many the spell targets.
		switch(Ptr_SkillLUT.Table[info.spell.type].targets)
		{
			//all party members
			case 4:
			TempEvent= new MapEventClass();
			TempEvent.type= 23;
			TempEvent.time= .5f;
			for(int i2=0;i2<Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members.Count;i2++)
			{
				// Each member's result comes from EffectWithSpell and is tagged with the member
				// index, so later events can find its panel button.
				CombatUnitClass.SpellResultClass spellres= CombatUnitClass.EffectWithSpell(true,0, info, Ptr_Unit, Ptr_Party.members[i2],null, null,Ptr_SkillLUT, Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates);
				spellres.unitindex=i2;
				spellresults.Add(spellres);
				TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(i2));
			}
			//describe the effects
			TempEvent.colors= Ptr_SkillLUT.Table[info.spell.type].unitflashcolors;
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
			break;
			//one party member.
			case 3:
			// Targets 3 and 7 build the same single result, for the member at info.target.
			CombatUnitClass.SpellResultClass spellres2= CombatUnitClass.EffectWithSpell(true,0, info, Ptr_Unit, Ptr_Party.members[info.target],null, null,Ptr_SkillLUT,Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates);
			spellres2.unitindex=info.target;
			spellresults.Add(spellres2);
			TempEvent= new MapEventClass();
			TempEvent.type= 23;
			TempEvent.time= .5f;
			TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(info.target));
			TempEvent.colors= Ptr_SkillLUT.Table[info.spell.type].unitflashcolors;
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
			break;
			//one party dead member.
			case 7:
			CombatUnitClass.SpellResultClass spellres3= CombatUnitClass.EffectWithSpell(true,0, info, Ptr_Unit, Ptr_Party.members[info.target],null, null,Ptr_SkillLUT,Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates);
			spellres3.unitindex=info.target;
			spellresults.Add(spellres3);
			TempEvent= new MapEventClass();
			TempEvent.type= 23;
			TempEvent.time= .5f;
			TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(info.target));
			TempEvent.colors= Ptr_SkillLUT.Table[info.spell.type].unitflashcolors;
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
			break;
			default:
			CombatUnitClass.SpellResultClass spellres4= new CombatUnitClass.SpellResultClass();							
			spellres4.unitindex=0;
			spellresults.Add(spellres4);
			break;
		}
		//effect of spell occurs
		MapEventClass UpdateEvent= new MapEventClass();
		UpdateEvent.type= 17;
		UpdateEvent.vars.Add(-1);
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(UpdateEvent);
		//specific spell effects
		TempEvent= new MapEventClass();
		TempEvent.type= 26;
		TempEvent.strings.Add("GUI");
		TempEvent.time= .5f;
		// Types 31, 80, 33 and 34 share one animation and update value; 83 shares that animation
		// with a different value, and 84 and 32 have their own. 81 and 82 set only the update
		// value, and 50 adds an effect on the party's map graphic.
		switch(info.spell.type)
		{
			case 50://town gate
			UpdateEvent.vars[0]= 48;
			MapEventClass TempEvent3e= new MapEventClass();
			TempEvent3e.type= 26;
			TempEvent3e.time= 1;
			TempEvent3e.vars.Add(29);
			// Town gate animates the party's map graphic rather than a panel button.
			TempEvent3e.objects.Add(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.Ptr_MapGraphic);
			TempEvent3e.positions.Add(new Vector2(0,-.15f));
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent3e);
			break;
			case 23:
			break;
			case 24:
			break;
			case 25:
			break;
			case 84://heal all
			TempEvent.vars.Add(16);
			foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
			{
				TempEvent.positions.Add(new Vector2(0,1.2f));
				TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(spellres.unitindex));
			}
			UpdateEvent.vars[0]= 32;
			break;
			case 31:
			case 80://revive
			TempEvent.vars.Add(13);
			foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
			{
				TempEvent.positions.Add(new Vector2(0,-.25f));
				TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(spellres.unitindex));
			}
			UpdateEvent.vars[0]= 26;
			break;
			case 32:
			TempEvent.vars.Add(14);
			foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
			{
				TempEvent.positions.Add(new Vector2(0,-.25f));
				TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(spellres.unitindex));
			}
			UpdateEvent.vars[0]= 10;
			break;
			case 33:
			TempEvent.vars.Add(13);
			foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
			{
				TempEvent.positions.Add(new Vector2(0,-.25f));
				TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(spellres.unitindex));
			}
			UpdateEvent.vars[0]= 26;
			break;
			case 34:
			TempEvent.vars.Add(13);
			foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
			{
				TempEvent.positions.Add(new Vector2(0,-.25f));
				TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(spellres.unitindex));
			}
			UpdateEvent.vars[0]= 26;
			break;
			case 28:
			break;
			case 81://book
			UpdateEvent.vars[0]= 31;
			break;
			case 82:
			UpdateEvent.vars[0]= 31;
			break;
			case 83:
			TempEvent.vars.Add(13);
			foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
			{
				TempEvent.positions.Add(new Vector2(0,-.25f));
				TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(spellres.unitindex));
			}
			UpdateEvent.vars[0]= 15;
			break;
			default:	
			break;
		}
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
		TempEvent= new MapEventClass();
		TempEvent.Wait(.25f);
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
		
		// Effect texts are queued only for target modes 4, 3 and 7: one per result, chosen by the
		// spell's category.
		if( Ptr_SkillLUT.Table[info.spell.type].targets ==4 ||
			Ptr_SkillLUT.Table[info.spell.type].targets ==3 ||
			Ptr_SkillLUT.Table[info.spell.type].targets ==7)
		{//explain the effect
			TempEvent= new MapEventClass();
			TempEvent.type= 24;
			TempEvent.positions.Add(new Vector2(0.001f,0.006f));
			foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
			{
				switch(Ptr_SkillLUT.Table[info.spell.type].catagory)
				{
					case 2://heal hp
					TempEvent.vars.Add(spellres.unitindex);
					TempEvent.strings.Add(UsefulFunctions.ToMiniStat(spellres.effect,false).ToString());
					TempEvent.colors.Add(new ByteColor(140,255,200,255));
					TempEvent.floats.Add(.04f);
					break;
					case 8://heal mp
					TempEvent.vars.Add(spellres.unitindex);
					TempEvent.strings.Add(UsefulFunctions.ToMiniStat(spellres.effect,false).ToString());
					TempEvent.colors.Add(new ByteColor(100,150,255,255));
					TempEvent.floats.Add(.04f);
					break;
					case 5://lvlup
					TempEvent.vars.Add(spellres.unitindex);
					TempEvent.strings.Add("升级！");
					TempEvent.colors.Add(new ByteColor(200,150,255,255));
					TempEvent.floats.Add(.04f);
					break;
					case 10://morph
					TempEvent.vars.Add(spellres.unitindex);
					TempEvent.strings.Add("变形！");
					TempEvent.colors.Add(new ByteColor(200,150,255,255));
					TempEvent.floats.Add(.04f);
					break;
					case 9://increase skill
					// Reads info.item, so this category needs a cast made from an item.
					int skillid= info.item.item.skills[1].type;
					TempEvent.vars.Add(spellres.unitindex);
					TempEvent.strings.Add(Ptr_SkillLUT.Table[skillid].name+"强化！");
					TempEvent.colors.Add(new ByteColor(200,150,255,255));
					TempEvent.floats.Add(.04f);
					break;
				}
			}
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
		}
		TempEvent= new MapEventClass();
		TempEvent.Wait(.25f);
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
	
		//individual animation removal
		TempEvent= new MapEventClass();
		TempEvent.type= 25;
		foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
		{
			TempEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(spellres.unitindex));				
		}
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
		
		//ungray
		TempEvent= new MapEventClass();
		TempEvent.type= 21;
		TempEvent.colors.Add(Ptr_SkillLUT.Table[info.spell.type].screentintcolor);
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
		
		//specific spell effects with exp or time change
		bool mapupdate= true;
		foreach(CombatUnitClass.SpellResultClass spellres in spellresults)
		{
			switch(Ptr_SkillLUT.Table[info.spell.type].catagory)
			{
				case 14:
				if(info.spell.type==50)//town gate
				{
					TempEvent= new MapEventClass();
					TempEvent.type= 3;
					TempEvent.truefalse= false;
					// The map-change flag is true only when the chosen destination differs from
					// the current map. info.x and info.y give the arrival tile.
					if(info.target!= Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap)
					{
						TempEvent.truefalse= true;
					}					
					TempEvent.vars.Add(info.target);
					TempEvent.vars.Add(0);
					TempEvent.tiles.Add(new Coords(info.x,info.y,0));
					Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
				}
				mapupdate= false;
				break;
				case 5:
				// Category 5 calls GiveExperience(0,true) on the member and queues event 29 for
				// that member.
				Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[spellres.unitindex].GiveExperience(0,true);
				TempEvent= new MapEventClass();
				TempEvent.type=29;
				TempEvent.vars.Add(spellres.unitindex);
				Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
				mapupdate=false;
				break;
				case 10:
				MapEngine map= Ptr_MapEngineObj.GetComponent<MapEngine>();
				UnitClass unit= map.SaveData.PlayerParty.members[spellres.unitindex];
				// Category 10 changes the member's class to a template found by name and raises
				// three skills. It then rebuilds the party graphic and panel buttons so the new
				// class shows.
				unit.ChangeClass(map.UnitTemplates.FindClass("巫妖"),map.UnitTemplates);
				unit.IncreaseOrLearnSkill(3,30);
				unit.IncreaseOrLearnSkill(27,60);
				unit.IncreaseOrLearnSkill(12,30);
				map.SaveData.PlayerParty.SetGraphic();
				map.SaveData.PlayerParty.Ptr_MapGraphic.GetComponent<UnitGFXClass>().SetGraphic(map.SaveData.PlayerParty.graphic);
				Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
				mapupdate=false;
				break;
				case 9://increase skill from item
				// The level comes from the item's skills[0] and the skill id from its skills[1].
				int skilllevel = info.item.item.skills[0].level;
				int skillid = info.item.item.skills[1].type;
				Debug.Log("CAT_INCREASESKILL skill = "+Ptr_SkillLUT.Table[skillid].name);
				Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[spellres.unitindex].LearnFromBook(skillid,(short)skilllevel);//takes into account skills category and max.  Also deals with shouldering exp
				break;
			}
		}
		// Runs once after all results, so the panel reflects any state changed above.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().RefreshLiveDeadUnits();
		if(mapupdate)
		{
			// Items queue event 72 and spells queue event 71. The spell event carries the party
			// index Load received, not i.
			if(info.type==1)
			{
				TempEvent= new MapEventClass();
				TempEvent.type=72;
				Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
			}
			else if(info.type==2)
			{
				TempEvent= new MapEventClass();
				TempEvent.type=71;
				TempEvent.vars.Add(playerunitindex);
				Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(TempEvent);
			}
		}
	}
}
