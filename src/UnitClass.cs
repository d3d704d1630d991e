using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One character: the player hero, a party member, a mercenary, an enemy or a summon. It holds the
/// skills (indexed by the SkillLUTClass ids), effects, equipment and flag word, and works out the
/// numbers that combat, the windows and the shops read. Saved as part of PartyClass.members.
/// </summary>
[System.Serializable]
public class UnitClass
{
	// Flag word bits.
	public const int FLAG_BOSS = 1;				// boss: boss music in battle
	public const int FLAG_ALIVE = 2;			// alive; off when health reaches 0
	public const int FLAG_ALLY = 4;				// made as an ally; a party member with it can be fired
	public const int FLAG_COWARDLYBOSS = 8;		// the battle is lost if this unit dies
	// 16: the battle is won when this unit dies (CombatEngine tests it as PHASE_OPENBACKPACK)
	public const int FLAG_AUTOMATED = 32;		// moved by the combat AI
	public const int FLAG_CONSCIOUS = FLAG_ALIVE;
	public const int FLAG_PRESENT = FLAG_ALIVE;

	// Skill places shown in the unit window run from 1 to MAX_PLACES; 0 means not placed.
	const int MAX_PLACES = 9;

	// A hand with nothing in it fights with these.
	const int UNARMED_DAMAGE = 20;
	const int UNARMED_ACCURACY = 75;
	const int UNARMED_CRITICAL = 5;
	const int UNARMED_COUNTER = 10;
	const int UNARMED_RANGE = 1;

	public string name = "";
	public short unitclass;
	public short graphic;
	public float scale = 0.3f;
	public int UnitID;

	public int level = 1;
	public int experience;
	public int kills;
	public int fee = 100;		// percent of the base hiring price

	public short combatposx;
	public short combatposy;

	int flags;

	public SkillClass[] Skills;
	public EffectsClass Effects;

	public ItemSlotClass Head;
	public ItemSlotClass RHand;
	public ItemSlotClass LHand;
	public ItemSlotClass Body;
	public ItemSlotClass Feet;
	public ItemSlotClass Charm1;
	public ItemSlotClass Charm2;

	public UnitClass()
	{
		Skills = new SkillClass[SkillLUTClass.TABLE_MAX];
		for( int i=0; i<Skills.Length; i++ )
		{
			Skills[i] = new SkillClass();
			Skills[i].Create( (byte)i, (byte)i, 0 );
		}

		Effects = new EffectsClass();
		Effects.Init();

		Head = new ItemSlotClass();
		RHand = new ItemSlotClass();
		LHand = new ItemSlotClass();
		Body = new ItemSlotClass();
		Feet = new ItemSlotClass();
		Charm1 = new ItemSlotClass();
		Charm2 = new ItemSlotClass();
	}

	//
	// Creation
	//

	/// The unit starts at level 1 with the skills its class learns at level 1.
	public void Create( string n, short uclass, int id, bool isally, UnitClassLUTClass Ptr_UnitLUT )
	{
		name = n;
		UnitID = id;
		ChangeClass( uclass, Ptr_UnitLUT );

		flags = FLAG_ALIVE;
		if( isally )
		{
			flags |= FLAG_ALLY;
		}

		foreach( UnitClassLUTClass.ClassSkillLevelGuide guide in Ptr_UnitLUT.Table[unitclass].SkillLevelGuide )
		{
			if( guide.leveltolearn <= 1 )
			{
				IncreaseOrLearnSkill( guide.skill, 0 );
			}
		}
	}

	/// Takes the look and the skill growth of another class; skills and level stay.
	public void ChangeClass( short uclass, UnitClassLUTClass Ptr_UnitLUT )
	{
		unitclass = uclass;

		UnitClassLUTClass.UnitInfo info = Ptr_UnitLUT.Table[unitclass];
		graphic = info.graphic;
		scale = info.scale;

		for( int i=0; i<Skills.Length; i++ )
		{
			Skills[i].SetLevelUpRange( (short)info.SkillTemplate.GetSkillLow(i), (short)info.SkillTemplate.GetSkillHigh(i) );
		}
	}

	//
	// Flags
	//

	public bool IsFlagOn( int flag )
	{
		return ( flags & flag ) != 0;
	}

	public void SetFlag( int flag )
	{
		flags |= flag;
	}

	public void RemoveFlag( int flag )
	{
		flags &= ~flag;
	}

	public int GetFlags()
	{
		return flags;
	}

	public void CopyFlags( int f )
	{
		flags = f;
	}

	//
	// Experience and levels
	//

	/// Experience needed to go from this level to the next; experience is counted per level.
	public static int GetExpForNextLevel( int lvl )
	{
		return 100 * lvl * lvl;
	}

	/// Experience given for killing this unit.
	public int GetExpForKilling()
	{
		return 25 * level * level;
	}

	public void AddKill()
	{
		kills++;
	}

	/// Wisdom raises the experience gained. With levelnow the unit gets at least enough to level.
	public void GiveExperience( int exp, bool levelnow )
	{
		if( exp > 0 )
		{
			if( Skills[SkillLUTClass.WISDOM].Has( true ) )
			{
				exp = SkillClass.CalcSkillRatio( exp, Skills[SkillLUTClass.WISDOM].GetCurrent(), 0 );
				TrainSkill( SkillLUTClass.WISDOM, 0 );
			}
			experience += exp;
		}

		if( levelnow )
		{
			int need = GetExpForNextLevel( level );
			if( experience < need )
			{
				experience = need;
			}
		}
	}

	public bool IsReadyToLevel()
	{
		return experience >= GetExpForNextLevel( level );
	}

	/// Spends the experience of this level, raises the level and grows every known skill by its
	/// rolled amount scaled by fame percent, then rolls the next growth.
	public void LevelUp( int fame )
	{
		experience -= GetExpForNextLevel( level );
		if( experience < 0 )
		{
			experience = 0;
		}

		level++;

		for( int i=0; i<Skills.Length; i++ )
		{
			if( Skills[i].Has( false ) )
			{
				Skills[i].LevelUpSkill( fame );
				Skills[i].RollLevelUp();
			}
		}
	}

	//
	// Skills
	//

	/// Returns the skill placed at place (1 to MAX_PLACES), or -1.
	public int GetSkillPlacedAt( int place )
	{
		for( int i=0; i<Skills.Length; i++ )
		{
			if( Skills[i].placed == place && Skills[i].Has( false ) )
			{
				return i;
			}
		}
		return -1;
	}

	int GetFreePlace()
	{
		for( int p=1; p<=MAX_PLACES; p++ )
		{
			if( GetSkillPlacedAt( p ) == -1 )
			{
				return p;
			}
		}
		return -1;
	}

	public bool CanLearnAnotherSkill()
	{
		return GetFreePlace() != -1;
	}

	/// A known skill is raised by amount; an unknown one is learned into the first free place at
	/// its class level or amount, whichever is higher.
	public void IncreaseOrLearnSkill( int skill, short amount )
	{
		if( Skills[skill].Has( false ) )
		{
			Skills[skill].AddToFloor( amount );
			return;
		}

		int place = GetFreePlace();
		if( place != -1 )
		{
			Skills[skill].Learn( (byte)place, amount );
		}
	}

	/// Books raise or teach a skill; mobility is hidden and needs no place.
	public void LearnFromBook( int skill, short lvl )
	{
		if( skill == SkillLUTClass.MOBILITY )
		{
			Skills[skill].AddToFloor( lvl );
			return;
		}
		IncreaseOrLearnSkill( skill, lvl );
	}

	public void ForgetSkill( int skill )
	{
		Skills[skill].Forget();
	}

	/// Trains a known skill; returns true when it went up.
	public bool TrainSkill( int skill, int amount )
	{
		if( !Skills[skill].Has( false ) )
		{
			return false;
		}
		return Skills[skill].Train( amount );
	}

	public void LowerSkillTrainResistances()
	{
		for( int i=0; i<Skills.Length; i++ )
		{
			Skills[i].LowerTrainResistance();
		}
	}

	//
	// Spells
	//

	bool IsSpellForPlace( int type, bool incombat )
	{
		if( type == SkillLUTClass.TYPE_SPELL_EVERYWHERE )
		{
			return true;
		}
		if( incombat )
		{
			return type == SkillLUTClass.TYPE_SPELL_COMBAT;
		}
		return type == SkillLUTClass.TYPE_SPELL_MAP;
	}

	/// The spells the unit has (learned or from items) that work here, in spell order.
	public List<SkillClass> GetValidSpellList( bool incombat, SkillLUTClass Ptr_SkillLUT )
	{
		List<SkillClass> list = new List<SkillClass>();
		for( int i=0; i<Skills.Length; i++ )
		{
			if( Skills[i].Has( true ) && IsSpellForPlace( Ptr_SkillLUT.Table[i].type, incombat ) )
			{
				list.Add( Skills[i] );
			}
		}
		list.Sort( delegate( SkillClass a, SkillClass b )
		{
			if( a.order != b.order )
			{
				return a.order.CompareTo( b.order );
			}
			return a.type.CompareTo( b.type );
		});
		return list;
	}

	public void ResetSpellOrder()
	{
		for( int i=0; i<Skills.Length; i++ )
		{
			Skills[i].order = (byte)i;
		}
	}

	/// Alive, has the skill, the spell works here, the form allows it and, with checkmagic, there is
	/// enough magic for it.
	public bool CanUseSkill( SkillClass skill, bool incombat, bool checkmagic, SkillLUTClass Ptr_SkillLUT )
	{
		if( !IsFlagOn( FLAG_ALIVE ) )
		{
			return false;
		}
		if( !skill.Has( true ) )
		{
			return false;
		}
		if( !IsSpellForPlace( Ptr_SkillLUT.Table[skill.type].type, incombat ) )
		{
			return false;
		}
		if( skill.type == SkillLUTClass.SHAPESHIFT_BEAR && Effects.HasEffect( EffectsClass.TYPE_SHAPESHIFT ) )
		{
			return false;
		}
		if( skill.type == SkillLUTClass.REVERT_FORM && !Effects.HasEffect( EffectsClass.TYPE_SHAPESHIFT ) )
		{
			return false;
		}
		if( checkmagic )
		{
			SpellInfoClass info = new SpellInfoClass();
			info.FromSpell( skill, this, Ptr_SkillLUT );
			if( info.magic > Skills[SkillLUTClass.MAGIC].GetCurrent() )
			{
				return false;
			}
		}
		return true;
	}

	public int GetSpellAreaBonus()
	{
		return Skills[SkillLUTClass.SPELL_AREA].GetCurrent();
	}

	public int GetSpellRangeBonus()
	{
		return Skills[SkillLUTClass.SPELL_RANGE].GetCurrent();
	}

	//
	// Health, magic and stats
	//

	/// Recomputes every skill's plus: the skills on worn items, then the speed lost to encumbrance.
	public void RefreshStats( SkillLUTClass Ptr_SkillLUT )
	{
		for( int i=0; i<Skills.Length; i++ )
		{
			Skills[i].SetPlus( 0 );
		}

		foreach( ItemSlotClass slot in GetEquipment() )
		{
			if( slot.IsEmpty() )
			{
				continue;
			}
			for( int k=0; k<slot.item.skills.Length; k++ )
			{
				int t = slot.item.skills[k].type;
				if( t > 0 && t < Skills.Length && Ptr_SkillLUT.Table[t].used )
				{
					Skills[t].AddToPlus( (short)slot.item.skills[k].level );
				}
			}
		}

		int speed = Skills[SkillLUTClass.SPEED].GetMax();
		Skills[SkillLUTClass.SPEED].AddToPlus( (short)( -( speed * AddEncumberance() / 100 ) ) );
	}

	/// Heals all damage, wakes the unit and lifts the harmful effects.
	public void FullRestore( SkillLUTClass Ptr_SkillLUT )
	{
		for( int i=0; i<Skills.Length; i++ )
		{
			Skills[i].SetDamage( 0 );
		}
		SetFlag( FLAG_ALIVE );
		Effects.ClearNegativeEffects();
		RefreshStats( Ptr_SkillLUT );
	}

	/// Heals the damage done to the skills that do not take damage normally (leech).
	public void HealDamageToSkills( SkillLUTClass Ptr_SkillLUT )
	{
		for( int i=0; i<Skills.Length; i++ )
		{
			if( !Ptr_SkillLUT.Table[i].takesdamage )
			{
				Skills[i].SetDamage( 0 );
			}
		}
	}

	/// Returns the amount actually healed.
	public int HealSkill( int amount, int skill )
	{
		int before = Skills[skill].GetDamage();
		Skills[skill].AddToDamage( (short)( -amount ), true );
		return before - Skills[skill].GetDamage();
	}

	/// Deals damage to a skill (health or magic). Walls and shields absorb their damage type first.
	/// nonlethal leaves at least 1, kill takes all that is left, capatcurrent returns no more than
	/// the skill had. Health at 0 clears the alive flag. Returns the damage dealt.
	public int Damage( int skill, int damagetype, int amount, bool nonlethal, bool kill, bool capatcurrent )
	{
		int current = Skills[skill].GetCurrent();

		if( kill )
		{
			amount = current;
		}
		else
		{
			amount = Effects.TakeDamage( damagetype, amount );
		}
		if( amount < 0 )
		{
			amount = 0;
		}
		if( nonlethal && amount >= current )
		{
			amount = current - 1;
			if( amount < 0 )
			{
				amount = 0;
			}
		}
		if( amount > SkillLUTClass.MAX_SKILL_VALUE )
		{
			amount = SkillLUTClass.MAX_SKILL_VALUE;
		}

		Skills[skill].AddToDamage( (short)amount, false );

		if( skill == SkillLUTClass.HEALTH && Skills[SkillLUTClass.HEALTH].GetCurrent() < 1 )
		{
			RemoveFlag( FLAG_ALIVE );
		}

		if( capatcurrent && amount > current )
		{
			amount = current;
		}
		return amount;
	}

	public void HalveHealth()
	{
		Skills[SkillLUTClass.HEALTH].AddToDamage( (short)( Skills[SkillLUTClass.HEALTH].GetCurrent() / 2 ), false );
	}

	public void SetHealthToOne()
	{
		Skills[SkillLUTClass.HEALTH].SetDamage( (short)( Skills[SkillLUTClass.HEALTH].GetMax() - 1 ) );
	}

	/// Poison takes a tenth of its strength from health. Outside combat it cannot kill.
	public int TakePoisonDamage( bool outofcombat )
	{
		if( !IsFlagOn( FLAG_ALIVE ) || !Effects.HasEffect( EffectsClass.TYPE_POISON ) )
		{
			return 0;
		}
		int dmg = Effects.GetEffectStrength( EffectsClass.TYPE_POISON ) / 10;
		if( dmg < 1 )
		{
			dmg = 1;
		}
		return Damage( SkillLUTClass.HEALTH, EffectsClass.DAMAGE_SPECIAL, dmg, outofcombat, false, true );
	}

	/// Health regeneration heals a tenth of the skill; returns the amount healed.
	public int RegenerateHealth()
	{
		if( !IsFlagOn( FLAG_ALIVE ) || !Skills[SkillLUTClass.HEALTH_REGEN].Has( true ) )
		{
			return 0;
		}
		int amt = Skills[SkillLUTClass.HEALTH_REGEN].GetCurrent() / 10;
		return HealSkill( amt, SkillLUTClass.HEALTH );
	}

	/// Magic regeneration restores a tenth of the skill; returns the amount restored.
	public int RegenerateMagic()
	{
		if( !IsFlagOn( FLAG_ALIVE ) || !Skills[SkillLUTClass.MAGIC_REGEN].Has( true ) )
		{
			return 0;
		}
		int amt = Skills[SkillLUTClass.MAGIC_REGEN].GetCurrent() / 10;
		return HealSkill( amt, SkillLUTClass.MAGIC );
	}

	//
	// Equipment
	//

	ItemSlotClass[] GetEquipment()
	{
		return new ItemSlotClass[] { Head, RHand, LHand, Body, Feet, Charm1, Charm2 };
	}

	ItemSlotClass GetHand( int hand )
	{
		if( hand == 0 )
		{
			return RHand;
		}
		return LHand;
	}

	/// Puts a backpack item in a hand. The item held there goes back to the backpack, and so does
	/// the other hand's when either item takes both hands.
	public void EquipItemToHand( int hand, ItemSlotClass item, BagClass backpack )
	{
		ItemSlotClass slot = GetHand( hand );
		ItemSlotClass other = GetHand( 1 - hand );

		backpack.AddItem( slot, 1, false );
		slot.Clear();

		if( item.MatchesCategory( 3 ) || other.MatchesCategory( 3 ) )
		{
			backpack.AddItem( other, 1, false );
			other.Clear();
		}

		slot.CopyItem( item, 1 );
		backpack.RemoveItem( item, 1 );
	}

	/// Speed penalty in percent from worn items; strength takes a part of it away.
	public int AddEncumberance()
	{
		int enc = 0;
		foreach( ItemSlotClass slot in GetEquipment() )
		{
			if( !slot.IsEmpty() )
			{
				enc += slot.item.speedreduce;
			}
		}
		enc -= enc * Skills[SkillLUTClass.STRENGTH].GetCurrent() / 1000;
		if( enc < 0 )
		{
			enc = 0;
		}
		if( enc > 100 )
		{
			enc = 100;
		}
		return enc;
	}

	public int GetDefenseFromItems()
	{
		int def = 0;
		foreach( ItemSlotClass slot in GetEquipment() )
		{
			if( !slot.IsEmpty() )
			{
				def += slot.item.defense;
			}
		}
		return def;
	}

	/// Value of the worn items.
	public int TallyItemValue()
	{
		int value = 0;
		foreach( ItemSlotClass slot in GetEquipment() )
		{
			if( !slot.IsEmpty() )
			{
				value += slot.item.basecost * slot.number;
			}
		}
		return value;
	}

	//
	// Combat numbers
	//

	// Arrows are a weapon with no reach of their own: they only go with a bow.
	bool HoldsWeapon( ItemSlotClass slot )
	{
		return slot.MatchesCategory( 4 ) && slot.item.range > 0;
	}

	bool HoldsRangedWeapon( ItemSlotClass slot )
	{
		if( slot.IsEmpty() )
		{
			return false;
		}
		int t = slot.item.type;
		return t == ItemClass.WeaponType.BOW || t == ItemClass.WeaponType.THROWING_KNIFE || t == ItemClass.WeaponType.THROWING_STONE;
	}

	/// A hand holding a weapon attacks; an empty right hand fights unarmed when the left holds no
	/// weapon either.
	public bool CanAttackWithHand( int hand )
	{
		ItemSlotClass slot = GetHand( hand );
		if( HoldsWeapon( slot ) )
		{
			return true;
		}
		if( hand == 0 && RHand.IsEmpty() && !HoldsWeapon( LHand ) )
		{
			return true;
		}
		return false;
	}

	public int GetWeaponType( int hand )
	{
		ItemSlotClass slot = GetHand( hand );
		if( slot.IsEmpty() )
		{
			return 0;
		}
		return slot.item.type;
	}

	/// Hand used for weapon skills: the right hand if it can attack, else the left.
	public int GetSpecialAttackHand()
	{
		if( !CanAttackWithHand( 0 ) && CanAttackWithHand( 1 ) )
		{
			return 1;
		}
		return 0;
	}

	/// Hand that answers an attack, or -1 when the unit cannot counter.
	public int GetCounterHand()
	{
		if( Effects.HasEffect( EffectsClass.TYPE_PARALYZE ) )
		{
			return -1;
		}
		if( CanAttackWithHand( 0 ) )
		{
			return 0;
		}
		if( CanAttackWithHand( 1 ) )
		{
			return 1;
		}
		return -1;
	}

	int GetWeaponRange( int hand )
	{
		ItemSlotClass slot = GetHand( hand );
		if( slot.IsEmpty() )
		{
			return UNARMED_RANGE;
		}
		return slot.item.range;
	}

	/// Longest reach, in hexes, of the hands that can attack.
	public int GetPhysicalAttackRange()
	{
		int range = 0;
		for( int hand=0; hand<2; hand++ )
		{
			if( CanAttackWithHand( hand ) && GetWeaponRange( hand ) > range )
			{
				range = GetWeaponRange( hand );
			}
		}
		if( range < UNARMED_RANGE )
		{
			range = UNARMED_RANGE;
		}
		return range;
	}

	/// A unit fights in melee unless it attacks with a bow or a thrown weapon.
	public bool IsMelee()
	{
		for( int hand=0; hand<2; hand++ )
		{
			if( CanAttackWithHand( hand ) && HoldsRangedWeapon( GetHand( hand ) ) )
			{
				return false;
			}
		}
		return true;
	}

	public int GetBaseWeaponDamage( int hand )
	{
		ItemSlotClass slot = GetHand( hand );
		if( slot.IsEmpty() )
		{
			return UNARMED_DAMAGE;
		}
		return slot.item.damage;
	}

	public int GetBaseAccuracy( int hand )
	{
		ItemSlotClass slot = GetHand( hand );
		if( slot.IsEmpty() )
		{
			return UNARMED_ACCURACY;
		}
		return slot.item.accuracy;
	}

	public int GetBaseCritical( int hand )
	{
		ItemSlotClass slot = GetHand( hand );
		if( slot.IsEmpty() )
		{
			return UNARMED_CRITICAL;
		}
		return slot.item.critical;
	}

	public int GetBaseCounterChance( int hand )
	{
		ItemSlotClass slot = GetHand( hand );
		if( slot.IsEmpty() )
		{
			return UNARMED_COUNTER;
		}
		return slot.item.counter;
	}

	/// Bless raises and curse lowers damage, defence and resistance.
	int GetBlessBonus()
	{
		return Effects.GetEffectStrength( EffectsClass.TYPE_BLESS ) - Effects.GetEffectStrength( EffectsClass.TYPE_CURSE );
	}

	/// Aim, plus morale.
	public int GetBonusToHit()
	{
		return Skills[SkillLUTClass.AIM].GetCurrent() + Effects.GetEffectStrength( EffectsClass.TYPE_MORALE );
	}

	/// Agility against melee attacks, reflexes against ranged ones.
	public int GetBonusToDodge( bool attackerismelee )
	{
		if( attackerismelee )
		{
			return Skills[SkillLUTClass.AGILITY].GetCurrent();
		}
		return Skills[SkillLUTClass.REFLEXES].GetCurrent();
	}

	public int GetBonusToCritical()
	{
		return Skills[SkillLUTClass.LUCK].GetCurrent();
	}

	public int GetCriticalDefense()
	{
		return Skills[SkillLUTClass.LUCK].GetCurrent();
	}

	public int GetBonusToCounter()
	{
		return Skills[SkillLUTClass.REFLEXES].GetCurrent();
	}

	/// Aim lowers the chance of being countered.
	public int GetCounterDefense()
	{
		return Skills[SkillLUTClass.AIM].GetCurrent();
	}

	/// Strength for melee weapons, agility for ranged ones; bless, berserk and morale add.
	public int GetDamageBonusForHand( int hand )
	{
		int bonus;
		if( HoldsRangedWeapon( GetHand( hand ) ) )
		{
			bonus = Skills[SkillLUTClass.AGILITY].GetCurrent();
		}
		else
		{
			bonus = Skills[SkillLUTClass.STRENGTH].GetCurrent();
		}
		bonus += GetBlessBonus();
		bonus += Effects.GetEffectStrength( EffectsClass.TYPE_BERZERK );
		bonus += Effects.GetEffectStrength( EffectsClass.TYPE_MORALE );
		return bonus;
	}

	/// Defence skill, bless and fortify; burning lowers it.
	public int GetDefenseBonus()
	{
		int def = Skills[SkillLUTClass.DEFENSE].GetCurrent();
		def += GetBlessBonus();
		def += Effects.GetEffectStrength( EffectsClass.TYPE_FORTIFY );
		def -= Effects.GetEffectStrength( EffectsClass.TYPE_BURN );
		if( def < 0 )
		{
			def = 0;
		}
		return def;
	}

	/// Resistance to a harmful spell or skill.
	public int GetResistance( int skill )
	{
		int res = Skills[SkillLUTClass.RESISTANCE].GetCurrent() + GetBlessBonus();
		if( res < 0 )
		{
			res = 0;
		}
		return res;
	}

	/// Defending raises strength by a quarter, as it does defence.
	public static int AddBonusForDefending( int strength )
	{
		return strength * 125 / 100;
	}

	/// Battle movement: the class mobility plus the mobility skill, haste and slow. 100 stands for
	/// no move, each further 100 for one hex.
	public int GetMovementRange( UnitClassLUTClass Ptr_UnitLUT )
	{
		int move = Ptr_UnitLUT.Table[unitclass].mobility;
		move += Skills[SkillLUTClass.MOBILITY].GetCurrent();
		move += Effects.GetEffectStrength( EffectsClass.TYPE_HASTE );
		move -= Effects.GetEffectStrength( EffectsClass.TYPE_SLOW );
		if( move < 100 )
		{
			move = 100;
		}
		return move;
	}

	//
	// Prices
	//

	/// Base price from level and gear, times the fee percent.
	public int GetCostToHire()
	{
		int cost = 50 * level * level + TallyItemValue() / 4;
		return cost * fee / 100;
	}

	/// Lost health (at least 1 when any is lost), harmful effects and, for the dead, raising them; 0 when nothing to heal.
	public int GetCostToHealHealth()
	{
		int cost = GetCostToHeal( Skills[SkillLUTClass.HEALTH].GetDamage() );
		if( Effects.HasEffect( EffectsClass.TYPE_POISON ) || Effects.HasEffect( EffectsClass.TYPE_CURSE )
			|| Effects.HasEffect( EffectsClass.TYPE_PARALYZE ) || Effects.HasEffect( EffectsClass.TYPE_SLOW )
			|| Effects.HasEffect( EffectsClass.TYPE_SHAKEN ) || Effects.HasEffect( EffectsClass.TYPE_BURN ) )
		{
			cost += 10 * level;
		}
		if( !IsFlagOn( FLAG_ALIVE ) )
		{
			cost += 100 * level;
		}
		return cost;
	}

	public int GetCostToHealMagic()
	{
		return GetCostToHeal( Skills[SkillLUTClass.MAGIC].GetDamage() );
	}

	/// A tenth of the loss per level, and 1 for a loss that rounds down to nothing.
	private int GetCostToHeal( int damage )
	{
		int cost = damage * level / 10;
		if( cost < 1 && damage > 0 )
		{
			cost = 1;
		}
		return cost;
	}
}
