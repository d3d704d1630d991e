/*
 * Models one unit on the hex combat grid. It wraps a UnitClass for stats and a GameObject for
 * visuals, and turns moves, defends, weapon attacks and spells into stat changes plus
 * CombatEventClass entries added to the combat engine's event handler. Most actions take a
 * simulation flag. In simulation no graphics exist, no dice are rolled, hit and critical odds are
 * folded into expected damage, and this class queues no events or training, so outcomes can be
 * scored on copies made by GetCopyOfUnit. Weapon exchanges resolve every swing and counter first
 * and only then queue their animations. Stats are read through Ptr_ShapeShift, while training and
 * kill counts go to Ptr_OriginalUnit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each instance pairs one UnitClass with its combat-only state: grid hex, initiative, side and an
/// optional graphics object. Create leaves UnitGFX unset when simulation is true, so only
/// non-simulation units can use the graphics wrappers below.
/// </summary>
public class CombatUnitClass
{
   	/// <summary>
   	/// AdvanceInitiative raises this by at least 100 per call unless the unit's shape has effect 7.
   	/// GetCopyOfUnit copies it.
   	/// </summary>
   	public int initiative;
    /// <summary>
    /// Create tints the unit blue when this is 0 and red otherwise. Summons take the caster's
    /// value, line of sight is tested with it, and spell-target training compares it against the
    /// caster's.
    /// </summary>
    public int alignment;
    /// <summary>
    /// Starts at (-1, -1), off the grid, until SetOnHex accepts a position. x is the column and y
    /// the row, matching the Hexes[y,x] indexing.
    /// </summary>
    public Coords hex = new Coords(-1, -1, 0);
    public int direction;
    public bool hasappeared;
    /// <summary>
    /// When set, it raises defence by 25% in AddDefendingBonus, the counter bonus by a tenth in
    /// GetChanceToCounter, and the score in GetCurrentStrength through AddBonusForDefending. Defend
    /// does not set it.
    /// </summary>
    public bool isdefending;
    /// <summary>
    /// The shape whose stats, effects and equipment are used in combat. It equals Ptr_OriginalUnit
    /// until a type 48 spell puts a new shape here. A type 49 spell or RevertForm points it back.
    /// </summary>
    public UnitClass Ptr_ShapeShift;
	/// <summary>
	/// Receives training, kill counts and the effects carried back by RevertForm. It keeps its own
	/// stats while Ptr_ShapeShift points to another shape.
	/// </summary>
	public UnitClass Ptr_OriginalUnit;
	/// <summary>
	/// Set to true by RevertForm; nothing in this class clears it.
	/// </summary>
	public bool needsshapeshiftanim;
	/// <summary>
	/// One third of GetExpForKilling is added here for each unit this one kills outside simulation,
	/// by weapon or by spell.
	/// </summary>
	public int bonusexperience;
	public GameObject UnitGFX;
	/// <summary>
	/// Fixed by Create. When it is true, no GameObject is made and SetOnHex only records the hex.
	/// </summary>
	private bool is_simulation;
	/// <summary>
	/// Set on golems and skeletons made by UseSpell, together with flag 32 and effect 1 at strength
	/// 100.
	/// </summary>
	public bool is_summoned;
	/// <summary>
	/// Raised by 2 for each category 12 spell this unit casts outside simulation, however many
	/// units that spell actually made.
	/// </summary>
	public int summonedunitcount;

	/// <summary>
	/// Weights read only by GetCurrentStrength, each starting at 0. The two defence fields enter as
	/// (100 - value), so they behave like percentages from 0 to 100.
	/// </summary>
	public class AIDataClass {
		public int physicaldefense;
		public int magicaldefense;
		public int physicaldamage;
		public int magicaldamage;
		public int physicalrange;
		public int magicalrange;
	}

    public AIDataClass AIData = new AIDataClass();
	
	
    /// <summary>
    /// Must run before any other method. Both shape pointers start at Ptr_U, so a new unit is not
    /// shapeshifted. Outside simulation it clones the template graphics object, names the clone
    /// after the unit, parents it under Ptr_Units and prepares it for combat in a team color.
    /// </summary>
    public void Create(bool simulation, UnitClass Ptr_U, int align, GameObject Ptr_MapEngObj, GameObject Ptr_UnitGFXObj, GameObject Ptr_Units)
    {
		Ptr_OriginalUnit = Ptr_ShapeShift = Ptr_U;
		alignment = align;
		is_simulation = simulation;
		bonusexperience = 0;
		
		if(!is_simulation)
		{	
			// A private clone of the shared template; Delete later destroys only this clone.
			UnitGFX = MapEngine.MakeCopyOfObj( Ptr_UnitGFXObj );
			UnitGFX.name = Ptr_ShapeShift.name;
			UnitGFX.transform.SetParent(Ptr_Units.transform);
				
			UnitGFX.GetComponent<UnitGFXClass>().Init(0, "Combat", false);
			
			
			// Red is the default, and only alignment 0 switches to blue, so every other value
			// shows red.
			Color USetColor = new Color( 1.0f, 0.0f, 0.0f, 1.0f);
			
			if(align == 0)
			{
				USetColor = new Color( 0.0f, 0.0f, 1.0f, 1.0f);
			}
			
			UnitGFX.GetComponent<UnitGFXClass>().SetForCombat(Ptr_ShapeShift, USetColor);
		}
    }
	/// <summary>
	/// True when flag 2 is off on the current shape. EffectWithSpell and AttackWithHand use the
	/// same flag test to mark a kill after damage, so a killed unit also reads as disabled here and
	/// cannot counter.
	/// </summary>
	public bool IsDisabled() {
        if(!Ptr_ShapeShift.IsFlagOn(2)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Destroys only the graphics object. The unit's data and its entry in any unit list stay as
    /// they were.
    /// </summary>
    public void Delete()
	{
		MapEngine.DeleteObj(UnitGFX);
	}
	
	/// <summary>
	/// This wrapper and the ones below forward to the UnitGFXClass component on UnitGFX, which
	/// exists only for non-simulation units.
	/// </summary>
	public void SetVisibility(bool visible)
	{
		UnitGFX.GetComponent<UnitGFXClass>().SetCombatVisibility(visible);
	}
	
	public void SetDetailsVisibilty(bool visible)
	{
		UnitGFX.GetComponent<UnitGFXClass>().SetCombatDetailsVisibility(visible);
	}
	
	public void SetFreezeAnimUpdate(bool freeze)
	{
		UnitGFX.GetComponent<UnitGFXClass>().SetFreezeAnimUpdate(freeze);
	}
	
	public void SetSpritePos(Vector2 pos)
    {
        UnitGFX.GetComponent<UnitGFXClass>().SetSpritePos(pos);
    }
	
	public Vector2 GetSpritePos()
	{
		return UnitGFX.GetComponent<UnitGFXClass>().GetSpritePos();
	}
	
	/// <summary>
	/// Moves the graphics directly, converting to DVec2. Unlike SetOnHex, it neither checks the
	/// grid nor changes hex.
	/// </summary>
	public void SetPos(Vector2 pos)
	{
		UnitGFX.GetComponent<UnitGFXClass>().SetPos(new DVec2(pos.x, pos.y));
	}

    // UnitGFX is in another canvas. This allows canvas to be changed.
    public void SetParent(GameObject NewP)
    {
        UnitGFX.GetComponent<UnitGFXClass>().SetParent(NewP);
    }

    public Vector2 GetPos()
	{
		return UnitGFX.GetComponent<UnitGFXClass>().GetPos();
	}

	public void SetSpriteFrame(int GFXFrame)
	{
		UnitGFX.GetComponent<UnitGFXClass>().SetSpriteFrame(GFXFrame);  
	}
	
	/// <summary>
	/// Does nothing when the grid refuses the hex, leaving hex and the graphics unchanged. Outside
	/// simulation it places the sprite at the hex position plus the grid's unit offset. The sort
	/// order is three above the hex's draw order, so the unit sorts above the hex.
	/// </summary>
	public void SetOnHex(int x, int y, CombatGridClass Ptr_Grid)
	{
		if(Ptr_Grid.CanPutUnitOnHex(x, y))
		{
			hex.x = x;
			hex.y = y;
			
			if(!is_simulation)
			{
				// Hexes is indexed row first, so y comes before x.
				Vector2 NewPos = Ptr_Grid.Hexes[y,x].GetPos();
				Vector2 GridUnitHexOffset = Ptr_Grid.GetUnitHexOffset();
				NewPos = new Vector2(NewPos.x + GridUnitHexOffset.x, NewPos.y + GridUnitHexOffset.y);
				
				
				UnitGFX.GetComponent<UnitGFXClass>().SetPos(new DVec2(NewPos.x, NewPos.y));
				UnitGFX.GetComponent<UnitGFXClass>().SetSortOrder( Ptr_Grid.Hexes[y,x].draworder + 3 );
			}
		}
	}
	
	/// <summary>
	/// Speed is skill 4's current value, plus half of effect 12's strength, plus effect 14's, minus
	/// effect 8's, floored at 1. The gain is 100 + speed/10. Example: skill 4 at 250, effect 12 at
	/// 40 and effect 8 at 30 give 250 + 20 - 30 = 240, which adds 124. Effects still age by one
	/// step when effect 7 blocks the gain.
	/// </summary>
	public void AdvanceInitiative()
	{
		int speed = Ptr_ShapeShift.Skills[4].GetCurrent() + Ptr_ShapeShift.Effects.GetEffectStrength(12)/2 + Ptr_ShapeShift.Effects.GetEffectStrength(14);
		speed -= Ptr_ShapeShift.Effects.GetEffectStrength(8);
	
		if(speed < 1)
		{
			speed = 1;
		}
		
		// With speed floored at 1, speed/10 is 0, so the gain never drops below 100. Effect 7
		// stops the gain entirely; it also sets the chance to hit this unit to 100 in
		// GetChanceToHit.
		if( !Ptr_ShapeShift.Effects.HasEffect(7) )
			initiative += (100 + speed/10);

		Ptr_ShapeShift.Effects.AdvanceTimeOnEffects(1);
	}
	
	/// <summary>
	/// Recomputes the active shape's current values. AttackWithHand calls this on both sides before
	/// reading any stat.
	/// </summary>
	public void RefreshUnitStats(SkillLUTClass Ptr_SkillLUT)
	{
		Ptr_ShapeShift.RefreshStats(Ptr_SkillLUT);
	}

    /// <summary>
    /// Outcome of one hand's swing, filled by AttackWithHand and read by AttackUnitWithWeapon to
    /// queue events. successfull stays false when the swing never happened because a side was down
    /// or the hand could not attack; every other field then keeps its default.
    /// </summary>
    public class AttackResultClass {
        public bool successfull;
        public int hand;

        public bool washit;
        public bool wascritical;
        public bool wascountered;
        public int counterhand;

        public int damage;
        public bool killedunit;

        public bool poisoned;
        public bool leeched;
        public int leechedskill;
        public int leechedamount;

        /// <summary>
        /// counterchance is forced to 0 when cancounter was false. dodgechance and criticalchance
        /// are filled only outside simulation.
        /// </summary>
        public int counterchance;
        public int dodgechance;
        public int criticalchance;
    }
	/// <summary>
	/// Modifiers for one swing. basepenaltytohit is a percentage cut from base accuracy.
	/// bonustohit, bonustodamage and bonustocritical add to the attacker's bonus terms, and
	/// alwayshits raises the hit chance to 100. AttackUnitWithWeapon passes fresh instances, so all
	/// of them are zero there.
	/// </summary>
	public class AttackBonusClass {
		public int bonustodamage;
		public int bonustocritical;
		public int bonustohit;
		public int basepenaltytohit;
		public bool alwayshits;
	}
	/// <summary>
	/// Weighs distance-scaled accuracy plus the attacker's to-hit bonus against the defender's
	/// dodge through CalcSkillRatio. The result is clamped to 1..99, except that a defender with
	/// effect 7 is hit at 100. The hand argument is used only to pick the base accuracy.
	/// </summary>
	public int GetChanceToHit(int hand, int distance, AttackBonusClass bonus, UnitClass attacker, UnitClass defender)
	{
		int chance = 0;
		int ak = 0;
		
		ak = attacker.GetBaseAccuracy(hand);
		// Percentage penalty: a base of 200 with basepenaltytohit 25 drops to 200 - 50 = 150.
		ak -= bonus.basepenaltytohit * ak/100;
		
		// The first hex of distance is free, so adjacent (1) and same-hex (0) targets take no
		// range penalty.
		distance -= 1;
		
		if(distance < 0)
			distance = 0;
		
		// Each further hex removes 10% of the value left after the base penalty. At distance 3,
		// 150 loses 150*2*10/100 = 30 and becomes 120. From distance 11 on the result goes below
		// zero, and the floor of 5 takes over.
		ak -= ak*distance*10/100;
		
		if(ak < 5)
		{
			ak = 5;
		}
		
		int akb = attacker.GetBonusToHit();
		akb += bonus.bonustohit;
		
		// Dodge depends on whether the attacker fights in melee, so melee and ranged swings can
		// face different dodge values.
		int df = defender.GetBonusToDodge( attacker.IsMelee() );
		
		// The defender's effect 9 strength is added to the attacker's bonus, which makes that
		// defender easier to hit.
		akb += defender.Effects.GetEffectStrength( 9 );
		
		
		chance = SkillClass.CalcSkillRatio(ak, akb, df);
		
		if(chance < 1 )
		{
			chance = 1;
		}
		if(chance > 99)
		{
			chance = 99;
		}
		
		// Applied after the clamp, so effect 7 is the only way this method returns 100. alwayshits
		// in AttackWithHand can also raise the chance to 100.
		if(defender.Effects.HasEffect(7))
		{
			chance = 100;
		}
		
		return chance;
	}

	/// <summary>
	/// Returns the raw critical ratio with no clamp; AttackWithHand clamps it to 1..99 itself.
	/// </summary>
	private int GetChanceToCritical(int hand, UnitClass attacker, UnitClass defender, int bonus)
	{
		int chance = 0;
		
		int ak = attacker.GetBaseCritical(hand);
		int akb = attacker.GetBonusToCritical();
		akb += bonus;
		int df = defender.GetCriticalDefense();
		
		chance = SkillClass.CalcSkillRatio(ak, akb, df);
		
		return chance;
	}
	
	/// <summary>
	/// True when the hex-line distance is within range and the engine reports line of sight. Line
	/// of sight is tested with the alignment of the instance this method is called on.
	/// </summary>
	private bool CanHitTarget(int range, Coords attackerhex, Coords defenderhex, CombatEngine Ptr_CombatEngine)
	{
		int distance = GetDistanceBetween2Units(attackerhex, defenderhex, Ptr_CombatEngine);
		
		if(distance > range)
		{
			return false;
		}
		
		if(!Ptr_CombatEngine.ThereIsLineOfSight(attackerhex, defenderhex, alignment))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Percent chance that the defender strikes back. It is 0 when the counter hand is -1, when
	/// either side is not melee, when the defender is disabled, or when the attacker's hex is out
	/// of the counter weapon's range or sight. Otherwise CalcSkillRatio weighs the defender's base
	/// counter and counter bonus against the attacker's counter defence, with a cap of 100 and no
	/// lower clamp.
	/// </summary>
	private int GetChanceToCounter(int hand, CombatUnitClass attacker, CombatUnitClass defender, Coords fromhex, CombatEngine Ptr_CombatEngine)
	{
		int chance = 0;
		
		//not capable of counter-attacking
		if(hand == -1)
		{
			return chance;
		}
		
		//no melee weapon attacks
		if(!attacker.Ptr_ShapeShift.IsMelee())
		{
			return chance;
		}
		if(!defender.Ptr_ShapeShift.IsMelee())
		{
			return chance;
		}
		if(defender.IsDisabled()) {
			return chance;
		}
		
		// Unarmed counters reach one hex. An item in the counter hand replaces that with the
		// item's range; hand 0 is RHand and hand 1 is LHand.
		int counterrange = 1;
		
		//if wielding a weapon
		if( hand == 0 && !defender.Ptr_ShapeShift.RHand.IsEmpty() )
		{
			counterrange = defender.Ptr_ShapeShift.RHand.item.range;
		}
		if( hand == 1 && !defender.Ptr_ShapeShift.LHand.IsEmpty() )
		{
			counterrange = defender.Ptr_ShapeShift.LHand.item.range;
		}
		if(!CanHitTarget(counterrange, fromhex, defender.hex, Ptr_CombatEngine))
		{
			return chance;
		}
		
		int defenderskill = defender.Ptr_ShapeShift.GetBaseCounterChance(hand);

		
		int defenderbonus = defender.Ptr_ShapeShift.GetBonusToCounter();
		
		if(defender.isdefending)
		{
			// Defending adds a tenth, using integer division: 45 becomes 49, while 5 stays 5.
			defenderbonus += (defenderbonus*10/100);
		}
		
		int attackerdefense = attacker.Ptr_ShapeShift.GetCounterDefense();
		
		chance = SkillClass.CalcSkillRatio(defenderskill, defenderbonus, attackerdefense);

		if(chance > 100)
		{
			chance = 100;
		}
		
		return chance;
	}
	
	/// <summary>
	/// Counts the hexes on the grid line between the two points and drops one for the start hex.
	/// Neighbours are therefore 1 apart, a one-hex line gives 0, and an empty line is clamped to 0.
	/// </summary>
	public static int GetDistanceBetween2Units(Coords p1, Coords p2, CombatEngine Ptr_CombatEngine)
	{
		var line = Ptr_CombatEngine.Grid.GetHexLine(p1, p2);
		
		int len = line.Count;
		
		len = len-1;
		
		if(len < 0)
		{
			len = 0;
		}
		
		return len;
	}

	/// <summary>
	/// Multiplies by 125/100 with integer division when defending: 80 becomes 100, and 3 stays 3.
	/// </summary>
	public int AddDefendingBonus(int defense) {
		if( isdefending ) {
			defense = defense*125/100;
		}
		return defense;
	}

	/// <summary>
	/// Only queues the defend animation: events of types 14, 10, 12, 13 and 24 at the unit's own
	/// hex, then a half-second wait. It writes no field and does not set isdefending.
	/// </summary>
	public void Defend(bool simulation, float speedmod, CombatEngine Ptr_CombatEngine)
	{
		if(!simulation)
		{
			CombatEventClass NewEvent = new CombatEventClass();
			NewEvent.type = 14;
			NewEvent.truefalse = false;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 10;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 12;
			NewEvent.units.Add(this);
			NewEvent.truefalse = false;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 13;
			NewEvent.positions.Add( Ptr_CombatEngine.Grid.GetPosForHex( new Coords(hex.x, hex.y, 0)) );
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 24;
			NewEvent.intvars.Add(9);
			NewEvent.time = 0.5f;
			NewEvent.hexes.Add( new Coords(hex.x, hex.y, 0) );
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.Wait(0.5f);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
		}
	}
	
	/// <summary>
	/// SetValidCrossingHexes prepares the crossing hexes for this unit before FindPath runs. A
	/// result of -1 means no path, and the method returns with nothing changed. In simulation the
	/// unit jumps straight to newhex. Otherwise hex is not written here. The queued events bracket
	/// the path steps, sending the type 12 and 27 events false before the walk and true after it,
	/// and end by warping the hex lens to the destination.
	/// </summary>
	public void MoveToHex(bool simulation, Coords newhex, float speedmod, CombatEngine Ptr_CombatEngine)
	{
		Ptr_CombatEngine.SetValidCrossingHexes(this);
		int pathlen = Ptr_CombatEngine.Pathfind.FindPath(hex.x, hex.y, newhex.x, newhex.y, false, true, false, Ptr_CombatEngine);
		
		if(pathlen == -1)
			return;

		if(!simulation)
		{
			CombatEventClass NewEvent = new CombatEventClass();
			NewEvent.type = 14;
			NewEvent.truefalse = false;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 27;
			NewEvent.truefalse = false;
			NewEvent.units.Add(this);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 12;
			NewEvent.units.Add(this);
			NewEvent.truefalse = false;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);

			// Takes no path argument, so it works from what FindPath just computed. It adds the
			// walk between the opening events and the closing ones.
			Ptr_CombatEngine.Pathfind.AddPathToEvents(this, Ptr_CombatEngine.CombatEventHandler, speedmod);
			
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 13;
			NewEvent.positions.Add( Ptr_CombatEngine.Grid.GetPosForHex( new Coords(newhex.x, newhex.y, 0)) );
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 10;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 12;
			NewEvent.units.Add(this);
			NewEvent.truefalse = true;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 27;
			NewEvent.truefalse = true;
			NewEvent.units.Add(this);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			
			NewEvent = new CombatEventClass();
			NewEvent.WarpHexLense( Ptr_CombatEngine.Grid.GetPosForHex( new Coords(newhex.x, newhex.y, 0) ), Ptr_CombatEngine.Grid.GetDrawOrderForHex( newhex ) );
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
		}
		else
		{
			hex = newhex;
		}
	}
	
	/// <summary>
	/// Casts Ptr_Move.spell in four stages: pay the cost, apply effects hex by hex, queue the
	/// caster's training, then queue the cast animations and hit reactions. Item spells remove one
	/// item from the backpack, and other spells add spell.magic to skill 3 as damage; both happen
	/// even in simulation. Category 15 skips the per-hex stage and hands the attack to
	/// UnitAttackClass after the cast swing. Summons are appended to Ptr_UnitList, so the caller's
	/// list grows.
	/// </summary>
	public void UseSpell(int difficulty, bool simulation, List<CombatUnitClass> Ptr_UnitList, CombatMoveClass Ptr_Move, SkillLUTClass Ptr_SkillLUT, CombatEngine Ptr_CombatEngine, float speedmod)
	{
		// Each returned Coords carries r, which is passed on as the ring count for power falloff
		// in EffectWithSpell.
		var unithexes = Ptr_CombatEngine.GetValidHexesForSpell(this, Ptr_Move.spell, Ptr_Move.spell.x, Ptr_Move.spell.y, Ptr_Move.spell.area, false); //get a list of all points targetted by the spell

		List<SpellResultClass> spelleffects = new List<SpellResultClass>(); //the details of affects on each unit in the list, actually gets built in the loop

		if(Ptr_Move.spell.type == 1) { //if an item
			Ptr_CombatEngine.Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack.RemoveItem(Ptr_Move.spell.item, 1);
		}
		else {
			// The cost is stored as damage on the shape's skill 3 rather than as a lower maximum.
			// The Int16 cast wraps any magic value above 32767.
			Ptr_ShapeShift.Skills[3].AddToDamage( (Int16)Ptr_Move.spell.magic, true); //used the magic skill to cast
		}
		
		
		if(!simulation)
		{
			// The caster's bars are refreshed right after paying, before any target is touched.
			UnitGFX.GetComponent<UnitGFXClass>().UpdateBars(Ptr_SkillLUT);
		}
		
		SkillLUTClass.SkillInfo spellinfo = Ptr_SkillLUT.Table[(int)Ptr_Move.spell.spell.type];
		
		//Get list of units to effect
		if(spellinfo.catagory != 15) {
			// For each target hex, the first unit in Ptr_UnitList standing on it becomes the
			// target. No flag is checked, so a unit that is already down still matches.
			foreach( var h in unithexes )
			{
				CombatUnitClass Ptr_SpellTarget = null;
				
				foreach(var unit in Ptr_UnitList)
				{
					if(unit.hex.x == h.x && unit.hex.y == h.y)
					{
						Ptr_SpellTarget = unit;
						break;
					}
				}
				
				if(Ptr_SpellTarget != null)
				{
					// Passing true applies the effect to the target immediately, in simulation as
					// well.
					var effectresults = EffectWithSpell(true, h.r, Ptr_Move.spell, Ptr_ShapeShift, Ptr_SpellTarget.Ptr_ShapeShift, this, Ptr_SpellTarget, Ptr_SkillLUT, Ptr_CombatEngine.Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates); //spell effects are applied here
					spelleffects.Add(effectresults);
					
					// Kill bookkeeping happens only outside simulation. A target carrying effect
					// 13 is reverted to its original form instead of giving experience and a kill.
					if(effectresults.killedunit && !simulation)
					{
						if( !Ptr_SpellTarget.Ptr_ShapeShift.Effects.HasEffect( 13 ) ) {
							GetExpBonusForKillingUnit(Ptr_SpellTarget);
							Ptr_OriginalUnit.AddKill();
						}
						else
						{
							Ptr_SpellTarget.RevertForm();
						}
					}
					
					// Type 48 installs the shape that EffectWithSpell built. Type 49 points the
					// target back at its original unit by plain assignment, without the effect
					// copy RevertForm performs.
					if(Ptr_Move.spell.spell.type == 48) {
						Ptr_SpellTarget.Ptr_ShapeShift = effectresults.shapeshift;
					}
					if(Ptr_Move.spell.spell.type == 49) {
						Ptr_SpellTarget.Ptr_ShapeShift = Ptr_SpellTarget.Ptr_OriginalUnit;
					}
				}
				else { //if there's not unit on the hex
					
					// Types 41 and 40 summon only onto empty hexes. Every empty hex in the area
					// spawns one unit, placed on that hex.
					if( Ptr_Move.spell.spell.type == 41 ) {
						// Power comes from skillpower and bonus with no resistance. level is
						// power/140 clamped to 1..5, and itemlevel is power/45 with no clamp.
						// Power 500 gives level 3 and itemlevel 11; power 100 gives level 1 and
						// itemlevel 2.
						MapEngine Ptr_MapEng = Ptr_CombatEngine.Ptr_MapEngineObj.GetComponent<MapEngine>();
						UnitClass Ptr_U = new UnitClass();
						Ptr_U.Create("魔像", Ptr_MapEng.UnitTemplates.FindClass("魔像"), 0, false, Ptr_MapEng.UnitTemplates);
						int power = SkillClass.CalcSkillEffect( Ptr_Move.spell.skillpower, Ptr_Move.spell.bonus, 0 );

						int level = power/140;

						if( level < 1 ) {
							level = 1;
						}
						if( level > 5 ) {
							level = 5;
						}

						int itemlevel = power/45;

						// level goes to AutoEquipUnit and itemlevel to AutoLevelUnit. The charm
						// slots filled by equipping are cleared before levelling.
						Ptr_MapEng.UnitTemplates.AutoEquipUnit( Ptr_U, level, level, true, false );

						Ptr_U.Charm1.Clear();
						Ptr_U.Charm2.Clear();

						Ptr_MapEng.UnitTemplates.AutoLevelUnit( Ptr_U, itemlevel, 5, Ptr_MapEng.SkillLUT );

						CombatUnitClass Ptr_Golem = new CombatUnitClass();
						// The golem gets the caster's alignment and simulation flag, so a
						// simulated cast makes one without graphics. It is placed only if the grid
						// accepts the hex; if not, its hex stays (-1, -1), but it is still added
						// to the list.
						Ptr_Golem.Create( simulation, Ptr_U, alignment, Ptr_CombatEngine.Ptr_MapEngineObj, Ptr_CombatEngine.Ptr_UnitGFXObj, Ptr_CombatEngine.Ptr_Units);
						Ptr_Golem.SetOnHex( h.x, h.y, Ptr_CombatEngine.Grid);
						Ptr_Golem.Ptr_ShapeShift.SetFlag( 32 );
						Ptr_Golem.is_summoned = true;
						// Effect 1 lasts spell.duration. The skeleton below instead takes its
						// duration from GetDuration of the spell skill's current value.
						Ptr_Golem.Ptr_ShapeShift.Effects.AddEffect( 1, 100, Ptr_Move.spell.duration );

						if( !simulation ) {
							// The golem starts hidden and is faded in by the animation stage
							// below.
							Ptr_Golem.SetVisibility( false );
						}

						// The inner scan of Ptr_UnitList for this hex has already finished, so
						// appending here does not disturb that foreach. The result sets only unit,
						// so its effect stays 0 in the later displays.
						Ptr_UnitList.Add(Ptr_Golem);

						var sr = new SpellResultClass();
						sr.unit = Ptr_Golem;
						spelleffects.Add(sr);
					}
					
					// Level comes from spell.bonus alone. lvl is bonus/200 capped at 5 with no
					// floor, and explvl is bonus/100. Bonus 450 gives lvl 2 and explvl 4; bonus
					// 150 gives lvl 0. Unlike the golem, the skeleton's charms are not cleared.
					if(Ptr_Move.spell.spell.type == 40) {
						MapEngine Ptr_MapEng = Ptr_CombatEngine.Ptr_MapEngineObj.GetComponent<MapEngine>();
						UnitClass Ptr_U = new UnitClass();
						Ptr_U.Create("复活的", Ptr_MapEng.UnitTemplates.FindClass("骷髅"), 0, false, Ptr_MapEng.UnitTemplates);
						
						int lvl = Ptr_Move.spell.bonus/200;
						
						if(lvl > 5) {
							lvl = 5;
						}
						int explvl = Ptr_Move.spell.bonus/100;
						
						Ptr_MapEng.UnitTemplates.AutoEquipUnit(Ptr_U, lvl, lvl, true, false);
						Ptr_MapEng.UnitTemplates.AutoLevelUnit(Ptr_U, explvl, 5, Ptr_MapEng.SkillLUT);
						
						CombatUnitClass Ptr_Skeleton = new CombatUnitClass();
						Ptr_Skeleton.Create(simulation, Ptr_U, alignment, Ptr_CombatEngine.Ptr_MapEngineObj, Ptr_CombatEngine.Ptr_UnitGFXObj, Ptr_CombatEngine.Ptr_Units);
						Ptr_Skeleton.SetOnHex(h.x, h.y, Ptr_CombatEngine.Grid);
						Ptr_Skeleton.Ptr_ShapeShift.SetFlag( 32 );
						Ptr_Skeleton.is_summoned = true;
						Ptr_Skeleton.Ptr_ShapeShift.Effects.AddEffect( 1, 100, SpellInfoClass.GetDuration(Ptr_Move.spell.spell.GetCurrent()) );

						if(!simulation)
						{
							Ptr_Skeleton.SetVisibility(false);
						}
					
						Ptr_UnitList.Add(Ptr_Skeleton);
						
						var sr = new SpellResultClass();
						sr.unit = Ptr_Skeleton;
						spelleffects.Add(sr);
					}
					
					// Runs only outside simulation. It revives the unit stored on the spell and
					// places it on the spell's own target hex rather than on h, then applies the
					// spell to it with ring h.r.
					if( Ptr_Move.spell.spell.type == 34 && !simulation ) {
						Ptr_CombatEngine.ResurrectUnit(Ptr_Move.spell.Ptr_CombatUnit);
						Ptr_Move.spell.Ptr_CombatUnit.SetOnHex(Ptr_Move.spell.x, Ptr_Move.spell.y, Ptr_CombatEngine.Grid);
						var effectresults = EffectWithSpell(true, h.r, Ptr_Move.spell, Ptr_ShapeShift, Ptr_Move.spell.Ptr_CombatUnit.Ptr_ShapeShift, this, Ptr_Move.spell.Ptr_CombatUnit, Ptr_SkillLUT, Ptr_CombatEngine.Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates);
						spelleffects.Add(effectresults);
					}
				}
			}
		}
		
		//training
		if(!simulation)
		{
			// Caster training. eventtime delays each later floating text by another half second,
			// so that the texts appear one after another.
			float eventtime = 0f;
		
			if( Ptr_Move.spell.type == 1 ) {//if an item
				// Item use trains skill 15 with a second argument of 0. A cast trains the spell's
				// own skill with 50, then the skill that supplies its power, then skill 3, each
				// with 0.
				if( Ptr_OriginalUnit.TrainSkill(15, 0) ) {
					CombatEventClass NewEvent = new CombatEventClass();
					NewEvent.FloatHexTextSingle(eventtime,hex,Ptr_SkillLUT.Table[15].name+"强化！",0.05f, new ByteColor(100,150,240,255));
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
			}
			else {
				if( Ptr_OriginalUnit.TrainSkill(Ptr_Move.spell.spell.type, 50) ) {
					CombatEventClass NewEvent = new CombatEventClass();
					NewEvent.FloatHexTextSingle(eventtime, hex,spellinfo.name+"强化！",0.05f, new ByteColor(100,150,240,255));
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					eventtime += 0.5f;
				}
				
				var powerskill = Ptr_SkillLUT.Table[(int)Ptr_Move.spell.spell.type].poweraddfromskill;
				
				if(Ptr_OriginalUnit.TrainSkill(powerskill, 0))
				{	
					CombatEventClass NewEvent = new CombatEventClass();
					NewEvent.FloatHexTextSingle(eventtime, hex,Ptr_SkillLUT.Table[powerskill].name+"强化！",0.05f, new ByteColor(100,150,240,255));
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					eventtime += 0.5f;
				}
				if(Ptr_OriginalUnit.TrainSkill(3, 0))
				{	
					CombatEventClass NewEvent = new CombatEventClass();
					NewEvent.FloatHexTextSingle(eventtime, hex,Ptr_SkillLUT.Table[3].name+"强化！",0.05f, new ByteColor(100,150,240,255));
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					eventtime += 0.5f;
				}
			}
		}
		
		// Pre-cast sequence: events 14 and 10, centring on the caster, freezing its animation
		// updates, then the swing. The unfreeze for this freeze is queued at the very end of the
		// method.
		if(!simulation)
		{
			CombatEventClass NewEvent = new CombatEventClass();
			NewEvent.type = 14;
			NewEvent.truefalse = false;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 10;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 13;
			NewEvent.positions.Add( Ptr_CombatEngine.Grid.GetPosForHex( new Coords(hex.x, hex.y, 0)) );
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.FreezeUnitAnimUpdate(this, true);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			Ptr_CombatEngine.CombatEventHandler.SwingWeapon(this, 0);
		}
		
		// Attack spells are resolved by UnitAttackClass. The return means none of the animation,
		// hit display or target training below runs for them.
		if( spellinfo.catagory == 15 ) { //an attack spell
			UnitAttackClass.AttackUnitsWithSkill(simulation, Ptr_Move.spell, this, new Coords(Ptr_Move.spell.x, Ptr_Move.spell.y, 0), unithexes, Ptr_UnitList);
			return;
		}
		
		if(!simulation)
		{
			// Cast flash at the caster: a type 24 effect using the grid's unit offset, a sound and
			// a short wait. Then the hex lens warps to the caster and slides to the target at
			// speed 30.
			CombatEventClass NewEvent = new CombatEventClass();
			NewEvent.type = 24;
			NewEvent.time = 0.25f;
			NewEvent.hexes.Add( new Coords(hex.x, hex.y, 0) );
			NewEvent.intvars.Add(8);
			NewEvent.positions.Add(Ptr_CombatEngine.Grid.GetUnitHexOffset());
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 31;
			NewEvent.intvars.Add(9);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.Wait(0.2f);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.WarpHexLense( Ptr_CombatEngine.Grid.GetPosForHex( new Coords(hex.x, hex.y, 0) ), Ptr_CombatEngine.Grid.GetDrawOrderForHex( hex ));
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			var targetpos = new Coords(Ptr_Move.spell.x, Ptr_Move.spell.y, 0);
			var targetposV2 = Ptr_CombatEngine.Grid.Hexes[targetpos.y, targetpos.x].GetPos();
			NewEvent.MoveHexLense(targetposV2, Ptr_CombatEngine.Grid.TranslateHexToGridPos(targetposV2), Ptr_CombatEngine.Grid.GetDrawOrderForHex(targetpos), 30.0f);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			//hexes that aren't affected by the spell get a darker tint
			var hexeffect = new List<Coords>();
			
			// When the spell has a tint color, every grid hex outside the target area is listed
			// for darkening; a 10 by 8 grid with 7 targeted hexes lists 73. The same list is faded
			// back to alpha 0 near the end, so it has to stay unchanged between the two events.
			if(Ptr_SkillLUT.Table[(int)Ptr_Move.spell.spell.type].screentintcolor != null)
			{
				// i runs over columns and j over rows, matching Coords x and y.
				for(int i=0; i<Ptr_CombatEngine.Grid.Width; i++) {
					for(int j=0; j<Ptr_CombatEngine.Grid.Height; j++) {
						
						bool include = true;
						
						foreach(var eh in unithexes) {
							if(eh.x == i && eh.y == j) {
								include = false;
							}
						}
						
						if(include) {
							hexeffect.Add(new Coords(i, j, 0));
						}
					}
				}
				
				NewEvent = new CombatEventClass();
				NewEvent.ChangeHexesColor(hexeffect, new ByteColor(40, 30, 80, 175), 0.5f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 21;
				NewEvent.time = 0.1f;
				NewEvent.colors.Add( Ptr_SkillLUT.Table[(int)Ptr_Move.spell.spell.type].screentintcolor );
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			
			//leave out the hexes without a unit on them
			if(spellinfo.donteffectemptyhexes)
			{
				// This happens after the tint list is built and after spelleffects was filled.
				// Empty hexes in the area therefore stay untinted but get none of the per-hex
				// animations below.
				unithexes.RemoveAll( uh => Ptr_CombatEngine.CheckHexForUnit(uh.x, uh.y) == -1 );
			}
			
			//exceptions to default spellanim stuff
			if(Ptr_Move.spell.spell.type == 21)
			{
				// Each targeted hex gets a one-second effect whose start offset begins at 0.3 and
				// grows by 0.1 per hex: three hexes get 0.3, 0.4 and 0.5. A two-second effect on
				// the caster is rotated to the target angle plus 90 degrees.
				var devilhex = Ptr_CombatEngine.Grid.GetPosForHex(new Coords(hex.x, hex.y, 0));
				var targethex = targetposV2;
				
				//anim
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(7);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
								
				float dec = 0.3f;
				
				foreach(var h in unithexes)
				{	
					NewEvent = new CombatEventClass();
					NewEvent.type = 24;
					NewEvent.time = 1.0f;
					NewEvent.intvars.Add(25);
					NewEvent.positions.Add( new Vector2(0f, 0f) );
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
					
					float div = (float)unithexes.Count;
					if(div < 1.0f)
						div = 1.0f;
					
					NewEvent.floatvars.Add(dec);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					dec += 0.1f;
				}
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 2.0f;
				NewEvent.intvars.Add(34);
				NewEvent.setangle = true;
				NewEvent.angle = UsefulFunctions.GetAngleBetween2Points(devilhex, targethex) + 90.0f;
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				NewEvent.hexes.Add( new Coords(hex.x, hex.y, 0) );
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.Wait(0.4f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 48) {
				// Types 48 and 49 play the same shape-change animation on the caster.
				var devilobj = new List<CombatUnitClass>();
				devilobj.Add(this);
				Ptr_CombatEngine.CombatEventHandler.ShapeShiftAnim(devilobj, 51);
			}
			else if(Ptr_Move.spell.spell.type == 49) {
				var devilobj = new List<CombatUnitClass>();
				devilobj.Add(this);
				Ptr_CombatEngine.CombatEventHandler.ShapeShiftAnim(devilobj, 51);
			}
			else if(Ptr_Move.spell.spell.type == 22)
			{
				// The projectile moves at 10 units per second, so time is the caster-to-target
				// distance divided by 10. Per-hex delays start from 0.1, and each adds time
				// divided by the hex count, so the last equals 0.1 + time. A distance of 6 over 3
				// hexes gives time 0.6 and delays 0.3, 0.5 and 0.7.
				var devilhex = Ptr_CombatEngine.Grid.GetPosForHex(new Coords(hex.x, hex.y, 0));
				var targethex = targetposV2;
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(34);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				float speed = 10.0f;
				float time = Vector2.Distance(devilhex, targethex) / speed;
				
				float dec = 0.1f;
				
				foreach(var h in unithexes)
				{
					NewEvent = new CombatEventClass();
					NewEvent.type = 24;
					NewEvent.time = 1.0f;
					NewEvent.intvars.Add(33);
					NewEvent.positions.Add( new Vector2(0f, 0f) );
					NewEvent.intvars.Add(5);
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
					
					float div = (float)unithexes.Count;
					if(div < 1.0f)
						div = 1.0f;
					
					dec = dec + time/div;
					
					NewEvent.floatvars.Add(dec);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 30;
				NewEvent.truefalse = true;
				NewEvent.time = time;
				NewEvent.intvars.Add(32);
				NewEvent.floatvars.Add(speed);
				NewEvent.setangle = true;
				NewEvent.angle = UsefulFunctions.GetAngleBetween2Points(devilhex, targethex) + 90.0f;
				NewEvent.positions.Add(devilhex);
				NewEvent.positions.Add(targethex);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 23)
			{
				// Centres on the caster and fires a projectile to the target, timed by the same
				// distance-over-speed rule. Then come a sound, a screen flash, an effect on the
				// target hex, a second sound and bomb animations on every area hex.
				var devilhex = Ptr_CombatEngine.Grid.GetPosForHex(new Coords(hex.x, hex.y, 0));
				var targethex = targetposV2;
				
				//anim
				NewEvent = new CombatEventClass();
				NewEvent.type = 13;
				NewEvent.positions.Add(devilhex);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				float speed = 10.0f;
				float time = Vector2.Distance(devilhex, targethex) / speed;
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 30;
				NewEvent.truefalse = true;
				NewEvent.time = time;
				NewEvent.intvars.Add(11);
				NewEvent.floatvars.Add(speed);
				NewEvent.setangle = true;
				NewEvent.angle = UsefulFunctions.GetAngleBetween2Points(devilhex, targethex) + 90.0f;
				NewEvent.positions.Add(devilhex);
				NewEvent.positions.Add(targethex);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(23);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.FlashScreen(0.05f, 0.02f, 0.5f*(Ptr_Move.spell.area/100), new ByteColor(255, 255, 150, 100));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(12);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				NewEvent.hexes.Add( new Coords(Ptr_Move.spell.x, Ptr_Move.spell.y, 0) );
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass(); //earthquake sound
				NewEvent.type = 31;
				NewEvent.intvars.Add(30);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				Ptr_CombatEngine.CombatEventHandler.HexBombAnims(10, 0, 0.0f, 0, 0.01f, 0.05f, false, unithexes, new Vector2(0f, 0f));
			}
			else if(Ptr_Move.spell.spell.type == 24)
			{
				NewEvent = new CombatEventClass();
				NewEvent.FlashScreen(0.05f, 0.02f, 0.5f*(Ptr_Move.spell.area/100), new ByteColor(50, 100, 255, 100));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				Ptr_CombatEngine.CombatEventHandler.HexBombAnims(15, 0, 0.0f, 39, 0.01f, 0.2f, false, unithexes, new Vector2(0f, 0f));
			}
			else if(Ptr_Move.spell.spell.type == 25) {
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(32);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.FlashScreen(0.05f, 0.02f, 0.5f*(Ptr_Move.spell.area/100), new ByteColor(50, 100, 255, 160));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				Ptr_CombatEngine.CombatEventHandler.HexBombAnims(16, 0, 0.02f, 0, 0.01f, 0.2f, false, unithexes, new Vector2(0f, 1.2f));
			}
			else if(Ptr_Move.spell.spell.type == 26)
			{
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(20);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 36;
				NewEvent.floatvars.Add(0.0f);
				NewEvent.intvars.Add(30);
				NewEvent.floatvars.Add(0.02f);
				NewEvent.floatvars.Add(0.01f);
				NewEvent.floatvars.Add(0.005f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.Wait(0.5f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 27)
			{
				// The falling object starts 2 right and 5 up from the target, a distance of about
				// 5.39, so time is about 0.54 seconds at speed 10. The first flash is delayed by
				// 30% of that time. The wait covers 60% of it before the impact flash and effects.
				var targethex = new Vector2(targetposV2.x+2.0f, targetposV2.y+5.0f);
				
				float speed = 10.0f;
				float time = Vector2.Distance(targethex, targetposV2) / speed;
				
				//anim
				NewEvent = new CombatEventClass();
				NewEvent.type = 30;
				NewEvent.truefalse = false;
				NewEvent.time = time;
				NewEvent.intvars.Add(26);
				NewEvent.floatvars.Add(speed);
				NewEvent.setangle = true;
				NewEvent.angle = UsefulFunctions.GetAngleBetween2Points(targethex, targetposV2) + 90.0f;
				NewEvent.positions.Add(targethex);
				NewEvent.positions.Add(targetposV2);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(33);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.FlashScreen( time*0.3f, 0.2f, 0.5f, new ByteColor(255, 250, 200, 235));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.Wait(time*0.6f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.FlashScreen(0.0f, 0.005f, 0.5f*(Ptr_Move.spell.area/100), new ByteColor(255, 150, 20, 120));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 2.0f;
				NewEvent.intvars.Add(36);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				NewEvent.hexes.Add( new Coords(Ptr_Move.spell.x, Ptr_Move.spell.y, 0) );
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass(); //earthquake sound
				NewEvent.type = 31;
				NewEvent.intvars.Add(30);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass(); //meteor anim
				NewEvent.type = 36;
				NewEvent.floatvars.Add(0.0f);
				NewEvent.intvars.Add(20);
				NewEvent.floatvars.Add(0.02f);
				NewEvent.floatvars.Add(0.01f);
				NewEvent.floatvars.Add(0.005f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				Ptr_CombatEngine.CombatEventHandler.HexBombAnims(35, 0, 0.0f, 0, 0.01f, 0.05f, false, unithexes, new Vector2(0f, 0f));
			}
			else if(Ptr_Move.spell.spell.type == 28)
			{
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(28);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.FlashScreen(0.05f, 0.02f, 0.5f*(Ptr_Move.spell.area/100), new ByteColor(255, 255, 255, 160));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				Ptr_CombatEngine.CombatEventHandler.HexBombAnims(22, 0, 0.02f, 5, 0.01f, 0.2f, false, unithexes, new Vector2(0f, 0f));
			}
			else if(Ptr_Move.spell.spell.type == 29) {
				// This branch and the similar ones below queue their sound event first. They then
				// add a single one-second type 24 event listing every affected hex, so the sound
				// is added before the animation it goes with.
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(23);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(19);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 30) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(23);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(19);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 31) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(13);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(26);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 80) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(13);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(26);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 32) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(14);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(10);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 33) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(13);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(26);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 34) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(13);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(42);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				// Needs at least one entry in spelleffects; for an empty target hex, that entry is
				// the revived unit added above. FadeIn runs immediately rather than through the
				// event list, and the type 28 event is sent true.
				spelleffects[0].unit.UnitGFX.GetComponent<UnitGFXClass>().FadeIn(1.0f);
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 28;
				NewEvent.truefalse = true;
				NewEvent.units.Add(spelleffects[0].unit);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 35) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(21);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(17);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 36) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(18);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(15);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 37) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(17);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(3);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 55) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(39);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(41);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 56) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(38);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(25);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 42) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(31);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(51);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 38) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(19);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(40);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 39) {
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(20);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(40);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			else if(Ptr_Move.spell.spell.type == 40) {
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(13);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(42);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				// The skeleton was made hidden; it fades in as the golem does.
				spelleffects[0].unit.UnitGFX.GetComponent<UnitGFXClass>().FadeIn(1.0f);
			}
			else if(Ptr_Move.spell.spell.type == 41) {
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 24;
				NewEvent.time = 1.0f;
				NewEvent.intvars.Add(13);
				NewEvent.positions.Add( new Vector2(0f, 0f) );
				
				CombatEventClass SoundEvent = new CombatEventClass();
				SoundEvent.type = 31;
				SoundEvent.intvars.Add(42);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(SoundEvent);
				
				foreach(var h in unithexes)
				{
					NewEvent.hexes.Add( new Coords(h.x, h.y, 0) );
				}
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				// FadeIn starts immediately, outside the event list, and only on the first result.
				spelleffects[0].unit.UnitGFX.GetComponent<UnitGFXClass>().FadeIn(1.0f);
				
				NewEvent = new CombatEventClass();
				NewEvent.type = 28;
				NewEvent.truefalse = true;
				NewEvent.units.Add(spelleffects[0].unit);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			
			// A half-second gap between the cast animation and the hit reactions.
			NewEvent = new CombatEventClass();
			NewEvent.Wait(0.5f);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			//now the spell actual take hit anim
			List<CombatUnitClass> unitobjs = new List<CombatUnitClass>();
			// unitobjs and effectresults stay index-aligned with spelleffects, pairing each unit
			// with the number shown for it.
			List<int> effectresults = new List<int>();
			
			foreach(var ser in spelleffects)
			{
				unitobjs.Add( ser.unit );
				effectresults.Add( ser.effect );
			}
			
			if(spelleffects.Count > 0) {
				// Reaction by category. Categories 3 and 4 send one type 19 event for all results.
				// 1 and 6 show hits, while 2 and 8 show heals in different colors. 6 and 7 also
				// heal the caster on screen by spelleffects[0].drained only, and 12 adds 2 to
				// summonedunitcount.
				switch(spellinfo.catagory) {
					case 3:
						NewEvent = new CombatEventClass();
						NewEvent.type = 19;
						foreach(var ser in spelleffects)
						{
							NewEvent.units.Add( ser.unit );
						}
						Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
						break;
					case 4:
						NewEvent = new CombatEventClass();
						NewEvent.type = 19;
						foreach(var ser in spelleffects)
						{
							NewEvent.units.Add( ser.unit );
						}
						Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
						break;
					case 1:
						Ptr_CombatEngine.CombatEventHandler.TakeHitMultiple(spellinfo.damagetype, unitobjs, effectresults, speedmod, spellinfo.unitflashcolors, new Color32(255, 255, 255, 255));
						break;
					case 2:
						Ptr_CombatEngine.CombatEventHandler.HealMultiple(unitobjs, effectresults, speedmod, spellinfo.unitflashcolors, new Color32(140, 255, 200, 255));
						break;
					case 12:
						// Counted once per cast, not once per unit made.
						summonedunitcount += 2;
						break;
					case 8:
						Ptr_CombatEngine.CombatEventHandler.HealMultiple(unitobjs, effectresults, speedmod, spellinfo.unitflashcolors, new Color32(100, 150, 255, 255));
						break;
					case 6:
						Ptr_CombatEngine.CombatEventHandler.TakeHitMultiple(spellinfo.damagetype, unitobjs, effectresults, speedmod, spellinfo.unitflashcolors, new Color32(255, 255, 255, 255));
						var selfunitobjs = new List<CombatUnitClass>();
						selfunitobjs.Add(this);
						var drainresults = new List<int>();
						drainresults.Add(spelleffects[0].drained);
						Ptr_CombatEngine.CombatEventHandler.HealMultiple(selfunitobjs, drainresults, speedmod, spellinfo.unitflashcolors,  new Color32(140, 255, 200, 255));
						break;
					case 7:
						Ptr_CombatEngine.CombatEventHandler.TakeHitMultiple(spellinfo.damagetype, unitobjs, effectresults, speedmod, spellinfo.unitflashcolors, new Color32(100, 0, 255, 255));
						selfunitobjs = new List<CombatUnitClass>();
						selfunitobjs.Add(this);
						drainresults = new List<int>();
						drainresults.Add(spelleffects[0].drained);
						Ptr_CombatEngine.CombatEventHandler.HealMultiple(selfunitobjs, drainresults, speedmod, spellinfo.unitflashcolors,  new Color32(100, 150, 255, 255));
						break;
					default:
						break;
				}
			}
			
			// Targets on another side train from being hit by any category except 2. Skill 11
			// always trains, skill 1 for categories 1 and 6, and skill 3 for category 7. Each
			// unit's texts start at 0 and are spaced by half a second. Summons and allies share
			// the caster's alignment and are skipped.
			foreach(var w in unitobjs)
			{
				if(w.alignment != alignment && spellinfo.catagory != 2)
				{
					float et = 0f;
						
					if( w.Ptr_OriginalUnit.TrainSkill(11, 0) )
					{
						NewEvent = new CombatEventClass();
						NewEvent.FloatHexTextSingle(et, w.hex, Ptr_SkillLUT.Table[11].name+"强化！",0.05f, new ByteColor(100,150,240,255));
						Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
						et += 0.5f;
					}
			
					if( spellinfo.catagory == 1 || spellinfo.catagory == 6 ) {
						if( w.Ptr_OriginalUnit.TrainSkill(1, 0) )
						{
							NewEvent = new CombatEventClass();
							NewEvent.FloatHexTextSingle(et, w.hex, Ptr_SkillLUT.Table[1].name+"强化！",0.05f, new ByteColor(100,150,240,255));
							Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
							et += 0.5f;
						}
					}
					
					// The category is tested first, so TrainSkill(3) is called only for category 7
					// spells.
					if( spellinfo.catagory == 7 && w.Ptr_OriginalUnit.TrainSkill(3, 0) ) {
						NewEvent = new CombatEventClass();
						NewEvent.FloatHexTextSingle(et, w.hex, Ptr_SkillLUT.Table[3].name+"强化！",0.05f, new ByteColor(100,150,240,255));
						Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
						et += 0.5f;
					}
				}
			}
		
			//screen color off
			if(Ptr_SkillLUT.Table[(int)Ptr_Move.spell.spell.type].screentintcolor != null)
			{
				//remove screen color and hex colors
				NewEvent = new CombatEventClass();
				// Undoes the tint: event 22 with the same short time as the event 21 that set it,
				// then the listed hexes fade to alpha 0 over one second.
				NewEvent.type = 22;
				NewEvent.time = 0.1f;
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);

				NewEvent = new CombatEventClass();
				NewEvent.ChangeHexesColor(hexeffect, new ByteColor(40, 30, 80, 0), 1.0f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);

				NewEvent = new CombatEventClass();
				NewEvent.Wait(0.2f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			}
			
			NewEvent = new CombatEventClass();
			// Matches the freeze queued before the cast swing.
			NewEvent.FreezeUnitAnimUpdate(this, false);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
		}
	}

	/// <summary>
	/// Computes one target's spell effect and, when effectunit is true, applies it. Power starts at
	/// skillpower and shrinks by powerfalloffperhex percent for each ring. CalcSkillEffect then
	/// weighs it against the caster's bonus, adjusted for the target's race and traits, and against
	/// the target's resistance for categories 1, 4, 6 and 7. The category decides what the number
	/// does, and each listed effect is added to the target. With effectunit false, only
	/// result.effect is filled.
	/// </summary>
	public static SpellResultClass EffectWithSpell(bool effectunit, int ring, SpellInfoClass spellinfo, UnitClass caster, UnitClass target, CombatUnitClass CUCaster, CombatUnitClass CUTarget, SkillLUTClass Ptr_SkillLUT, UnitClassLUTClass Ptr_UnitLUT)
	{
		var result = new SpellResultClass();
		
		SkillLUTClass.SkillInfo spellinfo2 = Ptr_SkillLUT.Table[(int)spellinfo.spell.type]; //the spell type information
		result.unit = CUTarget;
		
		// Refreshed first so the resistance and health reads below see current values. This
		// happens even when effectunit is false.
		target.RefreshStats(Ptr_SkillLUT);
		
		// cb is the caster's power term, and the checks below scale it by spell type. Type 28
		// doubles it for race 2 or 3 and then halves it for holy targets, so a holy race 3 target
		// ends at the original value.
		int cb = spellinfo.bonus; //power of the caster
		
		
		if(spellinfo.spell.type == 29) {
			if(Ptr_UnitLUT.Table[(int)target.unitclass].race == 2) {
				cb = cb/2;
			}
		}
		
		if(spellinfo.spell.type == 24) {
			if(Ptr_UnitLUT.Table[(int)target.unitclass].race == 2) {
				cb = cb/2;
			}
			if(Ptr_UnitLUT.Table[(int)target.unitclass].race == 4) {
				cb = cb*2;
			}
		}
		
		if(spellinfo.spell.type == 23) {
			if(Ptr_UnitLUT.Table[(int)target.unitclass].race == 4) {
				cb = cb/2;
			}
		}
		
		if(spellinfo.spell.type == 28) {
			if(Ptr_UnitLUT.Table[(int)target.unitclass].race == 2
				|| Ptr_UnitLUT.Table[(int)target.unitclass].race == 3) {
				cb = cb*2;
			}
			if(Ptr_UnitLUT.Table[(int)target.unitclass].Is_Holy) {
				cb = cb/2;
			}
		}
		
		// Type 36 against holy targets, and type 26 against flying ones, set cb to 0, removing the
		// caster's bonus from every later calculation for that target.
		if(spellinfo.spell.type == 36) {
			if(Ptr_UnitLUT.Table[(int)target.unitclass].Is_Holy) {
				cb = 0;
			}
		}
		
		if(spellinfo.spell.type == 31 || spellinfo.spell.type == 32
			|| spellinfo.spell.type == 33) {
			if(Ptr_UnitLUT.Table[(int)target.unitclass].race == 2) {
				cb = cb/2;
			}
		}
		
		if(spellinfo.spell.type == 26) {
			if(Ptr_UnitLUT.Table[(int)target.unitclass].race == 4) {
				cb = cb/2;
			}
			if(Ptr_UnitLUT.Table[(int)target.unitclass].Is_Flying) {
				cb = 0;
			}
		}
		
		// Resistance counts only for categories 1, 4, 6 and 7; every other category uses 0.
		int td = 0;
		if( spellinfo2.catagory == 1 || spellinfo2.catagory == 4
			|| spellinfo2.catagory == 6 || spellinfo2.catagory == 7)
		{
			td = target.GetResistance((int)spellinfo.spell.type);//the target's resistance to this spell
		}
		
		int CalPower = spellinfo.skillpower;
		
		// Falloff compounds per ring in integer math. Skillpower 300 at 20% and ring 2 becomes 300
		// - 60 = 240, then 240 - 48 = 192. A falloff of 100 reaches 0 after one ring, and the
		// floor below raises it back to 1.
		for(int i = 0; i < ring; ++i)
		{
			CalPower -= (spellinfo2.powerfalloffperhex) * CalPower / 100;
		}
		
		if(CalPower < 1)
		{
			CalPower = 1;
		}
		
		result.effect = SkillClass.CalcSkillEffect(CalPower, cb, td);
		
		//raw minimum power is one
		if(result.effect < 1)
			result.effect = 1;
		
		
		// Preview mode stops here, with result.effect set and killedunit false.
		if(!effectunit)
		{
			return result;
		}
		
		if( spellinfo2.catagory == 1 ) { //normal damage spell
			// Damage returns the amount actually applied, which replaces the computed effect for
			// display.
			result.effect = target.Damage(1, spellinfo2.damagetype, result.effect, false, false, false);
			if(!target.IsFlagOn(2))
			{
				result.killedunit = true;
			}
		}
		
		// Halves health and leaves result.effect as the computed number.
		if( spellinfo2.catagory == 11 ) {
			target.HalveHealth();
		}
		
		if( spellinfo2.catagory == 2 ) //heal
		{
			// Heals only targets with flag 2 on; any other target reports 0. Type 32 first
			// purifies effects with resisted effect power and heals the damage on all skills, then
			// heals skill 1 like the others.
			if(target.IsFlagOn(2))
			{
				if(spellinfo.spell.type == 32)
				{
					target.Effects.Purify( SkillClass.CalcSkillEffect(spellinfo.effectpower, cb, td));
					target.HealDamageToSkills(Ptr_SkillLUT);
				}
				target.HealSkill(result.effect, 1);
			}
			else
			{
				result.effect = 0;
			}
		}
		
		if( spellinfo2.catagory == 12 ) {
			// Type 34 sets flag 2 and sets health to one before healing. Used as an item
			// (spell.type 1), it restores half of skill 1's maximum and reports that amount. A
			// cast heals by result.effect, and item use of any other category 12 type heals
			// nothing here.
			if(spellinfo.spell.type == 34)
			{
				target.SetFlag(2);
				target.SetHealthToOne();
				
				if(spellinfo.type == 1)
				{
					result.effect = target.Skills[1].GetMax()/2;
					target.HealSkill(target.Skills[1].GetMax()/2, 1);
				}
			}
			
			if(spellinfo.type != 1)
			{
				target.HealSkill(result.effect, 1);
			}
		}
		
		// Works like category 2 but restores skill 3.
		if( spellinfo2.catagory == 8 ) { //magic healing
			if(target.IsFlagOn(2))
				target.HealSkill(result.effect, 3);
			else
				result.effect = 0;
		}
		
		// The amount Damage returns is used for the caster's heal, for drained and for display, so
		// a target with little left gives little back. Category 7 does the same on skill 3 and has
		// no kill check.
		if( spellinfo2.catagory == 6 ) { //drain health
			int drain = target.Damage(1, spellinfo2.damagetype, result.effect, false, false, true);
			
			if(!target.IsFlagOn(2))
			{
				result.killedunit = true;
			}
			
			caster.HealSkill(drain, 1);
			result.drained = drain;
			result.effect = drain;
		}
		
		if( spellinfo2.catagory == 7 ) { //drain mana
			int drain = target.Damage(3, spellinfo2.damagetype, result.effect, false, false, true);
			
			caster.HealSkill(drain, 3);
			result.drained = drain;
			result.effect = drain;
		}
		
		// Only type 35 acts. Dispel is told whether caster and target share a side, and its power
		// comes from skillpower and cb with no resistance.
		if( spellinfo2.catagory == 4 ) { //negate magic
			if(spellinfo.spell.type == 35)
				{
					bool isfriendly = false;
					if(CUCaster.alignment == CUTarget.alignment)
					{
						isfriendly = true;
					}
					target.Effects.Dispel(isfriendly, SkillClass.CalcSkillEffect(spellinfo.skillpower, cb, 0));
				}
		}
		
		if( spellinfo2.catagory == 3 ) {
			// Builds the new shape from a named template. level is result.effect/140 clamped to
			// 1..5, and itemlevel is result.effect/45, so an effect of 300 gives level 2 and
			// itemlevel 6. Each skill the target has, except types 47 and 48, adds half its
			// current value to the shape's matching floor. Effects are copied over, and skill 1's
			// floor becomes the target's current skill 3 plus spell.magic. UseSpell installs the
			// shape.
			if(spellinfo.spell.type == 48) {
				result.shapeshift = new UnitClass();
				
				int level = result.effect/140;
				if(level < 1)
					level = 1;
				if(level > 5)
					level = 5;
				
				int itemlevel = result.effect/45;
				
				
				result.shapeshift.Create((target.name), Ptr_UnitLUT.FindClass("狼"), 0, true, Ptr_UnitLUT);
				Ptr_UnitLUT.AutoEquipUnit(result.shapeshift, level, level, true, false);
				
				result.shapeshift.Charm1.Clear();
				result.shapeshift.Charm2.Clear();
				
				Ptr_UnitLUT.AutoLevelUnit(result.shapeshift, itemlevel, 5, Ptr_SkillLUT);
				
				foreach(var skill in result.shapeshift.Skills) {
					// Looks up the target's skill by the shape skill's type, so the target's array
					// must be indexed by type.
					var oskill = target.Skills[(int)skill.type];
					if(oskill.Has(true) && oskill.type != 48 && oskill.type != 47) {
						skill.AddToFloor( (short)(oskill.GetCurrent()/2) );
					}
				}
				
				target.Effects.CopyEffectsList( result.shapeshift.Effects, false );
				result.shapeshift.Skills[1].SetFloor( (short)(target.Skills[3].GetCurrent() + spellinfo.magic) );
			}
		}
		
		// Two powers per listed effect: calpow includes the resistance td and calpow2 ignores it.
		// Effects 12, 3, 14, 6 and 5 use calpow2, while 4, 8, 10, 7, 2 and 9 are resisted. Effects
		// 3 and 4, and 14 and 8, go through EffectAddAndNegate with their partner effect. Ids not
		// listed here are ignored.
		foreach(var buff in spellinfo2.effects)
		{
			int calpow = SkillClass.CalcSkillEffect(spellinfo.effectpower, cb, td);
			int timeout = spellinfo.duration;
			
			int calpow2 = SkillClass.CalcSkillEffect(spellinfo.effectpower, cb, 0);
			int timeout2 = spellinfo.duration;
			
			switch(buff) {
				case 12:
					target.Effects.AddEffect( 12, calpow2, timeout2);
					break;
				case 13:
					// result.shapeshift is non-null only after the type 48 branch above, so this
					// case relies on that branch having run.
					result.shapeshift.Effects.AddEffect( 13 ,100, 100);
					break;
				case 3:
					target.Effects.EffectAddAndNegate( calpow2, timeout2, 3, 4);
					break;
				case 4:
					target.Effects.EffectAddAndNegate( calpow, timeout, 4, 3);
					break;
				case 14:
					target.Effects.EffectAddAndNegate( calpow2, timeout2, 14, 8);
					break;
				case 8:
					target.Effects.EffectAddAndNegate( calpow, timeout, 8, 14);
					break;
				case 10:
					target.Effects.AddEffect( 10, calpow, timeout);
					break;
				case 7:
					target.Effects.AddEffect( 7, calpow, timeout);
					break;
				case 2:
					target.Effects.AddEffect( 2, calpow, timeout);
					break;
				case 9:
					target.Effects.AddEffect( 9, calpow, timeout);
					break;
				case 6:
					target.Effects.AddEffect( 6, calpow2, timeout2);
					break;
				case 5:
					target.Effects.AddEffect( 5, calpow2, timeout2);
					break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Trains the unit passed in, not this one, so the same method serves a target's counter. Skill
	/// 8 trains on every swing. On a hit, the shape's melee status picks skill 5 (melee) or skill
	/// 6, then skill 9 trains. Each success queues a floating text, half a second after the
	/// previous one.
	/// </summary>
	public void TrainWeapon(bool didhit, CombatUnitClass unit, Coords currenthex, SkillLUTClass Ptr_SkillLUT, CombatEngine Ptr_CombatEngine)
	{	
		float eventtime = 0f;
			
		if( unit.Ptr_OriginalUnit.TrainSkill(8, 0) )
		{
			CombatEventClass NewEvent = new CombatEventClass();
			NewEvent.FloatHexTextSingle(eventtime,currenthex,Ptr_SkillLUT.Table[8].name+"强化！",0.05f, new ByteColor(100,150,240,255));
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			eventtime += 0.5f;
		}
	
		if(didhit) {
			int hittraining = 6;
			
			if( unit.Ptr_ShapeShift.IsMelee() ) {
				hittraining = 5;
			}
			if( unit.Ptr_OriginalUnit.TrainSkill(hittraining, 0) )
			{
				CombatEventClass NewEvent = new CombatEventClass();
				NewEvent.FloatHexTextSingle(eventtime,currenthex,Ptr_SkillLUT.Table[hittraining].name+"强化！",0.05f, new ByteColor(100,150,240,255));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				eventtime += 0.5f;
			}
			if( unit.Ptr_OriginalUnit.TrainSkill(9, 0) )
			{
				CombatEventClass NewEvent = new CombatEventClass();
				NewEvent.FloatHexTextSingle(eventtime,currenthex,Ptr_SkillLUT.Table[9].name+"强化！",0.05f, new ByteColor(100,150,240,255));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				eventtime += 0.5f;
			}
		}
	}
	
	/// <summary>
	/// Trains the defender: skills 1 and 10 when hit, skill 6 when missed, and skill 7 when
	/// cancounter is true. TrainSkill runs before displaytext is checked, so training happens even
	/// when no text is shown.
	/// </summary>
	public void TrainDefenses(bool displaytext, bool cancounter, bool gothit, CombatUnitClass unit, Coords currenthex, SkillLUTClass Ptr_SkillLUT, CombatEngine Ptr_CombatEngine)
	{
		float eventtime = 0f;
		
		if(gothit)
		{
			if( unit.Ptr_OriginalUnit.TrainSkill(1, 0) && displaytext )
			{
				CombatEventClass NewEvent = new CombatEventClass();
				NewEvent.FloatHexTextSingle(eventtime,currenthex,Ptr_SkillLUT.Table[1].name+"强化！",0.05f, new ByteColor(100,150,240,255));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				eventtime += 0.5f;
			}
			if( unit.Ptr_OriginalUnit.TrainSkill(10, 0) && displaytext )
			{
				CombatEventClass NewEvent = new CombatEventClass();
				NewEvent.FloatHexTextSingle(eventtime,currenthex,Ptr_SkillLUT.Table[10].name+"强化！",0.05f, new ByteColor(100,150,240,255));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				eventtime += 0.5f;
			}
		}
		else if( unit.Ptr_OriginalUnit.TrainSkill(6, 0) && displaytext )
		{
			CombatEventClass NewEvent = new CombatEventClass();
			NewEvent.FloatHexTextSingle(eventtime,currenthex,Ptr_SkillLUT.Table[6].name+"强化！",0.05f, new ByteColor(100,150,240,255));
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			eventtime += 0.5f;
		}
		
		if(cancounter)
		{
			if( unit.Ptr_OriginalUnit.TrainSkill(7, 0) && displaytext ) //counter
			{
				CombatEventClass NewEvent = new CombatEventClass();
				NewEvent.FloatHexTextSingle(eventtime,currenthex,Ptr_SkillLUT.Table[7].name+"强化！",0.05f, new ByteColor(100,150,240,255));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				eventtime += 0.5f;
			}
		}
	}
	
	/// <summary>
	/// Integer third of the killed unit's current shape value: a unit worth 100 gives 33.
	/// </summary>
	public void GetExpBonusForKillingUnit(CombatUnitClass killedunit)
	{
		bonusexperience += (killedunit.Ptr_ShapeShift.GetExpForKilling() / 3);
	}
	
	/// <summary>
	/// Converts a value to a percent of the skill's maximum, with the maximum floored at 1 so it
	/// never divides by zero. 30 of 80 gives 37, and a negative value gives a negative percent.
	/// </summary>
	public int GetSkillPercentBasedOnNum(int skill, int num)
	{
		int max = Ptr_ShapeShift.Skills[skill].GetMax();
		if(max < 1)
			max = 1;
		int percent = (num*100)/max;
		return percent;
	}
	
	/// <summary>
	/// Does nothing unless the current shape has effect 13. Otherwise effects go back to the
	/// original unit, effect 13 is removed there, stats switch to the original, and the animation
	/// flag is raised. The shape's own skills and items are left behind.
	/// </summary>
	public void RevertForm()
	{
		if(Ptr_ShapeShift.Effects.HasEffect(13))
		{
			// Effects present on the shape are copied onto the original before it becomes active
			// again.
			Ptr_ShapeShift.Effects.CopyEffectsList(Ptr_OriginalUnit.Effects, false);
			Ptr_OriginalUnit.Effects.ClearEffect(13);
			Ptr_ShapeShift = Ptr_OriginalUnit;
			needsshapeshiftanim = true;
		}
	}
	
	/// <summary>
	/// A full exchange of up to four swings: hand 0, its counter, hand 1, then its counter, all
	/// resolved before any animation is queued. A counter happens when rolled, or in simulation
	/// whenever its chance is above 0, with its damage scaled by that chance. Counters pass
	/// cancounter false, so a counter is never countered. Outside simulation the events replay each
	/// successful swing in order, and hex is never updated even when fromhex differs.
	/// </summary>
	public void AttackUnitWithWeapon(bool simulation, Coords fromhex, CombatUnitClass Ptr_Target, SkillLUTClass Ptr_SkillLUT, CombatEngine Ptr_CombatEngine, float speedmod)
	{
		// Skill 1 values taken before any swing. All damage is applied before the events are
		// queued, so the event stage subtracts each hit from these copies to show the bar as it
		// stood after that hit. Example: 50 of 80 minus a 20 hit is 30, shown as 37%.
		int hp1 = Ptr_ShapeShift.Skills[1].GetCurrent();
		int hp2 = Ptr_Target.Ptr_ShapeShift.Skills[1].GetCurrent();

		// A single distance, measured from fromhex, is used for all four swings.
		int distance = GetDistanceBetween2Units(fromhex, Ptr_Target.hex, Ptr_CombatEngine);

		var mapengine = Ptr_CombatEngine.Ptr_MapEngineObj.GetComponent<MapEngine>();
		
		var r1 = AttackWithHand(true, 100, simulation, true, 0, distance, fromhex, this, Ptr_Target, Ptr_SkillLUT, mapengine.UnitTemplates, Ptr_CombatEngine, new AttackBonusClass());
		
		// A killed target with effect 13 reverts to its original form, and the swing no longer
		// counts as a kill, so no death events play for it.
		if(!simulation && r1.killedunit && Ptr_Target.Ptr_ShapeShift.Effects.HasEffect( 13 ) ) {
			Ptr_Target.RevertForm();
			r1.killedunit = false;
		}
		
		var r1c = new AttackResultClass();
		if(r1.wascountered || (simulation && r1.counterchance > 0))
		{
			// Roles are swapped for the counter. It uses the counter chance as simpercentfilter,
			// the same distance and the target's counter hand.
			r1c = AttackWithHand(true, r1.counterchance, simulation, false, r1.counterhand, distance, Ptr_Target.hex, Ptr_Target, this, Ptr_SkillLUT, mapengine.UnitTemplates, Ptr_CombatEngine, new AttackBonusClass());
			
			if(!simulation && r1c.killedunit && Ptr_ShapeShift.Effects.HasEffect( 13 ) ) {
				RevertForm();
				r1c.killedunit = false;
			}
		}
		
		// Hand 1 is tried even after a kill. AttackWithHand returns an unsuccessful result when
		// either side is down or the hand cannot attack.
		var r2 = AttackWithHand(true, 100, simulation, true, 1, distance, fromhex, this, Ptr_Target, Ptr_SkillLUT, mapengine.UnitTemplates, Ptr_CombatEngine, new AttackBonusClass());
		
		if(!simulation && r2.killedunit && Ptr_Target.Ptr_ShapeShift.Effects.HasEffect( 13 ) ) {
			Ptr_Target.RevertForm();
			r2.killedunit = false;
		}
		
		var r2c = new AttackResultClass();
		if(r2.wascountered || (simulation && r2.counterchance > 0))
		{
			r2c = AttackWithHand(true, r2.counterchance, simulation, false, r2.counterhand, distance, Ptr_Target.hex, Ptr_Target, this, Ptr_SkillLUT, mapengine.UnitTemplates, Ptr_CombatEngine, new AttackBonusClass());
			
			if(!simulation && r2c.killedunit && Ptr_ShapeShift.Effects.HasEffect( 13 )) {
				RevertForm();
				r2c.killedunit = false;
			}
		}
		
		if(!simulation)
		{
			// When attacking from another hex, the attacker is walked there by events first.
			if(hex.x != fromhex.x || hex.y != fromhex.y)
			{
				Ptr_CombatEngine.CombatEventHandler.MoveUnitToHex(this, fromhex, speedmod);
			}
			
			CombatEventClass NewEvent = new CombatEventClass();
			NewEvent.type = 14;
			NewEvent.truefalse = false;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.type = 10;
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.FlashOneHex(fromhex.x, fromhex.y, 4);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.FlashOneHex(Ptr_Target.hex.x, Ptr_Target.hex.y, 4);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.FreezeUnitAnimUpdate(this, true);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.FreezeUnitAnimUpdate(Ptr_Target, true);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			
			Ptr_CombatEngine.CombatEventHandler.MoveUpTowardHex(this, fromhex, Ptr_Target.hex, speedmod);
			
			if(r1.successfull)
			{
				TrainWeapon(r1.washit, this, fromhex, Ptr_SkillLUT, Ptr_CombatEngine);
			
				if(r1.washit)
				{
					hp2 -= r1.damage;
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 38;
					NewEvent.units.Add(Ptr_Target);
					NewEvent.intvars.Add( Ptr_Target.GetSkillPercentBasedOnNum(1, hp2) );
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				Ptr_CombatEngine.CombatEventHandler.AttackAnotherUnit(r1, this, Ptr_Target, fromhex, Ptr_Target.hex, speedmod);
				// The target trains defences and counts as able to counter whenever its chance was
				// above 0, even if no counter was rolled.
				TrainDefenses(true, (r1.counterchance > 0), r1.washit, Ptr_Target, Ptr_Target.hex, Ptr_SkillLUT, Ptr_CombatEngine);
				
				// Death sequence: a sound, a half-second flash in the DeathFlash colors on the
				// dead unit's graphics, a wait, then a type 28 event sent false for that unit.
				if(r1.killedunit)
				{
					NewEvent = new CombatEventClass();
					NewEvent.type = 31;
					NewEvent.intvars.Add(16);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 29;
					foreach(var c in Ptr_CombatEngine.DeathFlash)
					{
						NewEvent.colors.Add( new ByteColor(c) );
					}
					NewEvent.time = 0.5f;
					NewEvent.truefalse = true;
					NewEvent.objects.Add( Ptr_Target.UnitGFX );
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.Wait(0.5f);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 28;
					NewEvent.truefalse = false;
					NewEvent.units.Add(Ptr_Target);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				float et = 0f;
				
				if(r1.poisoned) {
					Ptr_CombatEngine.CombatEventHandler.DisplayPoisonText(et, Ptr_Target.hex);
					et += 0.5f;
				}
				
				if(r1.leeched) {
					Ptr_CombatEngine.CombatEventHandler.DisplayLeechText(et, r1.leechedamount, this, Ptr_Target);
				}
			}
			
			if(r1c.successfull)
			{
				TrainWeapon(r1c.washit, Ptr_Target, Ptr_Target.hex, Ptr_SkillLUT, Ptr_CombatEngine);
			
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(13);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				// Shows the chance stored on r1, the swing that was countered.
				NewEvent.FloatHexTextSingle(0f, Ptr_Target.hex, "反击！"+(r1.counterchance)+"%", 0.04f, new ByteColor(255, 240, 50, 255));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				if(r1c.washit)
				{
					hp1 -= r1c.damage;
				
					NewEvent = new CombatEventClass();
					NewEvent.type = 38;
					NewEvent.units.Add(this);
					NewEvent.intvars.Add( GetSkillPercentBasedOnNum(1, hp1) );
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				Ptr_CombatEngine.CombatEventHandler.AttackAnotherUnit(r1c, Ptr_Target, this, Ptr_Target.hex, fromhex, speedmod);
				// The attacker trains defence against the counter, without counter training.
				TrainDefenses(true, false, r1c.washit, this, fromhex, Ptr_SkillLUT, Ptr_CombatEngine);
				
				if(r1c.killedunit)
				{
					NewEvent = new CombatEventClass();
					NewEvent.type = 31;
					NewEvent.intvars.Add(16);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 29;
					foreach(var c in Ptr_CombatEngine.DeathFlash)
					{
						NewEvent.colors.Add( new ByteColor(c) );
					}
					NewEvent.time = 0.5f;
					NewEvent.truefalse = true;
					NewEvent.objects.Add( UnitGFX );
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.Wait(0.5f);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 28;
					NewEvent.truefalse = false;
					NewEvent.units.Add(this);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				float et = 0f;
				
				if(r1c.poisoned) {
					Ptr_CombatEngine.CombatEventHandler.DisplayPoisonText(et, hex);
					et += 0.5f;
				}
				
				if(r1c.leeched) {
					Ptr_CombatEngine.CombatEventHandler.DisplayLeechText(et, r1c.leechedamount, Ptr_Target, this);
				}
			}
			
			if(r2.successfull)
			{
				TrainWeapon(r2.washit, this, fromhex, Ptr_SkillLUT, Ptr_CombatEngine);
				
				// The attacker moves up again for its second hand.
				Ptr_CombatEngine.CombatEventHandler.MoveUpTowardHex(this, fromhex, Ptr_Target.hex, speedmod);
				
				if(r2.washit)
				{
					hp2 -= r2.damage;
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 38;
					NewEvent.units.Add(Ptr_Target);
					NewEvent.intvars.Add( Ptr_Target.GetSkillPercentBasedOnNum(1, hp2) );
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
			
				Ptr_CombatEngine.CombatEventHandler.AttackAnotherUnit(r2, this, Ptr_Target, fromhex, Ptr_Target.hex, speedmod);
				TrainDefenses(true, (r2.counterchance > 0), r2.washit, Ptr_Target, Ptr_Target.hex, Ptr_SkillLUT, Ptr_CombatEngine);
				
				if(r2.killedunit)
				{
					NewEvent = new CombatEventClass();
					NewEvent.type = 31;
					NewEvent.intvars.Add(16);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 29;
					foreach(var c in Ptr_CombatEngine.DeathFlash)
					{
						NewEvent.colors.Add( new ByteColor(c) );
					}
					NewEvent.time = 0.5f;
					NewEvent.truefalse = true;
					NewEvent.objects.Add( Ptr_Target.UnitGFX );
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.Wait(0.5f);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 28;
					NewEvent.truefalse = false;
					NewEvent.units.Add(Ptr_Target);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				float et = 0f;
				
				if(r2.poisoned) {
					Ptr_CombatEngine.CombatEventHandler.DisplayPoisonText(et, Ptr_Target.hex);
					et += 0.5f;
				}
				
				if(r2.leeched) {
					Ptr_CombatEngine.CombatEventHandler.DisplayLeechText(et, r2.leechedamount, this, Ptr_Target);
				}
			}
			
			if(r2c.successfull)
			{
				TrainWeapon(r2c.washit, Ptr_Target, Ptr_Target.hex, Ptr_SkillLUT, Ptr_CombatEngine);
			
				NewEvent = new CombatEventClass();
				NewEvent.type = 31;
				NewEvent.intvars.Add(13);
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				NewEvent = new CombatEventClass();
				NewEvent.FloatHexTextSingle(0f, Ptr_Target.hex, "反击"+(r2.counterchance)+"%", 0.04f, new ByteColor(255, 240, 50, 255));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				
				if(r2c.washit)
				{
					hp1 -= r2c.damage;
				
					NewEvent = new CombatEventClass();
					NewEvent.type = 38;
					NewEvent.units.Add(this);
					NewEvent.intvars.Add( GetSkillPercentBasedOnNum(1, hp1) );
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				Ptr_CombatEngine.CombatEventHandler.AttackAnotherUnit(r2c, Ptr_Target, this, Ptr_Target.hex, fromhex, speedmod);
				TrainDefenses(true, false, r2c.washit, this, fromhex, Ptr_SkillLUT, Ptr_CombatEngine);
				
				if(r2c.killedunit)
				{
					NewEvent = new CombatEventClass();
					NewEvent.type = 31;
					NewEvent.intvars.Add(16);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 29;
					foreach(var c in Ptr_CombatEngine.DeathFlash)
					{
						NewEvent.colors.Add( new ByteColor(c) );
					}
					NewEvent.time = 0.5f;
					NewEvent.truefalse = true;
					NewEvent.objects.Add( UnitGFX );
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.Wait(0.5f);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					
					NewEvent = new CombatEventClass();
					NewEvent.type = 28;
					NewEvent.truefalse = false;
					NewEvent.units.Add(this);
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				float et = 0f;
				
				if(r2c.poisoned) {
					Ptr_CombatEngine.CombatEventHandler.DisplayPoisonText(et, hex);
					et += 0.5f;
				}
				
				if(r2c.leeched) {
					Ptr_CombatEngine.CombatEventHandler.DisplayLeechText(et, r2c.leechedamount, Ptr_Target, this);
				}
			}
			
			// Closing steps: a type 19 event for both units, unfreezing both, returning both to
			// their home hexes with speed factor 1.0, and warping the hex lens to fromhex.
			NewEvent = new CombatEventClass();
			NewEvent.type = 19;
			NewEvent.units.Add(this);
			NewEvent.units.Add(Ptr_Target);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			//unfreeze anim updates
			NewEvent = new CombatEventClass();
			NewEvent.FreezeUnitAnimUpdate(this, false);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			NewEvent = new CombatEventClass();
			NewEvent.FreezeUnitAnimUpdate(Ptr_Target, false);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
			
			Ptr_CombatEngine.CombatEventHandler.ReturnToHomeHex(this, 1.0f);
			Ptr_CombatEngine.CombatEventHandler.ReturnToHomeHex(Ptr_Target, 1.0f);
			
			NewEvent = new CombatEventClass();
			NewEvent.WarpHexLense( Ptr_CombatEngine.Grid.GetPosForHex( new Coords(fromhex.x, fromhex.y, 0)) , Ptr_CombatEngine.Grid.GetDrawOrderForHex( fromhex ) );
			Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
		}
	}
	
	/// <summary>
	/// Resolves one hand's swing of attacker on defender. It returns unsuccessful early if either
	/// shape has flag 2 off or the hand cannot attack. Outside simulation, hit, critical and
	/// counter are rolled; in simulation nothing is rolled, and expected damage is computed and
	/// applied. effectunit false returns after the damage is computed, leaving the defender
	/// untouched and computing no counter. Poison and leech follow only a real hit that did not
	/// kill.
	/// </summary>
	public AttackResultClass AttackWithHand(bool effectunit, int simpercentfilter, bool simulation, bool cancounter, int hand, int distance, Coords fromhex, CombatUnitClass attacker, CombatUnitClass defender, SkillLUTClass Ptr_SkillLUT, UnitClassLUTClass Ptr_UnitLUT, CombatEngine Ptr_CombatEngine, AttackBonusClass bonus)
	{	
		AttackResultClass result = new AttackResultClass();
		
		attacker.RefreshUnitStats(Ptr_SkillLUT);
		defender.RefreshUnitStats(Ptr_SkillLUT);

		if(!attacker.Ptr_ShapeShift.IsFlagOn(2))
			return result;

		if(!defender.Ptr_ShapeShift.IsFlagOn(2))
			return result;
		
		if(!attacker.Ptr_ShapeShift.CanAttackWithHand(hand))
			return result;
		
		result.successfull = true;
		result.hand = hand;
		
		
		int aa = attacker.Ptr_ShapeShift.GetBaseWeaponDamage(hand);
		
		// The chance is computed on the shapes; alwayshits then overrides it to 100.
		int chccer = GetChanceToHit(hand, distance, bonus, attacker.Ptr_ShapeShift, defender.Ptr_ShapeShift);
		if(bonus.alwayshits) {
			chccer = 100;
		}
		if(!simulation) {
			result.dodgechance = 100 - chccer;
			// Range(1,101) returns 1 to 100. A chance of 70 hits on 70 of the 100 values, and a
			// chance of 100 always hits.
			int coinFlip = UnityEngine.Random.Range(1,101);
		
			if(coinFlip <= chccer)
			{
				result.washit = true;
			}
		}
		
		// Clamped to 1..99, so a critical is never certain and never impossible.
		int ccer = GetChanceToCritical(hand, attacker.Ptr_ShapeShift, defender.Ptr_ShapeShift, bonus.bonustocritical);
		if(ccer < 1)
			ccer = 1;
		if(ccer > 99)
			ccer = 99;
		if(!simulation) {
			result.criticalchance = ccer;
			int coinFlip = UnityEngine.Random.Range(1,101);
		
			if(coinFlip <= ccer)
			{
				result.wascritical = true;
			}
		}

		
		int akb = attacker.Ptr_ShapeShift.GetDamageBonusForHand(hand); //attack bonus
		akb += bonus.bonustodamage;
		
		int df = defender.Ptr_ShapeShift.GetDefenseBonus();
		int dfb = defender.Ptr_ShapeShift.GetDefenseFromItems();
		
		// Effect 12 on the defender zeroes both its defence bonus and its item defence.
		if( defender.Ptr_ShapeShift.Effects.HasEffect( 12 ) ) {
			df = 0;
			dfb = 0;
		}
		
		// Critical damage uses 150% of base weapon damage and leaves out item defence. Normal
		// damage uses base damage against both defences. Both include the 25% defending boost when
		// the defender has isdefending set.
		int damage = SkillClass.CalcSkillEffect(aa*150/100, akb, defender.AddDefendingBonus(df));
		int damage2 = SkillClass.CalcSkillEffect(aa, akb, defender.AddDefendingBonus(df+dfb));
		
		//if a critical hit
		int damagefin = 0;
		if(simulation) {
			// Expected damage blends the two by the critical chance, then scales by the hit
			// chance. Damage 60, damage2 40, ccer 10 and chccer 80 give (40 + 2) * 80 / 100 = 33.
			damagefin = ( damage2 + ((damage-damage2)*ccer/100) ) * chccer/100;
		}
		else if(result.wascritical)
		{
			damagefin = damage;
		}
		else
		{
			damagefin = damage2;
		}
		
		// Floors the damage at 1. The simulation scaling below can still bring it to 0: 1 * 50 /
		// 100 = 0.
		if(damagefin < 1)
			damagefin = 1;
		
		if(simulation) {
			// simpercentfilter is 100 for the main swings and the counter chance for simulated
			// counters.
			damagefin = damagefin * simpercentfilter / 100;
		}
		
		result.damage = damagefin;
		
		//no damage for AI doing damage calcs
		if(!effectunit)
		{
			return result;
		}
		
		//the damage
		if(simulation || result.washit) {

			// In simulation the expected damage is applied without a hit roll; outside simulation
			// only a rolled hit deals damage. The stored damage becomes the amount Damage reports
			// as applied.
			result.damage = defender.Ptr_ShapeShift.Damage(1, 0, result.damage, false, false, false);

			
			if(!defender.Ptr_ShapeShift.IsFlagOn(2))
			{
				result.killedunit = true;
				
				// Experience and kill counts are skipped in simulation and for defenders with
				// effect 13, which AttackUnitWithWeapon reverts instead.
				if(!simulation && !defender.Ptr_ShapeShift.Effects.HasEffect( 13 ))
				{
					attacker.GetExpBonusForKillingUnit(defender);
					attacker.Ptr_OriginalUnit.AddKill();
				}
			}
		}
		
		// The counter chance is computed even when cancounter is false and then zeroed. After a
		// kill, the disabled defender gives 0.
		result.counterhand = defender.Ptr_ShapeShift.GetCounterHand();
		result.counterchance = GetChanceToCounter(result.counterhand, attacker, defender, fromhex, Ptr_CombatEngine);
		if(!cancounter) //check outside this function, including all of above is needed for proper simulation
		{
			result.counterchance = 0;
		}
		
		//the counter chance
		if(!simulation)
		{
			// The counter roll uses the same 1..100 range, so a chance of 0 never counters.
			int coinFlip = UnityEngine.Random.Range(1,101);
		
			if(coinFlip <= result.counterchance)
			{
				result.wascountered = true;
			}
		}

		//other effects like poison and leech
		//if was hit and unit was not killed
		float et = 0f;
		
		// Poison needs the attacker's skill 43 and leech needs skill 44. Both exclude defenders of
		// race 2 and holy classes, and poison also excludes race 5. Each one trains its skill and
		// takes effect only when its computed strength reaches 50.
		if(!simulation && result.washit && !result.killedunit)
		{
			//poison
			if(attacker.Ptr_ShapeShift.Skills[43].Has(true)
				&& Ptr_UnitLUT.Table[(int)defender.Ptr_ShapeShift.unitclass].race != 2
				&& !Ptr_UnitLUT.Table[(int)defender.Ptr_ShapeShift.unitclass].Is_Holy
				&& Ptr_UnitLUT.Table[(int)defender.Ptr_ShapeShift.unitclass].race != 5 )
			{
				if( attacker.Ptr_OriginalUnit.TrainSkill(43, 0) ) {
					CombatEventClass NewEvent = new CombatEventClass();
					NewEvent.FloatHexTextSingle(et, fromhex,Ptr_SkillLUT.Table[43].name+"强化！",0.05f, new ByteColor(100,150,240,255));
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
					et += 0.5f;
				}
				
				// Strength comes from the table's effect power for skill 43, the attacker's
				// current skill 43 and the defender's resistance to it.
				int poison = SkillClass.CalcSkillEffect( Ptr_SkillLUT.Table[43].effectpower, attacker.Ptr_ShapeShift.Skills[43].GetCurrent(), defender.Ptr_ShapeShift.GetResistance(43) );
				if(poison >= 50)
				{
					// Poison is added as effect 2 at that strength, for half the duration
					// GetDuration gives for the attacker's skill 43.
					int duration = SpellInfoClass.GetDuration( attacker.Ptr_ShapeShift.Skills[43].GetCurrent() );
					duration = duration/2;
					
					defender.Ptr_ShapeShift.Effects.AddEffect( 2, poison, duration );
					result.poisoned = true;
				}
			}
			
			//leech
			if(attacker.Ptr_ShapeShift.Skills[44].Has(true)
				&& Ptr_UnitLUT.Table[(int)defender.Ptr_ShapeShift.unitclass].race != 2
				&& !Ptr_UnitLUT.Table[(int)defender.Ptr_ShapeShift.unitclass].Is_Holy )
			{
				if( attacker.Ptr_OriginalUnit.TrainSkill(44, 0) ) {
					CombatEventClass NewEvent = new CombatEventClass();
					NewEvent.FloatHexTextSingle(et, fromhex,Ptr_SkillLUT.Table[44].name+"强化！",0.05f, new ByteColor(100,150,240,255));
					Ptr_CombatEngine.CombatEventHandler.AddEvent(NewEvent);
				}
				
				int leech = SkillClass.CalcSkillEffect( Ptr_SkillLUT.Table[44].effectpower, attacker.Ptr_ShapeShift.Skills[44].GetCurrent(), defender.Ptr_ShapeShift.GetResistance(44) );
				if(leech >= 50)
				{
					// Candidates are the defender's skills where Has(false) is true, other than
					// types 1, 3 and 4. One is picked with Range(0, count), which never returns
					// count. That skill takes the leech strength as damage. The attacker heals
					// skill 1 by a tenth of it, and what HealSkill returns is stored as
					// leechedamount.
					var leechlist = new List<int>();
					for(int i=0; i<defender.Ptr_ShapeShift.Skills.Length; i++) {
						if( defender.Ptr_ShapeShift.Skills[i].Has(false) && defender.Ptr_ShapeShift.Skills[i].type != 1 && defender.Ptr_ShapeShift.Skills[i].type != 3 && defender.Ptr_ShapeShift.Skills[i].type != 4 )
						{
							leechlist.Add(i);
						}
					}
					
					if(leechlist.Count > 0) {
						int w = UnityEngine.Random.Range(0, leechlist.Count);
						
						result.leechedskill = leechlist[w];
						defender.Ptr_ShapeShift.Skills[result.leechedskill].AddToDamage((Int16)leech, true);
						result.leechedamount = attacker.Ptr_ShapeShift.HealSkill(leech/10, 1);
						result.leeched = true;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Per-target record from EffectWithSpell or a summon. effect is the number displayed, drained
	/// is what returned to the caster for categories 6 and 7, and shapeshift is the new shape for
	/// type 48. Summon results set only unit.
	/// </summary>
	public class SpellResultClass
	{
		public bool killedunit;
		public int effect;
		public CombatUnitClass unit;
		public int unitindex;
		public int drained;
		public UnitClass shapeshift;
	}
	
	/// <summary>
	/// Copies combat state into a fresh UnitClass: initiative, alignment, hex, flags, level, each
	/// skill's type, floor, damage and plus, the effects, and the seven equipment slots. The copy
	/// has no graphics, a null Ptr_OriginalUnit and default AIData, and isdefending and direction
	/// are not carried over. Skills are written index by index, so the new UnitClass's array must
	/// be at least as long as the source's.
	/// </summary>
	public CombatUnitClass GetCopyOfUnit()
	{
		var newunit = new CombatUnitClass();
		newunit.initiative = initiative;
		newunit.alignment = alignment;
		
		newunit.hex = new Coords(hex.x, hex.y, 0);
		newunit.Ptr_ShapeShift = new UnitClass();
		newunit.Ptr_ShapeShift.CopyFlags( Ptr_ShapeShift.GetFlags() );
		
		newunit.Ptr_ShapeShift.level = Ptr_ShapeShift.level;

		for(int i=0; i<Ptr_ShapeShift.Skills.Length; i++)
		{
			newunit.Ptr_ShapeShift.Skills[i] = new SkillClass();
			
			newunit.Ptr_ShapeShift.Skills[i].type = Ptr_ShapeShift.Skills[i].type;
			
			newunit.Ptr_ShapeShift.Skills[i].SetFloor((short)Ptr_ShapeShift.Skills[i].GetFloor());
			newunit.Ptr_ShapeShift.Skills[i].SetDamage((short)Ptr_ShapeShift.Skills[i].GetDamage());
			newunit.Ptr_ShapeShift.Skills[i].SetPlus((short)Ptr_ShapeShift.Skills[i].GetPlus());
		}
		
		Ptr_ShapeShift.Effects.CopyEffectsList(newunit.Ptr_ShapeShift.Effects, true);
		
		newunit.Ptr_ShapeShift.Head.CopyItem(Ptr_ShapeShift.Head, 1);
		newunit.Ptr_ShapeShift.Body.CopyItem(Ptr_ShapeShift.Body, 1);
		newunit.Ptr_ShapeShift.Feet.CopyItem(Ptr_ShapeShift.Feet, 1);
		newunit.Ptr_ShapeShift.RHand.CopyItem(Ptr_ShapeShift.RHand, 1);
		newunit.Ptr_ShapeShift.LHand.CopyItem(Ptr_ShapeShift.LHand, 1);
		newunit.Ptr_ShapeShift.Charm1.CopyItem(Ptr_ShapeShift.Charm1, 1);
		newunit.Ptr_ShapeShift.Charm2.CopyItem(Ptr_ShapeShift.Charm2, 1);
		
		return newunit;
	}
	
	/// <summary>
	/// Writes the hex and every skill's current value, by table name, to the debug log.
	/// </summary>
	public void PrintUnitInfo(SkillLUTClass Ptr_SkillLUT)
	{
		Debug.Log("hex.x = "+hex.x+" hex.y = "+hex.y);
		
		foreach(var skill in Ptr_ShapeShift.Skills)
		{
			Debug.Log( Ptr_SkillLUT.Table[(int)skill.type].name+" = "+skill.GetCurrent() );
		}
	}
	
	//strength
	public int GetCurrentStrength(SkillLUTClass Ptr_SkillLUT)
	{
		// Scores the unit's combat strength. A unit that is down scores minus its base of 1000 +
		// 10 per level. Otherwise the base gains a tenth of skill 3's percent, the defending bonus
		// and effect adjustments weighted by AIData, then is scaled by skill 1's percent and
		// floored at 0. Example: level 5, skill 3 at 80%, skill 1 at 60% and no effects give 1050
		// + 84 = 1134, then 1134 * 60 / 100 = 680.
		int basestrength = 1000+(Ptr_ShapeShift.level*10);
		
		if( !Ptr_ShapeShift.IsFlagOn(2) )
		{
			return -basestrength;
		}
		
		// Stats are refreshed only for units that are still up.
		Ptr_ShapeShift.RefreshStats(Ptr_SkillLUT);
		
		int magper = Ptr_ShapeShift.Skills[3].GetPercentInt();
		basestrength = basestrength + (basestrength*magper/100) *10/100;
		
		if(isdefending)
		{
			basestrength = UnitClass.AddBonusForDefending(basestrength);
		}
		
		int powper = Ptr_ShapeShift.Skills[1].GetPercentInt();
		int add = 0;
		
		// Effects 5 and 6 raise the percent multiplier. Strength is taken as a percent of skill
		// 1's maximum, scaled by (100 - the matching AIData defence)/100 and halved, then doubled
		// back when skill 1 is at 50% or less. Strength 40 against a maximum of 80, with defence
		// 0, adds 25, or 50 at 50% or less.
		if(Ptr_ShapeShift.Effects.HasEffect(5))
		{
			int powermax = Ptr_ShapeShift.Skills[1].GetMax();
			if(powermax < 1)
				powermax = 1;
			int dispelpermax = Ptr_ShapeShift.Effects.GetEffectStrength(5)*100/powermax;
			dispelpermax = dispelpermax*(100-AIData.physicaldefense)/100; //how valuable is it for this unit's type to be dispelled
			dispelpermax /= 2; //soft, as in it's multiplied
			if(Ptr_ShapeShift.Skills[1].GetPercentInt() <= 50) //so it's multipled
			{
				dispelpermax *= 2;
			}
			powper += dispelpermax;
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(6))
		{
			int magmax = Ptr_ShapeShift.Skills[1].GetMax();
			if(magmax < 1)
				magmax = 1;
			int magdownpercent = Ptr_ShapeShift.Effects.GetEffectStrength(6)*100/magmax;
			magdownpercent = magdownpercent*(100-AIData.magicaldefense)/100; //how valuable is it for this unit's type to be dispelled
			magdownpercent /= 2; //soft, as in it's multiplied
			if(Ptr_ShapeShift.Skills[1].GetPercentInt() <= 50) //so it's multipled
			{
				magdownpercent *= 2;
			}
			powper += magdownpercent;
		}
		
		
		// The remaining effects add or subtract flat amounts from GetEffectAddToUnitStrength.
		// Effects 3, 12 and 4 multiply theirs by AIData weights, so with AIData at zero, effect 3
		// adds 200 times its amount, effect 12 subtracts 100 times and effect 4 subtracts 200
		// times.
		if(Ptr_ShapeShift.Effects.HasEffect(2))
		{
			add -= Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(2, 1);
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(3))
		{
			int add2 = Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(3, 1);
			add += add2 * (100 - AIData.physicaldefense);
			add += add2 * (100 - AIData.magicaldefense);
			add += add2 * AIData.physicaldamage;
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(12))
		{
			int add2 = Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(12, 1);
			add -= add2 * (100 - AIData.physicaldefense);
			add += add2 * AIData.physicaldamage;
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(13))
		{
			add += Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(13, 5);
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(4))
		{
			int add2 = Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(4, 1);
			add -= add2 * (100 - AIData.physicaldefense);
			add -= add2 * (100 - AIData.magicaldefense);
			add -= add2 * AIData.physicaldamage;
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(10))
		{
			add -= Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(10, 1);
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(7))
		{
			add -= Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(7, 2);
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(9))
		{
			add -= Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(9, 1);
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(14))
		{
			add += Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(14, 1);
		}
		
		if(Ptr_ShapeShift.Effects.HasEffect(8))
		{
			add -= Ptr_ShapeShift.Effects.GetEffectAddToUnitStrength(8, 1);
		}
		
		// add joins the base before the percent scaling, so it is scaled by powper too.
		basestrength += add;
		basestrength = basestrength*powper/100;
		
		if(basestrength < 0)
			basestrength = 0;
		
		return basestrength;
	}
}
