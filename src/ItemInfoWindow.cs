/*
 * Shows one backpack slot in detail: its name, count, value, description, icon, the stats that fit
 * its category and its item skills. Load fills every field and keeps the slot, an optional
 * ItemsWindow and a close callback; Close and a finished drop both end by calling that callback.
 * Dropping is a round trip through the confirm window, which calls back into DropYes or Cancel,
 * and both of those reset the two windows' enabled states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoWindow : MonoBehaviour {
	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_Window_ItemConfirm;
	public GameObject[] IconGFX;
	public GameObject NameObj;
	public GameObject NumberObj;
	public GameObject ValueObj;
	public GameObject DescObj;
	public GameObject IconObj;
	public GameObject GoldObj;
	public GameObject Exit_Btn;
	
	public GameObject Ptr_Damage;
	public GameObject Ptr_Range;
	public GameObject Ptr_Defense;
	public GameObject Ptr_Accuracy;
	public GameObject Ptr_Critical;
	public GameObject Ptr_Counter;
	public GameObject Ptr_Weight;
	public GameObject[] Ptr_Skills;
		
	/// <summary>
	/// May be null; DropYes only refreshes the list when one was given.
	/// </summary>
	ItemsWindow Ptr_ItemsWindow;

	ItemSlotClass Ptr_Item;

	int itemvalue;


	public delegate void Ptr_Function();
	Ptr_Function Ptr_CloseFunc;

	



	//start it off
	public void Load(int value, ItemSlotClass itemP, ItemsWindow Ptr_IW, Ptr_Function Ptr_C, bool showvalue)
	{
		Ptr_ItemsWindow = Ptr_IW;
		
		Ptr_Item = itemP;
		Ptr_CloseFunc = Ptr_C;
		itemvalue = value;
		
		SkillLUTClass SkillLUT = Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT;
		
		
		
		NameObj.GetComponent<Text>().text = Ptr_Item.item.name;
		NumberObj.GetComponent<Text>().text = Ptr_Item.number.ToString();
		ValueObj.GetComponent<Text>().text = itemvalue.ToString();
		
		GoldObj.SetActive(false);
		if(showvalue)
		GoldObj.SetActive(true);
		
		DescObj.GetComponent<Text>().text = ItemLUTClass.GetDescriptionString(Ptr_Item.item);
		
		// The result of GetIcon indexes IconGFX directly, so it must lie within that array.
		Sprite icon = IconGFX[Ptr_Item.item.GetIcon()].GetComponent<SpriteRenderer>().sprite as Sprite;
		IconObj.GetComponent<Image>().sprite = icon;
		
		
		// Visibility is set before the texts, so every stat text is filled in even when its label
		// stays hidden.
		SetStatsVisibilityBasedOnItem();
		
		Ptr_Damage.GetComponent<Text>().text = "伤害：" + Ptr_Item.item.damage;
		Ptr_Range.GetComponent<Text>().text = "射程：" + Ptr_Item.item.range;
		Ptr_Defense.GetComponent<Text>().text = "防御：" + Ptr_Item.item.defense;
		Ptr_Accuracy.GetComponent<Text>().text = "精准度：" + Ptr_Item.item.accuracy + "%";
		Ptr_Critical.GetComponent<Text>().text = "暴击：" + Ptr_Item.item.critical + "%";
		Ptr_Counter.GetComponent<Text>().text = "反击：" + Ptr_Item.item.counter + "%";
		Ptr_Weight.GetComponent<Text>().text = "速度损失：" + Ptr_Item.item.speedreduce + "%";
		
		for(int s=0; s<Ptr_Skills.Length; s++)
		{
			Ptr_Skills[s].SetActive(false);
		}
		
		// Bounded by both arrays, so item skills beyond the last label are not shown, and slots
		// whose type is 0 stay hidden.
		for(int s=0; s<Ptr_Item.item.skills.Length && s<Ptr_Skills.Length; s++)
		{
			if(Ptr_Item.item.skills[s].type != 0)
			{
				Ptr_Skills[s].SetActive(true);
				string name = SkillLUT.Table[((int)Ptr_Item.item.skills[s].type)].name;
				// Levels are shown divided by 10, so 25 reads 2.5; types 45, 46 and 47 are divided
				// by 100 instead, so 250 reads 2.5.
				float x = (float)Ptr_Item.item.skills[s].level;
				x/=10;
				
				int type = Ptr_Item.item.skills[s].type;
				if(type == 47 || type == 46 || type == 45) x/=10;
				
								
				Ptr_Skills[s].GetComponent<Text>().text = "(S): " +name + " " + x;
			}
		}
		
	}
	
	public Sprite GetIconForItem(ItemClass item)
	{
		Sprite icon = IconGFX[item.GetIcon()].GetComponent<SpriteRenderer>().sprite as Sprite;
		return(icon);
	}
	
	string GetRangeStat(int stat)
	{
		// Builds a signed string from a value in hundredths, so -150 gives " - 1.5" and 200 gives
		// " + 2".
		string rtn = " + ";
		if(stat < 0)
			rtn = " - ";

		float x = Mathf.Abs(stat);
		rtn += (x/100);
		return(rtn);
	}
	
	void Update()
	{
		// Escape and Space close the window only while the Exit button is active and enabled.
		if(!Exit_Btn.activeSelf || !Exit_Btn.GetComponent<Button>().enabled) return;
		
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
		{
			Close();
			return;
		}
			
		
	}
	
	
	void SetStatsVisibilityBasedOnItem()
	{
		// Everything is hidden first and each matching category then turns its own stats on, so an
		// item in several categories shows the union of their stats.
		Ptr_Damage.SetActive(false);
		Ptr_Range.SetActive(false);
		Ptr_Defense.SetActive(false);
		Ptr_Accuracy.SetActive(false);
		Ptr_Critical.SetActive(false);
		Ptr_Counter.SetActive(false);
		Ptr_Weight.SetActive(false);
		
		for(int s=0; s<Ptr_Skills.Length; s++)
		{
			Ptr_Skills[s].SetActive(false);
		}
		
		//weapon
		if(Ptr_Item.MatchesCategory(4))
		{
			Ptr_Damage.SetActive(true);
			Ptr_Range.SetActive(true);
			Ptr_Defense.SetActive(true);
			Ptr_Accuracy.SetActive(true);
			Ptr_Critical.SetActive(true);
			Ptr_Counter.SetActive(true);
			Ptr_Weight.SetActive(true);
		}
		
		//staff
		if(Ptr_Item.MatchesCategory(7))
		{
			Ptr_Range.SetActive(true);
			Ptr_Damage.SetActive(true);
			Ptr_Critical.SetActive(true);
			Ptr_Weight.SetActive(true);
		}
		
		//shield
		if(Ptr_Item.MatchesCategory(15))
		{
			Ptr_Defense.SetActive(true);
			Ptr_Weight.SetActive(true);
		}

	}
	
	
	//destroy this window
	public void Close()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		Ptr_CloseFunc();
	}
	
	
	public void Drop()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		// The confirm window is enabled, and the info window gets different flags while the
		// confirmation is open; DropYes and Cancel set both back.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo, true, false);
		// The quantity runs from 0 up to the slot's count, and the confirm window answers through
		// DropYes or Cancel.
		Ptr_Window_ItemConfirm.GetComponent<ItemConfirmWindow>().Load("丢弃", Ptr_Item, 0, Ptr_Item.number, false, new ItemConfirmWindow.Ptr_Function1(DropYes), new ItemConfirmWindow.Ptr_Function2(Cancel));
	}
	
	/// <summary>
	/// Removes the item set at Load, not Ptr_I, then refreshes the item list, if it was opened from
	/// one, before closing.
	/// </summary>
	public void DropYes(ItemSlotClass Ptr_I, int num)
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		// num is the quantity chosen in the confirm window.
		Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack.RemoveItem(Ptr_Item, num);
		if(Ptr_ItemsWindow != null)
		Ptr_ItemsWindow.RefreshButtons();
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm, false,false);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo, true,true);
		
		Ptr_CloseFunc();
	}
	
	public void Cancel()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemConfirm, false,false);
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ItemInfo, true,true);
	}
	
}
