/*
 * Keeps a fixed table of timed status effects for one unit, where each slot holds a strength and a
 * remaining time and is indexed by the TYPE_ constants. Init must run before any other call,
 * because every method indexes the array it allocates. Time is drained by AdvanceTimeOnEffects or
 * by dispels, and a slot is zeroed once its time or strength runs out. TakeDamage lets the wall
 * and shield slots soak up physical and magical damage, and GetStringForEffect formats one slot
 * for display.
 */
using UnityEngine;

[System.Serializable]
public class EffectsClass {
	
	public const byte TYPE_MORALE = 0;
	public const byte TYPE_SUMMON = 1;
	public const byte TYPE_POISON = 2;
	public const byte TYPE_BLESS = 3;
	public const byte TYPE_CURSE = 4;
	public const byte TYPE_WALL = 5;
	public const byte TYPE_SHIELD = 6;
	public const byte TYPE_PARALYZE = 7;
	public const byte TYPE_SLOW = 8;
	public const byte TYPE_SHAKEN = 9;
	public const byte TYPE_BURN = 10;
	public const byte TYPE_FORTIFY = 11;
	public const byte TYPE_BERZERK = 12;
	public const byte TYPE_SHAPESHIFT = 13;
	public const byte TYPE_HASTE = 14;
	/// <summary>
	/// Sizes the slot array; it is one past the highest type index, so adding a type means raising
	/// it.
	/// </summary>
	public const byte MAX_EFFECTS = 15;

	public const int DAMAGE_PHYSICAL = 0;
	public const int DAMAGE_MAGICAL = 1;
	public const int DAMAGE_SPECIAL = 2;
	
	[System.Serializable]
	class Effect
	{
		public int time;
		public int strength;
	}
	/// <summary>
	/// Null until Init runs, so calling any other method first throws.
	/// </summary>
	private Effect[] EffectList;
	
	public EffectsClass()
	{
	}
	
	public void Init()
	{
		EffectList = new Effect[MAX_EFFECTS];
		for (int i=0;i<EffectList.Length;i++)
		{
			EffectList[i] = new Effect();
		}
	}
	
	public void Reset(bool clearshapeshift)
	{
		for (int i=0;i<EffectList.Length;i++)
		{
			bool go = true;
			// Index 13 is TYPE_SHAPESHIFT, which survives a reset when clearshapeshift is false.
			if (i == 13 && !clearshapeshift)
			{
				go = false;
			}
			if (go)
			{
				ClearEffect (i);
			}
		}
	}
	
	//update effects time with global time progression
	public void AdvanceTimeOnEffects(int time)
	{
		for (int i=0;i<EffectList.Length;i++)
		{
			// Shapeshift never expires with time; only Reset, ClearAllBattleEffects or a direct
			// clear remove it.
			if (i!= TYPE_SHAPESHIFT)
			{
				AdvanceEffectTime(i,time);
			}
		}
	}
	
	public void AdvanceEffectTime(int e, int time)
	{
		EffectList[e].time -= time;
		// An idle slot goes negative here and is zeroed again, so empty slots stay at zero; a slot
		// with time left but no strength is wiped too.
		if (EffectList[e].time < 1 || EffectList[e].strength < 1)
		{
			ClearEffect(e);
		}
	}
	
	public bool HasEffect(int type)
	{
		if (EffectList[type].strength > 0)
		{
			return true;
		} else 
		{
			return false;
		}
	}
	
	public int GetEffectStrength(int type)
	{
		return EffectList[type].strength;
	}
	
	public int GetEffectTime(int type)
	{
		return EffectList[type].time;
	}
	
	public int GetEffectAddToUnitStrength(int type, int multiplier)
	{
		// Integer math divides before the multiplier, e.g. strength 300, time 500, multiplier 2
		// gives 150000/10000 = 15, then 30; products under 10000 give 0.
		return (GetEffectStrength(type)*GetEffectTime(type)/10000) *multiplier;
	}
	
	public int TakeDamage(int type, int damage)
	{
		switch (type)
		{
			case DAMAGE_PHYSICAL:
				// Wall 50 against damage 30 leaves wall 20 and returns 0; wall 30 against 50
				// returns 20 and clears the wall; equal values clear it and return 0.
				// DAMAGE_SPECIAL skips both cases and passes through whole.
				if (EffectList[TYPE_WALL].strength > damage)
				{
					EffectList[TYPE_WALL].strength -= damage;
					damage = 0;
				} else 
				{
					damage -= EffectList[TYPE_WALL].strength;
					ClearEffect(TYPE_WALL);
				}
				break;
			case DAMAGE_MAGICAL:
				if (EffectList[TYPE_SHIELD].strength > damage)
				{
					EffectList[TYPE_SHIELD].strength -= damage;
					damage = 0;
				}else
				{
					damage -= EffectList[TYPE_SHIELD].strength;
					ClearEffect(TYPE_SHIELD);
				}
				break;
		}
		return damage;
	}
	
	public void AddEffect(int effect, int power, int duration)
	{
		// Strength and time each keep the larger of old and new, so a weaker recast can extend
		// duration without lowering power, e.g. 10/200 plus 5/400 becomes 10/400.
		if (EffectList[effect].strength < power)
		{
			EffectList[effect].strength = power;
		}
		if (EffectList[effect].time < duration)
		{
			EffectList[effect].time = duration;
		}
		if (EffectList[effect].strength ==0 || EffectList[effect].time == 0)
		{
			ClearEffect(effect);
		}
	}
	
	public void Purify(int power)
	{
		// The same six types Dispel lowers for an ally.
		DispelEffect(TYPE_CURSE,power);
		DispelEffect(TYPE_POISON,power);
		DispelEffect(TYPE_PARALYZE,power);
		DispelEffect(TYPE_SLOW,power);
		DispelEffect(TYPE_SHAKEN,power);
		DispelEffect(TYPE_BURN,power);
	}
	
	public void Dispel(bool ally, int power)
	{
		if (ally)
		{
			DispelEffect(TYPE_CURSE,power);
			DispelEffect(TYPE_POISON,power);
			DispelEffect(TYPE_PARALYZE,power);
			DispelEffect(TYPE_SLOW,power);
			DispelEffect(TYPE_SHAKEN,power);
			DispelEffect(TYPE_BURN,power);
		}else
		{
			DispelEffect(TYPE_BLESS,power);
			DispelEffect(TYPE_WALL,power);
			DispelEffect(TYPE_SHIELD,power);
			DispelEffect(TYPE_HASTE, power);
		}
	}
	
	//this is used to cancel effects
	public void DispelEffect(int e, int power)
	{
		// Time drops by half the power (integer division) and strength by the full power, e.g.
		// power 100 on 80/300 gives time 250 and strength -20, so the slot is cleared.
		EffectList[e].time -= (power/2);
		if (EffectList[e].time <= 0)
		{
			ClearEffect(e);
		}
		EffectList[e].strength -= power;
		if (EffectList[e].strength <= 0)
		{
			ClearEffect(e);
		}
	}
	
	//used for effects that add temporary resistances, for example
	public void EffectAddAndNegate(int strength, int time, int effectadd, int effectnegate)
	{
		//remove the negative effect first, before adding the new one
		if (EffectList[effectnegate].time > time)
		{
			// With negate time 300 and incoming 100, negate keeps 200 and nothing is left to add;
			// with incoming 400, the next check leaves 100 and zeroes negate; equal values zero
			// both. Strength below follows the same steps.
			EffectList[effectnegate].time -= time;
			time = 0;
		}
		if (time >= EffectList[effectnegate].time)
		{
			time -= EffectList[effectnegate].time;
			EffectList[effectnegate].time = 0;
		}
		if (EffectList[effectnegate].strength > strength)
		{
			EffectList[effectnegate].strength -= strength;
			strength = 0;
		}
		if (strength >= EffectList[effectnegate].strength)
		{
			strength -= EffectList[effectnegate].strength;
			EffectList[effectnegate].strength = 0;
		}
		if (EffectList[effectnegate].strength == 0 || EffectList[effectnegate].time == 0)
		{
			ClearEffect(effectnegate);
		}
		// Only the leftover is added; a zero leftover leaves an empty slot empty, while an
		// existing add effect keeps its larger values.
		AddEffect(effectadd,strength,time);
	}
	
	//this clears all effects that last a single battle only
	public void ClearAllBattleEffects()
	{
		// Every type but TYPE_POISON is cleared, so poison carries over past a battle.
		ClearEffect(TYPE_MORALE);
		ClearEffect(TYPE_SUMMON);
		ClearEffect(TYPE_BLESS);
		ClearEffect(TYPE_CURSE);
		ClearEffect(TYPE_WALL);
		ClearEffect(TYPE_SHIELD);
		ClearEffect(TYPE_PARALYZE);
		ClearEffect(TYPE_SLOW);
		ClearEffect(TYPE_HASTE);
		ClearEffect(TYPE_SHAKEN);
		ClearEffect(TYPE_BURN);
		ClearEffect(TYPE_FORTIFY);
		ClearEffect(TYPE_BERZERK);
		ClearEffect(TYPE_SHAPESHIFT);
	}
	
	public void ClearNegativeEffects()
	{
		// Removes the same six types as Purify, outright, whatever their strength.
		ClearEffect(TYPE_POISON);
		ClearEffect(TYPE_CURSE);
		ClearEffect(TYPE_PARALYZE);
		ClearEffect(TYPE_SLOW);
		ClearEffect(TYPE_SHAKEN);
		ClearEffect(TYPE_BURN);
	}
	
	//reset an effect
	public void ClearEffect(int e)
	{
		EffectList[e].strength = 0;
		EffectList[e].time = 0;
	}
	
	public class EffectString
	{
		public string text = "失败";
		public Color32 color = new Color32();
	}
	
	//for displaying buffs and debuffs
	public EffectString GetStringForEffect(int e)
	{
		EffectString s = new EffectString();
		switch (e)
		{
		case TYPE_MORALE:
			s.text = "士气";
			s.color = new Color32(255,255,100,255);
			// Strength goes through UsefulFunctions.ToMiniStat and time is shown divided by 100,
			// e.g. 350 shows as 3; summon shows only time and shapeshift only its label.
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_SUMMON:
			s.text = "召唤";
			s.color = new Color32(50,190,255,255);
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_POISON:
			s.text = "中毒";
			s.color = new Color32(20,230,70,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_BLESS:
			s.text = "祝福";
			s.color = new Color32(255,225,0,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_CURSE:
			s.text = "诅咒";
			s.color = new Color32(200,0,255,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_WALL:
			s.text = "壁垒";
			s.color = new Color32(160,40,20,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_SHIELD:
			s.text = "盾牌";
			s.color = new Color32(103,123,192,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_PARALYZE:
			s.text = "麻痹";
			s.color = new Color32(80,20,40,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_SLOW:
			s.text = "缓慢";
			s.color = new Color32(102,50,150,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_HASTE:
			s.text = "急速";
			s.color = new Color32(255,235,40,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_SHAKEN:
			s.text = "颤栗";
			s.color = new Color32(210,217,155,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_BURN:
			s.text = "燃烧";
			s.color = new Color32(250,40,0,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_FORTIFY:
			s.text = "坚固";
			s.color = new Color32(239,239,239,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_BERZERK:
			s.text = "狂战士";
			s.color = new Color32(255,200,131,255);
			s.text += " "+UsefulFunctions.ToMiniStat(EffectList[e].strength,false);
			s.text += " /";
			s.text += " "+(EffectList[e].time/100);
			break;
		case TYPE_SHAPESHIFT:
			s.text = "变形";
			s.color = new Color32(150,255,200,255);
			break;
		default:
			// Reached for any index outside the fifteen types.
			s.text = "空白";
			s.color = new Color32(0,0,0,255);
			break;
		}
		return s;
	}
	
	
	public void WriteEffect(int e, int s, int t)
	{
		// Sets both values as given, with none of AddEffect's max rule or zero cleanup.
		EffectList[e].strength = s;
		EffectList[e].time = t;
	}
	
	
	public void CopyEffectsList(EffectsClass copyto, bool initlist)
	{
		// True allocates the target's array, needed if it was never initialised; false reuses it,
		// clearing shapeshift as well.
		if (initlist)
		{
			copyto.Init ();	
		} else
		{
			copyto.Reset (true);
		}
		
		for (int i=0;i<EffectList.Length;i++)
		{
			// Values are copied slot by slot rather than sharing Effect objects, so later changes
			// to either list do not touch the other.
			copyto.WriteEffect(i, EffectList[i].strength,EffectList[i].time);
		}
	}
}
