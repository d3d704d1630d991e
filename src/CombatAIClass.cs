using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The computer player in battle. Every weapon attack (from any hex the unit can reach) and spell
/// it may cast is played out on copies of the units and rated by how much it raises its side's
/// strength (CombatUnitClass.GetCurrentStrength); the best is carried out. With nothing worth
/// doing, the unit walks toward the nearest enemy, or defends.
/// </summary>
public class CombatAIClass
{
	private CombatEngine Ptr_CombatEngine;

	public void Init(CombatEngine Ptr_CE)
	{
		Ptr_CombatEngine = Ptr_CE;
	}

	/// <summary>
	/// Builds the move that casts the spell at hex (x, y). The caster is the unit whose turn it is
	/// and casts from the hex it stands on.
	/// </summary>
	public CombatMoveClass Skill(SpellInfoClass spellinfo, int x, int y)
	{
		spellinfo.x = x;
		spellinfo.y = y;

		Coords casterhex = Ptr_CombatEngine.GetCurrentMovingUnit().hex;

		CombatMoveClass move = new CombatMoveClass();
		move.type = CombatMoveDefs.TYPE_SKILL;
		move.spell = spellinfo;
		move.hex = new Coords(casterhex.x, casterhex.y, 0);
		move.target = new Coords(x, y, 0);
		return move;
	}

	/// <summary>
	/// Decides the whole turn of Units[unit] and queues its events. The caller has cleared the event
	/// queue and runs it afterwards (PHASE_EXECUTEEVENTS); when it empties, the turn ends.
	/// </summary>
	public void AutoMoveUnit(int unit, CombatUnitClass Ptr_U)
	{
		MapEngine Ptr_MapEngine = Ptr_CombatEngine.Ptr_MapEngineObj.GetComponent<MapEngine>();
		SkillLUTClass Ptr_SkillLUT = Ptr_MapEngine.SkillLUT;
		CombatGridClass Grid = Ptr_CombatEngine.Grid;

		SetAIData(Ptr_CombatEngine.GetUnitList(), Ptr_SkillLUT);
		int before = RateUnits(CopyUnits(), Ptr_U.alignment, Ptr_SkillLUT);

		// The hexes the unit may walk to, as HighLightMovementArea finds them, with its own hex
		// first. Each hex's r is the number of steps to it.
		List<Coords> movehexes = Grid.FindHexesForRange(Ptr_U.hex.x, Ptr_U.hex.y, Ptr_U.Ptr_ShapeShift.GetMovementRange(Ptr_MapEngine.UnitTemplates), true, true, Ptr_U.alignment, true, true, true);
		movehexes.Insert(0, new Coords(Ptr_U.hex.x, Ptr_U.hex.y, 0));

		List<CombatMoveClass> moves = new List<CombatMoveClass>();

		// Weapon attacks, from every hex the unit can reach. Less walking wins a tie.
		int attacks = 0;
		foreach(Coords h in movehexes){
			foreach(Coords t in Ptr_CombatEngine.GetValidTargetsForUnit(Ptr_U, h.x, h.y)){
				CombatMoveClass amove = new CombatMoveClass();
				amove.type = CombatMoveDefs.TYPE_ATTACK;
				amove.hex = new Coords(h.x, h.y, 0);
				amove.target = new Coords(t.x, t.y, 0);
				amove.positioning = -h.r;
				moves.Add(amove);
				attacks++;
			}
		}

		// Spells the player let the AI use (SkillClass.AI), cast from the unit's own hex: at any hex
		// in range, or at the caster's hex when the spell has no range (as PlayerCastSpell does).
		foreach(SkillClass s in Ptr_U.Ptr_ShapeShift.GetValidSpellList(true, Ptr_SkillLUT)){
			if (s.AI != 1) continue;
			if (!Ptr_U.Ptr_ShapeShift.CanUseSkill(s, true, true, Ptr_SkillLUT)) continue;

			List<Coords> casthexes = new List<Coords>();
			if (Ptr_SkillLUT.Table[s.type].rangebase > 0){
				SpellInfoClass rangeinfo = new SpellInfoClass();
				rangeinfo.FromSpell(s, Ptr_U.Ptr_ShapeShift, Ptr_SkillLUT);
				casthexes = Ptr_CombatEngine.GetValidHexesForSpell(Ptr_U, rangeinfo, Ptr_U.hex.x, Ptr_U.hex.y, rangeinfo.range, true);
			} else {
				casthexes.Add(new Coords(Ptr_U.hex.x, Ptr_U.hex.y, 0));
			}

			// Revive needs a fallen unit of the caster's side to bring back.
			List<CombatUnitClass> revivetargets = new List<CombatUnitClass>();
			revivetargets.Add(null);
			if (s.type == SkillLUTClass.REVIVE){
				revivetargets.Clear();
				foreach(CombatUnitClass dead in Ptr_CombatEngine.GetGraveYardList()){
					if (dead.alignment == Ptr_U.alignment) revivetargets.Add(dead);
				}
			}

			foreach(CombatUnitClass dead in revivetargets){
				foreach(Coords c in casthexes){
					SpellInfoClass info = new SpellInfoClass();
					info.FromSpell(s, Ptr_U.Ptr_ShapeShift, Ptr_SkillLUT);
					info.Ptr_CombatUnit = dead;
					// Only summons work on empty hexes; other spells are tried where they reach a unit.
					if (Ptr_SkillLUT.Table[s.type].catagory != SkillLUTClass.CAT_SUMMON && !AreaHasUnit(Ptr_U, info, c)) continue;
					moves.Add(Skill(info, c.x, c.y));
				}
			}
		}

		// Each attack and spell is played out on copies and rated by the change in strength.
		foreach(CombatMoveClass m in moves){
			List<CombatUnitClass> copies = CopyUnits();
			CombatUnitClass me = copies[unit];
			if (m.type == CombatMoveDefs.TYPE_ATTACK){
				me.hex = new Coords(m.hex.x, m.hex.y, 0);
				me.AttackUnitWithWeapon(true, m.hex, FindUnitOnHex(copies, m.target), Ptr_SkillLUT, Ptr_CombatEngine, 1.0f);
			} else {
				me.UseSpell(Ptr_MapEngine.SaveData.difficulty, true, copies, m, Ptr_SkillLUT, Ptr_CombatEngine, 1.0f);
				// UseSpell revives only for real; the copy of the fallen unit stands in for it here.
				if (m.spell.Ptr_CombatUnit != null){
					CombatUnitClass revived = CopyUnit(m.spell.Ptr_CombatUnit);
					revived.hex = new Coords(m.target.x, m.target.y, 0);
					copies.Add(revived);
					CombatUnitClass.EffectWithSpell(true, 0, m.spell, me.Ptr_ShapeShift, revived.Ptr_ShapeShift, me, revived, Ptr_SkillLUT, Ptr_MapEngine.UnitTemplates);
				}
			}
			m.rating = RateUnits(copies, Ptr_U.alignment, Ptr_SkillLUT) - before;
			m.useless = (m.rating <= 0);
		}

		CombatMoveClass best = null;
		foreach(CombatMoveClass m in moves){
			if (m.useless) continue;
			if (best == null || m.rating > best.rating || (m.rating == best.rating && m.positioning > best.positioning)){
				best = m;
			}
		}

		// Nothing worth doing: walk toward the enemy when none can be attacked this turn.
		if (best == null && attacks == 0){
			best = GetApproachMove(Ptr_U, movehexes);
		}

		if (best == null){
			best = new CombatMoveClass();
			best.type = CombatMoveDefs.TYPE_DEFEND;
			best.hex = new Coords(Ptr_U.hex.x, Ptr_U.hex.y, 0);
		}

		Debug.Log("AI " + Ptr_U.Ptr_ShapeShift.name + " move type = " + best.type + " hex = " + best.hex.x + "," + best.hex.y + " target = " + best.target.x + "," + best.target.y + " rating = " + best.rating);

		// Carried out as CombatEngine does for the player's move, attack, spell and Defend button.
		switch(best.type){
		case CombatMoveDefs.TYPE_ATTACK:
			Ptr_U.AttackUnitWithWeapon(false, best.hex, Ptr_CombatEngine.GetUnitPtrInHex(best.target.x, best.target.y), Ptr_SkillLUT, Ptr_CombatEngine, 1.0f);
			break;
		case CombatMoveDefs.TYPE_SKILL:
			Ptr_U.UseSpell(Ptr_MapEngine.SaveData.difficulty, false, Ptr_CombatEngine.GetUnitList(), best, Ptr_SkillLUT, Ptr_CombatEngine, 1.0f);
			break;
		case CombatMoveDefs.TYPE_MOVE:
			Ptr_U.MoveToHex(false, best.hex, 1.0f, Ptr_CombatEngine);
			break;
		case CombatMoveDefs.TYPE_DEFEND:
			// Defend only queues the animation; the flag is the caller's to set.
			Ptr_U.isdefending = true;
			Ptr_U.Defend(false, 1.0f, Ptr_CombatEngine);
			break;
		}
	}

	/// <summary>
	/// The reachable hex with the fewest steps (around objects and units) to the nearest enemy it can
	/// reach, or null when none is nearer than where the unit stands. movehexes[0] is the unit's own hex.
	/// </summary>
	private CombatMoveClass GetApproachMove(CombatUnitClass Ptr_U, List<Coords> movehexes)
	{
		CombatGridClass Grid = Ptr_CombatEngine.Grid;
		int far = Grid.Width * Grid.Height;
		int[,] steps = new int[Grid.Height, Grid.Width];
		for (int y = 0; y < Grid.Height; y++){
			for (int x = 0; x < Grid.Width; x++){
				steps[y,x] = far;
			}
		}

		// Steps are counted breadth first around objects and the other units, so that a side step
		// counts when the straight line is blocked: FindHexesForRange walks the grid in row order,
		// so the steps it gives far out can be more than the shortest.
		Queue<Coords> open = new Queue<Coords>();
		foreach(CombatUnitClass enemy in Ptr_CombatEngine.GetUnitList()){
			if (enemy.alignment == Ptr_U.alignment) continue;
			if (!enemy.Ptr_ShapeShift.IsFlagOn(UnitClass.FLAG_ALIVE)) continue;
			steps[enemy.hex.y, enemy.hex.x] = 0;
			open.Enqueue(enemy.hex);
		}
		while (open.Count > 0){
			Coords h = open.Dequeue();
			foreach(Coords c in Grid.Hexes[h.y, h.x].AdjHexes){
				if (!Grid.CanPutUnitOnHex(c.x, c.y) || steps[c.y, c.x] <= steps[h.y, h.x] + 1) continue;
				CombatUnitClass other = Ptr_CombatEngine.GetUnitPtrInHex(c.x, c.y);
				if (other != null && other != Ptr_U) continue;
				steps[c.y, c.x] = steps[h.y, h.x] + 1;
				open.Enqueue(c);
			}
		}

		CombatMoveClass best = null;
		int beststeps = steps[movehexes[0].y, movehexes[0].x];
		foreach(Coords h in movehexes){
			if (steps[h.y, h.x] < beststeps){
				beststeps = steps[h.y, h.x];
				best = new CombatMoveClass();
				best.type = CombatMoveDefs.TYPE_MOVE;
				best.hex = new Coords(h.x, h.y, 0);
				best.positioning = -beststeps;
			}
		}
		return best;
	}

	/// <summary>
	/// Strength of the units of this alignment minus the strength of all others.
	/// </summary>
	private int RateUnits(List<CombatUnitClass> UnitList, int alignment, SkillLUTClass Ptr_SkillLUT)
	{
		int total = 0;
		foreach(CombatUnitClass u in UnitList){
			if (u.alignment == alignment) total += u.GetCurrentStrength(Ptr_SkillLUT);
			else total -= u.GetCurrentStrength(Ptr_SkillLUT);
		}
		return total;
	}

	/// <summary>
	/// Copies of the units on the field, in the same order, to play a move out on.
	/// </summary>
	private List<CombatUnitClass> CopyUnits()
	{
		List<CombatUnitClass> copies = new List<CombatUnitClass>();
		foreach(CombatUnitClass u in Ptr_CombatEngine.GetUnitList()){
			copies.Add(CopyUnit(u));
		}
		return copies;
	}

	/// <summary>
	/// GetCopyOfUnit plus what it leaves out and the rules read: class, defending, AI data, and the
	/// copy as its own original form.
	/// </summary>
	private CombatUnitClass CopyUnit(CombatUnitClass u)
	{
		CombatUnitClass copy = u.GetCopyOfUnit();
		copy.Ptr_ShapeShift.unitclass = u.Ptr_ShapeShift.unitclass;
		copy.Ptr_OriginalUnit = copy.Ptr_ShapeShift;
		copy.isdefending = u.isdefending;
		copy.is_summoned = u.is_summoned;
		copy.AIData = u.AIData;
		return copy;
	}

	private bool AreaHasUnit(CombatUnitClass Ptr_U, SpellInfoClass info, Coords center)
	{
		foreach(Coords h in Ptr_CombatEngine.GetValidHexesForSpell(Ptr_U, info, center.x, center.y, info.area, false)){
			if (Ptr_CombatEngine.CheckHexForUnit(h.x, h.y) != -1) return true;
		}
		return false;
	}

	private CombatUnitClass FindUnitOnHex(List<CombatUnitClass> UnitList, Coords hex)
	{
		foreach(CombatUnitClass u in UnitList){
			if (u.hex.x == hex.x && u.hex.y == hex.y) return u;
		}
		return null;
	}

	/// <summary>
	/// Fills each unit's AIData with its physical and magical defence, damage and range as a
	/// percent of the highest on the field; GetCurrentStrength weighs effects by them.
	/// </summary>
	private void SetAIData(List<CombatUnitClass> UnitList, SkillLUTClass Ptr_SkillLUT)
	{
		int[,] raw = new int[UnitList.Count, 6];
		int[] max = new int[6];
		for (int i = 0; i < UnitList.Count; i++){
			UnitClass u = UnitList[i].Ptr_ShapeShift;
			u.RefreshStats(Ptr_SkillLUT);
			int damage = 0;
			for (int hand = 0; hand < 2; hand++){
				if (u.CanAttackWithHand(hand) && u.GetBaseWeaponDamage(hand) + u.GetDamageBonusForHand(hand) > damage){
					damage = u.GetBaseWeaponDamage(hand) + u.GetDamageBonusForHand(hand);
				}
			}
			raw[i,0] = u.GetDefenseBonus() + u.GetDefenseFromItems();
			raw[i,1] = u.Skills[SkillLUTClass.RESISTANCE].GetCurrent();
			raw[i,2] = damage;
			raw[i,3] = u.Skills[SkillLUTClass.SORCERY].GetCurrent();
			raw[i,4] = u.GetPhysicalAttackRange();
			raw[i,5] = u.GetSpellRangeBonus();
			for (int k = 0; k < 6; k++){
				if (raw[i,k] > max[k]) max[k] = raw[i,k];
			}
		}
		for (int k = 0; k < 6; k++){
			if (max[k] < 1) max[k] = 1;
		}
		for (int i = 0; i < UnitList.Count; i++){
			CombatUnitClass.AIDataClass data = UnitList[i].AIData;
			data.physicaldefense = raw[i,0] * 100 / max[0];
			data.magicaldefense = raw[i,1] * 100 / max[1];
			data.physicaldamage = raw[i,2] * 100 / max[2];
			data.magicaldamage = raw[i,3] * 100 / max[3];
			data.physicalrange = raw[i,4] * 100 / max[4];
			data.magicalrange = raw[i,5] * 100 / max[5];
		}
	}
}
