/*
 * Runs the backpack screen over the save data's backpack. Load stores which actions the caller
 * allows (sort, use, drop, sell, equip). It creates the item list child window on first call only,
 * and passes it callbacks so clicks and selection changes come back to this class. UpdateItemInfo
 * rebuilds the visible buttons for the selected item, and Update maps keys onto those same
 * buttons. Selling and dropping go through a confirmation window: the backpack window is set to
 * true,false and list input is frozen until a Yes or No callback restores both. Load must run
 * before any handler, because the list window, skill table and close callback are only set there.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackpackWindow : MonoBehaviour
{
    /// <summary>
    /// Scene references set in the inspector. MapEngine is fetched from Ptr_MapEngineObj on every
    /// use for sound, save data and window toggling.
    /// </summary>
    public GameObject	Ptr_MapEngineObj;
    public GameObject	Ptr_CombatEngineObj;
    public GameObject	Ptr_ItemsWindowObj;
    public GameObject	Ptr_ItemConfirmWindowObj;
    public GameObject	Ptr_BackgroundObj;
    public GameObject	Ptr_PlayerUnitPanel;
	public GameObject Ptr_Title;	
	public GameObject Ptr_Count;
	/// <summary>
	/// The buttons' activeSelf and Button.enabled also serve as state. Update and ClickItem only
	/// act while Exit or Back is active and enabled, and each key shortcut checks its own button.
	/// </summary>
	public GameObject Exit_Btn;	
	public GameObject Sort_Btn;	
	public GameObject Use_Btn;	
	public GameObject Drop_Btn;	
	public GameObject Sell_Btn;	
	public GameObject Back_Btn;	
	public GameObject None_Btn;
     public GameObject Equip_Btn;	

    /// <summary>
    /// Supplied by the caller of Load and invoked by Close after the backpack window is disabled.
    /// </summary>
    public delegate void Ptr_CloseFunc ();
	/// <summary>
	/// Instance of Ptr_ItemsWindowObj created on the first Load and reused by every later Load.
	/// </summary>
	private GameObject	Ptr_ItemsWindow;
    private Ptr_CloseFunc Ptr_Close;
	private bool incombat;
	private bool initialized;
	/// <summary>
	/// Cached from MapEngine on the first Load; UpdateItemInfo and UseItem index its Table by skill
	/// type.
	/// </summary>
	private SkillLUTClass Ptr_SkillLUT;
	/// <summary>
	/// Permission flags copied from Load and kept until the next Load. ClickItem picks the default
	/// action from them in the order use, sell, equip.
	/// </summary>
	private bool cansell;
	private bool canuse;
	private bool candrop;
	private bool isequipscreen;
	/// <summary>
	/// Read only on the sell path, for the sell price and for SellItemToShop.
	/// </summary>
	private ShopsClass.Shop Ptr_Shop;
	/// <summary>
	/// Slot handed to the equip window by EquipItem and ClickNoneButton.
	/// </summary>
	private ItemSlotClass Ptr_EquipSlot;
        
    /// <summary>
    /// Opens and configures the window. Every flag and reference is overwritten on each call, so a
    /// new caller never inherits an earlier caller's permissions or close callback.
    /// </summary>
    public void Load(int cat,bool resetpositions,string title,bool combat,bool swap,bool drop,bool sell,bool use,
    bool equip,bool gold,
    ItemSlotClass Ptr_ES,ShopsClass.Shop Ptr_S,Ptr_CloseFunc Ptr_C)
    {
        Ptr_Title.GetComponent<Text>().text=title;
        Ptr_Shop=Ptr_S;
		Ptr_EquipSlot=Ptr_ES;
        cansell=sell;
        canuse=use;
        candrop=drop;
        isequipscreen=equip;
        Sort_Btn.SetActive(false);
        if(swap)
        {
            Sort_Btn.SetActive(true);
        }
        // Shows the backpack window with both flags true. The child-window handoffs below use
        // true,false while another window has focus, and false,false to hide it.
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,true);
		incombat=combat;
		Ptr_Close=Ptr_C;	
		if(initialized==false)
		{
			initialized=true;
			// One-time creation: the list is parented under the background at local offset (-45,0)
			// with unit scale, so SetPos moves both together.
			Ptr_ItemsWindow=Instantiate(Ptr_ItemsWindowObj,new Vector3(0,0,0), Quaternion.identity);
			Ptr_ItemsWindow.name="ItemsWindow";
			Ptr_ItemsWindow.transform.SetParent(Ptr_BackgroundObj.transform);
			Ptr_ItemsWindow.transform.localPosition=new Vector2(-45,0);
			Ptr_ItemsWindow.transform.localScale=new Vector3(1,1,1);
			Ptr_ItemsWindow.SetActive(true);
			Ptr_SkillLUT=Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT;
		}
		// Reloads the list with the backpack and the current flags on every open. Five of this
		// class's methods are passed back as callbacks for item clicks, info refreshes,
		// info-screen open and close, and item use.
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().Load(resetpositions,cat,incombat,swap,drop,false,sell,use,gold,false,Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack,Ptr_Shop,new ItemsWindow.Ptr_FuncClickItem(ClickItem),new ItemsWindow.Ptr_Function(UpdateItemInfo),new ItemsWindow.Ptr_Function(OpenItemInfo),new ItemsWindow.Ptr_Function(CloseItemInfo),new ItemsWindow.Ptr_UseItemFunc(UseItem));
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SelectWithController(true);
		// Computes the count text and button set at once, so the window opens matching the current
		// selection.
		UpdateItemInfo();
		ClickItem(true);
    }
    public void SetPos(Vector2 pos)
    {
		// Moves the background, which also carries the list window parented to it.
		Ptr_BackgroundObj.transform.localPosition=pos;
    }
	//updates the item count text and which buttons are available for the selected item
	private void UpdateItemInfo()
	{

		// Starts from the default layout (Exit and Sort shown, every action hidden). The equip
		// screen then swaps Exit and Sort for Back and None.
		Exit_Btn.SetActive(true);
		Use_Btn.SetActive(false);
		Drop_Btn.SetActive(false);		
		Sell_Btn.SetActive(false);
		Back_Btn.SetActive(false);
		None_Btn.SetActive(false);
		Equip_Btn.SetActive(false);
		Sort_Btn.SetActive(true);
		if(isequipscreen)
		{
			Exit_Btn.SetActive(false);
			Back_Btn.SetActive(true);
			None_Btn.SetActive(true);
			Sort_Btn.SetActive(false);
		}
		// The count is shown 1-based: a selected index of 2 out of 5 items reads "3/ 5". An empty
		// backpack forces "0/ 0" and hides Sort.
		int num=Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetItemIndex()+1;
		int total=Ptr_ItemsWindow.GetComponent<ItemsWindow>().CountItems();
		if(total<1)
		{
			num=0;
		}
		Ptr_Count.GetComponent<Text>().text=num+"/ "+total;
		if(total<1)
		{
			Sort_Btn.SetActive(false);
		}
		ItemSlotClass item=Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetSelectedItem();
		// With no item selected, the action buttons stay hidden.
		if(item.IsEmpty())
		{
			return;
		}		
		// Each action is shown only if the caller allowed it and the item itself permits it, via
		// the checks below.
		Use_Btn.SetActive(canuse);
		Drop_Btn.SetActive(candrop);
		Sell_Btn.SetActive(cansell);
		if(item.item.CanUse(incombat)==false)
		{
			Use_Btn.SetActive(false);
		}
		else
		{
			// A usable item is further filtered by the table entry of its first skill: COMBAT-type
			// skills only in combat, NORMAL-type only outside it, and other types keep Use. This
			// reads skills[0], so a usable item needs at least one skill.
			if(Ptr_SkillLUT.Table[(int)item.item.skills[0].type].type==(int)Skills.SkillType.COMBAT && incombat==false)
			{
				Use_Btn.SetActive(false);
			}
			if(Ptr_SkillLUT.Table[(int)item.item.skills[0].type].type==(int)Skills.SkillType.NORMAL && incombat==true)
			{
				Use_Btn.SetActive(false);
			}
		}
		if(item.item.CanDrop()==false)
		{
			Drop_Btn.SetActive(false);
		}
		if(item.item.CanSell()==false)
		{
			Sell_Btn.SetActive(false);
		}
		// On the equip screen Use, Drop and Sell are hidden whatever the flags say, and only Equip
		// is offered.
		if(isequipscreen)
		{
			Use_Btn.SetActive(false);
			Drop_Btn.SetActive(false);	
			Sell_Btn.SetActive(false);
			Equip_Btn.SetActive(true);
		}
	}

	
	//Controller
	void Update()
	{

		// Keys are handled only while Exit or Back is visible with its Button enabled. The else-if
		// chain handles at most one key per frame, and Return tries Use, then Sell, then Equip.
		if(Exit_Btn.activeSelf==true && Exit_Btn.GetComponent<Button>().enabled==true
		||Back_Btn.activeSelf==true && Back_Btn.GetComponent<Button>().enabled==true)
		{
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.PageUp))
			{
				Ptr_ItemsWindow.GetComponent<ItemsWindow>().UpButton();
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.PageDown))
			{
				Ptr_ItemsWindow.GetComponent<ItemsWindow>().DownButton();
			}
			else if(Input.GetKeyDown(KeyCode.Return) && Use_Btn.activeSelf==true && Use_Btn.GetComponent<Button>().enabled==true)
			{
				ClickUseButton();
			}
			else if(Input.GetKeyDown(KeyCode.Return) && Sell_Btn.activeSelf==true && Sell_Btn.GetComponent<Button>().enabled==true)
			{
				ClickSellButton();
			}
			else if(Input.GetKeyDown(KeyCode.Return) && Equip_Btn.activeSelf==true && Equip_Btn.GetComponent<Button>().enabled==true)
			{
				ClickEquipButton();
			}
			else if(Input.GetKeyDown(KeyCode.O) && Sort_Btn.activeSelf==true && Sort_Btn.GetComponent<Button>().enabled==true)
			{
				Sort();
			}	
			else if(Input.GetKeyDown(KeyCode.U) && Use_Btn.activeSelf==true && Use_Btn.GetComponent<Button>().enabled==true)
			{
				ClickUseButton();
			}	
			else if(Input.GetKeyDown(KeyCode.B) && Back_Btn.activeSelf==true && Back_Btn.GetComponent<Button>().enabled==true)
			{
				ClickBackButton();
			}	
			else if(Input.GetKeyDown(KeyCode.D) && Drop_Btn.activeSelf==true && Drop_Btn.GetComponent<Button>().enabled==true)
			{
				ClickDropButton();
			}	
			else if(Input.GetKeyDown(KeyCode.S) && Sell_Btn.activeSelf==true && Sell_Btn.GetComponent<Button>().enabled==true)
			{
				ClickSellButton();
			}	
			else if(Input.GetKeyDown(KeyCode.N) && None_Btn.activeSelf==true && None_Btn.GetComponent<Button>().enabled==true)
			{
				ClickNoneButton();
			}	
			else if(Input.GetKeyDown(KeyCode.E) && Equip_Btn.activeSelf==true && Equip_Btn.GetComponent<Button>().enabled==true)
			{
				ClickEquipButton();
			}	
			else if(Input.GetKeyDown(KeyCode.I))
			{
				Ptr_ItemsWindow.GetComponent<ItemsWindow>().ItemInfoButton(Ptr_ItemsWindow.GetComponent<ItemsWindow>().selectedbutton);
			}	
			else if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
			{
                // Escape or Space close the window on every screen, including the equip screen
                // where Exit is hidden.
                Close();
			}	
			else if(Input.GetKeyDown(KeyCode.Alpha1)
					|| Input.GetKeyDown(KeyCode.Keypad1))
				{
					// Number keys 1 to 3 click list buttons 0 to 2.
					Ptr_ItemsWindow.GetComponent<ItemsWindow>().ClickButton(0);
				}
				else if(Input.GetKeyDown(KeyCode.Alpha2)
					|| Input.GetKeyDown(KeyCode.Keypad2))
				{
					Ptr_ItemsWindow.GetComponent<ItemsWindow>().ClickButton(1);
				}
				else if(Input.GetKeyDown(KeyCode.Alpha3)
					|| Input.GetKeyDown(KeyCode.Keypad3))
				{
					Ptr_ItemsWindow.GetComponent<ItemsWindow>().ClickButton(2);
				}			
		}
	}		

	//called when pressing exit button
	public void Close()
	{
        // Plays the sound, disables the window, then runs the caller's callback. Ptr_Close is
        // assigned only in Load.
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.ESC);          
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,false,false);
		Ptr_Close();
	}
	//called when pressing the sort button
	public void Sort()
	{
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.ESC);          
		// Sorts the saved backpack in place, then RefreshButtons redraws the list from it.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack.Sort();
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().RefreshButtons();
	}
	//show item info screen when clicking on an item
	public void OpenItemInfo()
	{
		// Keeps the backpack window enabled with its second flag false, opens the info window and
		// freezes list input. CloseItemInfo reverses all three steps.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo,true,true);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(true);
	}
	//close the item info screen and go back to backpack
	public void CloseItemInfo()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo,false,false);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(false);
	}
	/// <summary>
	/// newbutton true only means the selection moved, so nothing happens. False runs the default
	/// action: use if allowed, else sell, else equip. A use or sell the item refuses plays CANCEL
	/// instead.
	/// </summary>
	public void ClickItem(bool newbutton)
	{
		// Same focus test as Update, so clicks are ignored while a child window holds focus.
		if((Exit_Btn.activeSelf==false || Exit_Btn.GetComponent<Button>().enabled==false) && 
		(Back_Btn.activeSelf==false || Back_Btn.GetComponent<Button>().enabled==false))
		{
			return;
		}
		ItemSlotClass item=Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetSelectedItem();
		if(item.IsEmpty())
		{
			return;
		}	
		if(newbutton==false)
		{
			if(canuse)
			{
				if(item.item.CanUse(incombat))
				{
					UseItem(item);
				}
				else
				{
					Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.CANCEL);          
				}
			}
			else if(cansell)
			{
				if(item.item.CanSell())
				{
					// The price is for one unit of the item's basecost. The confirmation window
					// receives it along with the stack's count.
					SellItem(item,Ptr_Shop.GetItemSellPrice(item.item.basecost,1));			
				}	
				else
				{
					Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.CANCEL);          
				}			
			}
			else if(isequipscreen)
			{
				EquipItem(item);
			}
		}
	}
	//called when trying to sell item from the backpack
	public void ClickSellButton()
	{	
        // Plays the sound, then routes through ClickItem(false), which chooses the action from the
        // permission flags.
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.ESC);          		
		ClickItem(false);
	}
	//display the item sell confirm screen
	public void SellItem(ItemSlotClass Ptr_Item,int value)
	{
		// Hands focus to the confirmation window and freezes the list; SellYes and SellNo restore
		// both.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm,true,true);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(true);
		Ptr_ItemConfirmWindowObj.GetComponent<ItemConfirmWindow>().Load("出售",Ptr_Item,value,Ptr_Item.number,true,new ItemConfirmWindow.Ptr_Function1(SellYes),new ItemConfirmWindow.Ptr_Function2(SellNo));			
	}
	//called when clicking yes to item sell confirm screen
	public void SellYes(ItemSlotClass Ptr_Item,int num)
	{	
		// SellItemToShop receives the save data's gold and backpack. On failure only CANCEL plays,
		// and the confirmation window stays open for another choice.
		if(Ptr_Shop.SellItemToShop(Ptr_Item,num,Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold,Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack))
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.COMBATKILL);        				
			Ptr_ItemsWindow.GetComponent<ItemsWindow>().RefreshButtons();
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,true);
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm,false,false);
			Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(false);
			// Writes the new gold total straight into the shop window's gold label, taken from
			// save data.
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Shop.GetComponent<ShopWindow>().Ptr_PlayerGold.GetComponent<Text>().text=Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count().ToString();
			ClickItem(true);
            // Logs an analytics event keyed by the current map, with the item name and quantity
            // sold.
            Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map "+Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap, "出售"+Ptr_Item.item.name+" x "+num, "", 0);
		}
		else
		{
					Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.CANCEL);        				
		}
	}
	//called when pressing no to item sell confirm screen
	public void SellNo()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm,false,false);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(false);
	}
	//called when trying to drop item from backback
	public void ClickDropButton()
	{
		// Does nothing when no item is selected. Otherwise it opens the same confirmation window
		// as selling, with 0 in the value argument.
		ItemSlotClass item=Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetSelectedItem();
		if(item.IsEmpty())
		{
			return;
		}	
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.ESC);          				
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm,true,true);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(true);
		Ptr_ItemConfirmWindowObj.GetComponent<ItemConfirmWindow>().Load("丢弃",item,0,item.number,false,new ItemConfirmWindow.Ptr_Function1(DropYes),new ItemConfirmWindow.Ptr_Function2(DropNo));			
	}
	//called when clicking yes to drop item for item confirm window
	public void DropYes(ItemSlotClass Ptr_Item,int num)
	{
		// Removes the chosen quantity straight from the backpack with no shop involved, then
		// redraws the list and restores focus.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack.RemoveItem(Ptr_Item,num);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().RefreshButtons();
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm,false,false);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Shop.GetComponent<ShopWindow>().Ptr_PlayerGold.GetComponent<Text>().text=Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count().ToString();
		ClickItem(true);
	}
	//called when clicking no to drop item confirm screen
	public void DropNo()
	{
		// Cancels the drop: restores the backpack window and unfreezes the list without changing
		// the backpack.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack,true,true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm,false,false);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(false);
	}
	//called when clicking the use item button
	public void ClickUseButton()
	{
		// Does nothing when no item is selected, so no sound plays either.
		ItemSlotClass item=Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetSelectedItem();
		if(item.IsEmpty())
		{
			return;
		}	
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.ESC);          					
		UseItem(item);
	}
	//called when using items from the backpack
	public void UseItem(ItemSlotClass item)
	{
		// happiness is a bonus passed into the spell info. Outside combat it comes from the
		// party's ARTISAN skill use. In combat it is the current ARTISAN value of the unit now
		// moving, and TrainSkill is called only if that unit has the skill; otherwise it stays 0.
		SpellInfoClass	info=new SpellInfoClass(); 
		int happiness=0;    
		if(incombat==false)
		{
			happiness=Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.UsePartySkill((int)Skills.PrimarySkillType.ARTISAN,true);
		}
		else
		{
			CombatUnitClass unit=Ptr_CombatEngineObj.GetComponent<CombatEngine>().GetCurrentMovingUnit();
			if(unit.Ptr_OriginalUnit.Skills[(int)Skills.PrimarySkillType.ARTISAN].Has(true))
			{
				happiness=unit.Ptr_OriginalUnit.Skills[(int)Skills.PrimarySkillType.ARTISAN].GetCurrent();
				unit.Ptr_OriginalUnit.TrainSkill((int)Skills.PrimarySkillType.ARTISAN,0);
			}
		}
		// The shapeshift form is read only in combat and stays null outside it. Both combat
		// branches rely on Ptr_CombatEngineObj having a current moving unit.
		UnitClass shapeshift=null;
		if(incombat)
		{
			shapeshift=Ptr_CombatEngineObj.GetComponent<CombatEngine>().GetCurrentMovingUnit().Ptr_ShapeShift;
		}
		// Builds the spell info from the item, shapeshift, skill table and bonus, then hands it to
		// the spells window to cast.
		info.FromItem(item,shapeshift,Ptr_SkillLUT,happiness);			
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Spells.GetComponent<SpellsWindow>().CastSpell(info,incombat);
	}	
	public void EquipItem(ItemSlotClass Ptr_Item)
	{
		// Forwards the item and the slot stored by Load to the equip window.
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip.GetComponent<EquipWindow>().EquipItem(Ptr_Item,Ptr_EquipSlot);
	}
	public void ClickEquipButton()
	{
		// Does nothing when no item is selected.
		ItemSlotClass item=Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetSelectedItem();
		if(item.IsEmpty())
		{
			return;
		}
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.ESC);          		
		EquipItem(item);
	}
	public void ClickNoneButton()
	{
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.ESC);          		
		// Calls the same equip method with null in place of an item for the stored slot.
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Equip.GetComponent<EquipWindow>().EquipItem(null,Ptr_EquipSlot);
	}
	public void ClickBackButton()
	{
		// Close plays its own ESC sound before this method plays ESC again.
		Close();
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play((int)GlobalsClass.Sound.ESC);          
	}
}
