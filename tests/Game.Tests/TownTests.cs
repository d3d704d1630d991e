using System.Linq;
using Xunit;

/// <summary>Towns: shop, tavern and church entered by walking onto their doors, and the ending.</summary>
public class TownTests
{
	/// <summary>Presses an arrow key steps times, each time until the party has moved one tile (or changed map).</summary>
	static void Walk(MapEngine me, string key, int steps)
	{
		for (int i = 0; i < steps; i++)
		{
			Coords p = me.SaveData.PlayerParty.GetMapPos();
			Driver.Do(key);
			for (int f = 0; f < 40; f++)
			{
				Coords q = me.SaveData.PlayerParty.GetMapPos();
				if ((q.x != p.x || q.y != p.y) && me.SaveData.PlayerParty.IsReadyToAcceptNewObjectives()) break;
				Driver.Do("wait 0.05");
			}
		}
	}

	/// <summary>From the gate of Steepleton along the road to its east exit, into the Dwarf Caves (map 2) at (19,1).</summary>
	static MapEngine NewGameInDwarfCaves()
	{
		MapEngine me = Driver.NewGame();
		Walk(me, "RightArrow", 30);
		Walk(me, "DownArrow", 9);
		Driver.Do("wait 1");
		Assert.Equal(2, me.SaveData.currentmap);
		Walk(me, "LeftArrow", 1);
		return me;
	}

	[Fact]
	public void ShopBuysOnlyWhatTheGoldCoversAndSellsThroughTheBackpack()
	{
		MapEngine me = NewGameInDwarfCaves();
		ShopsClass.Shop shop = me.SaveData.Shops.ShopList[12];
		ItemSlotClass big = shop.bag.itemlist[1], helmet = shop.bag.itemlist[2];
		int price = shop.GetItemBuyPrice(helmet.item.basecost, 1);
		Assert.True(shop.GetItemBuyPrice(big.item.basecost, 1) > 500 && price <= 500);

		Walk(me, "UpArrow", 15);
		Walk(me, "LeftArrow", 1);
		Assert.Contains("护甲匠", Driver.Do("wait 0.5"));

		// The second row costs more than the 500 gold: its Buy button is off and B does nothing.
		Assert.DoesNotContain("[ShopWindow/Ptr_Buy_Btn]", Driver.Do("Alpha2"));
		Assert.DoesNotContain("[ItemConfirmWindow/Ok_Btn]", Driver.Do("B"));
		// Its info looked at and closed, it still cannot be bought.
		Driver.Do("I");
		Driver.Do("Escape");
		Assert.DoesNotContain("[ItemConfirmWindow/Ok_Btn]", Driver.Do("B"));
		Driver.Do("Alpha3");
		Assert.Contains("[ItemConfirmWindow/Ok_Btn]", Driver.Do("B"));
		Driver.Do("Return");
		Assert.Equal(500 - price, me.SaveData.Gold.Count());
		ItemSlotClass bought = me.SaveData.Backpack.itemlist.Last();
		Assert.Equal(helmet.item.name, bought.item.name);

		// Selling: the backpack in sell mode, the bought helmet (its fourth row), S, then OK.
		Assert.Contains("出售", Driver.Do("click ShopWindow/Ptr_Sell_Btn"));
		foreach (string key in new[] { "DownArrow", "DownArrow", "DownArrow", "S", "Return" }) Driver.Do(key);
		Assert.Equal(500 - price + shop.GetItemSellPrice(bought.item.basecost, 1), me.SaveData.Gold.Count());
		Assert.DoesNotContain(bought, me.SaveData.Backpack.itemlist);
		Assert.Contains(shop.bag.itemlist, s => s.item.name == helmet.item.name);
	}

	/// <summary>From (19,1) in the Dwarf Caves to the innkeeper's door at (8,16); gives the screen.</summary>
	static string WalkToTavern(MapEngine me)
	{
		Walk(me, "UpArrow", 13);
		Walk(me, "LeftArrow", 11);
		Walk(me, "UpArrow", 2);
		return Driver.Do("wait 0.5");
	}

	[Fact]
	public void TavernHiresWhileGoldLastsAndAMercIsDismissedFromTheUnitScreen()
	{
		MapEngine me = NewGameInDwarfCaves();
		Assert.Contains("你想要雇佣谁？", WalkToTavern(me));

		// The first slot starts selected: 1 opens its unit screen, H asks, Y hires.
		int gold = 500;
		for (int hired = 0; hired < 2; hired++)
		{
			UnitClass merc = me.SaveData.Shops.Mercenaries[0];
			gold -= merc.GetCostToHire();
			Driver.Do("Alpha1");
			Driver.Do("H");
			Driver.Do("Y");
			Assert.Equal(merc, me.SaveData.PlayerParty.members.Last());
			Assert.Equal(gold, me.SaveData.Gold.Count());
		}
		// The third costs more than is left: no Hire button, and H does nothing.
		Assert.True(me.SaveData.Shops.Mercenaries[0].GetCostToHire() > gold);
		Assert.DoesNotContain("[UnitWindow/Ptr_Hire_Btn]", Driver.Do("Alpha1"));
		Driver.Do("H");
		Driver.Do("Y");
		Assert.Equal(4, me.SaveData.PlayerParty.members.Count);
		Driver.Do("Escape");
		Driver.Do("click TavernWindow/Exit_Btn");
		Driver.Do("wait 1");

		// Dismissing the first hired merc from its unit screen sends it back to the tavern.
		UnitClass first = me.SaveData.PlayerParty.members[2];
		Driver.Do("click PlayerUnitPanelClass/队员 -2");
		Assert.Contains("解散" + first.name, Driver.Do("F"));
		Driver.Do("Y");
		Assert.Equal(3, me.SaveData.PlayerParty.members.Count);
		Assert.Contains(first, me.SaveData.Shops.Mercenaries);
	}

	[Fact]
	public void TavernRefusesAFullParty()
	{
		MapEngine me = NewGameInDwarfCaves();
		me.SaveData.Gold.Give(1000, 0);
		me.SaveData.Shops.AddIvanToTavern(me);
		WalkToTavern(me);
		for (int hired = 0; hired < 3; hired++)
			foreach (string key in new[] { "Alpha1", "H", "Y" }) Driver.Do(key);
		Assert.Equal(5, me.SaveData.PlayerParty.members.Count);

		// Ivan is still for hire, but not to a party of five.
		Assert.Equal("伊凡", me.SaveData.Shops.Mercenaries.Single().name);
		Assert.DoesNotContain("[UnitWindow/Ptr_Hire_Btn]", Driver.Do("Alpha1"));
		Driver.Do("H");
		Driver.Do("Y");
		Assert.Equal(5, me.SaveData.PlayerParty.members.Count);
	}

	/// <summary>Through the castle gate (map 6) to the priest's door at (2,4).</summary>
	static void WalkToCastleChurch(MapEngine me)
	{
		Walk(me, "UpArrow", 1);
		Driver.Do("wait 1");
		Walk(me, "LeftArrow", 10);
		Walk(me, "UpArrow", 3);
		Driver.Do("wait 0.5");
	}

	[Fact]
	public void ChurchHealsRestoresMagicAndRevivesForTheirPrice()
	{
		MapEngine me = Driver.NewGame();
		UnitClass hero = me.SaveData.PlayerParty.members[0], captain = me.SaveData.PlayerParty.members[1];
		// Small losses, under a tenth per level: still a price to heal them.
		hero.Damage(SkillLUTClass.HEALTH, 0, 3, false, false, false);
		hero.Damage(SkillLUTClass.MAGIC, 0, 3, false, false, false);
		captain.Damage(SkillLUTClass.HEALTH, 0, 0, false, true, false);
		int heal = hero.GetCostToHealHealth(), magic = hero.GetCostToHealMagic(), revive = captain.GetCostToHealHealth();
		Assert.True(heal > 0 && magic > 0 && revive > 100 * captain.level);

		WalkToCastleChurch(me);
		Assert.Contains("我可以治疗" + hero.name + "的生命值与效果，需要消耗" + heal, Driver.Do("show"));
		Driver.Do("H");
		Driver.Do("M");
		Assert.Equal(0, hero.Skills[SkillLUTClass.HEALTH].GetDamage());
		Assert.Equal(0, hero.Skills[SkillLUTClass.MAGIC].GetDamage());
		Assert.Equal(500 - heal - magic, me.SaveData.Gold.Count());

		Driver.Do("Alpha2");
		Driver.Do("click ChurchWindow/Ptr_Heal_Btn");
		Assert.True(captain.IsFlagOn(UnitClass.FLAG_ALIVE));
		Assert.Equal(0, captain.Skills[SkillLUTClass.HEALTH].GetDamage());
		Assert.Equal(500 - heal - magic - revive, me.SaveData.Gold.Count());
		Assert.Contains("队伍成员都很健康。", Driver.Do("wait 1"));
	}

	[Fact]
	public void ChurchRefusesWhatTheGoldDoesNotCover()
	{
		MapEngine me = Driver.NewGame();
		UnitClass captain = me.SaveData.PlayerParty.members[1];
		captain.Damage(SkillLUTClass.HEALTH, 0, 0, false, true, false);
		me.SaveData.Gold.Give(-450, 0);
		WalkToCastleChurch(me);

		string screen = Driver.Do("Alpha2");
		Assert.Contains("需要消耗" + captain.GetCostToHealHealth(), screen);
		Assert.DoesNotContain("[ChurchWindow/Ptr_Heal_Btn]", screen);
		Driver.Do("H");
		Driver.Do("A");
		Assert.False(captain.IsFlagOn(UnitClass.FLAG_ALIVE));
		Assert.Equal(50, me.SaveData.Gold.Count());
	}

	[Fact]
	public void TheLastStorySequenceEndsInTheEndingWindowAndBackToTheMainMenu()
	{
		MapEngine me = Driver.NewGame();
		// The closing of dialog 505 (the credits before the end) queues sequence 283, as DialogWindow.Close does.
		MapEventClass ev = new MapEventClass();
		ev.type = MapEventDefs.TYPE_LOADMAPEVENT;
		ev.vars.Add(283);
		me.MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(ev);

		EndingWindow ending = Scene.Get<EndingWindow>();
		for (int i = 0; i < 40 && !ending.gameObject.activeSelf; i++)
		{
			Driver.Do("Return");
			Driver.Do("wait 0.5");
		}
		Assert.True(ending.gameObject.activeSelf);
		Driver.Do("Return");
		Assert.Contains("版本1.27", Driver.Do("wait 2"));
	}
}
