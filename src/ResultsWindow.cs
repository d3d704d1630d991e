/*
 * Shows the battle result panel and handles the player's response to it. SetResultsWon,
 * SetResultsLost and SetResultsFled each call HideAll and then reveal their own widgets.
 * SetResultsWon also pays gold and rolls two different reward choices into gains_options.
 * ClickOption applies the chosen reward, using the totalgold and expperunit values that
 * SetResultsWon stored, so SetResultsWon must run first. DefeatOK, FledOK and GainsOK fade to
 * black and then leave the screen. Update maps Enter and the 1/2 or arrow keys onto whichever of
 * these buttons is live.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultsWindow : MonoBehaviour
{
	/// <summary>
	/// These ids are the values stored in gains_options and matched by both switch statements.
	/// </summary>
	const int GAIN_HEALTH = 1;
	const int GAIN_SPEED = 2;
	const int GAIN_MAGIC = 3;
	const int GAIN_REST = 4;
	const int GAIN_GOLD = 5;
	const int GAIN_ITEM = 6;
	const int GAIN_POTION = 7;
	const int GAIN_RALLY = 8;
	const int GAIN_EXP = 9;

	// Pointers
	public GameObject Ptr_MapEngine;
	public GameObject Ptr_CombatEngine;
	public GameObject Ptr_Cover;

	public GameObject Ptr_WhatHappened;
	public GameObject Ptr_Enemies_Box;
	public GameObject Ptr_Enemies_Number;
	public GameObject Ptr_Experience_Box;
	public GameObject Ptr_Experience_Number;
	public GameObject Ptr_GoldWon_Box;
	public GameObject Ptr_GoldWon_Number;
	public GameObject Ptr_GoldLost_Box;
	public GameObject Ptr_GoldLost_Number;
	public GameObject Ptr_Options_Box;
	public GameObject[] Ptr_Options;

	public GameObject Ptr_DefeatOKBtn;
	public GameObject Ptr_FledBtn;
	public GameObject Ptr_Option1Btn;
	public GameObject Ptr_Option2Btn;

	public GameObject Ptr_Gains;
	public GameObject Ptr_Text;
	public GameObject Ptr_Item;
	public GameObject Ptr_Item_Icon;
	public GameObject Ptr_Item_Name;
	public GameObject Ptr_Gold;

	/// <summary>
	/// Holds the two reward ids rolled by SetResultsWon: index 0 belongs to the first option button
	/// and index 1 to the second.
	/// </summary>
	private int[] gains_options = new int[2];

	private int expperunit;
	private int totalexperience;
	private int totalgold;

	// Update is called once per frame
	void Update()
	{
		// Enter tries the defeat, fled and gains buttons in that order and fires only the first
		// one that is active and enabled.
		if (Input.GetKeyDown(KeyCode.Return))
		{
			// activeSelf checks only the object's own flag, not its parents, unlike the
			// activeInHierarchy checks used for the option keys.
			if (Ptr_DefeatOKBtn.activeSelf && Ptr_DefeatOKBtn.GetComponent<Button>().enabled == true)
			{
				DefeatOK();
				return;
			}
			else if (Ptr_FledBtn.activeSelf && Ptr_FledBtn.GetComponent<Button>().enabled == true)
			{
				FledOK();
				return;
			}
			else if (Ptr_Gains.activeSelf && Ptr_Gains.GetComponent<Button>().enabled == true)
			{
				GainsOK();
				return;
			}
		}
		// ClickOption turns off both option buttons, so a second key press can't claim the other
		// reward too. The buttons sit in the options box, hidden on a defeat or a flight.
		if (Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			if (Ptr_Option1Btn.activeInHierarchy && Ptr_Option1Btn.GetComponent<Button>().enabled == true)
			{
				ClickOption(0);
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			if (Ptr_Option2Btn.activeInHierarchy && Ptr_Option2Btn.GetComponent<Button>().enabled == true)
			{
				ClickOption(1);
				return;
			}
		}
	}

	public void SetResultsWon(int enemies, int EX_TOTAL, int EX_PER_U)
	{
		totalexperience = EX_TOTAL;
		expperunit = EX_PER_U;
		totalgold = Ptr_CombatEngine.GetComponent<CombatEngine>().TallyGoldFromDeadEnemies();
		// Only a sixtieth of the tallied gold is paid at once, using integer division: a total of
		// 250 pays 4, and Give then adds the party's wealth bonus.
		int goldperunit = totalgold / 60;
		Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Gold.Give(goldperunit, Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.GetCombinedPartySkill(SkillLUTClass.WEALTH, true));
		Ptr_MapEngine.GetComponent<MapEngine>().Music.Play(18, false);
		HideAll();
		Ptr_WhatHappened.SetActive(true);
		Ptr_Enemies_Box.SetActive(true);
		Ptr_Enemies_Number.SetActive(true);
		Ptr_Experience_Box.SetActive(true);
		Ptr_Experience_Number.SetActive(true);
		Ptr_GoldWon_Box.SetActive(true);
		Ptr_GoldWon_Number.SetActive(true);
		Ptr_Options_Box.SetActive(true);
		// The buttons are re-enabled because ClickOption disabled them after the previous battle's
		// choice.
		Ptr_Option1Btn.GetComponent<Button>().enabled = true;
		Ptr_Option2Btn.GetComponent<Button>().enabled = true;
		Ptr_WhatHappened.GetComponent<Text>().text = "胜利！";
		Ptr_Enemies_Number.GetComponent<Text>().text = "敌人：" + enemies.ToString();
		Ptr_Experience_Number.GetComponent<Text>().text = "经验值：" + totalexperience.ToString();
		Ptr_GoldWon_Number.GetComponent<Text>().text = goldperunit.ToString();

		// The weighted pool holds 96 entries, so gold has a 25/96 chance on the first roll and
		// each stat gain only 2/96.
		List<int> OptionsLeft = new List<int>();
		for (int i = 0; i < 15; ++i){ OptionsLeft.Add(GAIN_REST); }
		for (int i = 0; i < 25; ++i){ OptionsLeft.Add(GAIN_GOLD); }
		for (int i = 0; i < 15; ++i){ OptionsLeft.Add(GAIN_ITEM); }
		for (int i = 0; i < 15; ++i){ OptionsLeft.Add(GAIN_POTION); }
		for (int i = 0; i < 15; ++i){ OptionsLeft.Add(GAIN_RALLY); }
		for (int i = 0; i < 2; ++i){ OptionsLeft.Add(GAIN_HEALTH); }
		for (int i = 0; i < 2; ++i){ OptionsLeft.Add(GAIN_MAGIC); }
		for (int i = 0; i < 2; ++i){ OptionsLeft.Add(GAIN_SPEED); }
		for (int i = 0; i < 5; ++i){ OptionsLeft.Add(GAIN_EXP); }

		int roll = UnityEngine.Random.Range(0, OptionsLeft.Count);
		gains_options[0] = OptionsLeft[roll];
		// Removing every copy of the first pick means the second roll can't repeat it, and the
		// second roll stays weighted by the remaining counts.
		OptionsLeft.RemoveAll(item => item == gains_options[0]);

		roll = UnityEngine.Random.Range(0, OptionsLeft.Count);
		gains_options[1] = OptionsLeft[roll];
		// Ptr_Options[i] must exist for i 0 and 1, matching the two option buttons.
		for (int i = 0; i < gains_options.Length; ++i)
		{
			switch (gains_options[i])
			{
				case GAIN_SPEED:
					Ptr_Options[i].GetComponent<Text>().text = "研究战斗以提升速度";
					break;
				case GAIN_HEALTH:
					Ptr_Options[i].GetComponent<Text>().text = "研究战斗以提升生命值";
					break;
				case GAIN_MAGIC:
					Ptr_Options[i].GetComponent<Text>().text = "研究战斗以提升魔法值";
					break;
				case GAIN_REST:
					Ptr_Options[i].GetComponent<Text>().text = "休息治疗";
					break;
				case GAIN_GOLD:
					Ptr_Options[i].GetComponent<Text>().text = "搜索黄金";
					break;
				case GAIN_ITEM:
					Ptr_Options[i].GetComponent<Text>().text = "搜索道具";
					break;
				case GAIN_POTION:
					Ptr_Options[i].GetComponent<Text>().text = "搜索药水";
					break;
				case GAIN_RALLY:
					Ptr_Options[i].GetComponent<Text>().text = "集结队伍准备下一场战斗";
					break;
				case GAIN_EXP:
					Ptr_Options[i].GetComponent<Text>().text = "训练提升经验";
					break;
			}
		}
	}

	public void SetResultsLost()
	{
		// A defeat shows only the title and the OK button.
		Ptr_MapEngine.GetComponent<MapEngine>().Music.Play(AudioMusic.TRACK_08_DEFEAT, false);
		HideAll();
		Ptr_WhatHappened.SetActive(true);
		Ptr_DefeatOKBtn.SetActive(true);
		Ptr_WhatHappened.GetComponent<Text>().text = "战败！";
	}

	public void SetResultsFled(int goldlost)
	{
		// Fleeing reuses the defeat track and shows the gold lost next to the fled button.
		Ptr_MapEngine.GetComponent<MapEngine>().Music.Play(AudioMusic.TRACK_08_DEFEAT, false);
		HideAll();
		Ptr_WhatHappened.SetActive(true);
		Ptr_GoldLost_Box.SetActive(true);
		Ptr_FledBtn.SetActive(true);
		Ptr_WhatHappened.GetComponent<Text>().text = "撤退！";
		Ptr_GoldLost_Number.GetComponent<Text>().text = goldlost.ToString();
	}

	void HideAll()
	{
		// The cover is switched on, not off, so it stays behind whichever panel is shown next.
		Ptr_Cover.SetActive(true);
		Ptr_WhatHappened.SetActive(false);
		Ptr_Enemies_Box.SetActive(false);
		Ptr_Enemies_Number.SetActive(false);
		Ptr_Experience_Box.SetActive(false);
		Ptr_Experience_Number.SetActive(false);
		Ptr_GoldWon_Box.SetActive(false);
		Ptr_GoldWon_Number.SetActive(false);
		Ptr_GoldLost_Box.SetActive(false);
		Ptr_Options_Box.SetActive(false);
		Ptr_DefeatOKBtn.SetActive(false);
		Ptr_FledBtn.SetActive(false);
		Ptr_Gains.SetActive(false);
		Ptr_Text.SetActive(false);
		Ptr_Item.SetActive(false);
		Ptr_Item_Icon.SetActive(false);
		Ptr_Item_Name.SetActive(false);
		Ptr_Gold.SetActive(false);
	}

	/// <summary>
	/// Clears any gold or item display from an earlier choice, locks both options, and then applies
	/// the reward selected by number, either 0 or 1.
	/// </summary>
	public void ClickOption(int number)
	{
		Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(AudioSound.SELECT);
		Ptr_Gains.SetActive(true);
		Ptr_Text.SetActive(true);
		Ptr_Item.SetActive(false);
		Ptr_Item_Icon.SetActive(false);
		Ptr_Item_Name.SetActive(false);
		Ptr_Gold.SetActive(false);
		Ptr_Option1Btn.GetComponent<Button>().enabled = false;
		Ptr_Option2Btn.GetComponent<Button>().enabled = false;
		// The raw 20 points go into each skill floor, while the text shows ToMiniStat(20), which
		// is 2.
		int points = 20;
		switch (gains_options[number])
		{
			case GAIN_SPEED:
				Ptr_Text.GetComponent<Text>().text = "队伍获得了"+ UsefulFunctions.ToMiniStat(points) +"永久速度！";
				foreach (UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members)
				{
					unit.Skills[SkillLUTClass.SPEED].AddToFloor((short)points);
				}
				break;
			case GAIN_HEALTH:
				Ptr_Text.GetComponent<Text>().text = "队伍获得了" + UsefulFunctions.ToMiniStat(points) + "永久生命值！";
				foreach (UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members)
				{
					unit.Skills[SkillLUTClass.HEALTH].AddToFloor((short)points);
				}
				break;
			case GAIN_MAGIC:
				Ptr_Text.GetComponent<Text>().text = "队伍获得了" + UsefulFunctions.ToMiniStat(points) + "永久魔法值！";
				foreach (UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members)
				{
					unit.Skills[SkillLUTClass.MAGIC].AddToFloor((short)points);
				}
				break;
			case GAIN_REST:
				Ptr_Text.GetComponent<Text>().text = "队伍恢复了部分生命值与魔法值！";
                foreach (UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members)
                {
                    // Only conscious units regain 35 percent of health and magic and lose their
                    // negative effects, but every member has its training resistances lowered.
                    if (unit.IsFlagOn(UnitClass.FLAG_CONSCIOUS))
                    {
						unit.Skills[SkillLUTClass.HEALTH].RestorePercentToCurrent(35);
                        unit.Skills[SkillLUTClass.MAGIC].RestorePercentToCurrent(35);
						unit.Effects.ClearNegativeEffects();
                    }
					unit.LowerSkillTrainResistances();
                }
                break;
			case GAIN_GOLD:
				// This gold is a fifteenth of the battle total: 250 gives 16. The text shows that
				// figure before Give adds the wealth bonus.
				int amount = totalgold / 15;
				Ptr_Text.GetComponent<Text>().text = "发现了" + amount +"黄金！";
				Ptr_Gold.SetActive(true);
				Ptr_Gold.GetComponent<Text>().text = amount.ToString();
				Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Gold.Give(amount, Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.GetCombinedPartySkill(SkillLUTClass.WEALTH, true));
				break;
			case GAIN_ITEM:
				ItemSlotClass tombItem = Ptr_CombatEngine.GetComponent<CombatEngine>().GetRandomItemFromBattle();
				// An empty slot from the battle means the search found nothing, and no item is
				// added.
				if (!tombItem.IsEmpty())
				{
					Ptr_Text.GetComponent<Text>().text = "发现了一个道具！";
					Ptr_Item.SetActive(true);
					Ptr_Item_Icon.SetActive(true);
					Ptr_Item_Name.SetActive(true);
					int icon = tombItem.item.GetIcon();
					Ptr_Item_Icon.GetComponent<Image>().sprite = Ptr_MapEngine.GetComponent<MapEngine>().Window_ItemInfo.GetComponent<ItemInfoWindow>().IconGFX[icon].GetComponent<SpriteRenderer>().sprite;
					Ptr_Item_Name.GetComponent<Text>().text = tombItem.item.name;
					Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Backpack.AddItem(tombItem, 1, false);
				}
				else
				{
					Ptr_Text.GetComponent<Text>().text = "什么也没有找到！";
				}
				break;
			case GAIN_POTION:
				// The pool holds 16 bottles (5 common, 5 uncommon, 5 rare and 1 legendary) and one
				// is picked uniformly, so the legendary appears 1 time in 16.
				List<ItemSlotClass> potions = new List<ItemSlotClass>();
				int itemlevel = Ptr_CombatEngine.GetComponent<CombatEngine>().GetMaxItemLevelFromBattle();
				// Add 5 common potions
				for (int i = 0; i < 5; ++i)
				{
					ItemSlotClass tomb = new ItemSlotClass();
					// Unity's integer Range excludes its upper bound, so the second argument runs
					// from itemlevel+1 to itemlevel+3 and the fourth from 2 to 5.
					tomb.Put_Item(Item.BOTTLE, UnityEngine.Random.Range(itemlevel + 1, itemlevel + 4), Item.COMMON, UnityEngine.Random.Range(2, 6), false, Item.MAX_SOCKETS);
					potions.Add(tomb);
				}
				// Adds 5 uncommon potions
				for (int i = 0; i < 5; ++i)
				{
					ItemSlotClass tomb = new ItemSlotClass();
					tomb.Put_Item(Item.BOTTLE, UnityEngine.Random.Range(itemlevel + 1, itemlevel + 4), Item.UNCOMMON, UnityEngine.Random.Range(2, 6), false, Item.MAX_SOCKETS);
					potions.Add(tomb);
				}
				// Adds 5 rare potions
				for (int i = 0; i < 5; ++i)
				{
					ItemSlotClass tomb = new ItemSlotClass();
					tomb.Put_Item(Item.BOTTLE, UnityEngine.Random.Range(itemlevel + 1, itemlevel + 4), Item.RARE, UnityEngine.Random.Range(2, 6), false, Item.MAX_SOCKETS);
					potions.Add(tomb);
				}
				// Adds 1 legendary potion
				ItemSlotClass tomb_legend = new ItemSlotClass();
				tomb_legend.Put_Item(Item.BOTTLE, 5, Item.LEGENDARY, UnityEngine.Random.Range(1, 6), false, Item.MAX_SOCKETS);
				potions.Add(tomb_legend);
				// Select gain
				int gainpotion = UnityEngine.Random.Range(0, potions.Count);

				Ptr_Text.GetComponent<Text>().text = "找到了一瓶药水！";
				Ptr_Item.SetActive(true);
				Ptr_Item_Icon.SetActive(true);
				Ptr_Item_Name.SetActive(true);
				int iconP = potions[gainpotion].item.GetIcon();
				Ptr_Item_Icon.GetComponent<Image>().sprite = Ptr_MapEngine.GetComponent<MapEngine>().Window_ItemInfo.GetComponent<ItemInfoWindow>().IconGFX[iconP].GetComponent<SpriteRenderer>().sprite;
				Ptr_Item_Name.GetComponent<Text>().text = potions[gainpotion].item.name;
				Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Backpack.AddItem(potions[gainpotion], 1, false);
				break;
			case GAIN_RALLY:
				Ptr_Text.GetComponent<Text>().text = "下一场战斗中士气提升！";
				foreach (UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members)
				{
					// The second argument grows with the unit's level: a level 4 unit gets 100.
					unit.Effects.AddEffect(EffectsClass.TYPE_MORALE, 25 * unit.level, 500);
				}
				break;
			case GAIN_EXP:
				// Bonus experience is half the per-unit figure, using integer division: 91 gives
				// 45.
				int gainexp = expperunit*50/100;
				Ptr_Text.GetComponent<Text>().text = "队伍获得了" + gainexp + "额外经验值！";
				foreach (UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members)
				{
					unit.GiveExperience(gainexp, false);
				}
				break;
			default:
				break;
		}
	}

	public void DefeatOK()
	{
		// The map engine object is reactivated before its sound and event system are used.
		Ptr_MapEngine.SetActive(true);
		Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(AudioSound.SELECT);
		// The screen fades to opaque black, and only then is the quit-to-menu callback run.
		Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().FinFunctionFout(new Color32(0, 0, 0, 255), Ptr_MapEngine.GetComponent<MapEngine>().QuitToMainMenu);
	}

	public void FledOK()
	{
		Ptr_MapEngine.SetActive(true);
		Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(AudioSound.SELECT);
		// A fled party is put back at the current map's player start position before the fade
		// returns it to the map.
		Coords coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].playerstartpos;
		Ptr_MapEngine.GetComponent<MapEngine>().SetPartyPos(Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty, new Coords(coords.x, coords.y), true);
		Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().FinFunctionFout(new Color32(0, 0, 0, 255), Ptr_CombatEngine.GetComponent<CombatEngine>().ReturnToMap);
	}

	public void GainsOK()
	{
		Ptr_MapEngine.SetActive(true);
		Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(AudioSound.SELECT);
		// This is the same fade-and-return as fleeing, but the party keeps its position.
		Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().FinFunctionFout(new Color32(0, 0, 0, 255), Ptr_CombatEngine.GetComponent<CombatEngine>().ReturnToMap);
	}
}
