/*
 * Holds a fixed table of unit class definitions and uses it to equip units and level them up. Init
 * first replaces all TABLE_MAX slots with fresh UnitInfo records. It then configures slots 1 to 61
 * in order, giving each a name, race, look, weighted equipment pools, a ClassSkT growth template
 * and a skill level guide built through AddSkillLevelGuide. AutoEquipUnit reads a unit's class
 * record to clear and refill its armor, charm and hand slots, drawing the main weapon from a pool
 * weighted by each entry's chances. AutoLevelUnit levels a unit repeatedly, offers at most one
 * guide skill per level, and sizes that skill's bonus from the template's low and high bounds.
 * Init must run before any lookup, because the constructor leaves every slot null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Each instance owns its own Table, and every record owns its own ClassSkT template. Two instances
/// that each run Init hold equal but separate data, so ChangeSkill on one never affects the other.
/// </summary>
public class UnitClassLUTClass
{
  /// <summary>
  /// One weighted entry in a class equipment pool. Generic entries name an item type in itemtype,
  /// and unique entries name a specific item in index. AutoEquipUnit reads only itemtype and
  /// chances when it builds the weapon pool.
  /// </summary>
  public class ClassEquipment
  {
    /// <summary>
    /// Set by EquipSpecial. Entries of this kind carry their item in index rather than in itemtype.
    /// </summary>
    public static byte TYPE_UNIQUE = 1;
    /// <summary>
    /// Set by EquipGeneric, which builds every pool entry that Init adds. Entries of this kind
    /// carry an item type code in itemtype.
    /// </summary>
    public static byte TYPE_GENERIC = 0;
    
    public byte type; //TYPE_UNIQUE or TYPE_GENERIC
    /// <summary>
    /// Item identifier for unique entries. EquipGeneric leaves it at 0.
    /// </summary>
    public short index;
    /// <summary>
    /// Item type code for generic entries. AutoEquipUnit copies this value into its weapon pool,
    /// and its hand rules switch on fixed type numbers, so changing a code here changes which
    /// left-hand rule applies.
    /// </summary>
    public byte itemtype;
    /// <summary>
    /// AutoEquipUnit adds the entry's itemtype to the weapon pool this many times. A weight of 0
    /// drops the entry from the draw, and the byte type caps the weight at 255.
    /// </summary>
    public byte chances;  //the higher the more likely it is to get the item.
  }
  
  /// <summary>
  /// Pairs a skill number with the unit level at which AutoLevelUnit offers it. AddSkillLevelGuide
  /// keeps at most one entry per skill in a class's list.
  /// </summary>
  public class ClassSkillLevelGuide
  {
     /// <summary>
     /// Used as an index into both the unit's Skills and the class template, so it must stay below
     /// the template's 100 slots.
     /// </summary>
     public byte skill; 
     /// <summary>
     /// AutoLevelUnit compares this for equality with the unit's level after each LevelUp. An entry
     /// is offered only on that exact level, never on a later one.
     /// </summary>
     public byte leveltolearn;
  }

  /// <summary>
  /// Per-class skill growth template. For each of 100 skill numbers it holds the level at which the
  /// skill is scheduled and the low and high bounds of the random gain rolled per level. Create
  /// must run first, because the Skills array starts with null entries. Create applies a base
  /// profile chosen by a TYPE_ constant, and later ChangeSkill calls override single skills.
  /// AutoLevelUnit reads only the bounds; the scheduled levels matter only to the two list methods
  /// at the bottom.
  /// </summary>
  public class ClassSkT
  {
    /// <summary>
    /// TYPE_DEFAULT has no case of its own in Create, so it reaches the default branch like any
    /// unlisted value.
    /// </summary>
    public const int TYPE_DEFAULT = 0;
    public const int TYPE_WARRIOR = 1;
    public const int TYPE_ARCHER = 2;
    public const int TYPE_HEALER = 3;
    public const int TYPE_MAGE = 4;
    public const int TYPE_DRAGON = 5;

    /// <summary>
    /// Range codes for ChangeSkill, from narrowest gain to widest: TINY 10-30, LOW 20-40, AVERAGE
    /// 30-70, HIGH 50-90, SUPER 70-110, EXTREME 90-130. Each step raises the low bound. The band is
    /// 20 wide for TINY and LOW and 40 wide from AVERAGE up.
    /// </summary>
    public const int STAT_TINY = 0;
    public const int STAT_LOW = 1;
    public const int STAT_AVERAGE = 2;
    public const int STAT_HIGH = 3;
    public const int STAT_SUPER = 4;
    public const int STAT_EXTREME = 5;

    /// <summary>
    /// One template slot. A new SK has level 0 and the 30 to 70 band, the same bounds STAT_AVERAGE
    /// sets, so a skill Create never names acts as an unscheduled average skill.
    /// </summary>
    private class SK
    {
      /// <summary>
      /// The level at which the skill is scheduled. A value of 0 keeps the skill out of
      /// GetFullSkillListForLevelUp, and it matches GetNewSkillsListForLevelUp only for a unit
      /// whose level is 0.
      /// </summary>
      public int level;
      public int high = 70;
      public int low = 30;
    }

    /// <summary>
    /// Indexed directly by skill number with no bounds check, so every caller must pass 0 to 99.
    /// Every entry is null until Create fills it.
    /// </summary>
    private SK[] Skills = new SK[100];

    /// <summary>
    /// Sets skill s's scheduled level and replaces its gain band according to the range code. A
    /// range outside STAT_TINY to STAT_EXTREME matches no case, so only the level changes and the
    /// previous bounds stay. When a skill is changed twice, the last call wins, which is how Init
    /// overrides Create's base profile.
    /// </summary>
    public void ChangeSkill(int s, int level, int range)
    {
      Skills[s].level = level;
      switch(range)
      {
        case STAT_TINY:
          Skills[s].low = 10;
          Skills[s].high = 30;
          break;
        case STAT_LOW:
          Skills[s].low = 20;
          Skills[s].high = 40;
          break;
        case STAT_AVERAGE:
          Skills[s].low = 30;
          Skills[s].high = 70;
          break;
        case STAT_HIGH:
          Skills[s].low = 50;
          Skills[s].high = 90;
          break;
        case STAT_SUPER:
          Skills[s].low = 70;
          Skills[s].high = 110;
          break;
        case STAT_EXTREME:
          Skills[s].low = 90;
          Skills[s].high = 130;
          break;
      }
    }

    /// <summary>
    /// Returns the lower bound of skill s's gain band. AutoLevelUnit passes it straight to the
    /// integer Random.Range, so it is inclusive.
    /// </summary>
    public int GetSkillLow(int s)
    {
      return Skills[s].low;
    }

    /// <summary>
    /// Returns the upper bound. AutoLevelUnit adds 1 to it because the integer Random.Range
    /// excludes its maximum, and this lets high itself be rolled.
    /// </summary>
    public int GetSkillHigh(int s)
    {
      return Skills[s].high;
    }

    /// <summary>
    /// Resets all 100 slots to fresh SK objects and then applies one base profile. The reset wipes
    /// every earlier change, so a ChangeSkill made before Create is lost, and calling Create again
    /// discards all earlier overrides. Init therefore always calls Create first and tweaks
    /// afterwards.
    /// </summary>
    public void Create(int type)
    {
      // Fills every slot, including skill numbers the profiles below never mention. Those keep
      // level 0 and the 30 to 70 band.
      for(int n = 0; n < Skills.Length; n++)
        Skills[n] = new SK();

      // The profiles share most of their skill numbers and differ in levels and bands. Only the
      // DRAGON case and the default case also name skill 54.
      switch(type)
      {
        // Warrior profile. Skills 1, 3 and 4 start at level 1, 5 and 10 at level 2, and the
        // schedule reaches level 15 with skill 34. Worked case: a unit at level 3 with this
        // profile finds 7 and 8 scheduled for exactly that level.
        case TYPE_WARRIOR:
          ChangeSkill(1, 1, STAT_HIGH);
          ChangeSkill(3, 1, STAT_LOW);
          ChangeSkill(4, 1, STAT_AVERAGE);
          ChangeSkill(5, 2, STAT_HIGH);
          ChangeSkill(6, 5, STAT_AVERAGE);
          ChangeSkill(8, 3, STAT_AVERAGE);
          ChangeSkill(7, 3, STAT_HIGH);
          ChangeSkill(9, 4, STAT_AVERAGE);
          ChangeSkill(10, 2, STAT_HIGH);
          ChangeSkill(11, 6, STAT_LOW);
          ChangeSkill(14, 10, STAT_LOW);
          ChangeSkill(12, 0, STAT_LOW);
          ChangeSkill(13, 0, STAT_LOW);
          ChangeSkill(15, 6, STAT_AVERAGE);
          ChangeSkill(16, 0, STAT_AVERAGE);
          ChangeSkill(17, 5, STAT_AVERAGE);
          ChangeSkill(18, 8, STAT_LOW);
          ChangeSkill(19, 0, STAT_HIGH);
          ChangeSkill(20, 0, STAT_TINY);
          ChangeSkill(21, 0, STAT_TINY);
          ChangeSkill(22, 0, STAT_LOW);
          ChangeSkill(23, 0, STAT_LOW);
          ChangeSkill(24, 0, STAT_LOW);
          ChangeSkill(25, 0, STAT_LOW);
          ChangeSkill(26, 0, STAT_LOW);
          ChangeSkill(27, 0, STAT_LOW);
          ChangeSkill(28, 0, STAT_LOW);
          ChangeSkill(29, 0, STAT_LOW);
          ChangeSkill(30, 0, STAT_LOW);
          ChangeSkill(31, 7, STAT_AVERAGE);
          ChangeSkill(32, 0, STAT_LOW);
          ChangeSkill(33, 0, STAT_LOW);
          ChangeSkill(34, 15, STAT_LOW);
          ChangeSkill(35, 7, STAT_LOW);
          ChangeSkill(36, 0, STAT_LOW);
          ChangeSkill(37, 0, STAT_LOW);
          ChangeSkill(55, 0, STAT_LOW);
          ChangeSkill(56, 0, STAT_LOW);
          ChangeSkill(38, 8, STAT_AVERAGE);
          ChangeSkill(39, 0, STAT_TINY);
          ChangeSkill(40, 0, STAT_TINY);
          ChangeSkill(41, 0, STAT_TINY);
          ChangeSkill(42, 5, STAT_AVERAGE);
          ChangeSkill(43, 0, STAT_AVERAGE);
          ChangeSkill(44, 0, STAT_TINY);
          ChangeSkill(48, 0, STAT_TINY);
          ChangeSkill(50, 0, STAT_LOW);
          ChangeSkill(51, 6, STAT_AVERAGE);
          ChangeSkill(53, 0, STAT_LOW);
          break;
        // Archer profile. Its highest scheduled level is 13, for skill 50, and 53 is the only HIGH
        // band beyond level 5.
        case TYPE_ARCHER:
          ChangeSkill(1, 1, STAT_AVERAGE);
          ChangeSkill(3, 1, STAT_LOW);
          ChangeSkill(4, 1, STAT_HIGH);
          ChangeSkill(5, 4, STAT_AVERAGE);
          ChangeSkill(6, 2, STAT_HIGH);
          ChangeSkill(8, 3, STAT_HIGH);
          ChangeSkill(7, 5, STAT_LOW);
          ChangeSkill(9, 3, STAT_AVERAGE);
          ChangeSkill(10, 5, STAT_AVERAGE);
          ChangeSkill(11, 6, STAT_AVERAGE);
          ChangeSkill(14, 0, STAT_LOW);
          ChangeSkill(12, 8, STAT_AVERAGE);
          ChangeSkill(13, 0, STAT_LOW);
          ChangeSkill(15, 5, STAT_AVERAGE);
          ChangeSkill(16, 5, STAT_AVERAGE);
          ChangeSkill(17, 7, STAT_LOW);
          ChangeSkill(18, 6, STAT_AVERAGE);
          ChangeSkill(19, 0, STAT_AVERAGE);
          ChangeSkill(20, 0, STAT_TINY);
          ChangeSkill(21, 0, STAT_TINY);
          ChangeSkill(22, 4, STAT_AVERAGE);
          ChangeSkill(23, 0, STAT_LOW);
          ChangeSkill(24, 5, STAT_AVERAGE);
          ChangeSkill(25, 0, STAT_LOW);
          ChangeSkill(26, 0, STAT_LOW);
          ChangeSkill(27, 0, STAT_LOW);
          ChangeSkill(28, 0, STAT_LOW);
          ChangeSkill(29, 6, STAT_AVERAGE);
          ChangeSkill(30, 0, STAT_AVERAGE);
          ChangeSkill(31, 0, STAT_LOW);
          ChangeSkill(32, 0, STAT_LOW);
          ChangeSkill(33, 0, STAT_LOW);
          ChangeSkill(34, 0, STAT_LOW);
          ChangeSkill(35, 5, STAT_LOW);
          ChangeSkill(36, 0, STAT_LOW);
          ChangeSkill(37, 0, STAT_LOW);
          ChangeSkill(55, 8, STAT_AVERAGE);
          ChangeSkill(56, 7, STAT_AVERAGE);
          ChangeSkill(38, 10, STAT_LOW);
          ChangeSkill(39, 0, STAT_TINY);
          ChangeSkill(40, 0, STAT_TINY);
          ChangeSkill(41, 0, STAT_TINY);
          ChangeSkill(42, 0, STAT_AVERAGE);
          ChangeSkill(43, 4, STAT_AVERAGE);
          ChangeSkill(44, 0, STAT_TINY);
          ChangeSkill(48, 0, STAT_TINY);
          ChangeSkill(50, 13, STAT_AVERAGE);
          ChangeSkill(51, 0, STAT_AVERAGE);
          ChangeSkill(53, 6, STAT_HIGH);
          break;
        // Healer profile. Most bands from skill 31 up are HIGH, and the latest scheduled levels
        // are 10, for skills 30 and 50.
        case TYPE_HEALER:
          ChangeSkill(1, 1, STAT_AVERAGE);
          ChangeSkill(3, 1, STAT_HIGH);
          ChangeSkill(4, 1, STAT_AVERAGE);
          ChangeSkill(5, 5, STAT_AVERAGE);
          ChangeSkill(6, 3, STAT_AVERAGE);
          ChangeSkill(8, 5, STAT_LOW);
          ChangeSkill(7, 4, STAT_LOW);
          ChangeSkill(9, 2, STAT_HIGH);
          ChangeSkill(10, 3, STAT_AVERAGE);
          ChangeSkill(11, 2, STAT_HIGH);
          ChangeSkill(14, 5, STAT_AVERAGE);
          ChangeSkill(12, 8, STAT_LOW);
          ChangeSkill(13, 4, STAT_HIGH);
          ChangeSkill(15, 4, STAT_AVERAGE);
          ChangeSkill(16, 0, STAT_TINY);
          ChangeSkill(17, 7, STAT_AVERAGE);
          ChangeSkill(18, 4, STAT_HIGH);
          ChangeSkill(19, 0, STAT_AVERAGE);
          ChangeSkill(20, 0, STAT_AVERAGE);
          ChangeSkill(21, 0, STAT_TINY);
          ChangeSkill(22, 3, STAT_AVERAGE);
          ChangeSkill(23, 0, STAT_AVERAGE);
          ChangeSkill(24, 0, STAT_AVERAGE);
          ChangeSkill(25, 0, STAT_LOW);
          ChangeSkill(26, 0, STAT_AVERAGE);
          ChangeSkill(27, 0, STAT_LOW);
          ChangeSkill(28, 8, STAT_HIGH);
          ChangeSkill(29, 0, STAT_LOW);
          ChangeSkill(30, 10, STAT_AVERAGE);
          ChangeSkill(31, 2, STAT_HIGH);
          ChangeSkill(32, 3, STAT_HIGH);
          ChangeSkill(33, 5, STAT_HIGH);
          ChangeSkill(34, 9, STAT_HIGH);
          ChangeSkill(35, 7, STAT_HIGH);
          ChangeSkill(36, 6, STAT_HIGH);
          ChangeSkill(37, 3, STAT_HIGH);
          ChangeSkill(55, 5, STAT_HIGH);
          ChangeSkill(56, 3, STAT_HIGH);
          ChangeSkill(38, 7, STAT_AVERAGE);
          ChangeSkill(39, 6, STAT_HIGH);
          ChangeSkill(40, 0, STAT_HIGH);
          ChangeSkill(41, 0, STAT_AVERAGE);
          ChangeSkill(42, 0, STAT_TINY);
          ChangeSkill(43, 0, STAT_TINY);
          ChangeSkill(44, 0, STAT_TINY);
          ChangeSkill(48, 0, STAT_TINY);
          ChangeSkill(50, 10, STAT_HIGH);
          ChangeSkill(51, 0, STAT_LOW);
          ChangeSkill(53, 0, STAT_LOW);
          break;
        // Mage profile. Skills 11, 14, 12 and 15 are HIGH from levels 2 to 5, and the latest
        // scheduled level is 11, for skill 50.
        case TYPE_MAGE:
          ChangeSkill(1, 1, STAT_LOW);
          ChangeSkill(3, 1, STAT_HIGH);
          ChangeSkill(4, 1, STAT_LOW);
          ChangeSkill(5, 6, STAT_LOW);
          ChangeSkill(6, 3, STAT_AVERAGE);
          ChangeSkill(8, 4, STAT_AVERAGE);
          ChangeSkill(7, 5, STAT_LOW);
          ChangeSkill(9, 4, STAT_AVERAGE);
          ChangeSkill(10, 6, STAT_LOW);
          ChangeSkill(11, 2, STAT_HIGH);
          ChangeSkill(14, 5, STAT_HIGH);
          ChangeSkill(12, 3, STAT_HIGH);
          ChangeSkill(13, 0, STAT_LOW);
          ChangeSkill(15, 3, STAT_HIGH);
          ChangeSkill(16, 0, STAT_LOW);
          ChangeSkill(17, 0, STAT_LOW);
          ChangeSkill(18, 4, STAT_HIGH);
          ChangeSkill(19, 0, STAT_LOW);
          ChangeSkill(20, 0, STAT_HIGH);
          ChangeSkill(21, 0, STAT_TINY);
          ChangeSkill(22, 2, STAT_HIGH);
          ChangeSkill(23, 3, STAT_HIGH);
          ChangeSkill(24, 3, STAT_HIGH);
          ChangeSkill(25, 4, STAT_HIGH);
          ChangeSkill(26, 9, STAT_AVERAGE);
          ChangeSkill(27, 8, STAT_AVERAGE);
          ChangeSkill(28, 0, STAT_AVERAGE);
          ChangeSkill(29, 6, STAT_HIGH);
          ChangeSkill(30, 7, STAT_HIGH);
          ChangeSkill(31, 0, STAT_LOW);
          ChangeSkill(32, 0, STAT_LOW);
          ChangeSkill(33, 0, STAT_LOW);
          ChangeSkill(34, 0, STAT_LOW);
          ChangeSkill(35, 5, STAT_HIGH);
          ChangeSkill(36, 5, STAT_HIGH);
          ChangeSkill(37, 0, STAT_LOW);
          ChangeSkill(55, 4, STAT_HIGH);
          ChangeSkill(56, 5, STAT_AVERAGE);
          ChangeSkill(38, 7, STAT_AVERAGE);
          ChangeSkill(39, 7, STAT_AVERAGE);
          ChangeSkill(40, 0, STAT_AVERAGE);
          ChangeSkill(41, 10, STAT_HIGH);
          ChangeSkill(42, 0, STAT_TINY);
          ChangeSkill(43, 0, STAT_TINY);
          ChangeSkill(44, 0, STAT_AVERAGE);
          ChangeSkill(48, 0, STAT_AVERAGE);
          ChangeSkill(50, 11, STAT_HIGH);
          ChangeSkill(51, 0, STAT_TINY);
          ChangeSkill(53, 0, STAT_TINY);
          break;
        // Dragon profile. Skill 1 is EXTREME and 21 is SUPER at level 1, and skills 5 and 18 are
        // SUPER at level 2. Nothing is scheduled beyond level 6, where skill 38 sits.
        case TYPE_DRAGON:
          ChangeSkill(1, 1, STAT_EXTREME);
          ChangeSkill(3, 1, STAT_AVERAGE);
          ChangeSkill(4, 1, STAT_AVERAGE);
          ChangeSkill(5, 2, STAT_SUPER);
          ChangeSkill(6, 3, STAT_AVERAGE);
          ChangeSkill(8, 4, STAT_AVERAGE);
          ChangeSkill(7, 4, STAT_AVERAGE);
          ChangeSkill(9, 3, STAT_AVERAGE);
          ChangeSkill(10, 3, STAT_HIGH);
          ChangeSkill(11, 4, STAT_HIGH);
          ChangeSkill(14, 0, STAT_AVERAGE);
          ChangeSkill(12, 5, STAT_AVERAGE);
          ChangeSkill(13, 0, STAT_AVERAGE);
          ChangeSkill(15, 0, STAT_AVERAGE);
          ChangeSkill(16, 0, STAT_AVERAGE);
          ChangeSkill(17, 3, STAT_HIGH);
          ChangeSkill(18, 2, STAT_SUPER);
          ChangeSkill(19, 0, STAT_HIGH);
          ChangeSkill(20, 0, STAT_AVERAGE);
          ChangeSkill(21, 1, STAT_SUPER);
          ChangeSkill(22, 3, STAT_AVERAGE);
          ChangeSkill(23, 2, STAT_HIGH);
          ChangeSkill(24, 0, STAT_AVERAGE);
          ChangeSkill(25, 0, STAT_AVERAGE);
          ChangeSkill(26, 0, STAT_AVERAGE);
          ChangeSkill(27, 0, STAT_AVERAGE);
          ChangeSkill(28, 0, STAT_AVERAGE);
          ChangeSkill(29, 0, STAT_AVERAGE);
          ChangeSkill(30, 0, STAT_AVERAGE);
          ChangeSkill(31, 0, STAT_AVERAGE);
          ChangeSkill(32, 0, STAT_AVERAGE);
          ChangeSkill(33, 0, STAT_AVERAGE);
          ChangeSkill(34, 0, STAT_AVERAGE);
          ChangeSkill(35, 5, STAT_HIGH);
          ChangeSkill(36, 0, STAT_AVERAGE);
          ChangeSkill(37, 0, STAT_AVERAGE);
          ChangeSkill(55, 0, STAT_AVERAGE);
          ChangeSkill(56, 0, STAT_AVERAGE);
          ChangeSkill(38, 6, STAT_AVERAGE);
          ChangeSkill(39, 5, STAT_AVERAGE);
          ChangeSkill(40, 0, STAT_AVERAGE);
          ChangeSkill(41, 0, STAT_AVERAGE);
          ChangeSkill(42, 0, STAT_AVERAGE);
          ChangeSkill(43, 0, STAT_AVERAGE);
          ChangeSkill(44, 0, STAT_AVERAGE);
          ChangeSkill(48, 0, STAT_AVERAGE);
          ChangeSkill(50, 0, STAT_AVERAGE);
          ChangeSkill(51, 4, STAT_HIGH);
          ChangeSkill(53, 0, STAT_AVERAGE);
          ChangeSkill(54, 0, STAT_AVERAGE);
          break;
        // Fallback profile. Every named skill has the AVERAGE band; 1, 3 and 4 are at level 1, 5
        // through 11 at level 2, and all others at level 0.
        default:
          ChangeSkill(1, 1, STAT_AVERAGE);
          ChangeSkill(3, 1, STAT_AVERAGE);
          ChangeSkill(4, 1, STAT_AVERAGE);
          ChangeSkill(5, 2, STAT_AVERAGE);
          ChangeSkill(6, 2, STAT_AVERAGE);
          ChangeSkill(8, 2, STAT_AVERAGE);
          ChangeSkill(7, 2, STAT_AVERAGE);
          ChangeSkill(9, 2, STAT_AVERAGE);
          ChangeSkill(10, 2, STAT_AVERAGE);
          ChangeSkill(11, 2, STAT_AVERAGE);
          ChangeSkill(14, 0, STAT_AVERAGE);
          ChangeSkill(12, 0, STAT_AVERAGE);
          ChangeSkill(13, 0, STAT_AVERAGE);
          ChangeSkill(15, 0, STAT_AVERAGE);
          ChangeSkill(16, 0, STAT_AVERAGE);
          ChangeSkill(17, 0, STAT_AVERAGE);
          ChangeSkill(18, 0, STAT_AVERAGE);
          ChangeSkill(19, 0, STAT_AVERAGE);
          ChangeSkill(20, 0, STAT_AVERAGE);
          ChangeSkill(21, 0, STAT_AVERAGE);
          ChangeSkill(22, 0, STAT_AVERAGE);
          ChangeSkill(23, 0, STAT_AVERAGE);
          ChangeSkill(24, 0, STAT_AVERAGE);
          ChangeSkill(25, 0, STAT_AVERAGE);
          ChangeSkill(26, 0, STAT_AVERAGE);
          ChangeSkill(27, 0, STAT_AVERAGE);
          ChangeSkill(28, 0, STAT_AVERAGE);
          ChangeSkill(29, 0, STAT_AVERAGE);
          ChangeSkill(30, 0, STAT_AVERAGE);
          ChangeSkill(31, 0, STAT_AVERAGE);
          ChangeSkill(32, 0, STAT_AVERAGE);
          ChangeSkill(33, 0, STAT_AVERAGE);
          ChangeSkill(34, 0, STAT_AVERAGE);
          ChangeSkill(35, 0, STAT_AVERAGE);
          ChangeSkill(36, 0, STAT_AVERAGE);
          ChangeSkill(37, 0, STAT_AVERAGE);
          ChangeSkill(55, 0, STAT_AVERAGE);
          ChangeSkill(56, 0, STAT_AVERAGE);
          ChangeSkill(38, 0, STAT_AVERAGE);
          ChangeSkill(39, 0, STAT_AVERAGE);
          ChangeSkill(40, 0, STAT_AVERAGE);
          ChangeSkill(41, 0, STAT_AVERAGE);
          ChangeSkill(42, 0, STAT_AVERAGE);
          ChangeSkill(43, 0, STAT_AVERAGE);
          ChangeSkill(44, 0, STAT_AVERAGE);
          ChangeSkill(48, 0, STAT_AVERAGE);
          ChangeSkill(50, 0, STAT_AVERAGE);
          ChangeSkill(51, 0, STAT_AVERAGE);
          ChangeSkill(53, 0, STAT_AVERAGE);
          ChangeSkill(54, 0, STAT_AVERAGE);
          break;
      }
    }

    /// <summary>
    /// Collects the skill numbers whose template level equals the unit's current level and which
    /// the unit does not hold according to Has(false), in ascending order. It walks all 100
    /// template slots and indexes the unit's Skills with the same numbers, so that array must hold
    /// at least 100 entries. Example: with the warrior base profile, a level 3 unit lacking both
    /// skills gets [7, 8].
    /// </summary>
    public List<int> GetNewSkillsListForLevelUp(UnitClass Ptr_Unit)
    {
      List<int> newskills = new List<int>();
      for(int s = 0; s < Skills.Length; s++)
      {
        if(!Ptr_Unit.Skills[s].Has(false) && Skills[s].level == Ptr_Unit.level)
          newskills.Add(s);
      }
      return newskills;
    }

    /// <summary>
    /// Starts from the current-level list, then appends skills the unit lacks that are scheduled
    /// for any earlier level from 1 up. Callers therefore see newly reached skills first and older
    /// missed ones after, each group in ascending order. Example with the warrior base profile at
    /// unit level 3: [7, 8], followed by whichever of 1, 3, 4, 5 and 10 the unit lacks.
    /// </summary>
    public List<int> GetFullSkillListForLevelUp(UnitClass Ptr_Unit)
    {
      List<int> fullskills = GetNewSkillsListForLevelUp(Ptr_Unit);
      for(int s = 0; s < Skills.Length; s++)
      {
        // The level > 0 test keeps unscheduled skills out, and the strict < test avoids adding the
        // current-level skills a second time.
        if(!Ptr_Unit.Skills[s].Has(false) && Skills[s].level > 0 && Skills[s].level < Ptr_Unit.level)
          fullskills.Add(s);
      }
      return fullskills;
    }
  }
  
  /// <summary>
  /// One class record. Fields Init leaves unset keep the initializers here. An unconfigured slot is
  /// therefore a melee class with mobility 300, scale 0.3, every armor and charm slot allowed, and
  /// empty pools.
  /// </summary>
  public class UnitInfo
  {
    /// <summary>
    /// FindClass matches this name exactly. Slot 0 and every slot after the last configured class
    /// keep this initial value.
    /// </summary>
    public string unitclass = "默认";
    public short graphic;
    /// <summary>
    /// Init uses the values 100, 200, 300 and 400; 400 appears only on Vampire and Demon, and 100
    /// only on the slot named Head.
    /// </summary>
    public short mobility = 300;
    public string desc = "无";
    /// <summary>
    /// Init uses values from 0.3 to 0.5.
    /// </summary>
    public float scale = 0.3f;
    /// <summary>
    /// Holds one of the RACE_ constants. They are ints but fit into short because they are in-range
    /// compile-time constants.
    /// </summary>
    public short race;
    /// <summary>
    /// Holds one of the CAT_ constants.
    /// </summary>
    public int combattype=CAT_MELEE;
    /// <summary>
    /// AutoEquipUnit reads this only when the right-hand type sets checkforsecond. True sends the
    /// left hand through the three-category filter, and false through the category 12 check.
    /// </summary>
    public bool dualwieldOK;

    /// <summary>
    /// AutoEquipUnit checks these gates together with pool emptiness. A false gate leaves the slot
    /// cleared and empty. The charm gates apply only when AutoEquipUnit is asked for charms with
    /// positive item bounds.
    /// </summary>
    public bool canequip_head=true;
    public bool canequip_body=true;
    public bool canequip_feet=true;
    public bool canequip_charm1=true;
    public bool canequip_charm2=true;
    
    /// <summary>
    /// Init sets this only for Wraith, Phantom, Vampire, Wind Dragon and Demon.
    /// </summary>
    public bool Is_Flying;
    /// <summary>
    /// Init sets this for Paladin, Cleric, Bishop, Archbishop and Sage.
    /// </summary>
    public bool Is_Holy;
    
    /// <summary>
    /// Weighted pools, one per equipment slot. AutoEquipUnit draws from Weapons itself and passes
    /// the other lists whole to FillFromClassEquipList. Ring1 feeds Charm1 and Ring2 feeds Charm2.
    /// </summary>
    public List<ClassEquipment> Weapons = new List<ClassEquipment>();
    public List<ClassEquipment> Helms = new List<ClassEquipment>();
    public List<ClassEquipment> Armor = new List<ClassEquipment>();
    public List<ClassEquipment> Boots = new List<ClassEquipment>();
    public List<ClassEquipment> Ring1 = new List<ClassEquipment>();
    public List<ClassEquipment> Ring2 = new List<ClassEquipment>();
    
    /// <summary>
    /// AutoLevelUnit scans this whole list on every level and picks uniformly among matching
    /// entries. Insertion order therefore changes which index is picked but not the odds.
    /// </summary>
    public List<ClassSkillLevelGuide> SkillLevelGuide = new List<ClassSkillLevelGuide>();
    
    /// <summary>
    /// Unusable until Init calls Create on it.
    /// </summary>
    public ClassSkT SkillTemplate = new ClassSkT();    
  }
  
  /// <summary>
  /// Indexed by the class number stored in a unit's unitclass. The array exists from construction,
  /// but every slot is null until Init fills it.
  /// </summary>
  public UnitInfo[] Table = new UnitInfo[TABLE_MAX];

  /// <summary>
  /// Sets Table's length. Init configures 61 slots, and the rest keep UnitInfo defaults.
  /// </summary>
  public const int TABLE_MAX = 200;
  
  /// <summary>
  /// Combat category codes stored in UnitInfo.combattype. CAT_MELEE is also that field's initial
  /// value.
  /// </summary>
  public const int CAT_MELEE = 1;
  public const int CAT_RANGED = 2;
  public const int CAT_MAGIC = 3;
  
/// <summary>
/// Race codes stored in UnitInfo.race. The field starts at 0, so a slot that never sets a race
/// reads as RACE_HUMAN.
/// </summary>
public const int RACE_HUMAN = 0;
public const int RACE_DWARF = 1;
public const int RACE_UNDEAD = 2;
public const int RACE_DEMON = 3;
public const int RACE_DRAGON = 4;
public const int RACE_GOLEM = 5;
public const int RACE_GOBLIN = 6;
public const int RACE_SHAPESHIFTER = 7;
public const int RACE_TROLL = 8;
public const int RACE_AMPHIBIAN = 9;
public const int RACE_MONSTER = 10;
public const int RACE_WITCH = 11;
public const int RACE_GIANT = 12;

/// <summary>
/// Holds the same value as CAT_MAGIC.
/// </summary>
public const int MAGIC = 3;

  /// <summary>
  /// Builds a TYPE_UNIQUE pool entry that names a specific item through index, with weight c. Its
  /// itemtype stays 0.
  /// </summary>
  public UnitClassLUTClass.ClassEquipment EquipSpecial(short i, byte c)
  {
    UnitClassLUTClass.ClassEquipment classEquip = new UnitClassLUTClass.ClassEquipment();
    classEquip.type = ClassEquipment.TYPE_UNIQUE;
    classEquip.index = i;
    classEquip.chances = c;
    return classEquip;
  }
  
  /// <summary>
  /// Builds a TYPE_GENERIC pool entry for item type t with weight c; its index stays 0. Every entry
  /// Init creates comes from here, each with a weight of at least 1.
  /// </summary>
  public UnitClassLUTClass.ClassEquipment EquipGeneric(byte t, byte c)
  {
    UnitClassLUTClass.ClassEquipment classEquip = new UnitClassLUTClass.ClassEquipment();
    classEquip.type = ClassEquipment.TYPE_GENERIC;
    classEquip.itemtype = t;
    classEquip.chances = c;
    return classEquip;
  }
  
  /// <summary>
  /// Linear search for the first slot whose name equals name under ordinal, case-sensitive string
  /// equality. Every slot must be non-null, so Init must have run first. On a miss it logs through
  /// Debug.Log and returns 0, the slot Init never configures, so a miss looks the same as a match
  /// on slot 0's initial name. Names must be passed exactly as stored, including those in Chinese.
  /// </summary>
  public short FindClass(string name)
  {
     for(int c = 0; c < Table.Length; c++)
     {
       if(Table[c].unitclass.Equals(name))
         return (short)c;
     }
     Debug.Log("FindClass: failed to find " + name);
     return 0;
  }
  
  /// <summary>
  /// Appends a guide entry for skill at level unless the class already has an entry for that skill,
  /// at any level, so the first call for a skill wins. For example, Wolf registers skill 7 at level
  /// 4 and later at level 10, and only the level 4 entry is kept. Repeated identical calls, which
  /// are common in Init, add nothing. Skill and level are narrowed to byte.
  /// </summary>
  private void AddSkillLevelGuide(int index, int skill, int level)
  {
    bool exists = false; 
    foreach(UnitClassLUTClass.ClassSkillLevelGuide guide in Table[index].SkillLevelGuide)
    {
      if(guide.skill == skill)
      {
        exists = true;
        break;
      }
    }
    
    if(!exists)
    {
      UnitClassLUTClass.ClassSkillLevelGuide guide = new UnitClassLUTClass.ClassSkillLevelGuide();
      guide.skill = (byte)skill;
      guide.leveltolearn = (byte)level;
      Table[index].SkillLevelGuide.Add(guide);
    } 
  }
  
  /// <summary>
  /// Leaves every Table slot null. Init must be called before FindClass, AutoEquipUnit or
  /// AutoLevelUnit.
  /// </summary>
  public UnitClassLUTClass()
  {
  }
  
  /// <summary>
  /// Re-equips a unit from its class record. Head, body, feet and both charms are cleared and then
  /// filled when the class allows the slot and its pool is non-empty; charms also need givecharms
  /// and positive itemmin and itemmax. The right hand is then drawn from Weapons, and the type
  /// placed there decides what goes into the left hand. itemmin, itemmax and rareok pass through to
  /// every fill, and each hand item gets a value drawn inclusively between itemmin and itemmax.
  /// </summary>
  public void AutoEquipUnit(UnitClass Ptr_Unit, int itemmin, int itemmax, bool givecharms, bool rareok = false)
  {
      // Looked up by the unit's class number, so unitclass must be a valid Table index.
      UnitClassLUTClass.UnitInfo   Ptr_Class = Table[(int)Ptr_Unit.unitclass];

      //Equip Items
    Ptr_Unit.Head.Clear();
    // Both conditions are needed. Classes such as Wraith close the gate and also have no Helms,
    // and a class with an open gate but an empty pool still ends up with a cleared, empty slot.
    if(Ptr_Class.canequip_head == true && Ptr_Class.Helms.Count > 0)
    {
      Ptr_Unit.Head.FillFromClassEquipList(Ptr_Class.Helms, itemmin, itemmax, rareok);
    }

    Ptr_Unit.Body.Clear();
    if(Ptr_Class.canequip_body == true && Ptr_Class.Armor.Count > 0)
    {
      Ptr_Unit.Body.FillFromClassEquipList(Ptr_Class.Armor, itemmin, itemmax, rareok);
    }

    Ptr_Unit.Feet.Clear();
    if(Ptr_Class.canequip_feet == true && Ptr_Class.Boots.Count > 0)
    {
     Ptr_Unit.Feet.FillFromClassEquipList(Ptr_Class.Boots, itemmin, itemmax, rareok);
    }

    Ptr_Unit.Charm1.Clear();
    Ptr_Unit.Charm2.Clear();
    // With itemmin or itemmax at 0 or below, charms stay cleared even when givecharms is true.
    // Classes that Init gives no ring entries, such as Wind Dragon or the RACE_GOLEM class, also
    // get none.
    if(givecharms == true && itemmin > 0 && itemmax > 0)
    {
      if(Table[(int)Ptr_Unit.unitclass].canequip_charm1 == true && Ptr_Class.Ring1.Count > 0)
      {
        Ptr_Unit.Charm1.FillFromClassEquipList(Ptr_Class.Ring1, itemmin, itemmax, rareok);
      }
      if(Table[(int)Ptr_Unit.unitclass].canequip_charm2 == true && Ptr_Class.Ring2.Count > 0)
      {
        Ptr_Unit.Charm2.FillFromClassEquipList(Ptr_Class.Ring2, itemmin, itemmax, rareok);
      }
    }
  
      //Equip right hand and left hand
    List<byte> items = new List<byte>();
    
    // Builds a weighted pool by repeating each entry's itemtype chances times. Example for
    // Warrior: types 16 x10, 10 x10, 11 x5, 19 x1 and 7 x3 give 29 entries, so type 16 is drawn
    // with probability 10/29.
    foreach(UnitClassLUTClass.ClassEquipment equip in Ptr_Class.Weapons)
    {
       for(int n = 0; n < equip.chances; n++)
       {
         items.Add(equip.itemtype);
       }
    }
       
    // Gated on the number of entries rather than on pool size. Every entry Init adds has a weight
    // of at least 1, so for Init's classes a non-empty Weapons always gives a non-empty pool. With
    // no weapons, neither hand is touched.
    if(Ptr_Class.Weapons.Count > 0)
    {
      // The integer Random.Range excludes its maximum, so idx covers 0 to items.Count - 1.
      int idx = UnityEngine.Random.Range(0,items.Count);
      // Set by the switch for right-hand types that can take a second item, and acted on after the
      // switch.
      bool checkforsecond = false;
      
      // Only RHand is cleared here. LHand changes only where a branch below puts or copies an item
      // into it.
      Ptr_Unit.RHand.Clear();
    if(items[idx] == 7)
    {
        // Using itemmax + 1 as the exclusive bound makes the value span itemmin to itemmax
        // inclusive; for itemmin 2 and itemmax 4 it is 2, 3 or 4.
        Ptr_Unit.RHand.Put_Item(items[idx], UnityEngine.Random.Range(itemmin,itemmax+1), 0, 1, rareok, 5);
    }
    else
    {
        Ptr_Unit.RHand.Put_Item(items[idx], UnityEngine.Random.Range(itemmin,itemmax+1), 0, 1, rareok, 5);
    }
      
      // Branches on the type actually placed in the right hand. Type 12 mirrors into the left
      // hand, 23 and 18 pair with each other, and 7 draws a left-hand item at once. Types 3, 6,
      // 11, 13, 16, 19 and 26 defer to the second-item logic, while 4, 5, 10, 14 and any unlisted
      // type leave the left hand alone.
      switch(Ptr_Unit.RHand.item.type)
      {
        case 12:
          // Fills the left hand with a copy of the right-hand item rather than a new draw.
          Ptr_Unit.LHand.CopyItem(Ptr_Unit.RHand, 1);
          break;
        case 23:
          // A right-hand 23 gets an 18 on the left and an 18 gets a 23, each with a fresh
          // inclusive draw between itemmin and itemmax.
          Ptr_Unit.LHand.Put_Item(18, UnityEngine.Random.Range(itemmin,itemmax+1), 0, 1, rareok, 5);
          break;
        case 18:
          Ptr_Unit.LHand.Put_Item(23, UnityEngine.Random.Range(itemmin,itemmax+1), 0, 1, rareok, 5);
          break;
        case 3:
          checkforsecond = true;
          break;
        case 4:
          break;
        case 5:
          break;
        case 6:
          checkforsecond = true;
          break;
        case 7:
          // The three RemoveAll passes run in sequence, so only codes that
          // ItemClass.MatchesCategory accepts for 4, 2 and 14 all at once survive. Duplicates
          // stay, so surviving weights carry over to the left-hand draw. If nothing survives, the
          // left hand gets nothing.
          items.RemoveAll(w => !ItemClass.MatchesCategory(4, w));
          items.RemoveAll(w => !ItemClass.MatchesCategory(2, w));
          items.RemoveAll(w => !ItemClass.MatchesCategory(14, w));
          if(items.Count> 0)
          {
            // Redrawn over the filtered list, whose indices no longer line up with the first draw.
            idx = UnityEngine.Random.Range(0,items.Count);
            Ptr_Unit.LHand.Put_Item(items[idx], UnityEngine.Random.Range(itemmin,itemmax+1), 0, 1, rareok, 5);
          }        
          break;
        case 10:
          break;
        case 11:
          checkforsecond = true;
          break;
        case 13:
          checkforsecond = true;
          break; 
        case 14:
          break;       
        case 16:
          checkforsecond = true;
          break;          
        case 19:
          checkforsecond = true;
          break;     
        case 26:
          checkforsecond = true;
          break;                 
        default:
          break;
      }
      
      // Case 7 never sets this flag, so at most one of the two filtering paths runs and items is
      // filtered at most once per call.
      if(checkforsecond == true)
      {
        // Dual-wield classes draw the left item through the same three-category filter as case 7,
        // still weighted by the surviving duplicates.
        if(Table[(int)Ptr_Unit.unitclass].dualwieldOK == true)
        {
           items.RemoveAll(w => !ItemClass.MatchesCategory(4, w));
           items.RemoveAll(w => !ItemClass.MatchesCategory(2, w));
           items.RemoveAll(w => !ItemClass.MatchesCategory(14, w));
           if(items.Count> 0)
           {
              idx = UnityEngine.Random.Range(0,items.Count);
              Ptr_Unit.LHand.Put_Item(items[idx], UnityEngine.Random.Range(itemmin,itemmax+1), 0, 1, rareok, 5);
           }
        }
        else
        {
            // Other classes keep only category 12 codes. When any remain, the left hand receives
            // item type 7 with a fresh inclusive draw.
            items.RemoveAll(w => !ItemClass.MatchesCategory(12, w));
            if(items.Count> 0)
            {
              idx = UnityEngine.Random.Range(0,items.Count);
              Ptr_Unit.LHand.Put_Item(7, UnityEngine.Random.Range(itemmin,itemmax+1), 0, 1, rareok, 5);
            }          
        }
      }
    }

  }

/// <summary>
/// Raises a unit times levels. Each pass calls LevelUp with a fame value chosen by difficulty,
/// offers at most one guide skill for the new level, and grants that skill a bonus sized by the
/// class template and the same fame value. FullRestore runs once after the loop with the given
/// SkillLUT, even when times is 0 or negative.
/// </summary>
public void AutoLevelUnit(UnitClass Ptr_Unit, int times, int difficulty, SkillLUTClass Ptr_SkillLUT)
{
  // Difficulty 0 gives 20, 1 gives 50, 2 gives 100, 3 gives 130, 4 gives 200 and 5 gives 120; any
  // other value keeps this initial 100. The same number later scales skill bonuses as a
  // percentage.
  int lvlup_fame=100;
    switch(difficulty)
    {
       case 0:
       lvlup_fame = 20;
       break;
       case 1:
       lvlup_fame = 50;
       break;
       case 2:
       lvlup_fame = 100;
       break;
       case 3:
       lvlup_fame = 130;
       break;
       case 4:
       lvlup_fame = 200;
       break;
       case 5:
       lvlup_fame = 120;
       break;
       default:
       break;
    }
    
  // A times of 0 or less skips the loop entirely.
  for(int cnt = 0; cnt < times; cnt++)
  {
    // The level read below is the one after this call, so guide entries are matched against the
    // new level.
    Ptr_Unit.LevelUp(lvlup_fame);
    
    //Check Guaranteed Skill Prior to General Skill
    List<UnitClassLUTClass.ClassSkillLevelGuide> skillstolearn = new List<UnitClassLUTClass.ClassSkillLevelGuide>();
    // Collects every guide entry for exactly the new level whose skill the unit lacks. Entries for
    // other levels are ignored, so each entry is offered only on the one level it names.
    foreach(UnitClassLUTClass.ClassSkillLevelGuide guide in Table[(int)Ptr_Unit.unitclass].SkillLevelGuide)
    {
       //if we learned the skill before, no double dipping
       if(guide.leveltolearn == Ptr_Unit.level && !(Ptr_Unit.Skills[(int)guide.skill].Has(false)))
       {
          skillstolearn.Add(guide);
       }
    }         

    // CanLearnAnotherSkill can veto the pick, and then this level grants no guide skill at all.
    // Every class in Init lists four skills at level 1: 1, 3, 4 and one of its own. Reaching level
    // 1 here therefore yields at most one of them.
    if(skillstolearn.Count > 0 && Ptr_Unit.CanLearnAnotherSkill())
    {
      // Uniform pick among the candidates. For Warrior at level 10, skills 9 and 10 each have a 1
      // in 2 chance when both are missing. A level with a single distinct entry, such as Warrior's
      // skill 8 at level 2, is certain.
      int randskillidx = UnityEngine.Random.Range(0,skillstolearn.Count);
      int randskillnum = skillstolearn[randskillidx].skill;
      // The zero-amount call is made even when no bonus follows below.
      Ptr_Unit.IncreaseOrLearnSkill(randskillnum, 0);
      
      // The bounds come from the class template for the chosen skill, including any ChangeSkill
      // override in Init. The template's scheduled level for that skill plays no part here.
      int low = Table[(int)Ptr_Unit.unitclass].SkillTemplate.GetSkillLow(randskillnum);
      int high = Table[(int)Ptr_Unit.unitclass].SkillTemplate.GetSkillHigh(randskillnum);
      int increaseby = 0;
      
      // One roll for each level from 2 up to the current level minus one, so a unit at level L
      // gets L - 2 rolls and none at level 2 or below. Because high + 1 is used, each roll
      // includes both bounds.
      for(int lvlcnt = 2; lvlcnt < Ptr_Unit.level; lvlcnt++)
      {
            increaseby += UnityEngine.Random.Range(low,high+1);
      }
      
      // Integer percentage scaling that truncates. Worked case: Warrior learns guide skill 38 at
      // level 4 with its SUPER override band of 70 to 110. Its two rolls sum to 140 to 220, and at
      // difficulty 0 (fame 20) that becomes 28 to 44.
      increaseby = (lvlup_fame * increaseby) / 100;
      
      // Skipped when no rolls happened or when the scaling truncated the sum to 0.
      if(increaseby > 0)
          Ptr_Unit.IncreaseOrLearnSkill(randskillnum, (short)increaseby);
    }
    
  }
  
  // Runs once after all levels are applied, not once per level.
  Ptr_Unit.FullRestore(Ptr_SkillLUT);
}

  /// <summary>
  /// Builds the whole class table. Every slot is first replaced with a fresh record, so calling
  /// Init again resets all classes instead of stacking duplicate pool and guide entries. Classes
  /// are then configured at consecutive indices from 1 by i++, so a class's number is its position
  /// in this sequence. Inserting a block shifts every later class number, while appending at the
  /// end keeps existing numbers.
  /// </summary>
  public void Init()
  {
    int i;
                                                   
    // Slot 0 and slots 62 to 199 keep these fresh defaults, including the initial name and empty
    // pools.
    for(i=0; i < Table.Length; i++)
      Table[i] = new UnitClassLUTClass.UnitInfo();

//--------MELEE------------------------
//Warrior
    i = 1;
    // Slot 1. Every configured class follows the same pattern: identity and look, equipment pools
    // from EquipGeneric, a template from Create followed by ChangeSkill overrides, and guide
    // entries in level order.
    Table[i].unitclass = "Warrior";
    Table[i].race = RACE_DWARF;
    Table[i].mobility = 200;
    Table[i].desc = "矮人战士。";
    Table[i].graphic = 48;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    // dualwieldOK is true, so right-hand types 16, 11 and 19 lead to the three-category left draw,
    // and type 7 draws its own left item.
    Table[i].Weapons.Add(EquipGeneric(16,10));
    Table[i].Weapons.Add(EquipGeneric(10,10));
    Table[i].Weapons.Add(EquipGeneric(11,5));
    Table[i].Weapons.Add(EquipGeneric(19,1));
    Table[i].Weapons.Add(EquipGeneric(7,3));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    // The overrides move skill 10 from level 2 HIGH to level 1 SUPER, move skill 11 from level 6
    // LOW to level 2 SUPER, raise skill 1 to SUPER and schedule 26 at level 7 HIGH.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER);
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_LOW);
    Table[i].SkillTemplate.ChangeSkill(11, 2, ClassSkT.STAT_SUPER);
    Table[i].SkillTemplate.ChangeSkill(10, 1, ClassSkT.STAT_SUPER);
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_LOW);
    Table[i].SkillTemplate.ChangeSkill(17, 4, ClassSkT.STAT_HIGH);
    Table[i].SkillTemplate.ChangeSkill(14, 5, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(26, 7, ClassSkT.STAT_HIGH);
    Table[i].SkillTemplate.ChangeSkill(32, 4, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(38, 5, ClassSkT.STAT_SUPER);
    Table[i].SkillTemplate.ChangeSkill(39, 6, ClassSkT.STAT_HIGH);
    // After deduplication the guide holds 1, 3, 4 and 5 at level 1, 8 at 2, 38 at 4, 11 at 6, 42
    // at 8, and 9 and 10 at level 10.
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 38, 4);
    AddSkillLevelGuide(i, 38, 4);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 42, 8);
    AddSkillLevelGuide(i, 42, 8);
    AddSkillLevelGuide(i, 9, 10);
    AddSkillLevelGuide(i, 10, 10);
//Peasant
    i++;
    // Slot 2. dualwieldOK keeps its false initial value.
    Table[i].unitclass = "Peasant";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 300;
    Table[i].desc = "人类佃农。";    
    Table[i].graphic = 135;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MELEE;
    // Types 5 and 4 with weights 10 and 2, so type 5 is drawn 10 times in 12. Both types hit
    // switch cases that leave the left hand alone.
    Table[i].Weapons.Add(EquipGeneric(5,10));
    Table[i].Weapons.Add(EquipGeneric(4,2));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    // Warrior base with skill 4 raised to HIGH, skill 9 moved from level 4 to level 1 SUPER, and
    // skill 37 moved from level 0 to level 5 HIGH.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_HIGH);   
    Table[i].SkillTemplate.ChangeSkill(9, 1, ClassSkT.STAT_SUPER);        
    Table[i].SkillTemplate.ChangeSkill(37, 5, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);    
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2); 
    // Skill 9 stands alone at level 4, so it is certain there if missing. The pairs 6/10, 7/31 and
    // 17/42 split the odds at levels 6, 8 and 10.
    AddSkillLevelGuide(i, 9, 4);    
    AddSkillLevelGuide(i, 9, 4);          
    AddSkillLevelGuide(i, 6, 6);  
    AddSkillLevelGuide(i, 10, 6);  
    AddSkillLevelGuide(i, 7, 8);  
    AddSkillLevelGuide(i, 31, 8);  
    AddSkillLevelGuide(i, 17, 10);
    AddSkillLevelGuide(i, 42, 10);  
//Paladin
    i++;
    // Slot 3. Is_Holy is set, and dualwieldOK is set to false explicitly, matching its initial
    // value.
    Table[i].unitclass = "圣骑士";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类圣骑士。";
    Table[i].graphic = 33;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Is_Holy = true;
    Table[i].Weapons.Add(EquipGeneric(11,5));
    Table[i].Weapons.Add(EquipGeneric(3,5));
    Table[i].Weapons.Add(EquipGeneric(19,5));
    Table[i].Weapons.Add(EquipGeneric(4,2));
    // Type 7 carries weight 10 out of 27, the largest share, and when drawn it picks a left item
    // right away. Types 11, 3 and 19 set checkforsecond and go through the category 12 check.
    Table[i].Weapons.Add(EquipGeneric(7,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_LOW);
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE);
    // Skill 11 at level 2 with EXTREME (90-130) is this class's widest band. Skill 42 is set to
    // level 0, which keeps it out of GetFullSkillListForLevelUp.
    Table[i].SkillTemplate.ChangeSkill(11, 2, ClassSkT.STAT_EXTREME);
    Table[i].SkillTemplate.ChangeSkill(31, 1, ClassSkT.STAT_SUPER);
    Table[i].SkillTemplate.ChangeSkill(42, 0, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(32, 3, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(33, 7, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(34, 10, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(37, 4, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(39, 5, ClassSkT.STAT_SUPER);
    Table[i].SkillTemplate.ChangeSkill(35, 5, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(14, 7, ClassSkT.STAT_AVERAGE);
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    // Skill 31 stands alone at level 2. The pairs 11/10, 8/13, 33/7 and 39/38 split levels 4, 6, 8
    // and 10.
    AddSkillLevelGuide(i, 31, 2);
    AddSkillLevelGuide(i, 31, 2);
    AddSkillLevelGuide(i, 11, 4);
    AddSkillLevelGuide(i, 10, 4);
    AddSkillLevelGuide(i, 8, 6);
    AddSkillLevelGuide(i, 13, 6);
    AddSkillLevelGuide(i, 33, 8);
    AddSkillLevelGuide(i, 7, 8);
    AddSkillLevelGuide(i, 39, 10);
    AddSkillLevelGuide(i, 38, 10);
//Samurai
    i++;
    // Slot 4. Its only weapon entry is type 6, so the draw always yields type 6, which sets
    // checkforsecond. With dualwieldOK false, the left hand depends on whether type 6 passes the
    // category 12 filter.
    Table[i].unitclass = "Samurai";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类武士。";    
    Table[i].graphic = 195;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Is_Holy = false;
    Table[i].Weapons.Add(EquipGeneric(6,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skill 51 moves from level 6 to level 1 SUPER. Skill 8 stays at level 3 but rises from
    // AVERAGE to HIGH, and 42 is set to level 0.
    Table[i].SkillTemplate.ChangeSkill(51, 1, ClassSkT.STAT_SUPER);     
    Table[i].SkillTemplate.ChangeSkill(42, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(8, 3, ClassSkT.STAT_HIGH);     
    Table[i].SkillTemplate.ChangeSkill(38, 5, ClassSkT.STAT_SUPER);         
    Table[i].SkillTemplate.ChangeSkill(35, 5, ClassSkT.STAT_AVERAGE);      
    Table[i].SkillTemplate.ChangeSkill(14, 4, ClassSkT.STAT_AVERAGE);      	    
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 51 joins level 1 alongside 1, 3 and 4. Skills 5, 8, 6 and 10 each stand alone at
    // levels 2, 4, 6 and 8, so they are certain there if missing.
    AddSkillLevelGuide(i, 51, 1);    
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);              
    AddSkillLevelGuide(i, 6, 6);    
    AddSkillLevelGuide(i, 6, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 39, 10);
    AddSkillLevelGuide(i, 14, 10);
//Barbarian
    i++;
    // Slot 5. Barbarian and Beserker have identical skills and guides and differ in name,
    // description, graphic and type 10's weight.
    Table[i].unitclass = "Barbarian";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类野蛮人。";
    Table[i].graphic = 21;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    // Six weapon types totalling 42 draws (5 + 5 + 10 + 10 + 7 + 5). Every type except 10 sets
    // checkforsecond, which leads to the three-category draw because dualwieldOK is true.
    Table[i].Weapons.Add(EquipGeneric(11,5));
    Table[i].Weapons.Add(EquipGeneric(19,5));
    Table[i].Weapons.Add(EquipGeneric(10,10));
    Table[i].Weapons.Add(EquipGeneric(16,10));
    Table[i].Weapons.Add(EquipGeneric(26,7));
    Table[i].Weapons.Add(EquipGeneric(6,5));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    // Skill 3 drops to TINY (10-30), while 42 and 5 become SUPER at levels 1 and 2.
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_TINY);
    Table[i].SkillTemplate.ChangeSkill(42, 1, ClassSkT.STAT_SUPER);    
    Table[i].SkillTemplate.ChangeSkill(5, 2, ClassSkT.STAT_SUPER);       
    Table[i].SkillTemplate.ChangeSkill(10, 5, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(14, 7, ClassSkT.STAT_LOW);  
    Table[i].SkillTemplate.ChangeSkill(24, 8, ClassSkT.STAT_AVERAGE);
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 42 is the class-specific level 1 entry. The pairs 9/11 at level 6 and 6/10 at level 8
    // split the odds, and skill 51 alone fills level 10.
    AddSkillLevelGuide(i, 42, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 9, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 51, 10);
    AddSkillLevelGuide(i, 51, 10);
//Beserker   
    i++;
    // Slot 6. Mirrors Barbarian except that type 10 weighs 20, so the pool has 52 entries and type
    // 10 takes 20 of them.
    Table[i].unitclass = "Beserker";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类狂战士。";
    Table[i].graphic = 126;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(11,5));
    Table[i].Weapons.Add(EquipGeneric(19,5));
    Table[i].Weapons.Add(EquipGeneric(10,20));
    Table[i].Weapons.Add(EquipGeneric(16,10));
    Table[i].Weapons.Add(EquipGeneric(26,7));
    Table[i].Weapons.Add(EquipGeneric(6,5));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_TINY);
    Table[i].SkillTemplate.ChangeSkill(42, 1, ClassSkT.STAT_SUPER);    
    Table[i].SkillTemplate.ChangeSkill(5, 2, ClassSkT.STAT_SUPER);       
    Table[i].SkillTemplate.ChangeSkill(10, 5, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(14, 7, ClassSkT.STAT_LOW);  
    Table[i].SkillTemplate.ChangeSkill(24, 8, ClassSkT.STAT_AVERAGE);
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 42, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 9, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 51, 10);
    AddSkillLevelGuide(i, 51, 10);  
//Soldier
    i++;
    // Slot 7. Soldier, Guard and Pikeman share pools, template and guide, and differ only in name,
    // description and, for Pikeman, graphic.
    Table[i].unitclass = "士兵";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "高防御，力量以及生命值。";
    Table[i].graphic = 24;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MELEE;
    // Type 5 is the only weapon, and its switch case leaves the left hand unset.
    Table[i].Weapons.Add(EquipGeneric(5,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    // Skill 7 moves from level 3 to level 1 SUPER, skill 10 rises to SUPER at level 2, and skill
    // 23 moves from level 0 to level 6 HIGH.
    Table[i].SkillTemplate.ChangeSkill(7, 1, ClassSkT.STAT_SUPER);  
    Table[i].SkillTemplate.ChangeSkill(10, 2, ClassSkT.STAT_SUPER);       
    Table[i].SkillTemplate.ChangeSkill(14, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(23, 6, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(35, 4, ClassSkT.STAT_AVERAGE);      
    Table[i].SkillTemplate.ChangeSkill(38, 5, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 7 joins level 1. Skills 5, 8 and 10 stand alone at levels 2, 4 and 6, while the pairs
    // 6/11 and 31/42 split levels 8 and 10.
    AddSkillLevelGuide(i, 7, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 31, 10);
    AddSkillLevelGuide(i, 42, 10);
//Guard
    i++;
    // Slot 8. Same pools, template and guide as Soldier, with the same graphic.
    Table[i].unitclass = "Guard";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类卫士";
    Table[i].graphic = 24;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(5,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    Table[i].SkillTemplate.ChangeSkill(7, 1, ClassSkT.STAT_SUPER);  
    Table[i].SkillTemplate.ChangeSkill(10, 2, ClassSkT.STAT_SUPER);       
    Table[i].SkillTemplate.ChangeSkill(14, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(23, 6, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(35, 4, ClassSkT.STAT_AVERAGE);      
    Table[i].SkillTemplate.ChangeSkill(38, 5, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 7, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 31, 10);
    AddSkillLevelGuide(i, 42, 10);
//Pikeman
    i++;
    // Slot 9. Same pools, template and guide as Soldier, with graphic 75.
    Table[i].unitclass = "Pikeman";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类枪兵。";   
    Table[i].graphic = 75;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(5,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    Table[i].SkillTemplate.ChangeSkill(7, 1, ClassSkT.STAT_SUPER);  
    Table[i].SkillTemplate.ChangeSkill(10, 2, ClassSkT.STAT_SUPER);       
    Table[i].SkillTemplate.ChangeSkill(14, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(23, 6, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(35, 4, ClassSkT.STAT_AVERAGE);      
    Table[i].SkillTemplate.ChangeSkill(38, 5, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 7, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 31, 10);
    AddSkillLevelGuide(i, 42, 10);
//Knight
    i++;
    // Slot 10. dualwieldOK keeps its false initial value, so the second-item path goes through the
    // category 12 check.
    Table[i].unitclass = "骑士";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类骑士。";   
    Table[i].graphic = 99;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MELEE;
    // Weights 2, 10 and 10 give a pool of 22, in which type 19 appears twice. Types 19 and 6 set
    // checkforsecond, and type 7 takes its own left-hand path.
    Table[i].Weapons.Add(EquipGeneric(19,2));
    Table[i].Weapons.Add(EquipGeneric(6,10));
    Table[i].Weapons.Add(EquipGeneric(7,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    // Skill 10 moves to level 1 SUPER, skill 7 moves from level 3 to level 2 and keeps HIGH, and
    // skill 17 moves from level 5 AVERAGE to level 2 HIGH.
    Table[i].SkillTemplate.ChangeSkill(10, 1, ClassSkT.STAT_SUPER);       
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_HIGH);  
    Table[i].SkillTemplate.ChangeSkill(17, 2, ClassSkT.STAT_HIGH);       
    Table[i].SkillTemplate.ChangeSkill(38, 6, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(35, 4, ClassSkT.STAT_AVERAGE);
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 10 is the class-specific level 1 entry. Skills 5, 8, 7 and 51 stand alone at levels 2
    // to 8, and 35/42 split level 10.
    AddSkillLevelGuide(i, 10, 1);        
    AddSkillLevelGuide(i, 5, 2);    
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);    
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 7, 6);    
    AddSkillLevelGuide(i, 7, 6);
    AddSkillLevelGuide(i, 51, 8);
    AddSkillLevelGuide(i, 51, 8);
    AddSkillLevelGuide(i, 35, 10);  
    AddSkillLevelGuide(i, 42, 10);  
//Dark Knight
    i++;
    // Slot 11. dualwieldOK keeps its false initial value.
    Table[i].unitclass = "Dark Knight";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类黑骑士。";
    Table[i].graphic = 39;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MELEE;
    // Pool of 22. Types 11 and 6 set checkforsecond and go through the category 12 check, while
    // type 7, with weight 10, draws its left item directly.
    Table[i].Weapons.Add(EquipGeneric(11,2));
    Table[i].Weapons.Add(EquipGeneric(6,10));
    Table[i].Weapons.Add(EquipGeneric(7,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(12, 4, ClassSkT.STAT_HIGH);
    Table[i].SkillTemplate.ChangeSkill(23, 5, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(25, 6, ClassSkT.STAT_HIGH);       
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE); 
    // Skill 22 moves from level 0 to level 1 EXTREME, skill 12 from 0 to level 4 HIGH, and skill
    // 25 from 0 to level 6 HIGH.
    Table[i].SkillTemplate.ChangeSkill(22, 1, ClassSkT.STAT_EXTREME); 
    Table[i].SkillTemplate.ChangeSkill(14, 7, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(39, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(42, 8, ClassSkT.STAT_LOW); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // The pair 51/25 splits level 6, skill 12 stands alone at level 8, and 11/7 split level 10.
    AddSkillLevelGuide(i, 10, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 51, 6);
    AddSkillLevelGuide(i, 25, 6);
    AddSkillLevelGuide(i, 12, 8);
    AddSkillLevelGuide(i, 12, 8);
    AddSkillLevelGuide(i, 11, 10);
    AddSkillLevelGuide(i, 7, 10);
//Knight Elite
    i++;
    // Slot 12. Same pools as Knight, but dualwieldOK is true, so types 19 and 6 lead to the
    // three-category left draw.
    Table[i].unitclass = "Knight Elite";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类精英骑士。";   
    Table[i].graphic = 99;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(19,2));
    Table[i].Weapons.Add(EquipGeneric(6,10));
    Table[i].Weapons.Add(EquipGeneric(7,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);
    // This is the only override: skill 5 moves from level 2 HIGH to level 1 SUPER. Everything else
    // keeps the warrior base profile.
    Table[i].SkillTemplate.ChangeSkill(5, 1, ClassSkT.STAT_SUPER);  
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 10, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    // Skill 7 stands alone at level 6, and the pairs 6/11 and 51/42 split levels 8 and 10.
    AddSkillLevelGuide(i, 7, 6);
    AddSkillLevelGuide(i, 7, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 51, 10);
    AddSkillLevelGuide(i, 42, 10); 
//--------RANGED------------------------
//Thief
    i++;
    // Slot 13. Thief and Rogue share pools, template and guide, and differ in name, description
    // and graphic.
    Table[i].unitclass = "Thief";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 300;
    Table[i].desc = "人类盗贼。";   
    Table[i].graphic = 18;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_RANGED;
    // Weights 3, 3, 5 and 1 make a pool of 12 in which 23 is drawn 5 times. Types 23 and 18 pair
    // across the hands, so drawing either fills both.
    Table[i].Weapons.Add(EquipGeneric(4,3));
    Table[i].Weapons.Add(EquipGeneric(13,3));
    Table[i].Weapons.Add(EquipGeneric(23,5));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    // Archer base with skill 16 at level 1 SUPER, skill 7 at level 2 SUPER and skill 15 at level 3
    // SUPER.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER); 
    Table[i].SkillTemplate.ChangeSkill(16, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(15, 3, ClassSkT.STAT_SUPER);   
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 16 joins level 1. Skills 8, 6 and 9 stand alone at levels 2, 4 and 6, while 43/10 and
    // 22/53 split levels 8 and 10.
    AddSkillLevelGuide(i, 16, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 6, 4);
    AddSkillLevelGuide(i, 6, 4);
    AddSkillLevelGuide(i, 9, 6);
    AddSkillLevelGuide(i, 9, 6);
    AddSkillLevelGuide(i, 43, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 22, 10);
    AddSkillLevelGuide(i, 53, 10);
//Rogue
    i++;
    // Slot 14. Same data as Thief apart from name, description and graphic.
    Table[i].unitclass = "Rogue";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 300;
    Table[i].desc = "人类游荡者。"; 
    Table[i].graphic = 114;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_RANGED;
    Table[i].Weapons.Add(EquipGeneric(4,3));
    Table[i].Weapons.Add(EquipGeneric(13,3));
    Table[i].Weapons.Add(EquipGeneric(23,5));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER); 
    Table[i].SkillTemplate.ChangeSkill(16, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(15, 3, ClassSkT.STAT_SUPER);   
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 16, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 6, 4);
    AddSkillLevelGuide(i, 6, 4);
    AddSkillLevelGuide(i, 9, 6);
    AddSkillLevelGuide(i, 9, 6);
    AddSkillLevelGuide(i, 43, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 22, 10);
    AddSkillLevelGuide(i, 53, 10);
//Ninja
    i++;
    // Slot 15. Ninja and Shinobi share pools and template, and their guides differ only at level
    // 6.
    Table[i].unitclass = "忍者";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 300;
    Table[i].desc = "高速度，敏捷以及魔法。";   
    Table[i].graphic = 156;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_RANGED;
    // Types 6 and 13 set checkforsecond, so with dualwieldOK true they lead to the three-category
    // draw. Type 14 leaves the left hand alone.
    Table[i].Weapons.Add(EquipGeneric(6,5));
    Table[i].Weapons.Add(EquipGeneric(13,3));
    Table[i].Weapons.Add(EquipGeneric(14,5));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    // Fourteen overrides on the archer base. Skills 7, 9, 43 and 56 reach SUPER at level 2, and
    // skill 25 reaches SUPER at level 4.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER); 
    Table[i].SkillTemplate.ChangeSkill(5, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(6, 1, ClassSkT.STAT_HIGH);   
    Table[i].SkillTemplate.ChangeSkill(11, 4, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(9, 2, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(43, 2, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(12, 5, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(23, 4, ClassSkT.STAT_HIGH);   
    Table[i].SkillTemplate.ChangeSkill(24, 4, ClassSkT.STAT_HIGH);   
    Table[i].SkillTemplate.ChangeSkill(25, 4, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(29, 7, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(30, 7, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(56, 2, ClassSkT.STAT_SUPER);    
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 56, 4);
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 25, 6);
    // Level 6 offers 25 or 5, a 1 in 2 split when both are missing.
    AddSkillLevelGuide(i, 5, 6);
    AddSkillLevelGuide(i, 12, 8);
    AddSkillLevelGuide(i, 43, 8);
    AddSkillLevelGuide(i, 10, 10);
    AddSkillLevelGuide(i, 11, 10);
//Shinobi    
    i++;
    // Slot 16. Shares pools and template with Ninja.
    Table[i].unitclass = "Shinobi";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 300;
    Table[i].desc = "人类忍者。";   
    Table[i].graphic = 120;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_RANGED;
    Table[i].Weapons.Add(EquipGeneric(6,5));
    Table[i].Weapons.Add(EquipGeneric(13,3));
    Table[i].Weapons.Add(EquipGeneric(14,5));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER); 
    Table[i].SkillTemplate.ChangeSkill(5, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(6, 1, ClassSkT.STAT_HIGH);   
    Table[i].SkillTemplate.ChangeSkill(11, 4, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(9, 2, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(43, 2, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(12, 5, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(23, 4, ClassSkT.STAT_HIGH);   
    Table[i].SkillTemplate.ChangeSkill(24, 4, ClassSkT.STAT_HIGH);   
    Table[i].SkillTemplate.ChangeSkill(25, 4, ClassSkT.STAT_SUPER);   
    Table[i].SkillTemplate.ChangeSkill(29, 7, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(30, 7, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(56, 2, ClassSkT.STAT_SUPER);    
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 56, 4);
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 25, 6);
    // Registering 25 twice leaves skill 25 as the only level 6 entry, so it is certain there if
    // missing; Ninja splits that level with skill 5.
    AddSkillLevelGuide(i, 25, 6);
    AddSkillLevelGuide(i, 12, 8);
    AddSkillLevelGuide(i, 43, 8);
    AddSkillLevelGuide(i, 10, 10);
    AddSkillLevelGuide(i, 11, 10);
//Archer
    i++;
    // Slot 17. Archer and Longbowman share pools, template and guide, and differ in name,
    // description and graphic.
    Table[i].unitclass = "弓箭手";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "高敏捷与速度。";   
    Table[i].graphic = 9;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_RANGED;
    // Types 23 and 18 each have weight 1, so each lands in the right hand half the time and the
    // other fills the left.
    Table[i].Weapons.Add(EquipGeneric(23,1));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);     
    // Only skill 6 changes, from level 2 HIGH in the archer base to level 1 SUPER.
    Table[i].SkillTemplate.ChangeSkill(6, 1, ClassSkT.STAT_SUPER); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 9, 4);
    // Four pairs split the later levels: 9/53 at level 4, 43/38 at 6, 10/11 at 8 and 31/24 at 10.
    AddSkillLevelGuide(i, 53, 4);
    AddSkillLevelGuide(i, 43, 6);
    AddSkillLevelGuide(i, 38, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 31, 10);
    AddSkillLevelGuide(i, 24, 10);
//Longbowman
    i++;
    // Slot 18. Same data as Archer apart from name, description and graphic.
    Table[i].unitclass = "Longbowman";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类长弓手。";  
    Table[i].graphic = 93;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_RANGED;
    Table[i].Weapons.Add(EquipGeneric(23,1));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);     
    Table[i].SkillTemplate.ChangeSkill(6, 1, ClassSkT.STAT_SUPER); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 53, 4);
    AddSkillLevelGuide(i, 43, 6);
    AddSkillLevelGuide(i, 38, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 31, 10);
    AddSkillLevelGuide(i, 24, 10);
//Crossbowman
    i++;
    // Slot 19. Crossbowman and Arbalist share everything except name, description and graphic.
    // Unlike Archer, they draw armor type 24.
    Table[i].unitclass = "Crossbowman";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类弩手。";
    Table[i].graphic = 30;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_RANGED;
    Table[i].Weapons.Add(EquipGeneric(23,1));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);     
    // Skill 4 drops to LOW, skill 6 moves to level 1 SUPER, and skill 10 moves from level 5
    // AVERAGE to level 2 HIGH.
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(6, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(10, 2, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 5, 4);  
    AddSkillLevelGuide(i, 43, 6);
    AddSkillLevelGuide(i, 53, 6);
    // Skill 10 stands alone at level 8, while 9/5, 43/53 and 22/23 split levels 4, 6 and 10.
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 22, 10);
    AddSkillLevelGuide(i, 23, 10);
//Arbalist
    i++;
    // Slot 20. Same data as Crossbowman apart from name, description and graphic.
    Table[i].unitclass = "Arbalist";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类弓弩手。";
    Table[i].graphic = 3;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_RANGED;
    Table[i].Weapons.Add(EquipGeneric(23,1));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);     
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(6, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(10, 2, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 5, 4);  
    AddSkillLevelGuide(i, 43, 6);
    AddSkillLevelGuide(i, 53, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 22, 10);
    AddSkillLevelGuide(i, 23, 10);
//Amazon
    i++;
    // Slot 21. Ranged in combat category but built on the warrior base profile, with dualwieldOK
    // true.
    Table[i].unitclass = "亚马逊";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "良好的力量，防御以及魔法。";
    Table[i].graphic = 0;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_RANGED;
    // Weights 5, 5, 2 and 2 give a pool of 14. Types 6, 16 and 19 set checkforsecond and type 7
    // draws its left item directly, so any of these types can fill the left hand.
    Table[i].Weapons.Add(EquipGeneric(6,5));
    Table[i].Weapons.Add(EquipGeneric(7,5));
    Table[i].Weapons.Add(EquipGeneric(16,2));
    Table[i].Weapons.Add(EquipGeneric(19,2));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);     
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE);   
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE);      
    Table[i].SkillTemplate.ChangeSkill(5, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(11, 4, ClassSkT.STAT_AVERAGE);      
    Table[i].SkillTemplate.ChangeSkill(5, 3, ClassSkT.STAT_AVERAGE); 
    // Skill 7 moves to level 1 HIGH, and skill 12 moves from level 0 to level 5 HIGH. Skills 22,
    // 23 and 24 move from level 0 to level 3 AVERAGE.
    Table[i].SkillTemplate.ChangeSkill(7, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(12, 5, ClassSkT.STAT_HIGH);      
    Table[i].SkillTemplate.ChangeSkill(22, 3, ClassSkT.STAT_AVERAGE);       
    Table[i].SkillTemplate.ChangeSkill(23, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(24, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 6, ClassSkT.STAT_HIGH);      
    Table[i].SkillTemplate.ChangeSkill(32, 5, ClassSkT.STAT_AVERAGE);      
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 10 stands alone at level 4, and the pairs 23/24, 30/7 and 11/9 split levels 6, 8 and
    // 10.
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 10, 4);
    AddSkillLevelGuide(i, 10, 4);
    AddSkillLevelGuide(i, 23, 6);
    AddSkillLevelGuide(i, 24, 6);
    AddSkillLevelGuide(i, 30, 8);
    AddSkillLevelGuide(i, 7, 8);
    AddSkillLevelGuide(i, 11, 10);
    AddSkillLevelGuide(i, 9, 10);

//--------MAGIC------------------------
  
//Cleric
    i++;
    // Slot 22. Magic category with Is_Holy set.
    Table[i].unitclass = "Cleric";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类牧师。";   
    Table[i].graphic = 27;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Is_Holy = true;
    // Weights 5, 10, 10, 5 and 3 give a pool of 33. Types 19, 3 and 11 go through the category 12
    // check because dualwieldOK is false, and type 7 draws its own left item.
    Table[i].Weapons.Add(EquipGeneric(19,5));
    Table[i].Weapons.Add(EquipGeneric(4,10));
    Table[i].Weapons.Add(EquipGeneric(3,10));
    Table[i].Weapons.Add(EquipGeneric(11,5));
    Table[i].Weapons.Add(EquipGeneric(7,3));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    // Healer base with skill 28 moved from level 8 HIGH to level 1 SUPER. Skill 41 moves from
    // level 0 to level 8 HIGH, and skill 33 from level 5 HIGH to level 9 AVERAGE.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_HEALER);    
    Table[i].SkillTemplate.ChangeSkill(28, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(41, 8, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(33, 9, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 28, 1);
    AddSkillLevelGuide(i, 32, 2);
    AddSkillLevelGuide(i, 32, 2);
    AddSkillLevelGuide(i, 13, 4);
    AddSkillLevelGuide(i, 13, 4);   
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 10, 8);
    // Level 10 has three distinct entries, 39, 38 and 56, each picked with a 1 in 3 chance when
    // all are missing. The guide makes 15 calls but keeps 12 entries.
    AddSkillLevelGuide(i, 39, 10);
    AddSkillLevelGuide(i, 38, 10);
    AddSkillLevelGuide(i, 56, 10);
//Bishop
    i++;
    // Slot 23. Bishop and Archbishop share pools, template and guide.
    Table[i].unitclass = "主教";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类主教";   
    Table[i].graphic = 90;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Is_Holy = true;
    // Types 4 and 3, weight 10 each. Only type 3 sets checkforsecond.
    Table[i].Weapons.Add(EquipGeneric(4,10));
    Table[i].Weapons.Add(EquipGeneric(3,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_HEALER);    
    // Skill 13 moves to level 1 SUPER, skill 37 to level 2 SUPER, skill 33 to level 2 HIGH and
    // skill 26 to level 6 HIGH.
    Table[i].SkillTemplate.ChangeSkill(13, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(37, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(33, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(26, 6, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 33, 1);
    AddSkillLevelGuide(i, 37, 2);
    AddSkillLevelGuide(i, 37, 2);
    AddSkillLevelGuide(i, 13, 4);
    AddSkillLevelGuide(i, 14, 4);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 28, 8);
    // Level 8 offers three distinct skills, 28, 35 and 32, and level 10 offers 39, 38 and 56.
    AddSkillLevelGuide(i, 35, 8);
    AddSkillLevelGuide(i, 32, 8);
    AddSkillLevelGuide(i, 39, 10);
    AddSkillLevelGuide(i, 38, 10);
    AddSkillLevelGuide(i, 56, 10);
//Archbishop
    i++;
    // Slot 24. Same data as Bishop apart from name, description and graphic.
    Table[i].unitclass = "枢机主教";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类枢机主教";   
    Table[i].graphic = 6;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Is_Holy = true;
    Table[i].Weapons.Add(EquipGeneric(4,10));
    Table[i].Weapons.Add(EquipGeneric(3,10));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_HEALER);    
    Table[i].SkillTemplate.ChangeSkill(13, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(37, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(33, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(26, 6, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 33, 1);
    AddSkillLevelGuide(i, 37, 2);
    AddSkillLevelGuide(i, 37, 2);
    AddSkillLevelGuide(i, 13, 4);
    AddSkillLevelGuide(i, 14, 4);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 28, 8);
    AddSkillLevelGuide(i, 35, 8);
    AddSkillLevelGuide(i, 32, 8);
    AddSkillLevelGuide(i, 39, 10);
    AddSkillLevelGuide(i, 38, 10);
    AddSkillLevelGuide(i, 56, 10);
//Magician
    i++;
    // Slot 25.
    Table[i].unitclass = "法师";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "强大的攻击性魔法。";   
    Table[i].graphic = 177;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    // The only weapon is type 4, whose switch case leaves the left hand alone. Wizard, Sorcerer,
    // Sage and Druid use the same pool.
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    // Mage base with skill 12 moved from level 3 to level 1 SUPER, skill 23 from level 3 to level
    // 2 SUPER, and skill 27 from level 8 AVERAGE to level 6 HIGH.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    Table[i].SkillTemplate.ChangeSkill(12, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(23, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(27, 6, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 22, 1);
    AddSkillLevelGuide(i, 23, 2);
    AddSkillLevelGuide(i, 24, 2);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 12, 4);   
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 39, 8);
    AddSkillLevelGuide(i, 35, 8);
    // Level 10 offers four distinct skills, 27, 41, 26 and 36, each a 1 in 4 pick when all are
    // missing. Level 2 also splits between 23 and 24.
    AddSkillLevelGuide(i, 27, 10);
    AddSkillLevelGuide(i, 41, 10);
    AddSkillLevelGuide(i, 26, 10);
    AddSkillLevelGuide(i, 36, 10);
//Wizard
    i++;
    // Slot 26.
    Table[i].unitclass = "Wizard";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类巫师。";   
    Table[i].graphic = 108;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    // Differs from Magician's template by raising 24 instead of 23 at level 2 and scheduling 26
    // rather than 27 at level 6.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    Table[i].SkillTemplate.ChangeSkill(12, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(24, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(26, 6, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 11 is on level 1 here, and level 6 offers 25/38 where Magician repeats 11.
    AddSkillLevelGuide(i, 11, 1);
    AddSkillLevelGuide(i, 23, 2);
    AddSkillLevelGuide(i, 24, 2);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 12, 4);   
    AddSkillLevelGuide(i, 25, 6);
    AddSkillLevelGuide(i, 38, 6);
    AddSkillLevelGuide(i, 39, 8);
    AddSkillLevelGuide(i, 35, 8);
    AddSkillLevelGuide(i, 27, 10);
    AddSkillLevelGuide(i, 41, 10);
    AddSkillLevelGuide(i, 26, 10);
    AddSkillLevelGuide(i, 55, 10);
//Sorcerer
    i++;
    // Slot 27.
    Table[i].unitclass = "Sorcerer";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类术士。";    
    Table[i].graphic = 165;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    Table[i].SkillTemplate.ChangeSkill(12, 1, ClassSkT.STAT_SUPER); 
    // Adds skill 25 at level 2 SUPER and skill 14 at level 3 SUPER on top of skill 12 at level 1
    // SUPER.
    Table[i].SkillTemplate.ChangeSkill(25, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(14, 3, ClassSkT.STAT_SUPER); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 11, 1);
    AddSkillLevelGuide(i, 23, 2);
    AddSkillLevelGuide(i, 24, 2);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 12, 4);   
    AddSkillLevelGuide(i, 25, 6);
    AddSkillLevelGuide(i, 38, 6);
    AddSkillLevelGuide(i, 39, 8);
    AddSkillLevelGuide(i, 35, 8);
    AddSkillLevelGuide(i, 27, 10);
    AddSkillLevelGuide(i, 41, 10);
    AddSkillLevelGuide(i, 26, 10);
    // This last level 10 entry is the only difference from Wizard's guide: skill 56 instead of 55.
    AddSkillLevelGuide(i, 56, 10);
//Sage
    i++;
    // Slot 28. A mage class with Is_Holy set.
    Table[i].unitclass = "Sage";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类贤者。";   
    Table[i].graphic = 153;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Is_Holy = true;
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    // Skill 1 drops to TINY, while 3, 41, 14 and 26 get SUPER. Skill 27 is set to level 0, which
    // keeps it out of GetFullSkillListForLevelUp.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_TINY); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(12, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(41, 3, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(14, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(23, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 4, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(27, 0, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 18 is the class-specific level 1 entry and skill 41 stands alone at level 2. Level 6
    // holds three distinct skills: 39, 38 and 36.
    AddSkillLevelGuide(i, 18, 1);
    AddSkillLevelGuide(i, 41, 2);
    AddSkillLevelGuide(i, 41, 2);
    AddSkillLevelGuide(i, 14, 4);
    AddSkillLevelGuide(i, 12, 4);   
    AddSkillLevelGuide(i, 39, 6);
    AddSkillLevelGuide(i, 38, 6);
    AddSkillLevelGuide(i, 36, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 35, 8);
    AddSkillLevelGuide(i, 27, 10); 
    AddSkillLevelGuide(i, 26, 10); 
//Druid
    i++;
    // Slot 29.
    Table[i].unitclass = "德鲁伊";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "拥有变形能力的魔法师。";   
    Table[i].graphic = 189;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));  
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    // Skill 48 moves from level 0 to level 1 SUPER and skill 14 to level 2 HIGH, while skill 27 is
    // set to level 0.
    Table[i].SkillTemplate.ChangeSkill(48, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(12, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(41, 5, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(14, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(23, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(24, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 5, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(27, 0, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 48, 1);
    AddSkillLevelGuide(i, 24, 2);
    AddSkillLevelGuide(i, 25, 2);
    AddSkillLevelGuide(i, 41, 4);
    AddSkillLevelGuide(i, 41, 4); 
    AddSkillLevelGuide(i, 14, 6);
    AddSkillLevelGuide(i, 12, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 6, 8);
    // Level 10 offers four distinct skills, 31, 26, 10 and 8, each with a 1 in 4 chance when all
    // are missing.
    AddSkillLevelGuide(i, 31, 10); 
    AddSkillLevelGuide(i, 26, 10);
    AddSkillLevelGuide(i, 10, 10);
    AddSkillLevelGuide(i, 8, 10);
//Merchant
    i++;
    // Slot 30. Ranged class on the archer base.
    Table[i].unitclass = "Merchant";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类商人。";    
    Table[i].graphic = 123;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_RANGED;
    // Weights 1, 2 and 1 for types 13, 23 and 18. A 23 or 18 draw pairs the hands, and a 13 sets
    // checkforsecond.
    Table[i].Weapons.Add(EquipGeneric(13,1));
    Table[i].Weapons.Add(EquipGeneric(23,2));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);    
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(6, 3, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE); 
    // Skill 17 moves to level 1 SUPER, 9 to level 2 SUPER and 15 to level 3 SUPER. Skills 29 and
    // 30 become level 6 HIGH.
    Table[i].SkillTemplate.ChangeSkill(17, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(9, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(15, 3, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(38, 5, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(39, 5, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(29, 6, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(30, 6, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 17, 1);
    AddSkillLevelGuide(i, 6, 2);
    AddSkillLevelGuide(i, 6, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);   
    // The pairs 56/32, 11/35 and 22/36 split levels 6, 8 and 10.
    AddSkillLevelGuide(i, 56, 6);
    AddSkillLevelGuide(i, 32, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 35, 8);
    AddSkillLevelGuide(i, 22, 10);
    AddSkillLevelGuide(i, 36, 10);
//Scout
    i++;
    // Slot 31. The first RACE_GOBLIN class; melee in combat category, on the archer base.
    Table[i].unitclass = "Scout";
    Table[i].race = RACE_GOBLIN;
    Table[i].mobility = 300;
    Table[i].desc = "哥布林斥候。";    
    Table[i].graphic = 57;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MELEE;
    // Pool of 8: type 6 x3, 7 x2, 23 x2 and 18 x1.
    Table[i].Weapons.Add(EquipGeneric(6,3));
    Table[i].Weapons.Add(EquipGeneric(7,2));
    Table[i].Weapons.Add(EquipGeneric(23,2));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);    
    // Skill 43 moves from level 4 to level 5, skill 7 from level 5 LOW to level 1 HIGH, and skill
    // 32 from level 0 to level 4 HIGH.
    Table[i].SkillTemplate.ChangeSkill(43, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(5, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(32, 4, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 7, 1);   
    AddSkillLevelGuide(i, 6, 2);
    AddSkillLevelGuide(i, 6, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);   
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 5, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 35, 8);
    // Level 10 offers 32 and 43, which the template also schedules, at levels 4 and 5.
    AddSkillLevelGuide(i, 32, 10);
    AddSkillLevelGuide(i, 43, 10); 
//Raider
    i++;
    // Slot 32. Dual-wielding, with type 11 as the only weapon. It sets checkforsecond, so the left
    // hand is drawn from a pool holding only type 11 codes that pass the three-category filter.
    Table[i].unitclass = "Raider";
    Table[i].race = RACE_GOBLIN;
    Table[i].mobility = 200;
    Table[i].desc = "哥布林战士。";    
    Table[i].graphic = 69;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(11,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skill 1 rises to SUPER, and skill 37 moves from level 0 to level 4 HIGH.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(37, 4, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    // Skill 51 stands alone at level 2 and skill 8 at level 4. The pairs 10/42, 37/9 and 38/25
    // split levels 6, 8 and 10.
    AddSkillLevelGuide(i, 51, 2);
    AddSkillLevelGuide(i, 51, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);   
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 42, 6);
    AddSkillLevelGuide(i, 37, 8);
    AddSkillLevelGuide(i, 9, 8);
    AddSkillLevelGuide(i, 38, 10);
    AddSkillLevelGuide(i, 25, 10);
//Shaman 
    i++;
    // Slot 33. A goblin magic class on the mage base.
    Table[i].unitclass = "Shaman";
    Table[i].race = RACE_GOBLIN;
    Table[i].mobility = 200;
    Table[i].desc = "哥布林萨满。";  
    Table[i].graphic = 66;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    // Seven overrides. Skill 11 moves from level 2 to level 1 and stays HIGH, skill 24 moves to
    // level 2 HIGH, skill 31 moves from level 0 to level 4 HIGH, and skill 5 moves from level 6
    // LOW to level 3 AVERAGE.
    Table[i].SkillTemplate.ChangeSkill(11, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(24, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(12, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(31, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(5, 3, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 11, 1);
    AddSkillLevelGuide(i, 24, 2);
    AddSkillLevelGuide(i, 24, 2);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 12, 4);   
    // The pairs 56/31, 10/55 and 5/41 split levels 6, 8 and 10.
    AddSkillLevelGuide(i, 56, 6);
    AddSkillLevelGuide(i, 31, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 55, 8);
    AddSkillLevelGuide(i, 5, 10);
    AddSkillLevelGuide(i, 41, 10);
//Sniper
    i++;
    // Slot 34. A goblin ranged class with armor type 24.
    Table[i].unitclass = "Sniper";
    Table[i].race = RACE_GOBLIN;
    Table[i].mobility = 200;
    Table[i].desc = "哥布林神射手。"; 
    Table[i].graphic = 60;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_RANGED;
    Table[i].Weapons.Add(EquipGeneric(23,1));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);    
    // Skill 43 moves to level 1 HIGH, and skill 31 moves from level 0 to level 1 AVERAGE. The
    // guide itself offers 43 only at level 6.
    Table[i].SkillTemplate.ChangeSkill(43, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(31, 1, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    // The pairs 9/5, 43/56, 53/11 and 22/35 split levels 4 to 10.
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 5, 4);   
    AddSkillLevelGuide(i, 43, 6);
    AddSkillLevelGuide(i, 56, 6);
    AddSkillLevelGuide(i, 53, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 22, 10);
    AddSkillLevelGuide(i, 35, 10);
//Skeleton
    i++;
    // Slot 35. The first RACE_UNDEAD class.
    Table[i].unitclass = "骷髅";
    Table[i].race = RACE_UNDEAD;
    Table[i].mobility = 300;
    Table[i].desc = "亡灵骷髅。";    
    Table[i].graphic = 159;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(6,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE); 
    // Skill 36 moves from level 0 to level 1 SUPER, skill 6 from level 5 to level 2 HIGH, and
    // skill 29 from level 0 to level 4 HIGH.
    Table[i].SkillTemplate.ChangeSkill(36, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(6, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(29, 4, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 36 is the class-specific level 1 entry. Skills 5 and 8 stand alone at levels 2 and 4,
    // and the pairs 6/7, 9/10 and 56/35 split the rest.
    AddSkillLevelGuide(i, 36, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);   
    AddSkillLevelGuide(i, 6, 6);
    AddSkillLevelGuide(i, 7, 6);
    AddSkillLevelGuide(i, 9, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 56, 10);
    AddSkillLevelGuide(i, 35, 10);
//Zombie
    i++;
    // Slot 36. dualwieldOK is true, but the only weapon, type 10, hits a switch case that leaves
    // the left hand alone.
    Table[i].unitclass = "僵尸";
    Table[i].race = RACE_UNDEAD;
    Table[i].mobility = 200;
    Table[i].desc = "亡灵僵尸。";   
    Table[i].graphic = 183;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(10,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skill 1 rises to SUPER, skill 5 moves to level 1 HIGH, skill 11 moves from level 6 LOW to
    // level 2 HIGH, and skills 19 and 38 are scheduled at levels 7 and 5 HIGH.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(5, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(11, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(19, 7, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(38, 5, ClassSkT.STAT_HIGH);    
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 11, 4);
    AddSkillLevelGuide(i, 11, 4);
    // Skill 11 stands alone at level 4. The pairs 51/10, 9/19 and 42/38 split levels 6, 8 and 10.
    AddSkillLevelGuide(i, 51, 6);
    AddSkillLevelGuide(i, 10, 6);   
    AddSkillLevelGuide(i, 9, 8);
    AddSkillLevelGuide(i, 19, 8);
    AddSkillLevelGuide(i, 42, 10);
    AddSkillLevelGuide(i, 38, 10);
//Wraith
    i++;
    // Slot 37. Wraith and Phantom share pools and guide. Their templates differ only in skill 4,
    // HIGH on Phantom, and skill 11, HIGH on Wraith.
    Table[i].unitclass = "Wraith";
    Table[i].race = RACE_UNDEAD;
    Table[i].mobility = 300;
    Table[i].desc = "亡灵怒灵。";   
    Table[i].graphic = 180;
    Table[i].scale = 0.3f;
    // No helm, armor or boot slots and no pools for them, so AutoEquipUnit leaves those slots
    // cleared.
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Is_Flying = true;
    // Type 12 is the only weapon, so the left hand always gets a copy of the right-hand item.
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    // TYPE_DEFAULT base. Nearly every skill the profiles name is then set explicitly, mostly to
    // level 0 AVERAGE.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_DEFAULT);    
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(5, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(6, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(8, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(9, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(10, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(11, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(14, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(12, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(13, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(15, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(16, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(17, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(18, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(19, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(20, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(21, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(22, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(23, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(24, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(25, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(27, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(28, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(29, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(30, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(31, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(32, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(33, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(34, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(35, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(36, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(37, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(55, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(56, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(38, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(39, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(40, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(41, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(42, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(43, 0, ClassSkT.STAT_AVERAGE); 
    // Skill 44 is at level 1 SUPER, and skills 29 and 30 are at level 2 SUPER.
    Table[i].SkillTemplate.ChangeSkill(44, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(48, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(50, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(51, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(53, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(54, 0, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1); 
    AddSkillLevelGuide(i, 3, 1); 
    AddSkillLevelGuide(i, 4, 1); 
    AddSkillLevelGuide(i, 44, 1); 
    AddSkillLevelGuide(i, 6, 2); 
    AddSkillLevelGuide(i, 6, 2); 
    // Skills 6 and 5 stand alone at levels 2 and 6. The pairs 30/29, 55/8 and 43/11 split levels
    // 4, 8 and 10.
    AddSkillLevelGuide(i, 30, 4);                       
    AddSkillLevelGuide(i, 29, 4); 
    AddSkillLevelGuide(i, 5, 6);    
    AddSkillLevelGuide(i, 5, 6);  
    AddSkillLevelGuide(i, 55, 8);  
    AddSkillLevelGuide(i, 8, 8); 
    AddSkillLevelGuide(i, 43, 10);                     
    AddSkillLevelGuide(i, 11, 10);  
//Phantom
    i++;
    // Slot 38. Same pools and guide as Wraith.
    Table[i].unitclass = "Phantom";
    Table[i].race = RACE_UNDEAD;
    Table[i].mobility = 300;
    Table[i].desc = "亡灵幽影。";   
    Table[i].graphic = 141;
    Table[i].scale = 0.3f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Is_Flying = true;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_DEFAULT);    
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(5, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(6, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(8, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(9, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(10, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(11, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(14, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(12, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(13, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(15, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(16, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(17, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(18, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(19, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(20, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(21, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(22, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(23, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(24, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(25, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(27, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(28, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(29, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(30, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(31, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(32, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(33, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(34, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(35, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(36, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(37, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(55, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(56, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(38, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(39, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(40, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(41, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(42, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(43, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(44, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(48, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(50, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(51, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(53, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(54, 0, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1); 
    AddSkillLevelGuide(i, 3, 1); 
    AddSkillLevelGuide(i, 4, 1); 
    AddSkillLevelGuide(i, 44, 1); 
    AddSkillLevelGuide(i, 6, 2); 
    AddSkillLevelGuide(i, 6, 2); 
    AddSkillLevelGuide(i, 30, 4);                       
    AddSkillLevelGuide(i, 29, 4); 
    AddSkillLevelGuide(i, 5, 6);    
    AddSkillLevelGuide(i, 5, 6);  
    AddSkillLevelGuide(i, 55, 8);  
    AddSkillLevelGuide(i, 8, 8); 
    AddSkillLevelGuide(i, 43, 10);                     
    AddSkillLevelGuide(i, 11, 10);  
//Werewolf
    i++;
    // Slot 39. Werewolf and Wolf share graphic, scale 0.35 and pools, but differ in template and
    // guide.
    Table[i].unitclass = "Werewolf";
    Table[i].race = RACE_SHAPESHIFTER;
    Table[i].mobility = 300;
    Table[i].desc = "狼人变形者。";   
    Table[i].graphic = 174;
    Table[i].scale = 0.35f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    // Type 12 is the only weapon, so the left hand gets a copy of the right-hand item.
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skill 4 rises to SUPER, and skill 5 moves from level 2 to level 1 HIGH. Skill 43 moves from
    // level 0 to level 2 HIGH, skill 6 from level 5 to level 3 HIGH, and skill 26 from level 0 to
    // level 6. Skills 10 and 7 slow to level 5 AVERAGE.
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(5, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(43, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(6, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(10, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 6, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    // Skills 43, 6 and 8 stand alone at levels 2, 4 and 6. The pairs 11/51 and 9/7 split levels 8
    // and 10.
    AddSkillLevelGuide(i, 43, 2);
    AddSkillLevelGuide(i, 43, 2);
    AddSkillLevelGuide(i, 6, 4);
    AddSkillLevelGuide(i, 6, 4);   
    AddSkillLevelGuide(i, 8, 6);
    AddSkillLevelGuide(i, 8, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 51, 8);
    AddSkillLevelGuide(i, 9, 10);
    AddSkillLevelGuide(i, 7, 10);   
//Wolf
    i++;
    // Slot 40.
    Table[i].unitclass = "狼";
    Table[i].race = RACE_SHAPESHIFTER;
    Table[i].mobility = 300;
    Table[i].desc = "狼人。";   
    Table[i].graphic = 174;
    Table[i].scale = 0.35f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(5, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(8, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(43, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(6, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(10, 5, ClassSkT.STAT_AVERAGE); 
    // Skill 7 moves from level 3 HIGH to level 2 SUPER, and skill 25 moves from level 0 to level 5
    // AVERAGE.
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(25, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 6, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    // Skill 7 is first registered at level 4, so the later call for skill 7 at level 10 is dropped
    // and level 10 offers only skill 9.
    AddSkillLevelGuide(i, 7, 4);
    AddSkillLevelGuide(i, 7, 4);   
    AddSkillLevelGuide(i, 51, 6);
    AddSkillLevelGuide(i, 51, 6);
    AddSkillLevelGuide(i, 25, 8);
    AddSkillLevelGuide(i, 26, 8);
    AddSkillLevelGuide(i, 9, 10);
    AddSkillLevelGuide(i, 7, 10);  
//Cyclops
    i++;
    // Slot 41. A RACE_GIANT melee class on the archer base, with scale 0.4.
    Table[i].unitclass = "Cyclops";
    Table[i].race = RACE_GIANT;
    Table[i].mobility = 200;
    Table[i].desc = "独眼巨人。"; 
    Table[i].graphic = 186;
    Table[i].scale = 0.4f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    // The only weapon, type 14, hits a switch case that leaves the left hand alone.
    Table[i].Weapons.Add(EquipGeneric(14,1)); 
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);    
    // Skill 1 rises to SUPER and skill 4 drops to LOW. Skills 5 and 8 go to level 2 HIGH and skill
    // 6 to level 3 HIGH, while 31, 32 and 33 are scheduled at levels 2, 3 and 5.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(5, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(8, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(6, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(10, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(42, 6, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(31, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(32, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(33, 5, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 6, 2);
    AddSkillLevelGuide(i, 6, 2);
    // Levels 2 to 8 each hold one distinct skill (6, 9, 8 and 10), so each is certain if missing;
    // 26/53 split level 10.
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 9, 4);   
    AddSkillLevelGuide(i, 8, 6);
    AddSkillLevelGuide(i, 8, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 26, 10);
    AddSkillLevelGuide(i, 53, 10);
//Vampire
    i++;
    // Slot 42. A flying undead class with mobility 400.
    Table[i].unitclass = "Vampire";
    Table[i].race = RACE_UNDEAD;
    Table[i].mobility = 400;
    Table[i].desc = "亡灵吸血鬼。";   
    Table[i].graphic = 171;
    Table[i].scale = 0.3f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Is_Flying = true;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_DEFAULT);    
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(5, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(6, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(8, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(9, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(10, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(11, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(14, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(12, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(13, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(15, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(16, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(17, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(18, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(19, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(20, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(21, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(22, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(23, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(24, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(25, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(27, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(28, 0, ClassSkT.STAT_AVERAGE); 
    // Skills 29 and 44 are set to level 1 SUPER on the TYPE_DEFAULT base.
    Table[i].SkillTemplate.ChangeSkill(29, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(30, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(31, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(32, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(33, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(34, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(35, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(36, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(37, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(55, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(56, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(38, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(39, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(40, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(41, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(42, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(43, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(44, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(48, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(50, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(51, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(53, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(54, 0, ClassSkT.STAT_AVERAGE);
    AddSkillLevelGuide(i, 1, 1); 
    AddSkillLevelGuide(i, 3, 1); 
    AddSkillLevelGuide(i, 4, 1); 
    // Skill 29 is the class-specific level 1 entry. Skills 6, 5 and 8 stand alone at levels 2, 4
    // and 6, and the pairs 11/10 and 51/43 follow.
    AddSkillLevelGuide(i, 29, 1); 
    AddSkillLevelGuide(i, 6, 2); 
    AddSkillLevelGuide(i, 6, 2); 
    AddSkillLevelGuide(i, 5, 4); 
    AddSkillLevelGuide(i, 5, 4); 
    AddSkillLevelGuide(i, 8, 6);
    AddSkillLevelGuide(i, 8, 6); 
    AddSkillLevelGuide(i, 11, 8);  
    AddSkillLevelGuide(i, 10, 8); 
    AddSkillLevelGuide(i, 51, 10); 
    AddSkillLevelGuide(i, 43, 10); 
//Lich
    i++;
    // Slot 43.
    Table[i].unitclass = "巫妖";
    Table[i].race = RACE_UNDEAD;
    Table[i].mobility = 200;
    Table[i].desc = "亡灵巫妖。";    
    Table[i].graphic = 102;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,2));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    // Skill 27 moves to level 2 SUPER, and skills 22 and 26 drop to level 0. Skills 29, 30 and 44
    // are scheduled at levels 4, 3 and 3.
    Table[i].SkillTemplate.ChangeSkill(11, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(27, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(22, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 0, ClassSkT.STAT_AVERAGE);    
    Table[i].SkillTemplate.ChangeSkill(29, 4, ClassSkT.STAT_AVERAGE);    
    Table[i].SkillTemplate.ChangeSkill(30, 3, ClassSkT.STAT_HIGH);    
    Table[i].SkillTemplate.ChangeSkill(44, 3, ClassSkT.STAT_HIGH);    
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 11, 1);
    // Skills 12 and 20 stand alone at levels 4 and 6. The pairs 25/27, 36/30 and 55/38 split
    // levels 2, 8 and 10.
    AddSkillLevelGuide(i, 25, 2);
    AddSkillLevelGuide(i, 27, 2);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 20, 6);
    AddSkillLevelGuide(i, 20, 6);
    AddSkillLevelGuide(i, 36, 8);
    AddSkillLevelGuide(i, 30, 8);
    AddSkillLevelGuide(i, 55, 10);
    AddSkillLevelGuide(i, 38, 10);
//Cultist
    i++;
    // Slot 44. A human magic class on the mage base.
    Table[i].unitclass = "Cultist";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "人类异教徒"; 
    Table[i].graphic = 36;
    Table[i].scale = 0.3f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    // Skill 11 is at level 1 HIGH and skill 23 at level 2 SUPER, while 22 and 26 drop to level 0.
    // Skills 31, 32, 33 and 41 are scheduled at levels 4 to 6.
    Table[i].SkillTemplate.ChangeSkill(11, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(23, 2, ClassSkT.STAT_SUPER);
    Table[i].SkillTemplate.ChangeSkill(22, 0, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(26, 0, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(31, 4, ClassSkT.STAT_AVERAGE);
    Table[i].SkillTemplate.ChangeSkill(32, 5, ClassSkT.STAT_HIGH);
    Table[i].SkillTemplate.ChangeSkill(33, 6, ClassSkT.STAT_HIGH);
    Table[i].SkillTemplate.ChangeSkill(41, 6, ClassSkT.STAT_HIGH);
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 11, 1);
    AddSkillLevelGuide(i, 23, 2);
    AddSkillLevelGuide(i, 23, 2);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 12, 4);   
    // The pairs 36/31, 6/56 and 41/35 split levels 6, 8 and 10.
    AddSkillLevelGuide(i, 36, 6);
    AddSkillLevelGuide(i, 31, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 56, 8);
    AddSkillLevelGuide(i, 41, 10);
    AddSkillLevelGuide(i, 35, 10);
//Tile
    i++;
    // Slot 45. The RACE_GOLEM class, with scale 0.4. It has no ring entries, so it never receives
    // charms.
    Table[i].unitclass = "魔像";
    Table[i].race = RACE_GOLEM;
    Table[i].mobility = 200;
    Table[i].desc = "复苏的魔像。";   
    Table[i].graphic = 72;
    Table[i].scale = 0.4f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_TINY); 
    // Skill 11 moves to level 2 with EXTREME, while skill 4 drops to TINY.
    Table[i].SkillTemplate.ChangeSkill(11, 2, ClassSkT.STAT_EXTREME); 
    Table[i].SkillTemplate.ChangeSkill(10, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 6, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(38, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(39, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(31, 5, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 10 is the class-specific level 1 entry. Skills 5, 8 and 11 stand alone at levels 2, 4
    // and 6, and 6/7 and 38/39 split levels 8 and 10.
    AddSkillLevelGuide(i, 10, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);   
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 7, 8);
    AddSkillLevelGuide(i, 38, 10);
    AddSkillLevelGuide(i, 39, 10);
//Windragon
    i++;
    // Slot 46. A flying class on the dragon profile, with no ring entries, so it never receives
    // charms.
    Table[i].unitclass = "Wind Dragon";
    Table[i].race = RACE_DRAGON;
    Table[i].mobility = 300;
    Table[i].desc = "风龙。";   
    Table[i].graphic = 162;
    Table[i].scale = 0.4f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Is_Flying = true;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_DRAGON);    
    // Only skills 4, 6 and 25 change. The DRAGON profile already gives skill 1 EXTREME and skill
    // 21 SUPER at level 1, and skills 5 and 18 SUPER at level 2.
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(6, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(25, 4, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 21 is the class-specific level 1 entry. Every later level holds one distinct skill (5,
    // 8, 11, 6 and 51), so the guide is fully determined.
    AddSkillLevelGuide(i, 21, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);   
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 51, 10);
    AddSkillLevelGuide(i, 51, 10);
//Earthdragon
    i++;
    // Slot 47. A melee class on the dragon profile, with no ring entries.
    Table[i].unitclass = "地龙";
    Table[i].race = RACE_DRAGON;
    Table[i].mobility = 200;
    Table[i].desc = "地龙。";   
    Table[i].graphic = 51;
    Table[i].scale = 0.4f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_DRAGON);    
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(26, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(33, 5, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 21, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);   
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    // The pair 9/7 splits level 8, and skill 26 stands alone at level 10.
    AddSkillLevelGuide(i, 9, 8);
    AddSkillLevelGuide(i, 7, 8);
    AddSkillLevelGuide(i, 26, 10);
    AddSkillLevelGuide(i, 26, 10);
//Troll
    i++;
    // Slot 48. dualwieldOK is true.
    Table[i].unitclass = "Troll";
    Table[i].race = RACE_TROLL;
    Table[i].mobility = 200;
    Table[i].desc = "巨魔。";   
    Table[i].graphic = 168;
    Table[i].scale = 0.4f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    // Pool of 4: type 26 x2, 19 x1 and 11 x1. Each of these sets checkforsecond, so every draw
    // leads to the three-category left draw.
    Table[i].Weapons.Add(EquipGeneric(26,2));
    Table[i].Weapons.Add(EquipGeneric(19,1));
    Table[i].Weapons.Add(EquipGeneric(11,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skill 4 drops to LOW and skill 1 rises to SUPER. Skills 43, 19, 13 and 37 move from level 0
    // to level 5, and skill 31 moves from level 7 to level 4.
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(43, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(19, 5, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(13, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(31, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(37, 5, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    // Skill 19 is the class-specific level 1 entry. The pairs 9/31 and 10/11 split levels 8 and
    // 10.
    AddSkillLevelGuide(i, 19, 1);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 5, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);   
    AddSkillLevelGuide(i, 6, 6);
    AddSkillLevelGuide(i, 6, 6);
    AddSkillLevelGuide(i, 9, 8);
    AddSkillLevelGuide(i, 31, 8);
    AddSkillLevelGuide(i, 10, 10);
    AddSkillLevelGuide(i, 11, 10);
//Hellfrog
    i++;
    // Slot 49. The RACE_AMPHIBIAN class, with no ring entries.
    Table[i].unitclass = "Hellfrog";
    Table[i].race = RACE_AMPHIBIAN;
    Table[i].mobility = 300;
    Table[i].desc = "地狱青蛙。";    
    Table[i].graphic = 42;
    Table[i].scale = 0.35f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].combattype = CAT_MELEE;
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);    
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(43, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(19, 7, ClassSkT.STAT_AVERAGE); 
    // Skill 21 moves from level 0 to level 3 HIGH. Skills 24 and 29 are scheduled at level 4, and
    // 19 and 26 at level 7.
    Table[i].SkillTemplate.ChangeSkill(21, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(24, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(26, 7, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(29, 4, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 21, 2);
    AddSkillLevelGuide(i, 21, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 5, 6);
    AddSkillLevelGuide(i, 5, 6);
    AddSkillLevelGuide(i, 43, 8);
    AddSkillLevelGuide(i, 43, 8);
    // Level 10 offers three distinct skills, 56, 11 and 29, each a 1 in 3 pick when all are
    // missing.
    AddSkillLevelGuide(i, 56, 10); 
    AddSkillLevelGuide(i, 11, 10);
    AddSkillLevelGuide(i, 29, 10);
//Demon
    i++;
    // Slot 50. A flying magic class with mobility 400.
    Table[i].unitclass = "Demon";
    Table[i].race = RACE_DEMON;
    Table[i].mobility = 400;
    Table[i].desc = "恶魔。";   
    Table[i].graphic = 45;
    Table[i].scale = 0.35f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Is_Flying = true;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    // Eleven overrides on the mage base. Skills 4, 6, 12, 23, 27 and 30 get HIGH, and skill 24
    // drops to level 0.
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(6, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(11, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(43, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(14, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(12, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(23, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(24, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(27, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(29, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(30, 4, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 23, 2);
    AddSkillLevelGuide(i, 23, 2);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 12, 4);   
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 11, 6);
    AddSkillLevelGuide(i, 35, 8);
    AddSkillLevelGuide(i, 55, 8);
    // Level 10 offers four distinct skills, 27, 25, 30 and 38, each a 1 in 4 pick when all are
    // missing.
    AddSkillLevelGuide(i, 27, 10);
    AddSkillLevelGuide(i, 25, 10);
    AddSkillLevelGuide(i, 30, 10);
    AddSkillLevelGuide(i, 38, 10);
//Minotaur
    i++;
    // Slot 51. The RACE_MONSTER class, with dualwieldOK true.
    Table[i].unitclass = "Minotaur";
    Table[i].race = RACE_MONSTER;
    Table[i].mobility = 200;
    Table[i].desc = "牛头人。"; 
    Table[i].graphic = 111;
    Table[i].scale = 0.4f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    // Pool of 5: type 19 x3, 26 x1 and 10 x1. Types 19 and 26 set checkforsecond, while type 10
    // leaves the left hand alone.
    Table[i].Weapons.Add(EquipGeneric(19,3));
    Table[i].Weapons.Add(EquipGeneric(26,1));
    Table[i].Weapons.Add(EquipGeneric(10,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skill 1 rises to SUPER and skill 9 moves to level 2 HIGH. Skills 23, 26, 33 and 38 are
    // scheduled at levels 5, 8, 5 and 4.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(9, 2, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(23, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 8, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(33, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(38, 4, ClassSkT.STAT_AVERAGE); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 10, 2);
    AddSkillLevelGuide(i, 10, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 42, 6);
    AddSkillLevelGuide(i, 42, 6);
    AddSkillLevelGuide(i, 51, 8);
    AddSkillLevelGuide(i, 9, 8);
    // Level 10 lists four distinct skills, 7, 11, 37 and 38, each a 1 in 4 pick when all are
    // missing.
    AddSkillLevelGuide(i, 7, 10);
    AddSkillLevelGuide(i, 11, 10);
    AddSkillLevelGuide(i, 37, 10);
    AddSkillLevelGuide(i, 38, 10);
//Robber 
    i++;
    // Slot 52. Its guide stops at level 8, so AutoLevelUnit offers it nothing at level 10.
    Table[i].unitclass = "Robber";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 300;
    Table[i].desc = "劫匪。"; 
    Table[i].graphic = 147;
    Table[i].scale = 0.4f;
    Table[i].combattype = CAT_RANGED;
    Table[i].Weapons.Add(EquipGeneric(23,1));
    Table[i].Weapons.Add(EquipGeneric(18,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_ARCHER);    
    // Skill 1 rises to SUPER, skill 4 to AVERAGE, and skill 9 moves to level 2 HIGH.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(9, 2, ClassSkT.STAT_HIGH); 
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 6, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 9, 4);
    AddSkillLevelGuide(i, 31, 6);
    AddSkillLevelGuide(i, 31, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 11, 8);
//Chief
    i++;
    // Slot 53. A goblin class with scale 0.5, and dualwieldOK set to false explicitly.
    Table[i].unitclass = "Chief";
    Table[i].race = RACE_GOBLIN;
    Table[i].mobility = 200;
    Table[i].desc = "首领。"; 
    Table[i].graphic = 63;
    Table[i].scale = 0.5f;
    Table[i].dualwieldOK = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(26,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_EXTREME); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(37, 2, ClassSkT.STAT_HIGH); 
    // Each level from 2 to 10 holds a single distinct skill (8, 10, 37, 51 and 9), so the guide is
    // fully determined.
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 10, 4);
    AddSkillLevelGuide(i, 10, 4);
    AddSkillLevelGuide(i, 37, 6);
    AddSkillLevelGuide(i, 37, 6);
    AddSkillLevelGuide(i, 51, 8);
    AddSkillLevelGuide(i, 51, 8);
    AddSkillLevelGuide(i, 9, 10);
    AddSkillLevelGuide(i, 9, 10);
//Necromancer
    i++;
    // Slot 54. A human magic class on the mage base, changed only to make skills 1 and 11 level 1
    // HIGH.
    Table[i].unitclass = "Necromancer";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 200;
    Table[i].desc = "亡灵法师。"; 
    Table[i].graphic = 117;
    Table[i].scale = 0.4f;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(4,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(21,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(11, 1, ClassSkT.STAT_HIGH); 
    // Each level from 2 to 10 holds a single distinct skill (27, 12, 20, 6 and 29).
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 11, 1);
    AddSkillLevelGuide(i, 27, 2);
    AddSkillLevelGuide(i, 27, 2);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 12, 4);
    AddSkillLevelGuide(i, 20, 6);
    AddSkillLevelGuide(i, 20, 6);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 6, 8);
    AddSkillLevelGuide(i, 29, 10);
    AddSkillLevelGuide(i, 29, 10);
//King
    i++;
    // Slot 55. A melee class with mobility 300 and scale 0.5.
    Table[i].unitclass = "King";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 300;
    Table[i].desc = "国王。";
    Table[i].graphic = 96;
    Table[i].scale = 0.5f;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(6,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skills 1, 7 and 17 get EXTREME at levels 1 to 2, and skill 33 moves to level 5 HIGH.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_EXTREME); 
    Table[i].SkillTemplate.ChangeSkill(11, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_EXTREME); 
    Table[i].SkillTemplate.ChangeSkill(33, 5, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(17, 2, ClassSkT.STAT_EXTREME); 
    // Skills 8, 33, 7 and 10 stand alone at levels 2 to 8, and 6/11 split level 10.
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 33, 4);
    AddSkillLevelGuide(i, 33, 4);
    AddSkillLevelGuide(i, 7, 6);
    AddSkillLevelGuide(i, 7, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 6, 10);
    AddSkillLevelGuide(i, 11, 10);
//Baron
    i++;
    // Slot 56. dualwieldOK is true, but the only weapon is type 6.
    Table[i].unitclass = "Baron";
    Table[i].race = RACE_HUMAN;
    Table[i].mobility = 300;
    Table[i].desc = "公爵。"; 
    Table[i].graphic = 150;
    Table[i].scale = 0.3f;
    Table[i].dualwieldOK = true;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(6,1));
    Table[i].Helms.Add(EquipGeneric(17,1));
    Table[i].Armor.Add(EquipGeneric(24,1));
    Table[i].Boots.Add(EquipGeneric(15,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skills 1 and 7 get SUPER. Skill 9 moves to level 4 HIGH and skill 37 from level 0 to level 4
    // HIGH.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(11, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(9, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(37, 4, ClassSkT.STAT_HIGH); 
    // Levels 2 to 10 each hold one distinct skill (8, 37, 7, 10 and 51).
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 37, 4);
    AddSkillLevelGuide(i, 37, 4);
    AddSkillLevelGuide(i, 7, 6);
    AddSkillLevelGuide(i, 7, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 51, 10);
    AddSkillLevelGuide(i, 51, 10);
//Dragon
    i++;
    // Slot 57. A melee class on the dragon profile, with scale 0.5 and no ring entries.
    Table[i].unitclass = "Chaos Dragon";
    Table[i].race = RACE_DRAGON;
    Table[i].mobility = 200;
    Table[i].desc = "混沌龙。"; 
    Table[i].graphic = 87;
    Table[i].scale = 0.5f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_DRAGON);    
    // Skill 1 keeps EXTREME, skill 3 rises to SUPER, and skill 26 moves from level 0 to level 2
    // SUPER.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_EXTREME); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(26, 2, ClassSkT.STAT_SUPER); 
    // Levels 2 to 10 each hold one distinct skill (8, 21, 10, 11 and 26).
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 8, 2);
    AddSkillLevelGuide(i, 21, 4);
    AddSkillLevelGuide(i, 21, 4);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 26, 10);
    AddSkillLevelGuide(i, 26, 10);
//Lich Queen
    i++;
    // Slot 58. A RACE_WITCH magic class on the mage base.
    Table[i].unitclass = "Arch Witch";
    Table[i].race = RACE_WITCH;
    Table[i].mobility = 200;
    Table[i].desc = "女巫。"; 
    Table[i].graphic = 15;
    Table[i].scale = 0.5f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_MAGE);    
    // Thirteen overrides. Skills 1 and 3 rise to SUPER, skill 41 moves to level 1 HIGH, and skill
    // 19 is scheduled at level 8 HIGH.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(5, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(6, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(8, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 5, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(9, 5, ClassSkT.STAT_LOW); 
    Table[i].SkillTemplate.ChangeSkill(10, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(11, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(25, 5, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(41, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(19, 8, ClassSkT.STAT_HIGH); 
    // Skill 41 is the class-specific level 1 entry. Levels 2 to 10 each hold one distinct skill
    // (11, 25, 10, 19 and 20).
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 41, 1);
    AddSkillLevelGuide(i, 11, 2);
    AddSkillLevelGuide(i, 11, 2);
    AddSkillLevelGuide(i, 25, 4);
    AddSkillLevelGuide(i, 25, 4);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 19, 8);
    AddSkillLevelGuide(i, 19, 8);
    AddSkillLevelGuide(i, 20, 10);
    AddSkillLevelGuide(i, 20, 10);
//Queen
    i++;
    // Slot 59. Mobility 100 is the lowest in the table, and the class has no ring entries.
    Table[i].unitclass = "Head";
    Table[i].race = RACE_WITCH;
    Table[i].mobility = 100;
    Table[i].desc = "女巫。"; 
    Table[i].graphic = 84;
    Table[i].scale = 0.5f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MAGIC;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    // TYPE_DEFAULT base with nearly every skill set explicitly. Skill 1 is EXTREME, skills 29 and
    // 44 are level 1 SUPER, and skill 20 is scheduled at level 6 HIGH.
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_DEFAULT);    
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_EXTREME); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(5, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(6, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(8, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(7, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(9, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(10, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(11, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(14, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(12, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(13, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(15, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(16, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(17, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(18, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(19, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(20, 6, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(21, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(22, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(23, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(24, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(25, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(26, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(27, 3, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(28, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(29, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(30, 2, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(31, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(32, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(33, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(34, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(35, 5, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(36, 4, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(37, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(55, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(56, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(38, 3, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(39, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(40, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(41, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(42, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(43, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(44, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(48, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(50, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(51, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(53, 0, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(54, 0, ClassSkT.STAT_AVERAGE); 
    // Skill 21 is the class-specific level 1 entry. Levels 2 to 10 each hold one distinct skill
    // (27, 19, 10, 11 and 20).
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 21, 1);
    AddSkillLevelGuide(i, 27, 2);
    AddSkillLevelGuide(i, 27, 2);
    AddSkillLevelGuide(i, 19, 4);
    AddSkillLevelGuide(i, 19, 4);   
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 20, 10);
    AddSkillLevelGuide(i, 20, 10);
//RightHand
    i++;
    // Slot 60. A RACE_WITCH melee class whose only weapon, type 12, is copied into the left hand.
    Table[i].unitclass = "Right Hand";
    Table[i].race = RACE_WITCH;
    Table[i].mobility = 300;
    Table[i].desc = "女巫。"; 
    Table[i].graphic = 78;
    Table[i].scale = 0.5f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skills 4 and 5 get EXTREME at level 1, and skills 6, 35 and 43 get SUPER at level 2.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_EXTREME); 
    Table[i].SkillTemplate.ChangeSkill(6, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(35, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(43, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(5, 1, ClassSkT.STAT_EXTREME); 
    // Levels 2 to 10 each hold one distinct skill (35, 8, 43, 10 and 51).
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 35, 2);
    AddSkillLevelGuide(i, 35, 2);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 8, 4);
    AddSkillLevelGuide(i, 43, 6);
    AddSkillLevelGuide(i, 43, 6);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 10, 8);
    AddSkillLevelGuide(i, 51, 10);
    AddSkillLevelGuide(i, 51, 10);
//LeftHand
    i++;
    // Slot 61, the last configured slot; every later slot keeps its fresh defaults.
    Table[i].unitclass = "Left Hand";
    Table[i].race = RACE_WITCH;
    Table[i].mobility = 300;
    Table[i].desc = "女巫。"; 
    Table[i].graphic = 81;
    Table[i].scale = 0.5f;
    Table[i].canequip_head = false;
    Table[i].canequip_body = false;
    Table[i].canequip_feet = false;
    Table[i].combattype = CAT_MELEE;
    Table[i].Weapons.Add(EquipGeneric(12,1));
    Table[i].Ring1.Add(EquipGeneric(9,1));
    Table[i].Ring2.Add(EquipGeneric(9,1));
    Table[i].SkillTemplate.Create(ClassSkT.TYPE_WARRIOR);    
    // Skill 1 rises to SUPER. Skills 6, 11 and 43 are SUPER at level 2, and skill 33 is SUPER at
    // level 3.
    Table[i].SkillTemplate.ChangeSkill(1, 1, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(3, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(4, 1, ClassSkT.STAT_AVERAGE); 
    Table[i].SkillTemplate.ChangeSkill(6, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(11, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(43, 2, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(5, 1, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(33, 3, ClassSkT.STAT_SUPER); 
    Table[i].SkillTemplate.ChangeSkill(37, 4, ClassSkT.STAT_HIGH); 
    Table[i].SkillTemplate.ChangeSkill(38, 5, ClassSkT.STAT_HIGH); 
    // Levels 2 to 10 each hold one distinct skill (33, 43, 10, 11 and 38).
    AddSkillLevelGuide(i, 1, 1);
    AddSkillLevelGuide(i, 3, 1);
    AddSkillLevelGuide(i, 4, 1);
    AddSkillLevelGuide(i, 5, 1);
    AddSkillLevelGuide(i, 33, 2);
    AddSkillLevelGuide(i, 33, 2);
    AddSkillLevelGuide(i, 43, 4);
    AddSkillLevelGuide(i, 43, 4);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 10, 6);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 11, 8);
    AddSkillLevelGuide(i, 38, 10);
    AddSkillLevelGuide(i, 38, 10);
  }

}
