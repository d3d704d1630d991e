using UnityEngine;

public class SpellInfoClass
{

	public const int TYPE_SPELL = 2;
	public const int TYPE_EVENT = 3;
	public const int TYPE_ITEM = 1;

	public int type = TYPE_SPELL;
	
	public UnitClass Ptr_Unit;
	public CombatUnitClass Ptr_CombatUnit;
	
	public int target = -1;
	
	// If targeting the floor
	public int x = -1;
	public int y = -1;
	
	public SkillClass spell;
	
	// For calculating damage
	public int skillpower;
	public int effectpower;
	public int bonus;
	public int duration;
	public int magic;
	public int area;
	public int range;
	
	// For items
	public ItemSlotClass item;
	
	
	public SpellInfoClass ()
	{
		
	}


	public void FromSpell( SkillClass s, UnitClass Ptr_U, SkillLUTClass Ptr_SkillLUT )
	{
	
		type = TYPE_SPELL;
		Ptr_Unit = Ptr_U;
		CalcStats( false, s, Ptr_Unit, Ptr_SkillLUT );
	}
	
	public void FromItem( ItemSlotClass i, UnitClass Ptr_U, SkillLUTClass Ptr_SkillLUT, int alchemylevel )
	{
		
		type = TYPE_ITEM;		
		item = i;
		Ptr_Unit = Ptr_U;
		
		// Alchemy level adds to spell strength.
		int spelllevel = item.item.skills[0].level;
		// Each 1000 alchemy points adds 100 percent; for example, level 500 with alchemy 200 gives
		// 600.
		spelllevel = spelllevel + ( spelllevel * alchemylevel / 1000 );
		
		if( spelllevel < 0 )
		{
			spelllevel = 0;
		}
		if( spelllevel > 10000 )
		{
			spelllevel = 10000;
		}
		
		SkillClass s = new SkillClass();
		s.Create( item.item.skills[0].type, 0, (short)spelllevel );
		
		CalcStats( true, s, Ptr_U, Ptr_SkillLUT );
	}

	void CalcStats( bool fromitem, SkillClass sk, UnitClass Ptr_Unit, SkillLUTClass Ptr_SkillLUT )
	{
	
		
		spell = sk;
		
		// These are essentially base stats for what effects them from item to item, spell to spell.
		skillpower = Ptr_SkillLUT.Table[ spell.type ].power;
		// 1 percent skillpower per 12 skill points
		skillpower = skillpower + ( spell.GetCurrent() / 12 * skillpower / 100 );
		
		bonus = spell.GetCurrent();
		
		// Item spells do not receive improvement form related skills.
		if( fromitem == false )
		{
			int addfromskill = Ptr_SkillLUT.Table[ spell.type ].poweraddfromskill;
			if( addfromskill != 0 )
			{
				bonus += Ptr_Unit.Skills[ addfromskill ].GetCurrent();
			}
		}
		
		effectpower = Ptr_SkillLUT.Table[ spell.type ].effectpower;
		// 1 percent effect per 12 skill points.
		effectpower = effectpower + ( spell.GetCurrent() / 12 * effectpower / 100);
		
		duration = GetDuration( spell.GetCurrent() );
		
		magic = Ptr_SkillLUT.Table[ spell.type ].magicbase;	
		// Every base cost is raised by 25 percent before the per-strength rule is applied.
		magic += magic * 25 / 100;
		switch( Ptr_SkillLUT.Table[ spell.type ].magiccostperstrength )
		{
			case 2:
				// 1 percent magic use per 12 casting level
				magic = magic + ( spell.GetCurrent() / 12 * magic / 100 );
				break;
			case 1:
				// No special calculation.
				break;
			case 0:
				// Get cheaper with use.
				int cheap = bonus / 112;
				int percent = 100 - cheap;
				if( percent < 5 )
				{
					percent = 5;
				}
				magic = magic * percent / 100;
				break;
		} 
		// The cost is rounded down to a multiple of 10.
		magic = magic / 10 * 10;
		
		int abonus = 0;
		
		if( Ptr_Unit != null )
		{
		
			abonus = Ptr_Unit.GetSpellAreaBonus();	
		}
		
		// Item spells get no area or range bonus from the unit.
		if( fromitem == true )
		{
			abonus = 0;
		}
		
		area = Ptr_SkillLUT.Table[ spell.type ].areabase + abonus;
		if( area > Ptr_SkillLUT.Table[ spell.type ].maxarea )
		{
			area = Ptr_SkillLUT.Table[ spell.type ].maxarea;
		}
		// Spells with a positive base area always get at least 100, even when the table's max area
		// is lower.
		if( Ptr_SkillLUT.Table[ spell.type ].areabase > 0 )
		{
			if( area < 100 )
			{
		
				area = 100;				
			}
		}
		
		int rbonus = 0;
		
		if( Ptr_Unit != null )
		{	
			rbonus = Ptr_Unit.GetSpellRangeBonus();
		}
		
		if( fromitem == true )
		{
			rbonus = 0;
		}
		
		range = Ptr_SkillLUT.Table[ spell.type ].rangebase + rbonus;		
		// For example, rangebase 300 with no bonus at current 500 gives 350.
		range = range + ( spell.GetCurrent() / 10 );
		
		// A rangebase of zero or less forces range to 0 regardless of bonuses.
		if( Ptr_SkillLUT.Table[ spell.type ].rangebase <= 0 )
		{
			range = 0;
		}
		if( Ptr_SkillLUT.Table[ spell.type ].rangebase > 0 )
		{
			if( range < 200 )
			{
				range = 200;
			}
		}
		if( range > 1500 )
		{
			range = 1500;
		}
		
		// This is a hard override for melee
		if( spell.type == (int)CL.SKILL.MELEE )
		{
			// Melee range replaces every earlier rule, including the 1500 cap; for example, an
			// attack range of 2 gives 300.
			range = (int)( Ptr_Unit.GetPhysicalAttackRange() * 100 + 100 );
		}
	}			
   
    public static int GetDuration( int skilllevel )
	{
		
		int dur = skilllevel + 100;
		
		return dur;
	}
	
}
