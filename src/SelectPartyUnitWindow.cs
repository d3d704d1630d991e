/*
 * Asks the player which party member a spell should target. Load titles the window after the
 * spell, opens window 17, shows the screen tint and turns on the party buttons. Each frame, Update
 * flashes the eligible buttons and watches number keys 1 to 5 and clicks on the panel. Picking an
 * eligible member stores its index in spellinfo.target, and Done passes the info to the callback
 * from Load; Escape or Cancel opens window 1 instead.
 */
using UnityEngine;
using UnityEngine.UI;


public class SelectPartyUnitWindow : MonoBehaviour {
	public GameObject Ptr_MapEngine;
	public GameObject Ptr_Title;
	public GameObject Cancel_Btn;
	public GameObject Ptr_ScreenTint;
	public GameObject Ptr_PlayerUnitPanel;
		
	public delegate void Ptr_DoneFunc(SpellInfoClass info);
	Ptr_DoneFunc Ptr_ClickUnit;
	
	SpellInfoClass spellinfo;
	
	/// <summary>
	/// The flash direction flips every bflash_timerMAX seconds, and the timer multiplied by 5 runs
	/// the blend from 0 to 1 over that 0.2 s span.
	/// </summary>
	float bflash_timer = 0f;
	Color32 BflashColor = new Color32(225,200,100,255);
	bool bflash_updown = true;
	float bflash_timerMAX = .2f;
	
	//start it off
	public void Load(SpellInfoClass info, Ptr_DoneFunc Ptr_DF)
	{
		spellinfo = info;
		Ptr_ClickUnit = Ptr_DF;
		
		SkillLUTClass SkillLUT = Ptr_MapEngine.GetComponent<MapEngine>().SkillLUT;
		//this is text for the spell that selects people
	
		
		Ptr_Title.GetComponent<Text>().text = "释放" + SkillLUT.Table[((int)info.spell.type)].name+ "在谁身上？";
		Ptr_MapEngine.GetComponent<MapEngine>().OpenWindow(17);//this is our little invisible window for the pflayer panel
		Ptr_ScreenTint.SetActive(true);
		
		
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(true);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(-1,false);
	}
	
	public void Cancel()
	{
		Ptr_ScreenTint.SetActive(false);
		Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(12);
		Ptr_MapEngine.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ResetGUIBoxColors();
		Ptr_MapEngine.GetComponent<MapEngine>().OpenWindow(1);
	}
	
	
	void Done(SpellInfoClass info)
	{
		Ptr_ScreenTint.SetActive(false);
		Ptr_MapEngine.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ResetGUIBoxColors();
		Ptr_ClickUnit(info);
	}
	
	
	void Update () {
		//bflashing
		if(Cancel_Btn.activeSelf && Cancel_Btn.GetComponent<Button>().enabled)
		{
			bflash_timer += Time.deltaTime;
			if(bflash_timer >= bflash_timerMAX)
			{
				bflash_timer = 0;
				bflash_updown = !bflash_updown;
			}
			
			// Keys 1 to 5, on the number row or the keypad, select indices 0 to 4; when several
			// are pressed in one frame, the highest one wins.
			int clicked = -1;
			
			if (Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1))
			{
				clicked = 0;
			}
			if (Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Alpha2))
			{
				clicked = 1;
			}
			if (Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Alpha3))
			{
				clicked = 2;
			}
			if (Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Alpha4))
			{
				clicked = 3;
			}
			if (Input.GetKeyDown(KeyCode.Keypad5) || Input.GetKeyDown(KeyCode.Alpha5))
			{
				clicked = 4;
			}
		
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Cancel();
				return;
			}
			
			int	pClick = Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().CheckForClickOnPartyButton();
	
			for(int i = 0; i < Ptr_MapEngine.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().CountPartyButtons(); i++)
			{
				Color32 Cnow = new Color32();
				Color32 Cnext = Ptr_MapEngine.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetButtonOrigColor(i); 
				if(bflash_updown)
					Cnow = Color32.Lerp(BflashColor,Cnext, bflash_timer*5);
				else 
					Cnow = Color32.Lerp(Cnext,BflashColor, bflash_timer*5);

				// Each button is first reset to its original colour, so buttons past the party
				// size and buttons for excluded members stay unflashed.
				Ptr_MapEngine.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ChangeButtonGUIColor(i,Cnext);
	
				if(i < Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members.Count)
				{
					// allow is cleared only for spell type 34 on a member with flag 2, and it
					// decides both flashing and selection.
					bool allow = true;
					//this spell can't be cast on members with this flag set
					if(spellinfo.spell.type == 34) 
					if(Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members[i].IsFlagOn(2)) {allow = false; }
					
				
					if(allow)
					Ptr_MapEngine.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ChangeButtonGUIColor(i,Cnow);
				
					// A click or key on an excluded member plays sound 22 and keeps the window
					// open; a valid choice plays sound 12, sets the target and stops the loop.
					if((pClick == i || clicked == i))
					if(allow)
					{
						Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(12);
						spellinfo.target = i;
						Done(spellinfo);
						break;
					}
					else
					{
					Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(22);
					}
				}
			}
		}
	
	}
}
