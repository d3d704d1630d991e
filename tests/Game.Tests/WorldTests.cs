using System.Linq;
using Xunit;

/// <summary>The world: the intro, walking, tile events, talks and signs, chests and doors, map exits, quests, shops.</summary>
public class WorldTests
{
	/// <summary>Presses the key steps times, each time once the last step (and what it set off) is over.</summary>
	static void Walk(MapEngine me, string key, int steps)
	{
		for (int i = 0; i < steps; i++)
		{
			Settle(me);
			Driver.Do(key);
		}
		Settle(me);
	}

	static void Settle(MapEngine me)
	{
		PartyClass p = me.SaveData.PlayerParty;
		for (int f = 0; f < 90 && (me.ThereAreEvents() || p.ActionList.Count > 0 || p.Goal.type != GlobalHelp.PARTY_GOAL_NONE); f++)
			Driver.Do("wait 0.03");
	}

	/// <summary>Turns the dialog's page with Return (a page takes no key in its first 0.2 seconds) and waits for the
	/// next page or the close.</summary>
	static string Next()
	{
		Driver.Do("wait 0.3");
		Driver.Do("Return");
		return Driver.Do("wait 0.5");
	}

	static void At(MapEngine me, int map, int x, int y)
	{
		Coords p = me.SaveData.PlayerParty.GetMapPos();
		Assert.Equal((map, x, y), (me.SaveData.currentmap, p.x, p.y));
	}

	[Fact]
	public void TheIntroPlaysToItsEndAndTheKnightsDialogsLeadIntoTheFirstTown()
	{
		Driver.Start();
		foreach (string input in new[] { "N", "click ClassSelectWindow/Ptr_Done", "Return", "Return" }) Driver.Do(input);
		MapEngine me = Scene.Get<MapEngine>();
		string seen = "";
		for (int i = 0; i < 200 && (me.SaveData.PlayerParty.members.Count < 2 || me.ThereAreEvents()); i++)
			seen += Next();
		Assert.Contains("理查德王", seen);
		Assert.Contains("N...你！", seen);
		Assert.Contains("请收下我们仅有的500黄金。祝你好运！", seen);
		At(me, 1, 6, 33);
		Assert.Equal(500, me.SaveData.Gold.Count());
		Assert.Equal(2, me.SaveData.PlayerParty.members.Count);
		Assert.Null(me.FindPartyByUniqueID(300, 6));
	}

	[Fact]
	public void ArrowsAndKeypadStepOneTileAndTheMapEdgeRefusesTheStep()
	{
		MapEngine me = Driver.NewGame();
		int steps = me.SaveData.steps_taken;
		Walk(me, "Keypad6", 1);
		Walk(me, "UpArrow", 2);
		Walk(me, "LeftArrow", 6);
		Walk(me, "Keypad4", 1);
		At(me, 1, 0, 35);
		Assert.Equal(steps + 10, me.SaveData.steps_taken);

		Walk(me, "LeftArrow", 1);
		At(me, 1, 0, 35);
		Assert.Equal(steps + 10, me.SaveData.steps_taken);
	}

	[Fact]
	public void SteppingOnAnEventTileRunsItsSequence()
	{
		MapEngine me = Driver.NewGame();
		Walk(me, "RightArrow", 29);
		Walk(me, "DownArrow", 27);
		Assert.Null(me.FindPartyByUniqueID(300, -1));
		Walk(me, "RightArrow", 1);
		Assert.Contains("够了。", Driver.Do("wait 0.5"));
		Assert.NotNull(me.FindPartyByUniqueID(300, -1));
	}

	[Fact]
	public void TalkingToAnNpcAndReadingASignShowTheirTextWhileOpen()
	{
		MapEngine me = Driver.NewGame();
		Walk(me, "UpArrow", 2);
		Walk(me, "RightArrow", 1);
		string screen = Driver.Do("wait 0.5");
		Assert.Contains("找到宝石，拯救理查德王！", screen);
		Assert.Contains("罗兰德", screen);
		// Its close sends the party back out of the castle gate.
		Assert.DoesNotContain("找到宝石", Next());
		Driver.Do("wait 2");
		At(me, 1, 6, 33);

		Walk(me, "RightArrow", 28);
		Walk(me, "DownArrow", 7);
		Walk(me, "DownArrow", 1);
		Assert.Contains("矮人洞窟。哥布林禁止入内！", Driver.Do("wait 0.5"));
		Assert.DoesNotContain("矮人洞窟", Next());
		At(me, 1, 34, 26);
	}

	[Fact]
	public void AChestGivesItsTreasureOnceAndALockedDoorSaysSo()
	{
		MapEngine me = Driver.NewGame();
		Walk(me, "RightArrow", 7);
		Walk(me, "UpArrow", 2);
		string screen = Driver.Do("wait 0.5");
		Assert.Contains("大门锁上了。", screen);
		Assert.False(me.Window_Church.activeSelf);
		Next();

		Walk(me, "RightArrow", 13);
		Walk(me, "DownArrow", 25);
		Assert.DoesNotContain(me.SaveData.Backpack.itemlist, s => s.MatchesID(2502));
		Walk(me, "DownArrow", 1);
		screen = Driver.Do("wait 0.5");
		ItemSlotClass ring = Assert.Single(me.SaveData.Backpack.itemlist, s => s.MatchesID(2502));
		Assert.Contains(ring.item.name, screen);
		// Only what this chest holds is shown (no gold left over from the knight's gift).
		Assert.DoesNotContain("黄金", screen);
		Next();

		// The open chest stays in the way and gives nothing more.
		Walk(me, "DownArrow", 1);
		At(me, 1, 26, 10);
		Assert.False(me.Window_Dialog.activeSelf);
		Assert.Single(me.SaveData.Backpack.itemlist, s => s.MatchesID(2502));
	}

	[Fact]
	public void TheTownGateLoadsTheCastleAtItsArrivalTileWhoseEventFiresOnce()
	{
		MapEngine me = Driver.NewGame();
		Walk(me, "UpArrow", 1);
		At(me, 6, 12, 1);
		Assert.True(me.Window_Map.activeSelf);
		Assert.NotNull(me.FindPartyByUniqueID(100, -1));

		// The arrival tile ran the knight's scene (gold, goblins) when the game entered it: no second time.
		Walk(me, "RightArrow", 1);
		At(me, 6, 13, 1);
		Assert.False(me.ThereAreEvents());
		Assert.False(me.Window_Dialog.activeSelf);
		Assert.Equal(500, me.SaveData.Gold.Count());
	}

	[Fact]
	public void LucysQuestIsGivenInHerTalkAndTheBookFromTheChestCompletesItLevellingThePartyOneWindowAtATime()
	{
		MapEngine me = Driver.NewGame();
		Walk(me, "RightArrow", 30);
		Walk(me, "DownArrow", 9);
		At(me, 2, 20, 1);
		Walk(me, "LeftArrow", 1);
		Walk(me, "UpArrow", 16);
		Walk(me, "LeftArrow", 13);
		Walk(me, "UpArrow", 1);
		Assert.Contains("我听说洞窟里面有一本亡灵之书的抄写本。", Next());
		Next();
		Next();

		Walk(me, "LeftArrow", 1);
		Walk(me, "UpArrow", 17);
		Walk(me, "LeftArrow", 3);
		Walk(me, "UpArrow", 1);
		Next();
		Assert.True(me.FindItemOnPlayer(2600, false, false));
		Walk(me, "RightArrow", 3);
		Walk(me, "DownArrow", 17);
		Walk(me, "RightArrow", 1);

		int exp = me.SaveData.PlayerParty.members[0].experience;
		Walk(me, "UpArrow", 1);
		Assert.Contains("亡灵之书！能给我吗?", Driver.Do("wait 0.5"));
		Assert.False(me.SaveData.Quests.Table[5].completed);
		Assert.Contains("终于！", Driver.Do("click DialogWindow/Ptr_YesNoBG/Yes"));
		// The reward levels the members up one unit window at a time, each waiting for a skill to be picked, until none
		// is ready; then the map goes on.
		UnitWindow uw = me.Window_Unit.GetComponent<UnitWindow>();
		int windows = 0;
		for (int i = 0; i < 60 && (me.ThereAreEvents() || me.Window_Dialog.activeSelf || me.Window_Unit.activeSelf); i++)
		{
			if (!me.Window_Unit.activeSelf) { Next(); continue; }
			UnitClass unit = uw.GetUnitPtr();
			int level = unit.level;
			Driver.Do("Return");
			Driver.Do("wait 1");
			Assert.Same(unit, uw.GetUnitPtr());
			Assert.Equal(level, unit.level);
			Driver.Do("click UnitWindow/Ptr_Background/Ptr_SkillSlots/技能槽 -0/Ptr_Plus_Btn");
			Driver.Do("Return");
			windows++;
		}
		Assert.True(windows > 2);
		Assert.All(me.SaveData.PlayerParty.members, m => Assert.False(m.IsReadyToLevel()));
		Assert.True(me.Window_Map.activeSelf);
		Assert.False(me.IsTheEnginePaused());
		Assert.True(me.SaveData.Quests.Table[5].completed);
		Assert.False(me.FindItemOnPlayer(2600, true, false));
		Assert.True(me.SaveData.PlayerParty.members[0].experience > exp);
		Assert.Null(me.FindPartyByUniqueID(103, -1));
	}

	[Fact]
	public void WalkingIntoTheCastleChurchOpensItsWindow()
	{
		MapEngine me = Driver.NewGame();
		Walk(me, "UpArrow", 4);
		Walk(me, "LeftArrow", 10);
		At(me, 6, 2, 4);
		Assert.True(me.Window_Church.activeSelf);
		Assert.True(me.PlayerUnitPanel.activeSelf);
	}
}
