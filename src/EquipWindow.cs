using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one unit's equipment slots with the resulting defense and speed penalty. Load must run
/// before any button or Update, because every handler dereferences the unit and the backpack it
/// sets.
/// </summary>
public class EquipWindow : MonoBehaviour
{
	// menu windows
	public GameObject Ptr_ItemInfoWindow;

	// item slots
	// these cant be changed directly, only using the equip command (backpackwindow click)
	public GameObject Ptr_Head;
	public GameObject Ptr_RHand;
	public GameObject Ptr_LHand;
	public GameObject Ptr_Body;
	public GameObject Ptr_Feet;
	public GameObject Ptr_Charm1;
	public GameObject Ptr_Charm2;

	public GameObject Ptr_Defense;
	public GameObject Ptr_SpeedPenalty;
	public GameObject Ptr_Movement;
	public GameObject Ptr_SpellRange;
	public GameObject Ptr_SpellArea;

	public GameObject Done_Btn;

	private UnitClass Ptr_Unit;

	private UnitWindow.Ptr_DoneFunction Ptr_DoneFunc;
	private UnitClassLUTClass Ptr_UnitLUT;
	private BagClass Ptr_BackPack;

	// between missions, thsi is disabled, cant change
	private bool canchangeequip = true;

	public GameObject Ptr_MapEngineObj;

	//========================================================================
	public void Load( UnitClass Ptr_U, UnitWindow.Ptr_DoneFunction Ptr_D, bool canequip )
	{
		// The false value set here blocks ChangeItem but not LoadItemInfo, so details stay
		// viewable.
		canchangeequip = canequip;
		// The lookups go through the map engine each time Load runs, so a new save's backpack is
		// picked up on the next open.
		Ptr_UnitLUT = Ptr_MapEngineObj.GetComponent<MapEngine> ().UnitTemplates; // for table stuff
		Ptr_BackPack = Ptr_MapEngineObj.GetComponent<MapEngine> ().SaveData.Backpack;

		Ptr_Unit = Ptr_U;
		Ptr_DoneFunc = Ptr_D;

		// values
		Refresh();
	}
	//========================================================================
	void Update () 
	{
	// skip if done button is now working
		if( !Done_Btn.GetComponent<Button>().enabled )
			return;
		// Keys are ignored while the done button is disabled or inactive, which keeps Escape from
		// closing this window under an open sub menu.
		if( !Done_Btn.activeSelf )
			return;
		
	// CLOSE
		if ((Input.GetKeyDown(KeyCode.Escape))
		 || (Input.GetKeyDown(KeyCode.Return))
		 || (Input.GetKeyDown(KeyCode.Space)) )
		{
			Close ();
			return;
		}
	}
	//========================================================================
	private void Refresh()
	{
	// defaults
		Ptr_Head.SetActive(false);
		// Every slot starts hidden, so slots the unit class cannot equip stay hidden; both hands
		// are always shown.
		Ptr_RHand.SetActive(false);
		Ptr_LHand.SetActive(false);
		Ptr_Body.SetActive(false);
		Ptr_Feet.SetActive(false);
		Ptr_Charm1.SetActive(false);
		Ptr_Charm2.SetActive(false);

	// show equipped
		// HEAD
		if(Ptr_UnitLUT.Table[(int)Ptr_Unit.unitclass].canequip_head )
			LoadPartInfo( Ptr_Head, Ptr_Unit.Head, "头部" );
		// RHAND
		LoadPartInfo( Ptr_RHand, Ptr_Unit.RHand, "右手" );
		// LHAND
		LoadPartInfo( Ptr_LHand, Ptr_Unit.LHand, "左手" );
		// BODY
		if(Ptr_UnitLUT.Table[(int)Ptr_Unit.unitclass].canequip_body )
			LoadPartInfo( Ptr_Body, Ptr_Unit.Body, "身体" );
		// FEET
		if(Ptr_UnitLUT.Table[(int)Ptr_Unit.unitclass].canequip_feet )
			LoadPartInfo( Ptr_Feet, Ptr_Unit.Feet, "腿部" );
		// CHARM1
		if(Ptr_UnitLUT.Table[(int)Ptr_Unit.unitclass].canequip_charm1 )
			LoadPartInfo( Ptr_Charm1, Ptr_Unit.Charm1, "护符 1" );
		// CHARM2
		if(Ptr_UnitLUT.Table[(int)Ptr_Unit.unitclass].canequip_charm2 )
			LoadPartInfo( Ptr_Charm2, Ptr_Unit.Charm2, "护符 2" );

	// show faded things
		// if empty, but lhand not empty, show lhand weapon
		if(Ptr_Unit.RHand.IsEmpty() && !Ptr_Unit.LHand.IsEmpty())
		{
			// A weapon in one hand with the other hand empty is shown faded in the empty slot too,
			// with no info button, since the display treats it as using both hands. Category 3 is
			// what the existing comment calls a weapon.
			if( Ptr_Unit.LHand.MatchesCategory(3) ) // if weapon
				LoadPartInfo( Ptr_RHand, Ptr_Unit.LHand, "右手", true ); // show faded version
		}
		// if lhand empty, but rhand not empty, show rhand weapon
		if(!Ptr_Unit.RHand.IsEmpty() && Ptr_Unit.LHand.IsEmpty())
		{
			if( Ptr_Unit.RHand.MatchesCategory(3) ) // if weapon
				LoadPartInfo( Ptr_LHand, Ptr_Unit.RHand, "左手", true ); // show faded version
		}
		// show encumberance penalty
		Ptr_SpeedPenalty.GetComponent<Text>().text = (Ptr_Unit.AddEncumberance().ToString()) + "%";
		// def
		Ptr_Defense.GetComponent<Text>().text = Ptr_Unit.GetDefenseFromItems().ToString();

	}
	//========================================================================
	// private
	private void LoadPartInfo( GameObject part, ItemSlotClass islot, string partname, bool faded=false )
	{
		// Expects children named Item (with Name and Icon), Info and Part; Find returns null for a
		// missing one and the next line throws.
		part.SetActive(true);

	// get refs
		GameObject slot_go = part.transform.Find("Item").gameObject;
		GameObject name_go = slot_go.transform.Find("Name").gameObject;
		GameObject icon_go = slot_go.transform.Find("Icon").gameObject;
		GameObject info_go= part.transform.Find("Info").gameObject;
		GameObject bodypart_go = part.transform.Find("Part").gameObject;
		
	// default
		name_go.SetActive( false );
		icon_go.SetActive( false );

		// Info stays hidden for empty slots, so its button only shows for a real item.
		info_go.SetActive( false );

		Text bodypart_txt = bodypart_go.GetComponent<Text>();
		bodypart_txt.text = partname;

	// if its not empty, show it
		if( !islot.IsEmpty() )
		{
		// refs
			name_go.SetActive( true );
			icon_go.SetActive( true );

		// if faded, dont allow INFO button
			info_go.SetActive( !faded );

		// load icon
			Image icon_img = icon_go.GetComponent<Image>();
			icon_img.sprite = Ptr_ItemInfoWindow.GetComponent<ItemInfoWindow>().GetIconForItem( islot.item );

		// load name
			Text name_txt = name_go.GetComponent<Text>();
			name_txt.text = islot.item.name;

		// faded?
			if( faded )
			{
				// Alpha 150 of 255 gives about 59% opacity for the mirrored weapon.
				name_txt.color = new Color32(255,255,255,150); // transparent
				icon_img.color = new Color32(255,255,255,150); // transparent
			}
			else
			{
				// Colors are reset to opaque, since the same slot object may have been faded on an
				// earlier refresh.
				name_txt.color = new Color32(255,255,255,255);
				icon_img.color = new Color32(255,255,255,255);
			}

		}
	}
	//========================================================================
	// public button functions
	public void Close()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		Ptr_DoneFunc();
	}
	//========================================================================
	public void ChangeItem( string bodypart, ItemSlotClass ItemP, int cat )
	{
	// can change? unequip
		bool canChange = canchangeequip;

	// cant unequip quest item
		if( !ItemP.IsEmpty() ) // something there
			if( !ItemP.item.CanUnequip() )
				canChange = false;

		// Changes are blocked between missions, or when the equipped item refuses CanUnequip;
		// either case plays sound 22 and opens nothing.
		if( canChange == true )
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		// OPEN BACKPACK AS SUB MENU
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip, true, false ); // hide self
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().SetPos( new Vector2(0,0) ); // so it doesnt stack
			// The current slot is passed so the backpack can mark the item already equipped;
			// CloseBackpack is the callback for leaving without a choice.
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().Load(cat, true, "装备"+bodypart, false,false,false,false,false,true,false, ItemP ,null,CloseBackpack ); // select the one equipped already)
		}
		else
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
		}


	}
	//========================================================================
	public void CloseBackpack()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

	// CLOSE OTHER MENUS
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip, true, true ); // show self
	}
	//========================================================================
	// equip item from main page
	public void EquipHead() { ChangeItem ("头部", Ptr_Unit.Head, 8); }
	/// <summary>
	/// Both hands browse category 1, unlike the other slots, which each use their own category.
	/// </summary>
	public void EquipRHand() { ChangeItem ("右手", Ptr_Unit.RHand, 1); }
	public void EquipLHand() { ChangeItem ("左手", Ptr_Unit.LHand, 1); }
	public void EquipBody() { ChangeItem ("身体", Ptr_Unit.Body, 9); }
	public void EquipFeet() { ChangeItem ("腿部", Ptr_Unit.Feet, 10); }
	/// <summary>
	/// Both charm slots use category 11 and the same label, so either slot offers the same items.
	/// </summary>
	public void EquipCharm1() { ChangeItem ("护符", Ptr_Unit.Charm1, 11); }
	public void EquipCharm2() { ChangeItem ("护符", Ptr_Unit.Charm2, 11); }
	//========================================================================
	// item info
	public void LoadItemInfo( ItemSlotClass ItemP )
	{
		// Empty slots do nothing and play no sound.
		if( !ItemP.IsEmpty() )
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		// hide this
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip, true, false );
		// show infowindow
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo, true, true );
		// load itwm
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo.GetComponent<ItemInfoWindow>().Load(0, ItemP, null, CloseItemInfo, false );
		}
	}
	//========================================================================
	public void HeadInfo() { LoadItemInfo( Ptr_Unit.Head ); }
	public void RHandInfo() { LoadItemInfo( Ptr_Unit.RHand ); }
	public void LHandInfo() { LoadItemInfo( Ptr_Unit.LHand ); }
	public void BodyInfo() { LoadItemInfo( Ptr_Unit.Body ); }
	public void FeetInfo() { LoadItemInfo( Ptr_Unit.Feet ); }
	public void Charm1Info() { LoadItemInfo( Ptr_Unit.Charm1 ); }
	public void Charm2Info() { LoadItemInfo( Ptr_Unit.Charm2 ); }

	//========================================================================
	public void CloseItemInfo()
	{
		// Shows this window before hiding the info window, so one of them is always visible.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip, true, true );
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo, false, false );
		// The item may have been dropped there.
		Refresh();
	}
	//========================================================================
	// public
	public void EquipItem( ItemSlotClass Ptr_ItemToEquip, ItemSlotClass Ptr_EquipSlot )
	{
		// A null item means unequip: the current slot contents go to the backpack and the slot is
		// cleared, with no copy or removal.
		if( Ptr_ItemToEquip == null ) // no item? unequip item by itself
		{
			Ptr_BackPack.AddItem( Ptr_EquipSlot, 1, false );
			Ptr_EquipSlot.Clear(); // reset slot
		}
		else if( Ptr_EquipSlot == Ptr_Unit.RHand ) // right hand? use special function so throw items away
		{
			Ptr_Unit.EquipItemToHand(0, Ptr_ItemToEquip, Ptr_BackPack); // 0=right,1=left
		}
		else if( Ptr_EquipSlot == Ptr_Unit.LHand ) // left hand? use special function so throw items away
		{
			Ptr_Unit.EquipItemToHand(1, Ptr_ItemToEquip, Ptr_BackPack); // 0=right,1=left
		}
		else
		{
			// COPY ITEM TO THIS SLOT
			Ptr_BackPack.AddItem( Ptr_EquipSlot, 1 , false); // step 1: give item to be replaced to backpack (!false so no repeat noises)
			Ptr_EquipSlot.CopyItem( Ptr_ItemToEquip, 1 ); // copy item
			Ptr_BackPack.RemoveItem( Ptr_ItemToEquip, 1 ); // step3: remove from backpack items
		}
	// CLOSE SUB MENU
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip, true, true ); // unhide self
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack, false, false ); // hide backpack

	// refresh
		Refresh();
	}
}
