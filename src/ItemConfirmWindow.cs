using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal "how many?" prompt for buying, selling or dropping part of a stack. The caller opens and
/// closes the window; OK hands the item and the chosen number to its callback.
/// </summary>
public class ItemConfirmWindow : MonoBehaviour
{
	public delegate void Ptr_Function1(ItemSlotClass item, int number);
	public delegate void Ptr_Function2();

	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_Title;
	public GameObject Ptr_Name;
	public GameObject Ptr_Icon;
	public GameObject Ptr_Number;
	public GameObject Ptr_Value;		// total price of the chosen number
	public GameObject Ptr_GoldObj;		// price line, shown only with showvalue
	public GameObject Ok_Btn;
	public GameObject Cancel_Btn;

	ItemSlotClass Ptr_Item;
	int unitvalue;
	int maxnumber;
	int number;
	Ptr_Function1 Ptr_Yes;
	Ptr_Function2 Ptr_No;

	/// <summary>
	/// value is the price of one item; the number runs from 0 to max and starts at 1.
	/// </summary>
	public void Load(string title, ItemSlotClass item, int value, int max, bool showvalue, Ptr_Function1 yes, Ptr_Function2 no)
	{
		Ptr_Item = item;
		unitvalue = value;
		maxnumber = max;
		Ptr_Yes = yes;
		Ptr_No = no;

		// The key that opened the prompt must not also answer it this frame.
		Input.ResetInputAxes();

		number = 1;
		if (number > maxnumber)
		{
			number = maxnumber;
		}

		Ptr_Title.GetComponent<Text>().text = title;
		Ptr_Name.GetComponent<Text>().text = item.item.name;
		Ptr_Icon.GetComponent<Image>().sprite = Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo.GetComponent<ItemInfoWindow>().GetIconForItem(item.item);
		Ptr_GoldObj.SetActive(showvalue);
		RefreshNumber();
	}

	void RefreshNumber()
	{
		Ptr_Number.GetComponent<Text>().text = number + "/" + maxnumber;
		Ptr_Value.GetComponent<Text>().text = (unitvalue * number).ToString();
	}

	void Update()
	{
		if (!Ok_Btn.activeSelf || !Ok_Btn.GetComponent<Button>().enabled)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			ChangeNumber(1);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			ChangeNumber(-1);
		}
		else if (Input.GetKeyDown(KeyCode.PageUp))
		{
			ChangeNumber(10);
		}
		else if (Input.GetKeyDown(KeyCode.PageDown))
		{
			ChangeNumber(-10);
		}
		else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Y))
		{
			// The window behind gets focus back at once; it must not take this key too.
			Input.ResetInputAxes();
			Ok();
		}
		else if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.Space))
		{
			Input.ResetInputAxes();
			Cancel();
		}
	}

	void ChangeNumber(int amount)
	{
		number += amount;
		if (number > maxnumber)
		{
			number = maxnumber;
		}
		if (number < 0)
		{
			number = 0;
		}
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		RefreshNumber();
	}

	public void Increase()
	{
		ChangeNumber(1);
	}

	public void Decrease()
	{
		ChangeNumber(-1);
	}

	public void Ok()
	{
		Ptr_Yes(Ptr_Item, number);
	}

	public void Cancel()
	{
		Ptr_No();
	}
}
