/*
 * Runs a church screen where the player pays gold to restore the selected party member's health or
 * magic, or to fully restore the whole party. Load opens the window, builds the owner graphic on
 * first use only, and selects the first member. Update then turns keys and party-panel clicks into
 * selection changes, heals or closing. SelectUnit recomputes the three costs into fields and sets
 * up the heal buttons, and Heal charges those cached costs, so SelectUnit must run before Heal.
 * After a heal, queued map events play the visual feedback, and Close returns control to the map
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChurchWindow : MonoBehaviour {
	
	/// <summary>
	/// Heal type codes used by the buttons and hotkeys. Any other value leaves the cost at zero, so
	/// Heal still plays the heal sound and queues empty events but restores no one.
	/// </summary>
	public const int HEALTYPE_HEALTH = 1;
	public const int HEALTYPE_MAGIC = 2;
	public const int HEALTYPE_ALL = 3;

	public GameObject Ptr_MapEngineObj;
	
	public GameObject Ptr_Heal_Btn;
	public GameObject Ptr_Magic_Btn;
	public GameObject Ptr_All_Btn;
	
	public GameObject Ptr_HealCost;
	public GameObject Ptr_MagicCost;
	public GameObject Ptr_AllCost;
	
	public GameObject Ptr_Dialog;
	public GameObject Ptr_PlayerGold;
	public GameObject Ptr_ChurchBG;
	public GameObject Exit_Btn;
	public GameObject Ptr_PlayerUnitPanel;
	/// <summary>
	/// Created on the first Load and reused on every later visit; the initialized flag guards this.
	/// </summary>
	GameObject OwnerButton;
	bool initialized = false;
	/// <summary>
	/// Index into SaveData.Shops.ShopList, replaced on every Load; its owner is drawn on the owner
	/// graphic.
	/// </summary>
	int shop = 0;
	/// <summary>
	/// Party index that Heal restores, kept in step with the panel selection by SelectUnit.
	/// </summary>
	int selectedunit = 0;
	/// <summary>
	/// Cached by SelectUnit and read by Heal, so a heal charges whatever was computed at the last
	/// selection.
	/// </summary>
	int costtohealhealth = 0;
	int costtohealmagic = 0;
	int costtohealall = 0;
	
	public void Load(int s){
		Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map " + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap,"进入教堂",string.Empty,0); 
		shop = s;
		// Only the first call creates and positions the owner graphic; later calls just reassign
		// its owner.
		if(!initialized){
			initialized = true;
			
			//Make the owner button
			OwnerButton = MapEngine.MakeCopyOfObj(Ptr_MapEngineObj.GetComponent<MapEngine>().UnitGFXObj);
			OwnerButton.name = "拥有者";
			OwnerButton.transform.SetParent(Ptr_ChurchBG.transform);
			OwnerButton.GetComponent<UnitGFXClass>().Init(0,"GUI",false);
			OwnerButton.GetComponent<UnitGFXClass>().SetPos(new DVec2(0.6f,2.7f));
		}
		
		//Open window
		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(9);
		Ptr_ChurchBG.SetActive(true);
		
		//Play the music
		Ptr_MapEngineObj.GetComponent<MapEngine>().Music.Play(5,false);
		
		//Create and set the unit button
		OwnerButton.GetComponent<UnitGFXClass>().SetUnitShop(
			Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.ShopList[shop].owner);
		
		//Refresh bar values & buttons
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
		
		//Select the first unit by default
		SelectUnit(0,false);
		
		//Update player's gold number
		Ptr_PlayerGold.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count().ToString();
		
		// With an empty party the local SelectUnit call above returns early, leaving the previous
		// costs and buttons unchanged.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectWithController(true);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(0,false);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(true,false);
	}
	
	void Update(){
		
		// Input is handled only while the exit button is shown and enabled; otherwise the frame
		// does nothing, not even the gold refresh.
		if(Exit_Btn.activeSelf && Exit_Btn.GetComponent<Button>().enabled){
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.PageUp)){
				Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().UpButton();
				// The panel moves its own selection first, then the church copies the panel's
				// chosen index so both agree.
				SelectUnit(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetSelectedButton(),true);
				return;
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.PageDown)){
				Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().DownButton();
				SelectUnit(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetSelectedButton(),true);
				return;
			}
			// Keys 1 to 5 map to indices 0 to 4; if several are pressed in one frame the last
			// check wins, and indices past the party size are ignored by SelectUnit.
			int selectedplayer = -1;
			if(Input.GetKeyDown(KeyCode.Keypad1) || (Input.GetKeyDown(KeyCode.Alpha1)))
				selectedplayer = 0;
			if(Input.GetKeyDown(KeyCode.Keypad2) || (Input.GetKeyDown(KeyCode.Alpha2)))
				selectedplayer = 1;
			if(Input.GetKeyDown(KeyCode.Keypad3) || (Input.GetKeyDown(KeyCode.Alpha3)))
				selectedplayer = 2;
			if(Input.GetKeyDown(KeyCode.Keypad4) || (Input.GetKeyDown(KeyCode.Alpha4)))
				selectedplayer = 3;
			if(Input.GetKeyDown(KeyCode.Keypad5) || (Input.GetKeyDown(KeyCode.Alpha5)))
				selectedplayer = 4;
			
			// Closing is checked before any heal key, so Escape or Space always wins in that
			// frame.
			if(Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.Space))){ Close(); return; }
			
			// Heal hotkeys work only when the matching button is active and enabled, which
			// SelectUnit sets from cost and affordability.
			if(Input.GetKeyDown(KeyCode.H) || (Input.GetKeyDown(KeyCode.Return))){
				if(Ptr_Heal_Btn.activeSelf && Ptr_Heal_Btn.GetComponent<Button>().enabled){ Heal(HEALTYPE_HEALTH); return; }
			}
			if(Input.GetKeyDown(KeyCode.M)){ if(Ptr_Magic_Btn.activeSelf && Ptr_Magic_Btn.GetComponent<Button>().enabled){ Heal(HEALTYPE_MAGIC); return; } }
			if(Input.GetKeyDown(KeyCode.A)){ if(Ptr_All_Btn.activeSelf && Ptr_All_Btn.GetComponent<Button>().enabled){ Heal(HEALTYPE_ALL); return; } }
			
			// A click on a party button overrides a number key pressed in the same frame; -1 from
			// both leaves the selection alone.
			int selectedparty = Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().CheckForClickOnPartyButton();
			if(selectedparty == -1){ selectedparty = selectedplayer; }
			if(selectedparty != -1){
				SelectUnit(selectedparty,true);
			}
			
			//Update player's gold number
			Ptr_PlayerGold.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count().ToString();
		}
	}
	
	/// <summary>
	/// Recomputes the costs for member b, then shows a button for each cost above zero and greys
	/// out any the player cannot afford.
	/// </summary>
	void SelectUnit(int b, bool playsound){
		// Indices at or beyond the party size return without changing anything.
		if(b >= Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members.Count){ return; }
		UnitClass ptr_selectedunit = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[b];
		selectedunit = b;
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(b,playsound);
		
		//Update buttons
		costtohealhealth = ptr_selectedunit.GetCostToHealHealth();
		costtohealmagic = ptr_selectedunit.GetCostToHealMagic();
		// The party cost adds health and magic costs for every member, without the flag check used
		// for the single magic button. Example: members costing 10/0 and 5/8 give 23.
		costtohealall = 0;
		foreach(UnitClass this_unit in Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members){
			costtohealall += this_unit.GetCostToHealHealth();
			costtohealall += this_unit.GetCostToHealMagic();
		}
		
		int gold = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count();
		
		// All three buttons are hidden first, so only those with a positive cost come back.
		Ptr_Magic_Btn.SetActive(false);
		Ptr_Heal_Btn.SetActive(false);
		Ptr_All_Btn.SetActive(false);
		
		//Update dialog text
		Ptr_Dialog.GetComponent<Text>().text = string.Empty;
		// This message appears only when all three costs are zero; the party cost includes the
		// selected member, so it is zero only when nobody needs healing.
		if(costtohealhealth == 0 && costtohealmagic == 0 && costtohealall == 0){
			Ptr_Dialog.GetComponent<Text>().text = "队伍成员都很健康。";
		}
		
		if(costtohealhealth > 0){ // If hurt in hp
			Ptr_Heal_Btn.SetActive(true);
			Ptr_Heal_Btn.GetComponent<Button>().enabled = true;
			Ptr_Heal_Btn.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
			Ptr_Heal_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(1f,1f,1f,1f);
			// An unaffordable button stays visible but greyed and disabled, which also blocks its
			// hotkey in Update.
			if(gold < costtohealhealth){ // Cannot afford
				Ptr_Heal_Btn.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);
				Ptr_Heal_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(0.5f,0.5f,0.5f,1f);
				Ptr_Heal_Btn.GetComponent<Button>().enabled = false;
			}
			//Set cost
			Ptr_HealCost.GetComponent<Text>().text = costtohealhealth.ToString();
			//Update dialog text
			Ptr_Dialog.GetComponent<Text>().text += "我可以治疗" + ptr_selectedunit.name + "的生命值与效果，需要消耗" + costtohealhealth.ToString() + ". ";
		}
		// The magic heal is offered only when the unit has flag 2 set as well as a positive cost;
		// the health heal sets that flag.
		if(costtohealmagic > 0 && ptr_selectedunit.IsFlagOn(2)){ // If hurt in magic
			Ptr_Magic_Btn.SetActive(true);
			Ptr_Magic_Btn.GetComponent<Button>().enabled = true;
			Ptr_Magic_Btn.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
			Ptr_Magic_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(1f,1f,1f,1f);
			if(gold < costtohealmagic){ // Cannot afford
				Ptr_Magic_Btn.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);
				Ptr_Magic_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(0.5f,0.5f,0.5f,1f);
				Ptr_Magic_Btn.GetComponent<Button>().enabled = false;
			}
			//Set cost
			Ptr_MagicCost.GetComponent<Text>().text = costtohealmagic.ToString();
			//Update dialog text
			Ptr_Dialog.GetComponent<Text>().text += "我可以治疗" + ptr_selectedunit.name + "的魔法，需要消耗" + costtohealmagic.ToString() + ". ";
		}
		if(costtohealall > 0){ // Team can be healed!
			Ptr_All_Btn.SetActive(true);
			Ptr_All_Btn.GetComponent<Button>().enabled = true;
			Ptr_All_Btn.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
			Ptr_All_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(1f,1f,1f,1f);
			if(gold < costtohealall){ // Cannot afford
				Ptr_All_Btn.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);
				Ptr_All_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(0.5f,0.5f,0.5f,1f);
				Ptr_All_Btn.GetComponent<Button>().enabled = false;
			}
			//Set cost
			Ptr_AllCost.GetComponent<Text>().text = costtohealall.ToString();
			//Update dialog text
			Ptr_Dialog.GetComponent<Text>().text += "我可以完全治愈队伍，需要消耗" + costtohealall.ToString() + ".";
		}
	}
	
	/// <summary>
	/// Charges the cached cost for the type, restores the unit or party, and queues the feedback
	/// events.
	/// </summary>
	public void Heal(int type){
		int cost = 0;
		switch(type){
			case HEALTYPE_HEALTH:
				cost = costtohealhealth;
				break;
			case HEALTYPE_MAGIC:
				cost = costtohealmagic;
				break;
			case HEALTYPE_ALL:
				cost = costtohealall;
				break;
			default: break;
		}
		
		// If the player cannot afford it, only the refusal sound plays and nothing else changes.
		if(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count() >= cost){
			//Play heal SFX
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(26);
			
			//Means we afford it!
			UnitClass ptr_selectedunit = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[selectedunit];
			
			//Set up map events
			MapEventClass NewMapEvent = new MapEventClass();
			// Both events last 0.5 seconds and act on the same unit button objects. The flash
			// colours come from SkillLUT entry 31.
			NewMapEvent.type = 23;
			NewMapEvent.time = 0.5f;
			NewMapEvent.colors = Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[31].unitflashcolors;
			MapEventClass NewMapEvent2 = new MapEventClass();
			NewMapEvent2.type = 26;
			NewMapEvent2.strings.Add("GUI");
			NewMapEvent2.vars.Add(13);
			NewMapEvent2.time = 0.5f;

			switch(type){
				case HEALTYPE_HEALTH:
					//Heal player
					ptr_selectedunit.Skills[1].SetDamage(0);
					// Besides clearing damage on skill slot 1 and removing negative effects, this
					// sets flag 2, which SelectUnit needs before offering the magic heal.
					ptr_selectedunit.SetFlag(2);
					ptr_selectedunit.Effects.ClearNegativeEffects();
					ptr_selectedunit.RefreshStats(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
					
					NewMapEvent2.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(selectedunit));
					NewMapEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(selectedunit));
					NewMapEvent2.positions.Add(new Vector2(0f,-0.25f));
					break;
				case HEALTYPE_MAGIC:
					//Heal player
					ptr_selectedunit.Skills[3].SetDamage(0);
					ptr_selectedunit.RefreshStats(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
					
					NewMapEvent2.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(selectedunit));
					NewMapEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(selectedunit));
					NewMapEvent2.positions.Add(new Vector2(0f,-0.25f));
					break;
				case HEALTYPE_ALL:
					//Heal team
					int j = 0;
					foreach(UnitClass this_unit in Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members){
						this_unit.FullRestore(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT);
						NewMapEvent2.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(j));
						NewMapEvent.objects.Add(Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj(j));
						NewMapEvent2.positions.Add(new Vector2(0f,-0.25f));
						j++;
					}
					break;
				default: break;
			}
			
			//Take cost
			Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Give(-cost,0);
			
			//Update player unit panel bars to show new HP values
			SelectUnit(selectedunit,false);
			
			// Gold has already been taken and SelectUnit has run again, so the costs and buttons
			// show the new state before these events are queued. A 0.25 second wait is queued
			// after them.
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewMapEvent);
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewMapEvent2);
			
			MapEventClass HealEventB = new MapEventClass();
			HealEventB.Wait(0.25f);
			Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(HealEventB);
			
			// Redraws the panel bars and buttons so they show the restored values.
			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().RefreshPartyBars();
			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
		}
		else{ //We can't afford it! Play not SFX
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
		}
	}
	
	public void Close(){
		//Play sound
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		
		//Reset bar values
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
		// Returns the panel to its map look before the church background is hidden and the map
		// window is reopened.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ResetGUIBoxColors();
		
		//Disable the church background
		Ptr_ChurchBG.SetActive(false);
		
		//Open map again
		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(1);
		
		//Play map music again
		Ptr_MapEngineObj.GetComponent<MapEngine>().PlayMusicForMap();
		
		//Show map icon updates
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().EnterMapAnim();
		
		//Reset unit panel to map start
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
		// -1 clears the panel selection, as on the map, before the player's map graphic is
		// updated.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(-1,false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().UpdatePlayerMapGraphic();
	}
	
}
