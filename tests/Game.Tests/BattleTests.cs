using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Battles: from the map into the battle, the tutorial, placing units, the turns, fleeing, the results
/// and back to the map.</summary>
public class BattleTests
{
	static CombatEngine CE { get { return Scene.Get<CombatEngine>(); } }
	static CombatGridClass Grid { get { return Scene.Get<CombatGridClass>(); } }

	/// <summary>A new game whose party walks down from the gate into the goblin at G(6,28): the battle's placement.</summary>
	static MapEngine IntoBattle(int heroClass = 0)
	{
		MapEngine me = Driver.NewGame(heroClass);
		WalkIntoTheGoblin();
		return me;
	}

	static void WalkIntoTheGoblin()
	{
		for (int i = 0; i < 5; i++) { Driver.Do("DownArrow"); Driver.Do("wait 0.5"); }
		for (int i = 0; i < 10 && CE.Status.Phase != CombatEngine.PHASE_PLAYERSETUNITS; i++) Driver.Do("wait 0.5");
	}

	/// <summary>Auto (the AI) plays every turn of the party until the battle is over: a level-up or the results.</summary>
	static void AutoUntilTheEnd()
	{
		for (int i = 0; i < 400 && CE.Status.Phase != CombatEngine.PHASE_LEVELUPUNIT && CE.Status.Phase != CombatEngine.PHASE_VIEWCOMBATRESULTS; i++)
			Driver.Do(CE.Status.Phase == CombatEngine.PHASE_MOVEUNIT ? "A" : "wait 0.5");
	}

	/// <summary>Placement done and the tutorial declined: the battle runs until a player unit has its turn.</summary>
	internal static MapEngine IntoTurns(int heroClass = 0)
	{
		MapEngine me = IntoBattle(heroClass);
		Driver.Do("Return");
		Driver.Do("N");
		NextPlayerTurn();
		return me;
	}

	static void NextPlayerTurn()
	{
		for (int i = 0; i < 60 && !(CE.Status.Phase == CombatEngine.PHASE_MOVEUNIT && CE.GetCurrentMovingUnit().alignment == 0); i++)
			Driver.Do("wait 0.5");
		Assert.Equal(CombatEngine.PHASE_MOVEUNIT, CE.Status.Phase);
	}

	/// <summary>The pointer pressed on a hex of the battle grid and let go there, or dragged to another hex.</summary>
	static string Tap(Coords hex, Coords to = null)
	{
		return Driver.Do("point GridWindow " + World(hex) + (to == null ? "" : " " + World(to)));
	}

	static string World(Coords hex)
	{
		Vector2 p = Grid.GetPosForHex(hex) + Grid.GetPos();
		return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>The first hex flashing the given way (CombatGridClass.FLASH_*) with no unit on it.</summary>
	static Coords Flashing(int flash)
	{
		for (int y = 0; y < Grid.Height; y++)
			for (int x = 0; x < Grid.Width; x++)
				if (Grid.Hexes[y, x].flash == flash && CE.CheckHexForUnit(x, y) == -1) return new Coords(x, y);
		return null;
	}

	static CombatUnitClass Unit(string name) { return CE.GetUnitList().First(u => u.Ptr_ShapeShift.name == name); }

	[Fact]
	public void WalkingIntoAGoblinOrAnAggressivePartyReachingThePartyStartsABattle()
	{
		MapEngine me = IntoBattle();
		Assert.Contains("点击并拖拽调整单位位置", Driver.Do("show"));
		Assert.True(CE.gameObject.activeSelf);
		Assert.All(Grid.Hexes.Cast<HexClass>(), h => Assert.Equal(CombatTerrainClass.TILE_GRASS, h.hextile));
		// The goblin came from below the party on the map: it stands at the bottom, the party at the top.
		CombatUnitClass goblin = Assert.Single(CE.GetUnitList(), u => u.alignment == 2);
		Assert.True(goblin.hex.y < Grid.Height / 2);
		Assert.All(CE.GetUnitList().Where(u => u.alignment == 0), u => Assert.True(u.hex.y > Grid.Height / 2));
		Assert.Equal(2, CE.GetUnitList().Count(u => u.alignment == 0));

		// Fled; time passes, and the party stands inside the leash of the scouts at G(20,5) (3 tiles), above them.
		Driver.Do("Return");
		Driver.Do("N");
		NextPlayerTurn();
		foreach (string input in new[] { "R", "Y", "wait 0.5", "Return", "wait 2" }) Driver.Do(input);
		me.SaveData.timepasses = true;
		me.SetPartyPos(me.SaveData.PlayerParty, new Coords(20, 31), true);
		for (int i = 0; i < 40 && CE.Status.Phase != CombatEngine.PHASE_PLAYERSETUNITS; i++) Driver.Do("wait 0.5");

		Assert.Equal(CombatEngine.PHASE_PLAYERSETUNITS, CE.Status.Phase);
		// The scouts walked up to the party, which stood still.
		Coords p = me.SaveData.PlayerParty.GetMapPos();
		Coords scouts = me.FindPartyByUniqueID(2, -1).GetMapPos();
		Assert.Equal((20, 8), (p.x, p.y));
		Assert.Equal(1, Mathf.Abs(scouts.x - p.x) + Mathf.Abs(scouts.y - p.y));
		Assert.Equal(2, CE.GetUnitList().Count(u => u.alignment == 2));
	}

	[Fact]
	public void TheFirstBattleOffersTheTutorialYesWalksThroughItsPanelsAndItIsNotOfferedAgain()
	{
		MapEngine me = IntoBattle();
		Assert.Contains("显示战斗教程？", Driver.Do("Return"));
		Assert.Contains("点击继续……", Driver.Do("Y"));
		CombatTutoral tutorial = Scene.Get<CombatTutoral>();
		Assert.True(tutorial.P1.activeSelf);
		// A key within half a second of the last step does nothing; after it, each key shows the next panel.
		Driver.Do("Space");
		Assert.True(tutorial.P1.activeSelf);
		for (int i = 0; i < 8; i++) { Driver.Do("wait 0.6"); Driver.Do("Space"); }
		Assert.True(tutorial.P9.activeSelf);
		Driver.Do("wait 0.6");
		Driver.Do("Space");

		Assert.False(tutorial.gameObject.activeSelf);
		Assert.False(me.SaveData.showbattletutorial);
		NextPlayerTurn();

		// Fled, back at the gate, and into the goblin again: OK after placing goes straight to the turns.
		foreach (string input in new[] { "R", "Y", "wait 0.5", "Return", "wait 2" }) Driver.Do(input);
		WalkIntoTheGoblin();
		Assert.DoesNotContain("显示战斗教程？", Driver.Do("Return"));
		NextPlayerTurn();
	}

	[Fact]
	public void ThePlayerDragsUnitsWithinTheStartAreaAndOKKeepsTheirPlaces()
	{
		MapEngine me = IntoBattle();
		UnitClass hero = me.SaveData.PlayerParty.members[0];
		CombatUnitClass h = Unit(hero.name), borg = Unit("温博德队长");
		Coords free = Flashing(CombatGridClass.FLASH_SETUP);
		Tap(h.hex, free);
		Assert.Equal((free.x, free.y), (h.hex.x, h.hex.y));

		// Onto another unit of the party: the two change places.
		Coords borghex = new Coords(borg.hex.x, borg.hex.y);
		Tap(h.hex, borghex);
		Assert.Equal((borghex.x, borghex.y), (h.hex.x, h.hex.y));
		Assert.Equal((free.x, free.y), (borg.hex.x, borg.hex.y));

		// Outside the start area (the goblin's side) the unit snaps back.
		Tap(h.hex, CE.GetUnitList().First(u => u.alignment == 2).hex);
		Assert.Equal((borghex.x, borghex.y), (h.hex.x, h.hex.y));

		Driver.Do("Return");
		Assert.Equal((borghex.x, borghex.y), ((int)hero.combatposx, (int)hero.combatposy));
		Assert.Equal(CombatEngine.PHASE_TUTORIAL, CE.Status.Phase);
	}

	[Fact]
	public void APlayerUnitMovesDefendsCastsUsesAnItemAndAttacks()
	{
		MapEngine me = IntoTurns(3);
		UnitClass mage = me.SaveData.PlayerParty.members[0];
		CombatUnitClass m = Unit(mage.name);
		CombatUnitClass scout = CE.GetUnitList().First(u => u.alignment == 2);
		Assert.Same(m, CE.GetCurrentMovingUnit());
		// The captain, played by the AI, comes up too: the scout lasts the five turns.
		scout.Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].AddToFloor(3000);

		// Move: a flashing hex, then OK.
		Coords to = Flashing(CombatGridClass.FLASH_ALLYTURN);
		Tap(to);
		Driver.Do("wait 1");
		Assert.Equal(CombatEngine.PHASE_CONFIRMMOVE, CE.Status.Phase);
		Driver.Do("Return");
		Assert.Equal((to.x, to.y), (m.hex.x, m.hex.y));

		// Defend: the unit stands defending until its next turn.
		NextPlayerTurn();
		Driver.Do("D");
		Assert.True(m.isdefending);
		// The same sure hit does less damage on the defending unit (given some defence to raise).
		m.Ptr_ShapeShift.Skills[SkillLUTClass.DEFENSE].AddToFloor(200);
		int hand = scout.Ptr_ShapeShift.CanAttackWithHand(0) ? 0 : 1;
		System.Func<int> hit = () => scout.AttackWithHand(false, 100, true, false, hand, 1, scout.hex, scout, m, me.SkillLUT, me.UnitTemplates, CE, new CombatUnitClass.AttackBonusClass { alwayshits = true }).damage;
		int defending = hit();
		m.isdefending = false;
		Assert.True(defending < hit());
		m.isdefending = true;

		// A spell: the list, its first spell, a hex in range, OK; its magic is spent.
		NextPlayerTurn();
		Assert.False(m.isdefending);
		int magic = mage.Skills[SkillLUTClass.MAGIC].GetCurrent();
		Driver.Do("S");
		Driver.Do("Alpha1");
		Assert.Contains("能量箭", Driver.Do("Return"));
		Assert.Equal(CombatEngine.PHASE_SELECTCASTRANGE, CE.Status.Phase);
		Tap(Grid.Hexes[scout.hex.y, scout.hex.x].flash == CombatGridClass.FLASH_RANGE ? scout.hex : Flashing(CombatGridClass.FLASH_RANGE));
		Driver.Do("wait 1");
		Assert.Equal(CombatEngine.PHASE_CONFIRMCASTAREA, CE.Status.Phase);
		Driver.Do("Return");
		Assert.True(mage.Skills[SkillLUTClass.MAGIC].GetCurrent() < magic);

		// An item: the backpack, its first potion on the unit itself; one potion fewer.
		NextPlayerTurn();
		ItemSlotClass potions = me.SaveData.Backpack.itemlist.First(i => !i.IsEmpty());
		int count = potions.number;
		Driver.Do("U");
		Driver.Do("Return");
		Assert.Equal(CombatEngine.PHASE_SELECTCASTRANGE, CE.Status.Phase);
		Tap(m.hex);
		Driver.Do("wait 1");
		Driver.Do("Return");
		Assert.Equal(count - 1, potions.number);

		// Attack: the goblin has come next to the unit; its hex flashes as a target.
		NextPlayerTurn();
		Assert.Equal(CombatGridClass.FLASH_TARGET, Grid.Hexes[scout.hex.y, scout.hex.x].flash);
		int hp = scout.Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].GetCurrent();
		Tap(scout.hex);
		Driver.Do("wait 3");
		Assert.True(scout.Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].GetCurrent() < hp);
	}

	[Fact]
	public void EnemiesPlayByTheAIAndAutoPlaysAUnitOfTheParty()
	{
		IntoTurns();
		CombatUnitClass goblin = CE.GetUnitList().First(u => u.alignment == 2);
		CombatUnitClass hero = CE.GetCurrentMovingUnit();
		int dist = CombatUnitClass.GetDistanceBetween2Units(hero.hex, goblin.hex, CE);
		int y = goblin.hex.y;
		Assert.DoesNotContain("[CombatEngine/Btn_Auto]", Driver.Do("A"));
		Assert.Equal(CombatEngine.PHASE_EXECUTEEVENTS, CE.Status.Phase);

		// The hero went for the goblin, and the goblin's turn, played by the AI without input, came up
		// towards the party.
		NextPlayerTurn();
		Assert.True(CombatUnitClass.GetDistanceBetween2Units(hero.hex, goblin.hex, CE) < dist);
		Assert.True(goblin.hex.y > y);
	}

	[Fact]
	public void FleeingAsksFirstCostsAQuarterOfTheGoldAndPutsThePartyAtTheMapsStart()
	{
		MapEngine me = IntoTurns();
		int gold = me.SaveData.Gold.Count();
		Assert.Contains("逃跑？", Driver.Do("R"));
		Driver.Do("N");
		NextPlayerTurn();
		Driver.Do("R");
		Driver.Do("Y");
		string screen = Driver.Do("wait 0.5");
		Assert.Contains("撤退！", screen);
		Assert.Contains((gold * 25 / 100).ToString(), screen);
		Assert.Equal(gold - gold * 25 / 100, me.SaveData.Gold.Count());

		Driver.Do("Return");
		Driver.Do("wait 2");
		Assert.False(CE.gameObject.activeSelf);
		Assert.True(me.Window_Map.activeSelf);
		Coords start = me.GetCurrentMapPtr().ConvertFromTiledCoords(me.SaveData.Maps[1].playerstartpos);
		Assert.Equal((start.x, start.y), (me.SaveData.PlayerParty.GetMapPos().x, me.SaveData.PlayerParty.GetMapPos().y));
	}

	[Fact]
	public void WinningLevelsUpAReadyUnitThenShowsTheExperienceAndARewardChoice()
	{
		MapEngine me = Driver.NewGame();
		UnitClass hero = me.SaveData.PlayerParty.members[0];
		hero.experience = UnitClass.GetExpForNextLevel(hero.level) - 1;
		WalkIntoTheGoblin();
		Driver.Do("Return");
		Driver.Do("N");
		AutoUntilTheEnd();

		// The hero reached its experience: the unit screen opens for the level-up; Return waits for a pick.
		Assert.Equal(CombatEngine.PHASE_LEVELUPUNIT, CE.Status.Phase);
		Assert.Equal(2, hero.level);
		Driver.Do("Return");
		Assert.Equal(CombatEngine.PHASE_LEVELUPUNIT, CE.Status.Phase);
		Driver.Do("click UnitWindow/Ptr_Background/Ptr_SkillSlots/技能槽 -0/Ptr_Plus_Btn");
		Driver.Do("Return");
		string screen = Driver.Do("wait 1");
		Assert.Equal(CombatEngine.PHASE_VIEWCOMBATRESULTS, CE.Status.Phase);
		Assert.Contains("胜利！", screen);
		Assert.Contains("敌人：1", screen);
		Assert.Contains("经验值：", screen);

		// The first of the two rewards; the second can no longer be taken.
		Driver.Do("Alpha1");
		Assert.True(Scene.Get<ResultsWindow>().Ptr_Gains.activeSelf);
		Assert.False(Scene.Get<ResultsWindow>().Ptr_Option2Btn.GetComponent<UnityEngine.UI.Button>().enabled);
	}

	[Fact]
	public void LosingShowsTheDefeatScreenAndReturnLeavesForTheMainMenu()
	{
		IntoBattle();
		// The party comes into the battle with 1 health each, against a goblin too tough to fall first.
		foreach (CombatUnitClass u in CE.GetUnitList().Where(u => u.alignment == 0))
			u.Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].SetDamage((short)(u.Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].GetMax() - 1));
		CE.GetUnitList().First(u => u.alignment == 2).Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].AddToFloor(3000);
		Driver.Do("Return");
		Driver.Do("N");
		for (int i = 0; i < 100 && CE.Status.Phase != CombatEngine.PHASE_VIEWCOMBATRESULTS; i++)
			Driver.Do(CE.Status.Phase == CombatEngine.PHASE_MOVEUNIT ? "D" : "wait 0.5");

		Assert.Contains("战败！", Driver.Do("show"));
		// The hidden reward choices of a win take no key: no way back to the map but the defeat's OK.
		string screen = Driver.Do("Alpha1");
		Assert.Contains("战败！", screen);
		Assert.DoesNotContain("Ptr_Gains", screen);
		Driver.Do("Return");
		Assert.Contains("版本1.27", Driver.Do("wait 2"));
		Assert.False(CE.gameObject.activeSelf);
	}

	[Fact]
	public void AfterAWinThePartyIsBackOnTheMapAndTheGoblinIsGone()
	{
		MapEngine me = IntoTurns();
		Coords pos = me.SaveData.PlayerParty.GetMapPos();
		AutoUntilTheEnd();
		Driver.Do("Alpha2");
		Driver.Do("Return");
		string screen = Driver.Do("wait 2");

		Assert.False(CE.gameObject.activeSelf);
		Assert.DoesNotContain("胜利！", screen);
		Assert.True(me.Window_Map.activeSelf);
		Assert.Null(me.FindPartyByUniqueID(101, -1));
		Assert.Equal((pos.x, pos.y), (me.SaveData.PlayerParty.GetMapPos().x, me.SaveData.PlayerParty.GetMapPos().y));
	}

	[Fact]
	public void AutoWalksAUnitWithNoTargetInReachTowardTheEnemyAcrossTheFieldAndAroundAnAlly()
	{
		// Far apart on an open field (a place where the old step count left both sides defending).
		IntoTurns();
		foreach (HexClass h in Grid.Hexes) h.RemoveObject();
		CombatUnitClass hero = CE.GetCurrentMovingUnit(), goblin = CE.GetUnitList().First(u => u.alignment == 2);
		CE.GetUnitList().First(u => u.alignment == 0 && u != hero).SetOnHex(0, 12, Grid);
		goblin.SetOnHex(13, 4, Grid);
		hero.SetOnHex(5, 7, Grid);
		Driver.Do("A");
		for (int i = 0; i < 100 && CE.Status.Phase == CombatEngine.PHASE_EXECUTEEVENTS; i++) Driver.Do("wait 0.05");
		Assert.True(CombatUnitClass.GetDistanceBetween2Units(hero.hex, goblin.hex, CE) < 8);

		// The next unit (one step a turn) stands right behind an ally on the straight line to the enemy: it steps aside.
		NextPlayerTurn();
		CombatUnitClass unit = CE.GetCurrentMovingUnit();
		goblin.SetOnHex(7, 2, Grid);
		CE.GetUnitList().First(u => u.alignment == 0 && u != unit).SetOnHex(7, 9, Grid);
		unit.SetOnHex(7, 10, Grid);
		Driver.Do("A");
		for (int i = 0; i < 100 && CE.Status.Phase == CombatEngine.PHASE_EXECUTEEVENTS; i++) Driver.Do("wait 0.05");
		Assert.False(unit.isdefending);
		Assert.NotEqual((7, 10), (unit.hex.x, unit.hex.y));
	}

	[Fact]
	public void InfoOnAnEnemyOpensItsUnitScreenWithoutAPartyOrARename()
	{
		MapEngine me = IntoTurns();
		CombatUnitClass goblin = CE.GetUnitList().First(u => u.alignment == 2);
		Driver.Do("I");
		string screen = Tap(goblin.hex);

		Assert.Equal(CombatEngine.PHASE_UNITINFOSCREEN, CE.Status.Phase);
		Assert.Contains(goblin.Ptr_ShapeShift.name, screen);
		// R renames only the player's own units outside a battle.
		Driver.Do("R");
		Assert.False(me.Window_Keyboard.activeSelf);
		Driver.Do("click UnitWindow/Ptr_Done_Btn");
		Assert.Equal(CombatEngine.PHASE_INFOUNITSELECT, CE.Status.Phase);
	}

	[Fact]
	public void AReanimatedSkeletonFadesInOnItsHex()
	{
		MapEngine me = IntoTurns(3);
		UnitClass mage = me.SaveData.PlayerParty.members[0];
		mage.Skills[SkillLUTClass.REANIMATE].Learn(1, 5);
		mage.Skills[SkillLUTClass.MAGIC].AddToFloor(200);
		Driver.Do("S");
		Driver.Do("Alpha2");
		Driver.Do("Alpha2");
		Coords empty = Flashing(CombatGridClass.FLASH_RANGE);
		Tap(empty);
		Driver.Do("wait 1");
		Driver.Do("Return");
		Driver.Do("wait 2");

		CombatUnitClass skeleton = Assert.Single(CE.GetUnitList(), u => u.is_summoned);
		Assert.Equal((empty.x, empty.y), (skeleton.hex.x, skeleton.hex.y));
		Assert.True(skeleton.UnitGFX.GetComponent<UnitGFXClass>().Ptr_Sprite.activeInHierarchy);
	}

	[Fact]
	public void ABearKilledByPoisonAtTheStartOfItsTurnTurnsBackIntoTheDruid()
	{
		MapEngine me = IntoTurns(4);
		UnitClass druid = me.SaveData.PlayerParty.members[0];
		CombatUnitClass d = Unit(druid.name);
		druid.Skills[SkillLUTClass.MAGIC].AddToFloor(200);
		Driver.Do("S");
		Driver.Do("Alpha1");
		Driver.Do("Return");
		Tap(d.hex);
		Driver.Do("wait 1");
		Driver.Do("Return");
		NextPlayerTurn();
		Assert.NotSame(d.Ptr_OriginalUnit, d.Ptr_ShapeShift);

		// The bear is the party's last unit, and a poisoned hit leaves it less health than the poison takes.
		me.SaveData.PlayerParty.members[1].Damage(SkillLUTClass.HEALTH, EffectsClass.DAMAGE_SPECIAL, 0, false, true, true);
		d.Ptr_ShapeShift.Effects.AddEffect(EffectsClass.TYPE_POISON, 100, 2000);
		d.Ptr_ShapeShift.Damage(SkillLUTClass.HEALTH, EffectsClass.DAMAGE_SPECIAL, d.Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].GetCurrent() - 5, false, false, true);
		Driver.Do("D");
		NextPlayerTurn();
		Assert.Same(d, CE.GetCurrentMovingUnit());
		Assert.Same(d.Ptr_OriginalUnit, d.Ptr_ShapeShift);
	}
}
