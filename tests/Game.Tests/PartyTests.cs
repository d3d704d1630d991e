using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The party screens over the map: unit screen, equipment, backpack, skills and the spell book.</summary>
public class PartyTests
{
	[Fact]
	public void APartyButtonOpensTheUnitScreenWhichCyclesRenamesAndTogglesAI()
	{
		MapEngine me = Driver.NewGame();
		UnitClass captain = me.SaveData.PlayerParty.members[1];
		UnitWindow uw = Scene.Get<UnitWindow>();
		Driver.Do("click PlayerUnitPanelClass/队员 -0");
		Assert.True(me.Window_Unit.activeSelf);
		Assert.True(me.IsTheEnginePaused());
		Assert.Same(me.SaveData.PlayerParty.members[0], uw.GetUnitPtr());

		Driver.Do("DownArrow");
		Assert.Same(captain, uw.GetUnitPtr());
		Driver.Do("click UnitWindow/Ptr_InfoObj");
		foreach (string key in new[] { "Backspace", "Backspace", "Z" }) Driver.Do(key);
		Assert.Contains("温博德Z", Driver.Do("click KeyboardWindow/OK_Btn"));
		Assert.Equal("温博德Z", captain.name);

		bool ai = captain.IsFlagOn(32);
		Assert.Contains(ai ? "AI关闭！" : "AI开启！", Driver.Do("A"));
		Assert.Equal(!ai, captain.IsFlagOn(32));

		Driver.Do("Return");
		Assert.False(me.Window_Unit.activeSelf);
		Assert.False(me.IsTheEnginePaused());
	}

	[Fact]
	public void APartyButtonDraggedOntoAnotherSwapsTheMembersAndOntoItselfDoesNothing()
	{
		MapEngine me = Driver.NewGame();
		UnitClass hero = me.SaveData.PlayerParty.members[0], captain = me.SaveData.PlayerParty.members[1];
		Driver.Do("drag PlayerUnitPanelClass/队员 -0 to PlayerUnitPanelClass/队员 -0");
		Assert.Same(hero, me.SaveData.PlayerParty.members[0]);
		Driver.Do("drag PlayerUnitPanelClass/队员 -0 to PlayerUnitPanelClass/队员 -1");
		Assert.Same(captain, me.SaveData.PlayerParty.members[0]);
		Assert.Same(hero, me.SaveData.PlayerParty.members[1]);
		// A drag is no click: no unit screen opens.
		Assert.False(me.Window_Unit.activeSelf);
	}

	/// <summary>The captain's unit screen and equipment screen open over the map.</summary>
	static UnitClass OpenCaptainsEquipment(MapEngine me)
	{
		Driver.Do("click PlayerUnitPanelClass/队员 -1");
		Driver.Do("E");
		return me.SaveData.PlayerParty.members[1];
	}

	static string Items(MapEngine me) { return string.Join(",", me.SaveData.Backpack.itemlist.Select(s => s.item.name + "x" + s.number)); }

	[Fact]
	public void TheHelmetTakenOffPutOnAgainAndDroppedFromItsInfoChangesTheSlotDefenceAndSpeedPenaltyShown()
	{
		MapEngine me = Driver.NewGame();
		UnitClass captain = OpenCaptainsEquipment(me);
		EquipWindow ew = Scene.Get<EquipWindow>();
		string helmet = captain.Head.item.name;
		string defence = ew.Ptr_Defense.GetComponent<Text>().text, penalty = ew.Ptr_SpeedPenalty.GetComponent<Text>().text;
		Assert.Equal(captain.GetDefenseFromItems().ToString(), defence);
		Assert.Equal(captain.AddEncumberance() + "%", penalty);

		Assert.Contains("装备头部", Driver.Do("click EquipWindow/Ptr_Head/Item"));
		Driver.Do("click BackpackWindow/None_Btn");
		Assert.True(captain.Head.IsEmpty());
		Assert.Contains(helmet + "x1", Items(me));
		Assert.NotEqual(defence, ew.Ptr_Defense.GetComponent<Text>().text);
		Assert.NotEqual(penalty, ew.Ptr_SpeedPenalty.GetComponent<Text>().text);

		Driver.Do("click EquipWindow/Ptr_Head/Item");
		Driver.Do("click BackpackWindow/Equip_Btn");
		Assert.Equal(helmet, captain.Head.item.name);
		Assert.DoesNotContain(helmet, Items(me));
		Assert.Equal(defence, ew.Ptr_Defense.GetComponent<Text>().text);
		Assert.Equal(penalty, ew.Ptr_SpeedPenalty.GetComponent<Text>().text);

		// Dropped from its item info: back on this screen, which shows the slot empty.
		Driver.Do("click EquipWindow/Ptr_Head/Info");
		Driver.Do("click ItemInfoWindow/Drop");
		Driver.Do("Return");
		Assert.True(captain.Head.IsEmpty());
		Assert.True(me.Window_Equip.activeSelf);
		Assert.DoesNotContain(helmet, Driver.Do("show"));
		Assert.NotEqual(defence, ew.Ptr_Defense.GetComponent<Text>().text);
		Driver.Do("click EquipWindow/Done_Btn");
		Assert.True(me.Window_Unit.activeSelf);
	}

	[Fact]
	public void TheBackpackScrollsShowsItemInfoUsesAPotionOnAMemberDropsThroughTheConfirmWindowAndSorts()
	{
		MapEngine me = Driver.NewGame();
		// The captain's helmet goes to the end of the pack, behind the potions.
		OpenCaptainsEquipment(me);
		Driver.Do("click EquipWindow/Ptr_Head/Item");
		Driver.Do("click BackpackWindow/None_Btn");
		Driver.Do("click EquipWindow/Done_Btn");
		string helmet = me.SaveData.Backpack.itemlist.Last().item.name;

		Assert.DoesNotContain(helmet, Driver.Do("click UnitWindow/Ptr_Backpack_Btn"));
		// Four items in three rows: dragging the slider to its end scrolls the list.
		Scrollbar slider = Scene.Find("BackpackWindow/Ptr_BackgroundObj/ItemsWindow/Slider").GetComponent<Scrollbar>();
		slider.value = 1;
		string screen = Driver.Do("show");
		Assert.Contains(helmet, screen);
		Assert.DoesNotContain("生命药水", screen);
		slider.value = 0;

		Assert.Contains("生命药水 大1", Driver.Do("I"));
		Assert.Contains("(S): 治疗 10", Driver.Do("show"));
		Driver.Do("Escape");
		Assert.Contains("释放治疗在谁身上？", Driver.Do("U"));
		Driver.Do("Alpha2");
		Driver.Do("wait 2");
		Assert.StartsWith("生命药水 大1x4,", Items(me));
		Assert.True(me.Window_Backpack.activeSelf);

		Driver.Do("Alpha3");
		Assert.Contains("丢弃", Driver.Do("D"));
		Driver.Do("Return");
		Assert.DoesNotContain("复活药水", Items(me));
		Driver.Do("O");
		Assert.StartsWith(helmet + "x1,", Items(me));
	}

	[Fact]
	public void TheSkillScreenShowsASkillAndUnlearnsIt()
	{
		MapEngine me = Driver.NewGame();
		UnitClass hero = me.SaveData.PlayerParty.members[0];
		Driver.Do("click PlayerUnitPanelClass/队员 -0");
		int reflex = hero.GetSkillPlacedAt(4);
		string name = me.SkillLUT.Table[reflex].name;
		Assert.Contains(me.SkillLUT.Table[reflex].desc, Driver.Do("Alpha4"));
		Assert.Contains("删除" + name + "?", Driver.Do("click SkillWindow/Ptr_UnlearnBtn"));
		Driver.Do("Y");
		Assert.False(hero.Skills[reflex].Has(false));
		Assert.False(me.Window_Skill.activeSelf);
		Assert.DoesNotContain(name, Driver.Do("show"));
	}

	[Fact]
	public void TheSpellBookHealsAChosenMemberAndTheTownGateTravelsToAVisitedTown()
	{
		MapEngine me = Driver.NewGame();
		UnitClass captain = me.SaveData.PlayerParty.members[1];
		foreach (int map in new[] { 2, 3, 4, 5 }) me.LoadMap(map, true, false, 1, 1);
		Driver.Do("click PlayerUnitPanelClass/队员 -1");
		Assert.Contains("治疗", Driver.Do("S"));
		int magic = captain.Skills[3].GetCurrent();
		Assert.Contains("释放治疗在谁身上？", Driver.Do("U"));
		Driver.Do("Alpha1");
		Driver.Do("wait 3");
		Assert.True(captain.Skills[3].GetCurrent() < magic);
		// Back on the spell list of the caster's unit screen.
		Assert.True(me.Window_Spells.activeSelf && me.Window_Unit.activeSelf);

		// No class has the Town Gate below level 10 and no shop of the first town sells its scroll: the
		// captain learns it here, well trained (its cost falls with the skill).
		captain.IncreaseOrLearnSkill(SkillLUTClass.TOWN_GATE, 10000);
		Driver.Do("click SpellsWindow/Done_Btn");
		Driver.Do("S");
		Driver.Do("DownArrow");
		magic = captain.Skills[3].GetCurrent();
		Assert.Contains("Steepleton", Driver.Do("U"));
		// The list shows three towns at a time; the third key scrolls it on to the castle.
		Driver.Do("DownArrow");
		Driver.Do("DownArrow");
		Assert.Contains("Greystone Castle", Driver.Do("DownArrow"));
		Driver.Do("U");
		Driver.Do("wait 3");
		Assert.Equal(4, me.SaveData.currentmap);
		Assert.Equal(me.SaveData.Maps[4].town_x, me.SaveData.PlayerParty.GetMapPos().x);
		Assert.True(captain.Skills[3].GetCurrent() < magic);
	}

	[Fact]
	public void LockedGearAnUndeletableSkillAndARevivalOfTheLivingAreRefused()
	{
		MapEngine me = Driver.NewGame();
		// The captain's armour is story gear (locked): no backpack opens for its slot.
		UnitClass captain = OpenCaptainsEquipment(me);
		Driver.Do("click EquipWindow/Ptr_Body/Item");
		Assert.False(me.Window_Backpack.activeSelf);
		Assert.False(captain.Body.IsEmpty());
		Driver.Do("click EquipWindow/Done_Btn");

		// Health cannot be unlearned: its skill screen has no Unlearn button.
		Assert.DoesNotContain("[SkillWindow/Ptr_UnlearnBtn]", Driver.Do("Alpha1"));
		Driver.Do("click SkillWindow/Close");

		// A revive potion picks among the dead only: a living member is refused and the potion kept.
		Driver.Do("click UnitWindow/Ptr_Backpack_Btn");
		Driver.Do("Alpha3");
		Assert.Contains("释放复活在谁身上？", Driver.Do("U"));
		Driver.Do("Alpha1");
		Assert.True(me.Window_SelectPartyUnit.activeSelf);
		Assert.Contains("复活药水 大1x1", Items(me));
		Driver.Do("Escape");
		Assert.False(me.Window_SelectPartyUnit.activeSelf);
		Assert.True(me.Window_Map.activeSelf);
		Assert.Contains("复活药水 大1x1", Items(me));
	}

	[Fact]
	public void InBattleTheRevivePotionAsksForAFallenUnitAndItsListCancelsBackToTheTurn()
	{
		MapEngine me = BattleTests.IntoTurns();
		CombatEngine ce = Scene.Get<CombatEngine>();
		Driver.Do("B");
		Driver.Do("Alpha3");
		// Nobody has fallen: the list is empty.
		string screen = Driver.Do("U");
		Assert.Contains("复活谁？", screen);
		Assert.DoesNotContain("UnitSlot", screen);
		Driver.Do("Escape");
		Assert.False(me.Window_UnitListWindow.activeSelf);
		Assert.Equal(4, ce.Status.Phase);
		Assert.Contains("复活药水 大1x1", Items(me));
	}
}
