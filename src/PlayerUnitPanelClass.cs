using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The HUD strip of party buttons, one per member of SaveData.PlayerParty in party order: a
/// GUIBoxClass box holding the member's UnitGFXClass sprite with name and bars. Windows select
/// members through it (click, number keys, up/down), switch the buttons on and off, and flash or
/// pop text over a member's button.
/// </summary>
public class PlayerUnitPanelClass : MonoBehaviour
{
	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_PartyButtonObj;	// prefab: GUIBoxClass on a SpriteRenderer box

	public const int MAX_BUTTONS = 5;		// the largest party
	public const float BUTTON_SPACING = 1.1f;
	public static readonly Color PLAYERCOLOR = new Color(0.0f, 0.0f, 1.0f, 1.0f);	// the player's side, as in battle

	GameObject[] PartyButtons = new GameObject[MAX_BUTTONS];	// GUIBoxClass objects
	GameObject[] UnitButtons = new GameObject[MAX_BUTTONS];		// their UnitGFXClass sprites
	bool initialized = false;

	int selectedbutton = -1;
	bool controllerselected = false;

	Color32 BflashColor = new Color32(225, 200, 100, 255);
	bool bflash_updown = true;
	float bflash_timer = 0f;
	float bflash_timerMAX = .2f;

	void MakeButtons()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;

		MapEngine ME = Ptr_MapEngineObj.GetComponent<MapEngine>();
		for (int i = 0; i < MAX_BUTTONS; i++)
		{
			GameObject button = MapEngine.MakeCopyOfObj(Ptr_PartyButtonObj);
			button.name = "队员 -" + i;
			button.transform.SetParent(gameObject.transform);
			button.transform.localPosition = new Vector2(0f, -i * BUTTON_SPACING);
			button.transform.localScale = new Vector3(1, 1, 1);

			GameObject unit = MapEngine.MakeCopyOfObj(ME.UnitGFXObj);
			unit.name = "单位";
			unit.transform.SetParent(button.transform);
			unit.GetComponent<UnitGFXClass>().Init(0, "GUI", true);
			unit.GetComponent<UnitGFXClass>().SetPos(new DVec2(0, 0));

			GUIBoxClass box = button.GetComponent<GUIBoxClass>();
			box.Ptr_MapEngine = Ptr_MapEngineObj;
			box.Ptr_Camera = ME.CameraObj;
			box.Ptr_Sprite = unit.GetComponent<UnitGFXClass>().Ptr_Sprite;
			box.Init(i, false);

			button.SetActive(false);
			PartyButtons[i] = button;
			UnitButtons[i] = unit;
		}
	}

	List<UnitClass> GetMembers()
	{
		return Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members;
	}

	void Update()
	{
		// The selected member flashes while the keys steer the panel.
		if (!initialized || !controllerselected || selectedbutton == -1 || !PartyButtons[selectedbutton].activeSelf)
		{
			return;
		}
		bflash_timer += Time.deltaTime;
		if (bflash_timer >= bflash_timerMAX)
		{
			bflash_timer = 0;
			bflash_updown = !bflash_updown;
		}
		Color32 orig = GetButtonOrigColor(selectedbutton);
		Color32 col;
		if (bflash_updown)
		{
			col = Color32.Lerp(BflashColor, orig, bflash_timer * 5);
		}
		else
		{
			col = Color32.Lerp(orig, BflashColor, bflash_timer * 5);
		}
		ChangeButtonGUIColor(selectedbutton, col);
	}

	/// <summary>
	/// Puts the party's members on the buttons (in party order) and hides the spare buttons.
	/// </summary>
	public void ReloadPartyButtons()
	{
		MakeButtons();
		List<UnitClass> members = GetMembers();
		for (int i = 0; i < MAX_BUTTONS; i++)
		{
			if (i < members.Count)
			{
				PartyButtons[i].SetActive(true);
				UnitGFXClass gfx = UnitButtons[i].GetComponent<UnitGFXClass>();
				gfx.SetForCombat(members[i], PLAYERCOLOR);
				gfx.SetName(members[i].name);
			}
			else
			{
				PartyButtons[i].SetActive(false);
			}
		}
		if (selectedbutton >= members.Count)
		{
			selectedbutton = -1;
		}
		RefreshColors();
	}

	public void RefreshPartyBars()
	{
		MakeButtons();
		List<UnitClass> members = GetMembers();
		SkillLUTClass SkillLUT = Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT;
		for (int i = 0; i < members.Count && i < MAX_BUTTONS; i++)
		{
			UnitButtons[i].GetComponent<UnitGFXClass>().UpdateBars(SkillLUT);
		}
	}

	public void RefreshLiveDeadUnits()
	{
		MakeButtons();
		List<UnitClass> members = GetMembers();
		for (int i = 0; i < members.Count && i < MAX_BUTTONS; i++)
		{
			UnitButtons[i].GetComponent<UnitGFXClass>().SetAliveDead(members[i].IsFlagOn(UnitClass.FLAG_ALIVE));
		}
	}

	/// <summary>
	/// The member's sprite object (UnitGFXClass), used as a flash or effect target.
	/// </summary>
	public GameObject GetUnitButtonObj(int u)
	{
		MakeButtons();
		return UnitButtons[u];
	}

	/// <summary>
	/// Text rising from member b's button (poison damage, level up ...).
	/// </summary>
	public void PopupTextOnPartyButton(int b, string text, float size, Color32 color, Vector2 riseby)
	{
		MakeButtons();
		GameObject texobj = MapEngine.MakeCopyOfObj(Ptr_MapEngineObj.GetComponent<MapEngine>().CombatObj.GetComponent<CombatEngine>().Ptr_UnitTextObj);
		texobj.transform.SetParent(UnitButtons[b].transform);
		texobj.transform.localPosition = new Vector2(0.0f, 0.0f);
		texobj.GetComponent<SpriteTextClass>().DisplayRisingText(0.0f, text, "GUI", 25, size, color, riseby);
	}

	//------------------------------------------------------------------
	// selection
	//------------------------------------------------------------------

	/// <summary>
	/// Selects member b (-1: none).
	/// </summary>
	public void SelectUnit(int b, bool playsound)
	{
		MakeButtons();
		if (playsound)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		}
		selectedbutton = b;
		RefreshColors();
	}

	public int GetSelectedButton()
	{
		return selectedbutton;
	}

	/// <summary>
	/// on: the up/down keys steer the panel and the selected member flashes.
	/// </summary>
	public void SelectWithController(bool on)
	{
		MakeButtons();
		controllerselected = on;
		RefreshColors();
	}

	/// <summary>
	/// Selects the member above, from the first round to the last.
	/// </summary>
	public void UpButton()
	{
		int count = GetMembers().Count;
		if (count < 1)
		{
			return;
		}
		selectedbutton--;
		if (selectedbutton < 0)
		{
			selectedbutton = count - 1;
		}
		RefreshColors();
	}

	/// <summary>
	/// Selects the member below, from the last round to the first.
	/// </summary>
	public void DownButton()
	{
		int count = GetMembers().Count;
		if (count < 1)
		{
			return;
		}
		selectedbutton++;
		if (selectedbutton >= count)
		{
			selectedbutton = 0;
		}
		RefreshColors();
	}

	/// <summary>
	/// Index of the member whose button was clicked since the last call, or -1.
	/// </summary>
	public int CheckForClickOnPartyButton()
	{
		MakeButtons();
		int clicked = -1;
		for (int i = 0; i < MAX_BUTTONS; i++)
		{
			if (PartyButtons[i].activeSelf && PartyButtons[i].GetComponent<GUIBoxClass>().CheckForClick() && clicked == -1)
			{
				clicked = i;
			}
		}
		return clicked;
	}

	/// <summary>
	/// Index of the member button under the pointer, or -1.
	/// </summary>
	public int CheckForMouseOverOnPartyButton()
	{
		MakeButtons();
		for (int i = 0; i < MAX_BUTTONS; i++)
		{
			if (PartyButtons[i].activeSelf && PartyButtons[i].GetComponent<GUIBoxClass>().mouseover)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// active: the buttons take clicks; drag: they can also be dragged onto each other to swap
	/// members.
	/// </summary>
	public void ActivatePartyButtons(bool active, bool drag = false)
	{
		MakeButtons();
		for (int i = 0; i < MAX_BUTTONS; i++)
		{
			PartyButtons[i].GetComponent<GUIBoxClass>().ActivateButton(active, drag);
		}
	}

	//------------------------------------------------------------------
	// colours
	//------------------------------------------------------------------

	public int CountPartyButtons()
	{
		return MAX_BUTTONS;
	}

	public Color32 GetButtonOrigColor(int b)
	{
		MakeButtons();
		return PartyButtons[b].GetComponent<GUIBoxClass>().normalcolor;
	}

	public void ChangeButtonGUIColor(int b, Color32 color)
	{
		MakeButtons();
		PartyButtons[b].GetComponent<GUIBoxClass>().ChangeColor(color);
	}

	public void ResetGUIBoxColors()
	{
		MakeButtons();
		for (int i = 0; i < MAX_BUTTONS; i++)
		{
			PartyButtons[i].GetComponent<GUIBoxClass>().ResetColor();
		}
	}

	/// <summary>
	/// Own colours, and the flash colour on the selected member while the keys do not steer the
	/// panel (the flashing in Update shows it otherwise).
	/// </summary>
	void RefreshColors()
	{
		ResetGUIBoxColors();
		if (selectedbutton != -1 && !controllerselected)
		{
			ChangeButtonGUIColor(selectedbutton, BflashColor);
		}
	}
}
