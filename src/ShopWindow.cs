/*
 * Runs a shop screen. Load binds a shop and, on its first call, builds the owner portrait and item
 * list. It passes callbacks into ItemsWindow, so selection changes come back through
 * SelectButtonSlot and UpdateItemInfo. Update turns keys into navigation, buy, sell, info and
 * close actions. Buying, selling and item info each disable the shop window, freeze the list and
 * party buttons, and open a second window. That window gets a callback (StopBuying, StopSelling or
 * CloseItemInfo) that reverses those steps. UpdateItemInfo rebuilds the dialog, buy button state
 * and equipped-item comparison from the selected item and party member.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWindow : MonoBehaviour 
{
	/// <summary>
	/// Supplies the MapEngine that every method uses for save data, sound, music, analytics and
	/// window switching.
	/// </summary>
	public GameObject Ptr_MapEngineObj;

	public GameObject Ptr_PlayerUnitPanel;
	public GameObject Ptr_ItemsWindowObj;

	public GameObject Ptr_Window_ItemConfirm;

	public GameObject Ptr_EquipSlot1;
	public GameObject Ptr_EquipSlot2;

	public GameObject Ptr_Buy_Btn;
	public GameObject Ptr_Sell_Btn;
	public GameObject Ptr_Close_Btn;

	public GameObject Ptr_DialogBG;
	public GameObject Ptr_Dialog;
	public GameObject Ptr_PlayerGold;

	public GameObject Ptr_ShopBG;
	/// <summary>
	/// OwnerButton and Ptr_ItemsWindow are created by the first Load and reused afterwards, and
	/// initialized records that they exist.
	/// </summary>
	private GameObject OwnerButton;
	private GameObject Ptr_ItemsWindow;
	private bool initialized = false;

	/// <summary>
	/// Set by Load and read by every price, buy, sell and analytics call, so Load must run before
	/// any other public method.
	/// </summary>
	private ShopsClass.Shop Ptr_Shop;

	public void Load(ShopsClass.Shop shopP)
	{
		// The entry event is keyed by the current map and the owner's name, and is logged on every
		// Load, including repeat visits.
		Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map " + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap, "已进入" + shopP.owner.name, "", 0);

		Ptr_Shop = shopP;

		// Creation happens only once, so a later Load for another shop reuses both objects and
		// swaps their content through ItemsWindow.Load and SetUnitShop.
		if(initialized == false)
		{
			initialized = true;
			OwnerButton = MapEngine.MakeCopyOfObj(Ptr_MapEngineObj.GetComponent<MapEngine>().UnitGFXObj);
			OwnerButton.name = "拥有者";
			OwnerButton.transform.SetParent(Ptr_ShopBG.transform);
			OwnerButton.GetComponent<UnitGFXClass>().Init(0, "GUI", false);
			OwnerButton.GetComponent<UnitGFXClass>().SetPos(new DVec2(0.6f, 2.7f));

			// Local position and scale are set after parenting, so the offset (20, -115) is
			// relative to this shop object.
			Ptr_ItemsWindow = Instantiate (Ptr_ItemsWindowObj, new Vector3(0,0,0), Quaternion.identity);
			Ptr_ItemsWindow.name = "ItemsWindow";
			Ptr_ItemsWindow.transform.SetParent(this.gameObject.transform);
			Ptr_ItemsWindow.transform.localPosition = new Vector2(20f, -115f);
			Ptr_ItemsWindow.transform.localScale = new Vector3(1,1,1);
			Ptr_ItemsWindow.SetActive(true);
		}

		// Hands over the shop's bag and the shop itself along with four callbacks, so the item
		// list drives selection, info refresh and the info window through this class.
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().Load(true, 0, false, false, false, true, false, false, true, false, Ptr_Shop.bag, Ptr_Shop, SelectButtonSlot, UpdateItemInfo, OpenItemInfo, CloseItemInfo, null);
		// Controller focus starts on the item list, with the party panel unfocused.
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SelectWithController(true);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectWithController(false);

		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(5); // Shop
		Ptr_ShopBG.SetActive(true);
		Ptr_Dialog.GetComponent<Text>().text = "你想要买什么？";

		OwnerButton.GetComponent<UnitGFXClass>().SetUnitShop(Ptr_Shop.owner);

		Ptr_MapEngineObj.GetComponent<MapEngine>().Music.Play(15, false);

		// The sell button is shown only when the shop allows selling, and Update's S key checks
		// activeSelf, so a hidden button also blocks selling from the keyboard.
		Ptr_Sell_Btn.SetActive(Ptr_Shop.cansell);
		Ptr_PlayerGold.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count().ToString();
		// Selects party member 0 so that UpdateItemInfo has a player button to compare equipment
		// against.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(0, false);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(true, false);

		// Resets the list to its first slot; SelectButtonSlot(true) only sets focus and never
		// buys, then UpdateItemInfo fills the dialog for that slot.
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().selectedbutton = 0;
		SelectButtonSlot(true);
		UpdateItemInfo();
	}

	private void Update () 
	{
		// All keyboard handling is gated on the close button being active with its Button enabled,
		// so the shop ignores keys whenever that button is off.
		if(Ptr_Close_Btn.activeSelf == false || Ptr_Close_Btn.GetComponent<Button>().enabled == false)
			return;

		// Up and Down go to whichever panel holds controller focus; moving in the party panel also
		// calls SelectPlayerUnit so the comparison follows the new member.
		if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.PageUp))
		{
			if(Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetControllerSelected() == true)
			{
				Ptr_ItemsWindow.GetComponent<ItemsWindow>().UpButton();
			}else{
				Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().UpButton();
				SelectPlayerUnit();
			}
			return;
		}
		if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.PageDown))
		{
			if(Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetControllerSelected() == true)
			{
				Ptr_ItemsWindow.GetComponent<ItemsWindow>().DownButton();
			}else{
				Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().DownButton();
				SelectPlayerUnit();
			}
			return;
		}

		// Left and Right only move controller focus between the party panel and the item list.
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Ptr_ItemsWindow.GetComponent<ItemsWindow>().SelectWithController(false);
			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectWithController(true);
			return;
		}
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			Ptr_ItemsWindow.GetComponent<ItemsWindow>().SelectWithController(true);
			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectWithController(false);
			return;
		}

		// S sells only while the sell button is both visible and enabled.
		if(Input.GetKeyDown(KeyCode.S) && Ptr_Sell_Btn.activeSelf == true && Ptr_Sell_Btn.GetComponent<Button>().enabled == true)
		{
			SellPlayerItems();
			return;
		}

		if(Input.GetKeyDown(KeyCode.I))
		{
			Ptr_ItemsWindow.GetComponent<ItemsWindow>().ItemInfoButton( Ptr_ItemsWindow.GetComponent<ItemsWindow>().selectedbutton);
			return;
		}
		// B or Return buys only when UpdateItemInfo has left the buy button active and enabled;
		// otherwise the frame falls through to the later checks.
		if(Input.GetKeyDown(KeyCode.B) || Input.GetKeyDown(KeyCode.Return))
		{
			if(Ptr_Buy_Btn.activeSelf == true && Ptr_Buy_Btn.GetComponent<Button>().enabled == true)
			{
				BuyItem();
				return;
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
		{
			Close();
			return;
		}

		// Number keys 1 to 3 press item list buttons 0 to 2.
		if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
		{
			Ptr_ItemsWindow.GetComponent<ItemsWindow>().ClickButton(0);
			return;
		}
		if(Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
		{
			Ptr_ItemsWindow.GetComponent<ItemsWindow>().ClickButton(1);
			return;
		}
		if(Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
		{
			Ptr_ItemsWindow.GetComponent<ItemsWindow>().ClickButton(2);
			return;
		}

		// Returns the index of a clicked party button, or -1 when none was clicked this frame.
		int clickedbutton = Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().CheckForClickOnPartyButton();

		if(clickedbutton != -1)
		{
			Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(clickedbutton, true);
			SelectPlayerUnit();
		}

		// The gold label is refreshed only on frames that reach this line, because every handled
		// key returns earlier.
		Ptr_PlayerGold.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count().ToString();
	}

	public void Close()
	{
		// Logs the leave event before the shop is hidden, using the same map key as the entry
		// event.
		Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map " + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap, "离开" + Ptr_Shop.owner.name, "", 0);

		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		Ptr_ShopBG.SetActive(false);
		// Switches back to window 1 and restores the map's music and entry animation.
		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(1); // Map

		Ptr_MapEngineObj.GetComponent<MapEngine>().PlayMusicForMap();

		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().EnterMapAnim();
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
		// Clears the party selection with -1 and freezes the item list so it takes no input while
		// hidden.
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(-1, false);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(true);
	}

	public void SellPlayerItems()
	{
		// The shop stays shown but disabled while the backpack becomes the enabled window;
		// StopSelling reverses each of these steps.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Shop, true, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack, true, true);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(true);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(false, false);

		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

		// open player backpack
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().SetPos(new Vector2(70f,0f));
		// The backpack is opened with this shop and StopSelling as its return callback.
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().Load(0, true, "出售", false, true, false, true, false, false, true, null, Ptr_Shop, StopSelling);
	}

	public void StopSelling()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Shop, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Backpack, false, false);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(false);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(true, false);

		// Redraws the item list after the backpack closes.
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().RefreshButtons();
	}

	/// <summary>
	/// Plays a sound and performs OpenItemInfo's window swap before loading the given item, with
	/// CloseItemInfo as the way back.
	/// </summary>
	public void OpenEquippedItemInfo(ItemSlotClass Ptr_Item)
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		OpenItemInfo();
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo.GetComponent<ItemInfoWindow>().Load(0, Ptr_Item ,null ,CloseItemInfo, false);
	}

	/// <summary>
	/// Shows the item info window above the disabled shop, and blocks list and party input until
	/// CloseItemInfo runs.
	/// </summary>
	public void OpenItemInfo()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Shop, true, false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo, true, true);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(true);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(false, false);
	}

	/// <summary>
	/// Exact reverse of OpenItemInfo.
	/// </summary>
	public void CloseItemInfo()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Shop, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo, false, false);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(false);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(true, false);
	}

	public void BuyItem()
	{
		ItemSlotClass Ptr_Item = Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetSelectedItem();

		// An empty slot returns before any window changes, so there is nothing to undo.
		if(Ptr_Item.IsEmpty() == true)
			return;

		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Shop, true, false);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm, true, true);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(false, false);

		int buyprice = Ptr_Shop.GetItemBuyPrice(Ptr_Item.item.basecost, 1);
		// Integer gold divided by the unit price, capped at the stock count. For example, 250 gold
		// at price 60 gives 4, and stock of 3 caps it to 3. Gold below the price gives 0.
		int max_amount = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count() / buyprice;
		if(max_amount > Ptr_Item.number)
		{
			max_amount = Ptr_Item.number;
		}
		// The confirm window calls BuyYes with a chosen quantity, or StopBuying to cancel.
		Ptr_Window_ItemConfirm.GetComponent<ItemConfirmWindow>().Load("购买", Ptr_Item, buyprice, max_amount, true, BuyYes, StopBuying);
	}

	public void BuyYes(ItemSlotClass Ptr_Item ,int num)
	{
		// On success the confirm window is closed and the list refreshed through StopBuying, then
		// the purchase is logged with its name and quantity.
		if(Ptr_Shop.BuyItemFromShop(Ptr_Item, num, Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold,  Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack) == true)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(11);
			StopBuying();
			Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map " + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap, "已购买" + Ptr_Item.item.name + " x " + num, "", 0);
		}else{
			// On failure only sound 22 plays, and the confirm window stays open.
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
		}
	}

	/// <summary>
	/// Reverses BuyItem's window and input changes, then redraws the list so changed stock shows.
	/// </summary>
	public void StopBuying()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Shop, true, true);
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SetFreezeInput(false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm, false, false);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(true, false);

		Ptr_ItemsWindow.GetComponent<ItemsWindow>().RefreshButtons();
	}

	public void UpdateItemInfo()
	{
		// Starts from the sold-out default: buy button and both slots hidden, dialog centred and
		// background 870x130. Every early return leaves this state.
		Ptr_Buy_Btn.SetActive(false);
		Ptr_EquipSlot1.SetActive(false);
		Ptr_EquipSlot2.SetActive(false);

		Ptr_Dialog.GetComponent<Text>().text = "抱歉，卖光了。";
		Ptr_Dialog.transform.localPosition = new Vector2(0f,0f);
		Ptr_DialogBG.GetComponent<RectTransform>().sizeDelta = new Vector2(870,130);

		ItemSlotClass Ptr_Item = Ptr_ItemsWindow.GetComponent<ItemsWindow>().GetSelectedItem();

		if(Ptr_Item.IsEmpty() == true)
			return;

		int playerbutton = Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetSelectedButton();

		// Comparison needs both an item list selection and a party member, since the party index
		// reads PlayerParty.members directly.
		if(Ptr_ItemsWindow.GetComponent<ItemsWindow>().selectedbutton != -1 && playerbutton != -1)
		{
			UnitClass Ptr_Unit = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members[playerbutton];

			Ptr_ItemsWindow.GetComponent<ItemsWindow>().ResetButtonColors();

			// The buy button is shown bright and enabled first, then greyed and disabled if gold
			// cannot cover one unit.
			Ptr_Buy_Btn.SetActive(true);
			Ptr_Buy_Btn.GetComponent<Button>().enabled = true;
			Ptr_Buy_Btn.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
			Ptr_Buy_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(1f,1f,1f,1f);

			int price = Ptr_Shop.GetItemBuyPrice(Ptr_Item.item.basecost, 1);
			if(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count() < price)
			{
				Ptr_Buy_Btn.GetComponent<Image>().color = new Color(.5f,.5f,.5f,1f);
				Ptr_Buy_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(.5f,.5f,.5f,1f);
				Ptr_Buy_Btn.GetComponent<Button>().enabled = false;
			}

			Ptr_Dialog.GetComponent<Text>().text = ItemLUTClass.GetDescriptionString(Ptr_Item.item);
            // Appends how many items of the same type the backpack already holds.
            Ptr_Dialog.GetComponent<Text>().text += "你当前拥有" + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack.CountItemsOfSameType(Ptr_Item) + "份该物品。";
			Ptr_Dialog.transform.localPosition = new Vector2(0f,0f);
			Ptr_DialogBG.GetComponent<RectTransform>().sizeDelta = new Vector2(870,130);
			

			// Each equipment branch below moves the dialog up 55 and enlarges the background to
			// 200 to make room for the slots.
			if(Ptr_Item.MatchesCategory(4) == true || Ptr_Item.MatchesCategory(7) == true|| Ptr_Item.MatchesCategory(12) == true)
			{
				Ptr_Dialog.transform.localPosition = new Vector2(0f,55f);
				Ptr_DialogBG.GetComponent<RectTransform>().sizeDelta = new Vector2(870,200);

				Ptr_EquipSlot1.SetActive(true);
				Ptr_EquipSlot1.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.LHand, Ptr_Unit.name + "- 左手" ,false, true);
				Ptr_EquipSlot2.SetActive(true);
				Ptr_EquipSlot2.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.RHand, Ptr_Unit.name + "- 右手", false, true);

				// If a hand item matches category 3, it is shown in both slots with the flags
				// reversed. This override runs after the plain hand slots, so it replaces the
				// other hand's display.
				if(Ptr_Unit.LHand.MatchesCategory(3) == true)
				{
					Ptr_EquipSlot2.SetActive(true);
					Ptr_EquipSlot2.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.LHand, Ptr_Unit.name + "- 右手" , true, false);
				}
				if(Ptr_Unit.RHand.MatchesCategory(3) == true)
				{
					Ptr_EquipSlot1.SetActive(true);
					Ptr_EquipSlot1.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.RHand, Ptr_Unit.name + "- 左手", true, false);
				}
			}

			// Items in category 9 are compared against the Body slot only.
			if(Ptr_Item.MatchesCategory(9) == true)
			{
				Ptr_Dialog.transform.localPosition = new Vector2(0f,55f);
				Ptr_DialogBG.GetComponent<RectTransform>().sizeDelta = new Vector2(870,200);

				Ptr_EquipSlot1.SetActive(true);
				Ptr_EquipSlot1.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.Body, Ptr_Unit.name + "- 身体", false, true);
			}

			// Type 17 is compared against Head and is the only branch that adds a header line to
			// the dialog.
			if(Ptr_Item.item.type == 17)
			{
				Ptr_Dialog.GetComponent<Text>().text += "\n" + Ptr_Unit.name + "当前已装备：";
				Ptr_Dialog.transform.localPosition = new Vector2(0f,55f);
				Ptr_DialogBG.GetComponent<RectTransform>().sizeDelta = new Vector2(870,200);

				Ptr_EquipSlot1.SetActive(true);
				Ptr_EquipSlot1.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.Head, Ptr_Unit.name + "- 头部", false, true);
			}

			// Type 15 is compared against the Feet slot.
			if(Ptr_Item.item.type == 15)
			{
				Ptr_Dialog.transform.localPosition = new Vector2(0f,55f);
				Ptr_DialogBG.GetComponent<RectTransform>().sizeDelta = new Vector2(870,200);

				Ptr_EquipSlot1.SetActive(true);
				Ptr_EquipSlot1.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.Feet, Ptr_Unit.name + "- 腿部", false, true);
			}

			// Type 9 fills both slots with the two charm slots.
			if(Ptr_Item.item.type == 9)
			{
				Ptr_Dialog.transform.localPosition = new Vector2(0f,55f);
				Ptr_DialogBG.GetComponent<RectTransform>().sizeDelta = new Vector2(870,200);

				Ptr_EquipSlot1.SetActive(true);
				Ptr_EquipSlot1.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.Charm1, Ptr_Unit.name + "- 护符 1", false, true);
				Ptr_EquipSlot2.SetActive(true);
				Ptr_EquipSlot2.GetComponent<ShopEquipSlot>().PutItem(Ptr_Unit.Charm2, Ptr_Unit.name + "- 护符 2", false, true);
			}
		}
	}

	/// <summary>
	/// Moves focus to the party panel and rebuilds the comparison for the newly selected member.
	/// </summary>
	public void SelectPlayerUnit()
	{
		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SelectWithController(false);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectWithController(true);

		UpdateItemInfo();
	}

	/// <summary>
	/// Item list callback, gated on the close button like Update, so it does nothing while a
	/// sub-window is open.
	/// </summary>
	public void SelectButtonSlot(bool newbutton)
	{
		if(Ptr_Close_Btn.activeSelf == false || Ptr_Close_Btn.GetComponent<Button>().enabled == false)
			return;

		Ptr_ItemsWindow.GetComponent<ItemsWindow>().SelectWithController(true);
		Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectWithController(false);

		// When newbutton is false, it buys if the buy button is usable and otherwise plays sound
		// 22; when true, it only moves focus.
		if(newbutton == false)
		{
			if(Ptr_Buy_Btn.activeSelf == true && Ptr_Buy_Btn.GetComponent<Button>().enabled == true)
			{
				BuyItem();
			}else{
				Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
			}
		}
	}
}
