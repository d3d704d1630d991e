using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Battle rules found wanting in exploratory play, each on the path that showed it.</summary>
public class CombatRulesTests
{
	static CombatEngine CE { get { return Scene.Get<CombatEngine>(); } }

	/// <summary>A new game walked into the goblin, placement kept, the tutorial declined, up to the party's turn.</summary>
	static MapEngine IntoTurns(int heroClass = 0)
	{
		MapEngine me = Driver.NewGame(1, heroClass);
		for (int i = 0; i < 5; i++) { Driver.Do("DownArrow"); Driver.Do("wait 0.5"); }
		for (int i = 0; i < 10 && CE.Status.Phase != CombatEngine.PHASE_PLAYERSETUNITS; i++) Driver.Do("wait 0.5");
		Driver.Do("Return");
		Driver.Do("N");
		for (int i = 0; i < 60 && !(CE.Status.Phase == CombatEngine.PHASE_MOVEUNIT && CE.GetCurrentMovingUnit().alignment == 0); i++)
			Driver.Do("wait 0.5");
		return me;
	}

	static string Tap(Coords hex)
	{
		Vector2 p = Scene.Get<CombatGridClass>().GetPosForHex(hex) + Scene.Get<CombatGridClass>().GetPos();
		return Driver.Do("point GridWindow " + p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture));
	}

	[Fact]
	public void InfoOnAnEnemyOpensItsUnitScreenWithoutAParty()
	{
		IntoTurns();
		CombatUnitClass goblin = CE.GetUnitList().First(u => u.alignment == 2);
		Driver.Do("I");
		string screen = Tap(goblin.hex);

		Assert.Equal(CombatEngine.PHASE_UNITINFOSCREEN, CE.Status.Phase);
		Assert.Contains(goblin.Ptr_ShapeShift.name, screen);
		Driver.Do("click UnitWindow/Ptr_Done_Btn");
		Assert.Equal(CombatEngine.PHASE_INFOUNITSELECT, CE.Status.Phase);
	}

	[Fact]
	public void OnTheDefeatScreenTheRewardKeysDoNothing()
	{
		Driver.NewGame();
		for (int i = 0; i < 5; i++) { Driver.Do("DownArrow"); Driver.Do("wait 0.5"); }
		for (int i = 0; i < 10 && CE.Status.Phase != CombatEngine.PHASE_PLAYERSETUNITS; i++) Driver.Do("wait 0.5");
		foreach (CombatUnitClass u in CE.GetUnitList().Where(u => u.alignment == 0))
			u.Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].SetDamage((short)(u.Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].GetMax() - 1));
		CE.GetUnitList().First(u => u.alignment == 2).Ptr_ShapeShift.Skills[SkillLUTClass.HEALTH].AddToFloor(3000);
		Driver.Do("Return");
		Driver.Do("N");
		for (int i = 0; i < 100 && CE.Status.Phase != CombatEngine.PHASE_VIEWCOMBATRESULTS; i++)
			Driver.Do(CE.Status.Phase == CombatEngine.PHASE_MOVEUNIT ? "D" : "wait 0.5");

		// The hidden reward choices of a win take no key: no way back to the map but the defeat's OK.
		string screen = Driver.Do("Alpha1");
		Assert.Contains("战败！", screen);
		Assert.DoesNotContain("Ptr_Gains", screen);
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
		CombatGridClass grid = Scene.Get<CombatGridClass>();
		Coords empty = grid.Hexes.Cast<HexClass>().Where(h => h.flash == CombatGridClass.FLASH_RANGE && CE.CheckHexForUnit(h.posx, h.posy) == -1).Select(h => new Coords(h.posx, h.posy)).First();
		Tap(empty);
		Driver.Do("wait 1");
		Driver.Do("Return");
		Driver.Do("wait 2");

		CombatUnitClass skeleton = Assert.Single(CE.GetUnitList(), u => u.is_summoned);
		Assert.Equal((empty.x, empty.y), (skeleton.hex.x, skeleton.hex.y));
		Assert.True(skeleton.UnitGFX.GetComponent<UnitGFXClass>().Ptr_Sprite.activeInHierarchy);
	}
}
