using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Scrolling list of a bag's items (three slots over the list) used inside the backpack and shop
/// windows. The owner window forwards keys to it and gets told through the callbacks when an item
/// is selected, activated or shown in the info window.
/// </summary>
public class ItemsWindow : MonoBehaviour
{
	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_ItemSlotObj;	// slot prefab with ItemDrag and ItemDrop
	public GameObject Ptr_ItemBox;
	public GameObject Slider;
	public GameObject Up_Btn;
	public GameObject Down_Btn;

	/// <summary>
	/// newbutton is true when another slot became selected, false when the selected slot was
	/// clicked again.
	/// </summary>
	public delegate void Ptr_FuncClickItem(bool newbutton);
	public delegate void Ptr_Function();
	public delegate void Ptr_UseItemFunc(ItemSlotClass item);

	/// <summary>
	/// Visible slot (0-2) holding the selected item; the item is ItemList[index + selectedbutton].
	/// -1 when the list is empty.
	/// </summary>
	public int selectedbutton = 0;

	GameObject[] ItemButtons = new GameObject[3];
	bool initialized = false;

	List<ItemSlotClass> ItemList = new List<ItemSlotClass>();
	int index = 0;

	BagClass Ptr_Bag;
	ShopsClass.Shop Ptr_Shop;
	int category;
	bool incombat;
	bool canswap;
	bool isbuying;
	bool isselling;
	bool showgold;

	Ptr_FuncClickItem Ptr_ClickItem;
	Ptr_Function Ptr_Update;
	Ptr_Function Ptr_OpenInfo;
	Ptr_Function Ptr_CloseInfo;

	bool freezeinput = false;
	bool controllerselected = false;

	int draggingitem = -1;
	int presseditem = -1;

	Color32 BflashColor = new Color32(103, 81, 221, 255);
	bool bflash_updown = true;
	float bflash_timer = 0f;
	float bflash_timerMAX = 0.2f;
	float Timer_scroll = 0f;

	/// <summary>
	/// Shows bag's items of category cat (0: all). buy/sell make the slots show the shop's buy or
	/// sell price, gold shows the price box. swap lets items be dragged onto each other to reorder
	/// or stack them. The other permissions are the owner's to check.
	/// </summary>
	public void Load(bool resetpositions, int cat, bool combat, bool swap, bool drop, bool buy, bool sell, bool use, bool gold, bool equip,
		BagClass bag, ShopsClass.Shop shop, Ptr_FuncClickItem click, Ptr_Function update, Ptr_Function openinfo, Ptr_Function closeinfo, Ptr_UseItemFunc use_f)
	{
		if (resetpositions)
		{
			index = 0;
			selectedbutton = 0;
			Slider.GetComponent<Scrollbar>().value = 0;
		}

		Ptr_Bag = bag;
		Ptr_Shop = shop;
		category = cat;
		incombat = combat;
		canswap = swap;
		isbuying = buy;
		isselling = sell;
		showgold = gold;

		Ptr_ClickItem = click;
		Ptr_Update = update;
		Ptr_OpenInfo = openinfo;
		Ptr_CloseInfo = closeinfo;

		if (!initialized)
		{
			initialized = true;
			for (int i = 0; i < ItemButtons.Length; i++)
			{
				ItemButtons[i] = MakeItemSlot(i);
				ItemButtons[i].GetComponent<ItemDrag>().Init(i);
				ItemButtons[i].GetComponent<ItemDrop>().button = i;
				ItemButtons[i].GetComponent<ItemDrag>().SetFunctions(ClickButton, ItemInfoButton, DragItem, PressItem, SwapDragItemWithButton, StopPressingItem, StopDraggingItem);
			}
		}

		for (int i = 0; i < ItemButtons.Length; i++)
		{
			ItemButtons[i].GetComponent<ItemDrag>().dragenabled = canswap;
		}

		draggingitem = -1;
		presseditem = -1;
		SetFreezeInput(false);
		RefreshButtons();
	}

	GameObject MakeItemSlot(int num)
	{
		GameObject slot = Instantiate(Ptr_ItemSlotObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		slot.name = "物品槽 -" + num;
		slot.transform.SetParent(Ptr_ItemBox.transform);
		slot.transform.localScale = new Vector3(1, 1, 1);
		return slot;
	}

	public ItemSlotClass GetSelectedItem()
	{
		int i = GetItemIndex();
		if (i < 0 || i >= ItemList.Count)
		{
			return new ItemSlotClass();
		}
		return ItemList[i];
	}

	/// <summary>
	/// Position of the selected item in the list, -1 when nothing is selected.
	/// </summary>
	public int GetItemIndex()
	{
		if (selectedbutton == -1)
		{
			return -1;
		}
		return index + selectedbutton;
	}

	public int CountItems()
	{
		return ItemList.Count;
	}

	public bool GetControllerSelected()
	{
		return controllerselected;
	}

	/// <summary>
	/// on: the keys steer this list and the selected slot flashes.
	/// </summary>
	public void SelectWithController(bool on)
	{
		controllerselected = on;
		if (!on)
		{
			ResetButtonColors();
		}
	}

	public void SetFreezeInput(bool freeze)
	{
		freezeinput = freeze;
		if (!initialized)
		{
			return;
		}
		for (int i = 0; i < ItemButtons.Length; i++)
		{
			ItemButtons[i].GetComponent<ItemDrag>().SetFreezeInput(freeze);
		}
	}

	/// <summary>
	/// Back to the slots' own colours, keeping the pressed highlight.
	/// </summary>
	public void ResetButtonColors()
	{
		for (int i = 0; i < ItemButtons.Length; i++)
		{
			ItemButtons[i].GetComponent<ItemDrag>().ResetColor();
			if (presseditem == index + i)
			{
				ItemButtons[i].GetComponent<ItemDrag>().SetColor(new Color(1f, .9f, .7f, 1f));
			}
		}
	}

	int GetValue(ItemSlotClass item)
	{
		if (isbuying)
		{
			return Ptr_Shop.GetItemBuyPrice(item.item.basecost, 1);
		}
		if (isselling)
		{
			return Ptr_Shop.GetItemSellPrice(item.item.basecost, 1);
		}
		return 0;
	}

	void Update()
	{
		if (freezeinput || !initialized)
		{
			return;
		}

		// dragging a copy past the top or bottom of the box scrolls, once per 0.1 s
		Timer_scroll += Time.deltaTime;
		if (Timer_scroll > .1f)
		{
			Timer_scroll = 0f;
			for (int i = 0; i < ItemButtons.Length; i++)
			{
				if (ItemButtons[i].GetComponent<ItemDrag>().isdragging)
				{
					DragButton(ItemButtons[i].GetComponent<ItemDrag>().GetCopyPosition());
				}
			}
		}

		float wheel = Input.GetAxis("Mouse ScrollWheel");
		if (wheel > 0)
		{
			SliderBtn(true, false);
		}
		else if (wheel < 0)
		{
			SliderBtn(false, false);
		}

		if (controllerselected && selectedbutton != -1)
		{
			bflash_timer += Time.deltaTime;
			if (bflash_timer >= bflash_timerMAX)
			{
				bflash_timer = 0;
				bflash_updown = !bflash_updown;
			}
			Color32 origColor = ItemButtons[selectedbutton].GetComponent<ItemDrag>().GetOrigColor();
			Color32 alterColor;
			if (bflash_updown)
			{
				alterColor = Color32.Lerp(BflashColor, origColor, bflash_timer * 5);
			}
			else
			{
				alterColor = Color32.Lerp(origColor, BflashColor, bflash_timer * 5);
			}
			ItemButtons[selectedbutton].GetComponent<ItemDrag>().SetColor(alterColor);
		}
	}

	void DragButton(Vector2 position)
	{
		float top = Ptr_ItemBox.GetComponent<RectTransform>().rect.height / 2;
		if (position.y > top)
		{
			SliderBtn(true, false);
		}
		else if (position.y < -top)
		{
			SliderBtn(false, false);
		}
	}

	public void UpButton()
	{
		SliderBtn(true, true);
	}

	public void DownButton()
	{
		SliderBtn(false, true);
	}

	/// <summary>
	/// Moves the selection one item; at the top or bottom slot the list scrolls instead.
	/// </summary>
	void SliderBtn(bool up, bool soundyes)
	{
		if (ItemList.Count < 1)
		{
			return;
		}
		if (soundyes)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		}
		if (up)
		{
			selectedbutton--;
			if (selectedbutton < 0)
			{
				selectedbutton = 0;
				index--;
			}
		}
		else
		{
			selectedbutton++;
			if (selectedbutton > ItemButtons.Length - 1)
			{
				selectedbutton = ItemButtons.Length - 1;
				index++;
			}
		}
		RefreshButtons();
	}

	/// <summary>
	/// The slider was dragged: the list shows the page at its position.
	/// </summary>
	public void MoveSlider()
	{
		int max = ItemList.Count - ItemButtons.Length;
		if (max < 0)
		{
			max = 0;
		}
		index = Mathf.Clamp((int)(Slider.GetComponent<Scrollbar>().value * max), 0, max);
		RefreshButtons();
	}

	/// <summary>
	/// A click on a slot selects it; a click on the selected slot activates its item.
	/// </summary>
	public void ClickButton(int b)
	{
		if (freezeinput)
		{
			return;
		}
		if (!ItemButtons[b].activeSelf)
		{
			return;
		}
		if (b == selectedbutton)
		{
			// The owner decides what activating does (use, sell, equip, buy), after checking that
			// it has the focus.
			Ptr_ClickItem(false);
		}
		else
		{
			selectedbutton = b;
			ResetButtonColors();
			Ptr_Update();
			Ptr_ClickItem(true);
		}
	}

	/// <summary>
	/// Selects slot b and shows its item in the item info window.
	/// </summary>
	public void ItemInfoButton(int b)
	{
		if (b == -1 || !ItemButtons[b].activeSelf)
		{
			return;
		}
		if (b != selectedbutton)
		{
			selectedbutton = b;
			ResetButtonColors();
			Ptr_Update();
		}
		ItemSlotClass item = GetSelectedItem();
		Ptr_OpenInfo();
		Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo.GetComponent<ItemInfoWindow>().Load(GetValue(item), item, this, () => Ptr_CloseInfo(), showgold);
	}

	void PressItem(int b)
	{
		presseditem = b + index;
		RefreshButtons();
	}

	void StopPressingItem()
	{
		presseditem = -1;
		RefreshButtons();
	}

	void DragItem(int b)
	{
		draggingitem = b + index;
		RefreshButtons();
	}

	void StopDraggingItem()
	{
		draggingitem = -1;
		RefreshButtons();
	}

	/// <summary>
	/// The dragged item and the one under slot b change places in the bag, or stack together.
	/// </summary>
	void SwapDragItemWithButton(int b)
	{
		if (draggingitem == -1 || b == -1)
		{
			return;
		}
		int i = b + index;
		if (i == draggingitem || i >= ItemList.Count)
		{
			return;
		}
		Ptr_Bag.SwapItems(ItemList[draggingitem], ItemList[i]);
	}

	/// <summary>
	/// Rebuilds the list from the bag and redraws the slots, then calls the update callback.
	/// </summary>
	public void RefreshButtons()
	{
		ItemList = new List<ItemSlotClass>();
		foreach (ItemSlotClass slot in Ptr_Bag.itemlist)
		{
			if (slot.IsEmpty())
			{
				continue;
			}
			if (!slot.MatchesCategory(category))
			{
				continue;
			}
			ItemList.Add(slot);
		}

		// keep the last page full
		if (index > ItemList.Count - ItemButtons.Length)
		{
			index = ItemList.Count - ItemButtons.Length;
		}
		if (index < 0)
		{
			index = 0;
		}
		if (ItemList.Count < 1)
		{
			selectedbutton = -1;
		}
		else
		{
			if (selectedbutton < 0)
			{
				selectedbutton = 0;
			}
			if (selectedbutton > ItemList.Count - 1)
			{
				selectedbutton = ItemList.Count - 1;
			}
		}

		int max = ItemList.Count - ItemButtons.Length;
		if (max < 1)
		{
			max = 1;
		}
		Slider.GetComponent<Scrollbar>().value = (float)index / max;

		bool scroll = ItemList.Count > ItemButtons.Length;
		Slider.SetActive(scroll);
		Up_Btn.SetActive(scroll);
		Down_Btn.SetActive(scroll);

		GameObject[] IconGFX = Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo.GetComponent<ItemInfoWindow>().IconGFX;
		for (int i = 0; i < ItemButtons.Length; i++)
		{
			int j = index + i;
			ItemButtons[i].SetActive(false);
			ItemButtons[i].GetComponent<ItemDrag>().ResetColor();
			if (j < ItemList.Count)
			{
				ItemButtons[i].SetActive(true);
				ItemButtons[i].GetComponent<ItemDrag>().Ptr_Button.SetActive(true);
				ItemButtons[i].GetComponent<ItemDrag>().SetItem(ItemList[j], j + 1, GetValue(ItemList[j]), incombat, showgold, IconGFX);
				if (draggingitem == j)
				{
					ItemButtons[i].GetComponent<ItemDrag>().Ptr_Button.SetActive(false);
				}
				if (presseditem == j)
				{
					ItemButtons[i].GetComponent<ItemDrag>().SetColor(new Color(1f, .9f, .7f, 1f));
				}
			}
		}

		Ptr_Update();
	}
}
