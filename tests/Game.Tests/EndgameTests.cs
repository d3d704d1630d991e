using Xunit;

/// <summary>The later game: the castle of map 4, Chaos Mountain (map 5) and King John's last battle.</summary>
public class EndgameTests
{
	static CombatEngine CE { get { return Scene.Get<CombatEngine>(); } }

	/// <summary>Pages through dialogs and sequences (and level-up picks) until nothing is left to read.</summary>
	static string ReadAll(MapEngine me)
	{
		string seen = "";
		for (int i = 0; i < 80 && (me.ThereAreEvents() || me.Window_Dialog.activeSelf || me.Window_Unit.activeSelf) && !CE.gameObject.activeSelf; i++)
		{
			if (me.Window_Unit.activeSelf) Driver.Do("click UnitWindow/Ptr_Background/Ptr_SkillSlots/技能槽 -0/Ptr_Plus_Btn");
			seen += Driver.Do("wait 0.3");
			Driver.Do("Return");
			Driver.Do("wait 0.3");
		}
		return seen;
	}

	[Fact]
	public void BeatingKingJohnPlaysHisLastWordsOverHisPartyAndGivesTheAirGem()
	{
		MapEngine me = Driver.NewGame();
		foreach (UnitClass u in me.SaveData.PlayerParty.members)
		{
			me.UnitTemplates.AutoLevelUnit(u, 60, 2, me.SkillLUT);
			u.FullRestore(me.SkillLUT);
		}
		me.LoadMap(4, true, false, 59, 43);
		Driver.Do("RightArrow");
		Driver.Do("wait 0.5");
		Assert.Contains("我马上就能将你的宝石变成我的囊中之物了。", ReadAll(me));
		Driver.Do("RightArrow");
		Driver.Do("wait 1");
		Assert.True(CE.gameObject.activeSelf);
		for (int i = 0; i < 2000 && CE.gameObject.activeSelf; i++)
		{
			if (me.Window_Unit.activeSelf) Driver.Do("click UnitWindow/Ptr_Background/Ptr_SkillSlots/技能槽 -0/Ptr_Plus_Btn");
			if (me.Window_Unit.activeSelf || CE.Status.Phase == CombatEngine.PHASE_VIEWCOMBATRESULTS) Driver.Do("Alpha1");
			int phase = CE.Status.Phase;
			Driver.Do(phase == CombatEngine.PHASE_MOVEUNIT ? "A" : phase == CombatEngine.PHASE_TUTORIAL ? "N" : me.Window_Unit.activeSelf || phase == CombatEngine.PHASE_VIEWCOMBATRESULTS || phase == CombatEngine.PHASE_PLAYERSETUNITS ? "Return" : "wait 0.5");
		}

		// The beaten king stays on the map for his last words; his sequence fades him out.
		Assert.NotNull(me.FindPartyByUniqueID(300, -1));
		Assert.Contains("罗纳德会解决你的", ReadAll(me));
		Assert.True(me.FindItemOnPlayer(5, false, false));
		Assert.Null(me.FindPartyByUniqueID(300, -1));
	}

	[Fact]
	public void TheThroneRoomAndTheMountainPassesAreWalledSoTheirEventTilesAreTheWayOn()
	{
		MapEngine me = Driver.NewGame();
		// Tiled tiles: the throne room's north wall on map 4, the walls north of the events 220, 230, 250 on map 5.
		foreach ((int map, int x, int y) in new[] { (4, 66, 41), (4, 61, 42), (5, 20, 97), (5, 34, 79), (5, 36, 39) })
		{
			me.LoadMap(map, true, false, x, y);
			Coords at = me.SaveData.PlayerParty.GetMapPos();
			Driver.Do(x == 61 ? "LeftArrow" : "UpArrow");
			Driver.Do("wait 0.5");
			Assert.Equal((at.x, at.y), (me.SaveData.PlayerParty.GetMapPos().x, me.SaveData.PlayerParty.GetMapPos().y));
		}
	}
}
