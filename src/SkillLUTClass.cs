/*
 * Builds a lookup table of skill and spell definitions, indexed by the byte ID constants declared
 * at the top of the class. SkillInfo holds one entry's display text, kind, targeting, category,
 * cost and range numbers, screen colours and effect list. Its field initializers supply the
 * defaults that every slot starts from. Init must run before Table is read: it fills every slot
 * with a fresh default SkillInfo, then overwrites selected fields of chosen IDs one block at a
 * time. Slots no block touches keep the defaults, and each description string is built from the
 * numbers set just above it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Nothing here is static, so each instance owns its own Table and needs its own Init call before
/// any entry is read.
/// </summary>
public class SkillLUTClass
{
    /// <summary>
    /// Length of Table. Every ID used as an index in Init must stay below 100, or the indexed write
    /// throws IndexOutOfRangeException. The largest ID used is 84. The byte type of the IDs would
    /// allow values up to 255, so an ID of 100 or more needs this raised as well.
    /// </summary>
    public const int TABLE_MAX = 100;

    /// <summary>
    /// Skill IDs double as Table indices. NONE (0) is never configured in Init, so slot 0 keeps a
    /// default SkillInfo. The numbers 2, 52, 59 to 79 and 85 to 99 have no constant, so those slots
    /// stay at their defaults too.
    /// </summary>
    public const byte NONE = 0;
    public const byte HEALTH = 1;
    public const byte MAGIC = 3;
    public const byte SPEED = 4;
    public const byte STRENGTH = 5;
    public const byte AGILITY = 6;
    public const byte REFLEXES = 7;
    public const byte AIM = 8;
    public const byte LUCK = 9;
    public const byte DEFENSE = 10;
    public const byte RESISTANCE = 11;
    public const byte SORCERY = 12;
    public const byte INVOCATION = 13;
    public const byte WIZARDRY = 14;
    public const byte ALCHEMY = 15;
    public const byte LOCKS = 16;
    public const byte WEALTH = 17;
    public const byte WISDOM = 18;
    public const byte HEALTH_REGEN = 19;
    public const byte MAGIC_REGEN = 20;
    public const byte BREATH = 21;
    public const byte BOLT = 22;
    public const byte FIRE = 23;
    public const byte ICE = 24;
    public const byte LIGHTNING = 25;
    public const byte EARTHQUAKE = 26;
    public const byte METEOR = 27;
    public const byte HOLY = 28;
    public const byte DRAIN = 29;
    public const byte SYPHON = 30;
    public const byte HEAL = 31;
    public const byte PURIFY = 32;
    public const byte MASSHEAL = 33;
    public const byte REVIVE = 34;
    public const byte DISPEL = 35;
    public const byte CURSE = 36;
    public const byte BLESS = 37;
    public const byte WALL = 38;
    public const byte SHIELD = 39;
    public const byte REANIMATE = 40;
    public const byte SUMMON = 41;
    public const byte BERSERK = 42;
    public const byte POISON = 43;
    public const byte LEECH = 44;
    public const byte SPELL_RANGE = 45;
    public const byte SPELL_AREA = 46;
    public const byte MOBILITY = 47;
    public const byte SHAPESHIFT_BEAR = 48;
    public const byte REVERT_FORM = 49;
    public const byte TOWN_GATE = 50;
    public const byte CLEAVE = 51;
    /// <summary>
    /// PIERCE jumps from 51 to 53, leaving slot 52 at its defaults.
    /// </summary>
    public const byte PIERCE = 53;
    public const byte CHARGE = 54;
    public const byte SLOW = 55;
    public const byte HASTE = 56;
    public const byte STUN = 57;
    public const byte PARALYZE = 58;
    /// <summary>
    /// The IDs from 80 up are configured in Init without ringname or used, so they keep the
    /// placeholder ringname and used false. Of these, only ROLANDLIGHTNINGPARTY sets level, and it
    /// sets it to 1, which is the default anyway.
    /// </summary>
    public const byte RESTOREMAGIC = 80;
    public const byte INCREASESKILL = 81;
    public const byte LEVELUP = 82;
    public const byte CHANGETOLICH = 83;
    public const byte ROLANDLIGHTNINGPARTY = 84;

    /// <summary>
    /// Values for SkillInfo.magiccostperstrength, stored as bytes but assigned to an int field. The
    /// field defaults to MAGIC_COST_INCREASE. TOWN_GATE is the only entry set to MAGIC_COST_REDUCE,
    /// and no entry in Init uses MAGIC_COST_SAME.
    /// </summary>
    public const byte MAGIC_COST_REDUCE = 0;
    public const byte MAGIC_COST_SAME = 1;
    public const byte MAGIC_COST_INCREASE = 2;

    /// <summary>
    /// Values for SkillInfo.type. They start at 1, and the field defaults to TYPE_PASSIVE, so a
    /// type of 0 never occurs in the table. Only MOBILITY uses TYPE_PASSIVE_HIDDEN.
    /// </summary>
    public const int TYPE_PASSIVE = 1;
    public const int TYPE_SPELL_MAP = 2;
    public const int TYPE_SPELL_COMBAT = 3;
    public const int TYPE_SPELL_EVERYWHERE = 4;
    public const int TYPE_PASSIVE_HIDDEN = 5;

    /// <summary>
    /// Values for SkillInfo.catagory. CAT_STAT is 0, the int default, so every entry that never
    /// sets catagory, including all the basic stats, ends up in it. CAT_SUMMON (12), CAT_ADDER (13)
    /// and CAT_WARP (14) are also the values Init stores in poweraddfromskill.
    /// </summary>
    public const int CAT_STAT = 0;
    public const int CAT_DAMAGE = 1;
    public const int CAT_HEAL = 2;
    public const int CAT_BUFF = 3;
    public const int CAT_DEBUFF = 4;
    public const int CAT_LEVELUP = 5;
    public const int CAT_DRAINHEALTH = 6;
    public const int CAT_DRAINMAGIC = 7;
    public const int CAT_RESTOREMAGIC = 8;
    public const int CAT_INCREASESKILL = 9;
    public const int CAT_CHANGETOLICH = 10;
    public const int CAT_HALVEHEALTH = 11;
    public const int CAT_SUMMON = 12;
    public const int CAT_ADDER = 13;
    public const int CAT_WARP = 14;
    public const int CAT_WEAPONSKILL = 15;
    /// <summary>
    /// Values for SkillInfo.targets. The field defaults to TARGETS_ALL_IGNORE_RANGE, which no block
    /// in Init assigns explicitly. TARGETS_ALL_IN_RANGE is used only by DISPEL, and
    /// TARGETS_ENEMIES_AROUND_HEX only by CLEAVE.
    /// </summary>
    public const int TARGETS_ALL_IN_RANGE = 1;
    public const int TARGETS_ALL_IGNORE_RANGE = 2;
    public const int TARGETS_ALLIES_IN_RANGE = 3;
    public const int TARGETS_ALLIES_IGNORE_RANGE = 4;
    public const int TARGETS_ENEMIES_IN_RANGE = 5;
    public const int TARGETS_ENEMIES_IGNORE_RANGE = 6;
    public const int TARGETS_EMPTY_BATTLE_HEX = 7;
    public const int TARGETS_ENEMIES_IN_LINE = 8;
    public const int TARGETS_SELF = 9;
    public const int TARGETS_ENEMIES_AROUND_HEX = 10;
    
    public const int SUMMON_LEVEL_DIVIDER = 45;
    public const int SUMMON_ITEM_DIVIDER = 140;

    public const byte levelupRed = 100;
    public const byte levelupGreen = 150;
    public const byte levelupBlue = 240;
    public const short MAX_SKILL_VALUE = 10000;

    /// <summary>
    /// The array starts as 100 null references. Reading a field such as Table[i].name before Init
    /// has run throws NullReferenceException. The field is public and not readonly, so callers can
    /// replace the array or its entries.
    /// </summary>
    public SkillInfo[] Table = new SkillInfo[TABLE_MAX];

    /// <summary>
    /// One table entry. The field initializers give each new instance its defaults, and Init
    /// overwrites only the fields a given ID needs. Any field not named in an ID's block keeps the
    /// value shown here.
    /// </summary>
    public class SkillInfo
    {
        /// <summary>
        /// Init keeps level between 1 and 3. The basic stats are 1, SORCERY, INVOCATION and
        /// WIZARDRY are 2, and both regeneration entries are 3.
        /// </summary>
        public byte level = 1;
        /// <summary>
        /// Init never changes learnable, so it is true for every slot.
        /// </summary>
        public bool learnable = true;
        /// <summary>
        /// Placeholder text that unconfigured slots keep. IDs 80 to 83 set a name and desc but not
        /// ringname, so their ringname stays at this default.
        /// </summary>
        public string name = "默认";
        public string ringname = "无";
        public string desc = "无";
        public int type = TYPE_PASSIVE;
        public int targets = TARGETS_ALL_IGNORE_RANGE;
        /// <summary>
        /// Defaults to 2. Init sets 0 only for CLEAVE and PIERCE, sets 2 explicitly for BOLT, and
        /// sets 1 for every other entry that assigns it, from BREATH through ROLANDLIGHTNINGPARTY.
        /// </summary>
        public int damagetype = 2;
        /// <summary>
        /// Defaults to 0, which is CAT_STAT.
        /// </summary>
        public int catagory;
        public int magiccostperstrength = MAGIC_COST_INCREASE;
        /// <summary>
        /// Init stores CAT_SUMMON, CAT_ADDER or CAT_WARP here, whose values 12, 13 and 14 are also
        /// the IDs of SORCERY, INVOCATION and WIZARDRY. In each entry the stored number matches the
        /// school its description names. For example, HOLY stores CAT_ADDER, which is 13, the
        /// INVOCATION ID.
        /// </summary>
        public int poweraddfromskill;
        /// <summary>
        /// Defaults to false. Most blocks set it true. REANIMATE sets false explicitly, while
        /// SPELL_RANGE, SPELL_AREA and every ID from 80 up never set it, so it stays false.
        /// </summary>
        public bool used;
        /// <summary>
        /// Set true only for HEALTH and MAGIC.
        /// </summary>
        public bool takesdamage;
        /// <summary>
        /// Set true only for BREATH, BOLT and EARTHQUAKE.
        /// </summary>
        public bool ignorecaster;
        /// <summary>
        /// Set true for HEAL, PURIFY, MASSHEAL, DISPEL, CURSE, BLESS, SLOW, HASTE and RESTOREMAGIC,
        /// but not for WALL or SHIELD.
        /// </summary>
        public bool donteffectemptyhexes;
        /// <summary>
        /// Defaults to four channels of 255. Every spell block replaces it with a newly constructed
        /// ByteColor.
        /// </summary>
        public ByteColor screentintcolor = new ByteColor(255, 255, 255, 255);
        /// <summary>
        /// Each SkillInfo gets its own list from this initializer, so the Add calls in Init never
        /// put colours into another ID's list. Configured list lengths range from 1 (REANIMATE) to
        /// 5.
        /// </summary>
        public List<ByteColor> unitflashcolors = new List<ByteColor>();
        /// <summary>
        /// The base number that most spell descriptions print. The buff and debuff spells leave it
        /// at 0 and print effectpower instead.
        /// </summary>
        public int power;
        /// <summary>
        /// An integer shown with a percent sign in descriptions. It is 0 for most entries, and
        /// EARTHQUAKE is the only entry with a negative value.
        /// </summary>
        public int powerfalloffperhex;
        public int magicbase;
        public int rangebase;
        public int areabase;
        /// <summary>
        /// Defaults to 5000, far above every explicit value, which range from 100 to 600. Entries
        /// that never set it keep 5000, among them MASSHEAL, BERSERK, TOWN_GATE, CLEAVE, PIERCE and
        /// the IDs from 80 up.
        /// </summary>
        public int maxarea = 5000;
        /// <summary>
        /// Every entry that adds to effects also sets this. POISON, LEECH and PURIFY set it with an
        /// empty effects list.
        /// </summary>
        public int effectpower;
        /// <summary>
        /// Holds skill ID bytes taken from the constants above. Each entry that uses the list adds
        /// exactly one ID.
        /// </summary>
        public List<byte> effects = new List<byte>();
        /// <summary>
        /// Cleared only for HEALTH, MAGIC and SPEED.
        /// </summary>
        public bool candelete = true;
    }

    /// <summary>
    /// Rebuilds the whole table from scratch. Calling it again replaces every SkillInfo object, so
    /// any reference to an old entry held outside keeps the old data and stops tracking Table.
    /// </summary>
    public void Init()
	{
        // The allocation loop must come first, because every later block writes through
        // Table[index] and would throw NullReferenceException on a null slot. It loops to
        // Table.Length rather than TABLE_MAX, so a replacement array of another size still gets
        // every slot filled.
        for (int i = 0; i < Table.Length; i++)
        {
            Table[i] = new SkillInfo();
        }

        // index is reassigned at the top of each block, and every following line of that block
        // writes through it. The first line of a block therefore decides which slot all of its
        // values land in.
        int index = HEALTH;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].takesdamage = true;
        // HEALTH and MAGIC are the only entries that set takesdamage true. Together with SPEED,
        // they are the only ones that clear candelete.
        Table[index].candelete = false;
        Table[index].name = "生命值";
        Table[index].ringname = "生命值";
        Table[index].desc = "战斗中可以承受的伤害量。为零时角色将死亡。";

        index = MAGIC;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].takesdamage = true;
        Table[index].candelete = false;
        Table[index].name = "魔法";
        Table[index].ringname = "魔法";
        Table[index].desc = "每一次释放法术都将消耗魔法值。";

        // SPEED clears candelete like HEALTH and MAGIC but leaves takesdamage false.
        index = SPEED;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].candelete = false;
        Table[index].name = "速度";
        Table[index].ringname = "速度";
        Table[index].desc = "决定战斗中的回合速度。装备对此数值有削减效果。";

        // From STRENGTH through WISDOM, each block sets only level, used and text, plus catagory
        // for the four CAT_ADDER entries. Type therefore stays TYPE_PASSIVE and candelete stays
        // true.
        index = STRENGTH;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "力量";
        Table[index].ringname = "活力";
        Table[index].desc = "提升近战武器伤害，减少装备速度惩罚。";

        index = AGILITY;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "敏捷";
        Table[index].ringname = "敏捷";
        Table[index].desc = "提升远程武器伤害。同时提升近战攻击闪避率";

        index = REFLEXES;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "反应";
        Table[index].ringname = "抽搐";
        Table[index].desc = "提升所有武器的反击率。同时提升远程攻击躲避率";

        index = AIM;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "精准";
        Table[index].ringname = "老鹰";
        Table[index].desc = "提升所有武器命中率。同时降低被反击几率。";

        index = LUCK;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "幸运";
        Table[index].ringname = "幸运";
        Table[index].desc = "提升暴击率，降低被暴击率。";

        index = DEFENSE;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "防御";
        Table[index].ringname = "防御";
        Table[index].desc = "降低所有物理攻击伤害。";

        index = RESISTANCE;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "抵抗";
        Table[index].ringname = "免疫";
        Table[index].desc = "抵抗有害魔法伤害或者效果。";

        index = SORCERY;
        Table[index].level = 2;
        Table[index].used = true;
        // SORCERY, INVOCATION, WIZARDRY and ALCHEMY are the only four entries marked CAT_ADDER.
        // The first three are at level 2, and ALCHEMY is at level 1.
        Table[index].catagory = CAT_ADDER;
        Table[index].name = "法术";
        Table[index].ringname = "法术";
        Table[index].desc = "提升冰火类伤害性法术力量。";

        index = INVOCATION;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].catagory = CAT_ADDER;
        Table[index].name = "祈祷";
        Table[index].ringname = "祈祷";
        Table[index].desc = "提升治疗法诉力量。";

        index = WIZARDRY;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].catagory = CAT_ADDER;
        Table[index].name = "巫师";
        Table[index].ringname = "巫师";
        Table[index].desc = "提升辅助法术量。";

        index = ALCHEMY;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].catagory = CAT_ADDER;
        Table[index].name = "炼金术";
        Table[index].ringname = "灵药";
        Table[index].desc = "提升药水与卷轴效果。";

        index = LOCKS;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "上锁";
        Table[index].ringname = "盗贼";
        Table[index].desc = "允许你开启同等级或者级别更低的上锁大门。";

        index = WEALTH;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "财富";
        Table[index].ringname = "价值";
        Table[index].desc = "提升得到的黄金数量。";

        index = WISDOM;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "智慧";
        Table[index].ringname = "钻研";
        Table[index].desc = "提升获得的经验值。";

        // Both regeneration entries sit at level 3, the highest level used in the table.
        index = HEALTH_REGEN;
        Table[index].level = 3;
        Table[index].used = true;
        Table[index].name = "生命值再生";
        Table[index].ringname = "九头蛇";
        Table[index].desc = "慢慢恢复生命值。";

        index = MAGIC_REGEN;
        Table[index].level = 3;
        Table[index].used = true;
        Table[index].name = "魔法值再生";
        Table[index].ringname = "灵魂";
        Table[index].desc = "慢慢恢复魔法值。";

        // BREATH is the first combat spell. Like each spell block below, it sets kind, targeting
        // and visuals first, then the numeric base values, and assigns desc last, so the numbers
        // exist before they are concatenated.
        index = BREATH;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "吐息";
        Table[index].ringname = "龙";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_LINE;
        Table[index].catagory = CAT_DAMAGE;
        Table[index].damagetype = 1;
        // Stores 12 (CAT_SUMMON), the same number as the SORCERY ID, which is the school this
        // description names.
        Table[index].poweraddfromskill = CAT_SUMMON;
        Table[index].ignorecaster = true;
        Table[index].screentintcolor = new ByteColor(90, 20, 40, 150);
        Table[index].unitflashcolors.Add(new ByteColor(255, 60, 0, 255));
        // 127 + 33 is evaluated at compile time to 160, so this colour is (160, 20, 0, 100). FIRE
        // repeats the same five colours in the same order.
        Table[index].unitflashcolors.Add(new ByteColor(127 + 33, 20, 0, 100));
        Table[index].unitflashcolors.Add(new ByteColor(255, 0, 100, 205));
        Table[index].unitflashcolors.Add(new ByteColor(80, 20, 0, 60));
        Table[index].unitflashcolors.Add(new ByteColor(200, 60, 255, 160));
        Table[index].power = 40;
        Table[index].magicbase = 60;
        Table[index].rangebase = 400;
        Table[index].areabase = 100;
        // BREATH and BOLT set maxarea equal to their areabase of 100, whereas FIRE pairs an
        // areabase of 200 with a maxarea of 400.
        Table[index].maxarea = 100;
        Table[index].effectpower = 20;
        // Adds the byte 10, the DEFENSE ID, as this spell's single effect, with effectpower 20.
        Table[index].effects.Add(DEFENSE);
        // The concatenation runs here, so the description stores the text of power 40. Changing
        // power later without rebuilding desc leaves the text still showing 40.
        Table[index].desc = "直线火焰吐息并添加燃烧效果。法术将能够提升其力量。基础力量：" + Table[index].power;

        index = BOLT;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "能量箭";
        Table[index].ringname = "能量箭";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_LINE;
        Table[index].catagory = CAT_DAMAGE;
        // Sets 2 explicitly, which equals the default, whereas the elemental area spells around it
        // use 1.
        Table[index].damagetype = 2;
        Table[index].poweraddfromskill = CAT_SUMMON;
        Table[index].ignorecaster = true;
        Table[index].screentintcolor = new ByteColor(30, 20, 75, 150);
        Table[index].unitflashcolors.Add(new ByteColor(0, 60, 150, 255));
        Table[index].unitflashcolors.Add(new ByteColor(210, 225, 255, 100));
        Table[index].unitflashcolors.Add(new ByteColor(255, 200, 150, 30));
        Table[index].power = 35;
        Table[index].magicbase = 50;
        Table[index].rangebase = 400;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;
        Table[index].desc = "沿直线射出一条魔法箭矢。无视盾牌。法术能够提升其力量。基础力量：" + Table[index].power;

        // FIRE and ICE share level 1, magicbase 80, rangebase 300 and areabase 200. FIRE adds a
        // falloff of 15 and a larger maxarea of 400.
        index = FIRE;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "火";
        Table[index].ringname = "烈焰";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DAMAGE;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_SUMMON;
        Table[index].screentintcolor = new ByteColor(90, 20, 40, 150);
        Table[index].unitflashcolors.Add(new ByteColor(255, 60, 0, 255));
        Table[index].unitflashcolors.Add(new ByteColor(127 + 33, 20, 0, 100));
        Table[index].unitflashcolors.Add(new ByteColor(255, 0, 100, 205));
        Table[index].unitflashcolors.Add(new ByteColor(80, 20, 0, 60));
        Table[index].unitflashcolors.Add(new ByteColor(200, 60, 255, 160));
        Table[index].power = 35;
        Table[index].powerfalloffperhex = 15;
        Table[index].magicbase = 80;
        Table[index].rangebase = 300;
        Table[index].areabase = 200;
        Table[index].maxarea = 400;
        // With power 35 and falloff 15, the text ends with 35 and then 15 followed by a percent
        // sign. C# string concatenation converts the ints to text.
        Table[index].desc = "对一块区域造成火焰伤害。法术能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex + "%";

        index = ICE;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "冰冻";
        Table[index].ringname = "冰冻";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DAMAGE;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_SUMMON;
        Table[index].screentintcolor = new ByteColor(40, 10, 90, 150);
        Table[index].unitflashcolors.Add(new ByteColor(0, 60, 255, 255));
        Table[index].unitflashcolors.Add(new ByteColor(0, 40, 150, 20));
        Table[index].unitflashcolors.Add(new ByteColor(60, 0, 200, 200));
        Table[index].unitflashcolors.Add(new ByteColor(220, 255, 255, 40));
        // No powerfalloffperhex is set, so ICE keeps 0 and its description leaves out the falloff
        // part.
        Table[index].power = 30;
        Table[index].magicbase = 80;
        Table[index].rangebase = 300;
        Table[index].areabase = 200;
        Table[index].maxarea = 300;
        Table[index].desc = "对一块区域造成冰冻伤害。法术能够提升其力量。基础力量：" + Table[index].power;

        index = LIGHTNING;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "闪电";
        Table[index].ringname = "电击";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DAMAGE;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_SUMMON;
        Table[index].screentintcolor = new ByteColor(0, 60, 70, 150);
        Table[index].unitflashcolors.Add(new ByteColor(0, 200, 255, 255));
        Table[index].unitflashcolors.Add(new ByteColor(255, 100, 200, 20));
        Table[index].unitflashcolors.Add(new ByteColor(0, 150, 100, 200));
        Table[index].unitflashcolors.Add(new ByteColor(0, 0, 255, 50));
        // Power 55 is the highest of the CAT_DAMAGE entries, and the falloff of 50 is the largest
        // in the table.
        Table[index].power = 55;
        Table[index].powerfalloffperhex = 50;
        Table[index].magicbase = 100;
        Table[index].rangebase = 400;
        Table[index].areabase = 100;
        Table[index].maxarea = 300;
        Table[index].desc = "对单一目标造成闪电伤害。法术能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex + "%";

        index = EARTHQUAKE;
        Table[index].level = 3;
        Table[index].used = true;
        Table[index].name = "地震";
        Table[index].ringname = "震颤";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DAMAGE;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_SUMMON;
        Table[index].ignorecaster = true;
        Table[index].screentintcolor = new ByteColor(100, 80, 60, 150);
        Table[index].unitflashcolors.Add(new ByteColor(200, 225, 255, 150));
        Table[index].unitflashcolors.Add(new ByteColor(100, 100, 100, 50));
        Table[index].power = 25;
        // The only negative falloff in the table. The concatenation prints it as -10 followed by a
        // percent sign.
        Table[index].powerfalloffperhex = -10;
        Table[index].magicbase = 110;
        // rangebase 0 with areabase 400 and maxarea 600, the largest maxarea set explicitly.
        // ignorecaster is also set for this spell.
        Table[index].rangebase = 0;
        Table[index].areabase = 400;
        Table[index].maxarea = 600;
        Table[index].effectpower = 10;
        // Adds the LUCK ID (9) as the effect, with effectpower 10.
        Table[index].effects.Add(LUCK);
        Table[index].desc = "对施法者周围目标造成伤害并赋予颤栗效果。法术能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex + "%";


        index = METEOR;
        Table[index].level = 3;
        Table[index].used = true;
        Table[index].name = "陨石";
        Table[index].ringname = "天空";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DAMAGE;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_SUMMON;
        Table[index].screentintcolor = new ByteColor(100, 80, 60, 150);
        Table[index].unitflashcolors.Add(new ByteColor(255, 100, 50, 255));
        Table[index].unitflashcolors.Add(new ByteColor(150, 125, 0, 50));
        Table[index].power = 40;
        Table[index].powerfalloffperhex = 25;
        Table[index].magicbase = 120;
        Table[index].rangebase = 400;
        Table[index].areabase = 200;
        Table[index].maxarea = 400;
        Table[index].desc = "对范围内目标造成大量伤害。法术能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex + "%";

        index = HOLY;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "神圣";
        Table[index].ringname = "白色";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DAMAGE;
        Table[index].damagetype = 1;
        // Switches to 13 (CAT_ADDER), which is the INVOCATION ID and the school this description
        // names.
        Table[index].poweraddfromskill = CAT_ADDER;
        Table[index].screentintcolor = new ByteColor(100, 80, 60, 150);
        Table[index].unitflashcolors.Add(new ByteColor(200, 225, 255, 255));
        Table[index].unitflashcolors.Add(new ByteColor(0, 50, 150, 200));
        Table[index].power = 25;
        Table[index].magicbase = 100;
        Table[index].rangebase = 300;
        Table[index].areabase = 200;
        Table[index].maxarea = 400;
        Table[index].desc = "对目标造成神圣伤害。对亡灵与恶魔造成双倍伤害。祈祷能够提升其力量。基础力量：" + Table[index].power;

        // DRAIN and SYPHON differ only in name, ringname, catagory (CAT_DRAINHEALTH versus
        // CAT_DRAINMAGIC) and description. Both store 14, the WIZARDRY ID, in poweraddfromskill
        // and share every number and colour.
        index = DRAIN;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "吮吸";
        Table[index].ringname = "吮吸";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DRAINHEALTH;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(10, 80, 50, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 211, 96, 255));
        Table[index].unitflashcolors.Add(new ByteColor(0, 0, 165, 100));
        Table[index].unitflashcolors.Add(new ByteColor(0, 211, 70, 255));
        Table[index].unitflashcolors.Add(new ByteColor(160, 50, 96, 67));
        Table[index].unitflashcolors.Add(new ByteColor(180, 100, 96, 255));

        Table[index].power = 30;
        Table[index].powerfalloffperhex = 10;
        Table[index].magicbase = 70;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;
        Table[index].desc = "吸收一名敌人的生命值返还给施法者。巫师能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex+"%";

        index = SYPHON;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "虹吸";
        Table[index].ringname = "虹吸";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DRAINMAGIC;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(10, 80, 50, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 211, 96, 255));
        Table[index].unitflashcolors.Add(new ByteColor(0, 0, 165, 100));
        Table[index].unitflashcolors.Add(new ByteColor(0, 211, 70, 255));
        Table[index].unitflashcolors.Add(new ByteColor(160, 50, 96, 67));
        Table[index].unitflashcolors.Add(new ByteColor(180, 100, 96, 255));

        Table[index].power = 30;
        Table[index].powerfalloffperhex = 10;
        Table[index].magicbase = 70;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;
        Table[index].desc = "吸收一名敌人的魔法值返还给施法者。巫师能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex + "%";

        index = HEAL;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "治疗";
        Table[index].ringname = "治疗";
        // HEAL, PURIFY and MASSHEAL use TYPE_SPELL_EVERYWHERE and set donteffectemptyhexes, unlike
        // the combat damage spells above.
        Table[index].type = TYPE_SPELL_EVERYWHERE;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_HEAL;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_ADDER;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(10, 80, 50, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 211, 96, 255));
        Table[index].unitflashcolors.Add(new ByteColor(0, 0, 165, 100));
        Table[index].unitflashcolors.Add(new ByteColor(0, 211, 70, 255));
        Table[index].unitflashcolors.Add(new ByteColor(160, 50, 96, 67));
        Table[index].unitflashcolors.Add(new ByteColor(180, 100, 96, 255));

        Table[index].power = 35;
        Table[index].powerfalloffperhex = 15;
        Table[index].magicbase = 50;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 300;
        Table[index].desc = "治疗一个目标。祈祷能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex + "%";

        index = PURIFY;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "净化";
        Table[index].ringname = "净化";
        Table[index].type = TYPE_SPELL_EVERYWHERE;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_HEAL;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_ADDER;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(10, 70, 20, 150);

        Table[index].unitflashcolors.Add(new ByteColor(100, 255, 20, 255));
        Table[index].unitflashcolors.Add(new ByteColor(255, 255, 0, 50));

        Table[index].power = 30;
        Table[index].powerfalloffperhex = 20;
        Table[index].magicbase = 60;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 300;
        // Sets effectpower 100 but adds nothing to effects, so the list stays empty.
        Table[index].effectpower = 100;
        Table[index].desc = "移除单一目标身上的中毒与其他负面效果。祈祷能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex + "%";

        index = MASSHEAL;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "群体治疗";
        Table[index].ringname = "疗伤";
        Table[index].type = TYPE_SPELL_EVERYWHERE;
        // Targets every ally regardless of range, with rangebase and areabase 0. maxarea is never
        // set and stays 5000.
        Table[index].targets = TARGETS_ALLIES_IGNORE_RANGE;
        Table[index].catagory = CAT_HEAL;
        Table[index].damagetype = 1;
        Table[index].poweraddfromskill = CAT_ADDER;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(10, 80, 50, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 211, 96, 255));
        Table[index].unitflashcolors.Add(new ByteColor(0, 0, 165, 100));
        Table[index].unitflashcolors.Add(new ByteColor(0, 211, 70, 255));
        Table[index].unitflashcolors.Add(new ByteColor(160, 50, 96, 67));
        Table[index].unitflashcolors.Add(new ByteColor(180, 100, 96, 255));

        Table[index].power = 25;
        Table[index].magicbase = 100;
        Table[index].rangebase = 0;
        Table[index].areabase = 0;
        Table[index].desc = "治愈所有盟友。祈祷能够提升其力量。基础力量：" + Table[index].power;

        // REVIVE is CAT_SUMMON and targets an empty battle hex. Its magicbase of 200 ties with
        // SUMMON and is second only to TOWN_GATE's 500.
        index = REVIVE;
        Table[index].level = 3;
        Table[index].used = true;
        Table[index].name = "复活";
        Table[index].ringname = "复活";
        Table[index].type = TYPE_SPELL_EVERYWHERE;
        Table[index].targets = TARGETS_EMPTY_BATTLE_HEX;
        Table[index].catagory = CAT_SUMMON;
        Table[index].poweraddfromskill = CAT_ADDER;
        Table[index].screentintcolor = new ByteColor(10, 80, 50, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 255, 150, 255));
        Table[index].unitflashcolors.Add(new ByteColor(10, 50, 200, 200));

        Table[index].power = 40;
        Table[index].magicbase = 200;
        Table[index].rangebase = 200;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;
        Table[index].desc = "复活一名死去的同伴。祈祷能够提升其力量。基础力量：" + Table[index].power;

        index = DISPEL;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "驱散";
        Table[index].ringname = "清静";
        Table[index].type = TYPE_SPELL_COMBAT;
        // The only entry using TARGETS_ALL_IN_RANGE, although catagory is CAT_DEBUFF. Its
        // description prints power 75, not effectpower.
        Table[index].targets = TARGETS_ALL_IN_RANGE;
        Table[index].catagory = CAT_DEBUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(70, 80, 10, 150);

        Table[index].unitflashcolors.Add(new ByteColor(40, 20, 160, 200));
        Table[index].unitflashcolors.Add(new ByteColor(10, 80, 50, 50));

        Table[index].power = 75;
        Table[index].powerfalloffperhex = 10;
        Table[index].magicbase = 50;
        Table[index].rangebase = 400;
        Table[index].areabase = 200;
        Table[index].maxarea = 400;
        Table[index].desc = "驱散敌人身上的增益法术与盟友身上的负面法术。巫师能够提升其力量。基础力量：" + Table[index].power + ".力量衰竭：" + Table[index].powerfalloffperhex + "%";

        index = CURSE;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "诅咒";
        Table[index].ringname = "巫术";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DEBUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(70, 80, 10, 150);

        Table[index].unitflashcolors.Add(new ByteColor(200, 20, 200, 200));
        Table[index].unitflashcolors.Add(new ByteColor(150, 50, 50, 50));

        // CURSE leaves power at 0 and prints effectpower 50 in its description. BLESS, WALL,
        // SHIELD, BERSERK, SLOW and HASTE follow the same pattern.
        Table[index].magicbase = 100;
        Table[index].rangebase = 300;
        Table[index].areabase = 200;
        Table[index].maxarea = 500;

        Table[index].effectpower = 50;
        // The effect byte added is the SPEED ID (4).
        Table[index].effects.Add(SPEED);
        Table[index].desc = "降低范围内所有敌人的伤害，防御力以及抗性。巫师能够提升其力量。基础力量：" + Table[index].effectpower;

        index = BLESS;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "祝福";
        Table[index].ringname = "祝福";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_BUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(70, 80, 10, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 255, 50, 200));
        Table[index].unitflashcolors.Add(new ByteColor(0, 150, 50, 100));

        Table[index].magicbase = 100;
        Table[index].rangebase = 300;
        Table[index].areabase = 200;
        Table[index].maxarea = 500;

        Table[index].effectpower = 50;
        // The effect byte added is the MAGIC ID (3).
        Table[index].effects.Add(MAGIC);
        Table[index].desc = "提升范围内所有盟友的伤害，防御力以及抗性。巫师能够提升其力量。基础力量：" + Table[index].effectpower;

        // WALL and SHIELD share level, costs, range, area and an effectpower of 75. They differ in
        // effect ID (STRENGTH 5 versus AGILITY 6), colours and description, and neither sets
        // donteffectemptyhexes.
        index = WALL;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "壁垒";
        Table[index].ringname = "壁垒";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_BUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(70, 80, 10, 150);

        Table[index].unitflashcolors.Add(new ByteColor(200, 60, 0, 200));
        Table[index].unitflashcolors.Add(new ByteColor(0, 60, 200, 100));

        Table[index].magicbase = 150;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;

        Table[index].effectpower = 75;
        Table[index].effects.Add(STRENGTH);
        Table[index].desc = "保护一名盟友不受物理伤害影响。巫师能够提升其力量。基础力量：" + Table[index].effectpower;

        index = SHIELD;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "盾牌";
        Table[index].ringname = "盾牌";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_BUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(70, 80, 10, 150);

        Table[index].unitflashcolors.Add(new ByteColor(50, 255, 50, 200));
        Table[index].unitflashcolors.Add(new ByteColor(150, 0, 150, 160));

        Table[index].magicbase = 150;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;

        Table[index].effectpower = 75;
        Table[index].effects.Add(AGILITY);
        Table[index].desc = "保护一名盟友不受魔法伤害影响。巫师能够提升其力量。基础力量：" + Table[index].effectpower;

        index = REANIMATE;
        Table[index].level = 3;
        // The only configured spell with used set to false explicitly. The rest of its data is
        // still filled in.
        Table[index].used = false;
        Table[index].name = "复苏";
        Table[index].ringname = "死亡";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_EMPTY_BATTLE_HEX;
        Table[index].catagory = CAT_SUMMON;
        Table[index].poweraddfromskill = CAT_ADDER;
        Table[index].screentintcolor = new ByteColor(70, 80, 10, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 255, 50, 255));

        Table[index].power = 20;
        Table[index].magicbase = 100;
        Table[index].rangebase = 200;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;
        Table[index].desc = "复活一名骷髅。祈祷能够提升其力量。基础力量：" + Table[index].power;

        index = SUMMON;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "召唤";
        Table[index].ringname = "召唤";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_EMPTY_BATTLE_HEX;
        Table[index].catagory = CAT_SUMMON;
        // Stores 14, the WIZARDRY ID, matching its description. REVIVE and REANIMATE store 13
        // instead.
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(70, 80, 10, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 255, 50, 150));
        Table[index].unitflashcolors.Add(new ByteColor(50, 255, 255, 150));
        
        Table[index].power = 50;
        Table[index].magicbase = 200;
        Table[index].rangebase = 200;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;
        Table[index].desc = "召唤一名魔像攻击敌人。巫师能够提升其力量。基础力量：" + Table[index].power;

        index = BERSERK;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "狂战士";
        Table[index].ringname = "狂怒";
        Table[index].type = TYPE_SPELL_COMBAT;
        // Targets only the caster, with rangebase and areabase 0. maxarea stays at 5000, and the
        // effect byte is the SORCERY ID (12).
        Table[index].targets = TARGETS_SELF;
        Table[index].catagory = CAT_BUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(60, 0, 0, 150);

        Table[index].unitflashcolors.Add(new ByteColor(200, 0, 0, 200));
        Table[index].unitflashcolors.Add(new ByteColor(50, 40, 0, 50));
        
        Table[index].magicbase = 50;
        Table[index].rangebase = 0;
        Table[index].areabase = 0;

        Table[index].effectpower = 50;
        Table[index].effects.Add(SORCERY);
        Table[index].desc = "触发使用者的怒火。提升伤害与速度，但是将防御力降为零。巫师能够提升其力量。基础力量：" + Table[index].effectpower;


        // POISON and LEECH keep the default TYPE_PASSIVE and CAT_STAT and leave effects empty.
        // effectpower is the only number each block sets.
        index = POISON;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "中毒";
        Table[index].ringname = "剧毒";
        Table[index].desc = "命中后令目标进入中毒状态。";

        Table[index].effectpower = 50;

        index = LEECH;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "水蛭";
        Table[index].ringname = "邪恶";
        Table[index].desc = "伤害目标的随机技能并且治疗攻击者。只有在近战攻击时起作用。";

        Table[index].effectpower = 100;

        index = SPELL_RANGE;
        Table[index].level = 2;
        // SPELL_RANGE and SPELL_AREA set TYPE_PASSIVE explicitly, which equals the default. They
        // never set used, so it stays false.
        Table[index].type = TYPE_PASSIVE;
        Table[index].name = "超远距离";
        Table[index].ringname = "法术使";
        Table[index].desc = "提升法术射程。";

        index = SPELL_AREA;
        Table[index].level = 2;
        Table[index].type = TYPE_PASSIVE;
        Table[index].name = "超大范围";
        Table[index].ringname = "占星师";
        Table[index].desc = "提升法术作用区域。";

        index = MOBILITY;
        Table[index].level = 1;
        Table[index].used = true;
        // The only entry with TYPE_PASSIVE_HIDDEN.
        Table[index].type = TYPE_PASSIVE_HIDDEN;
        Table[index].name = "机动性";
        Table[index].ringname = "移动";
        Table[index].desc = "决定单位可以在战斗中的移动格数。移动格数=机动性/10。";

        index = SHAPESHIFT_BEAR;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "变形";
        Table[index].ringname = "变身";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_SELF;
        Table[index].catagory = CAT_BUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(60, 100, 0, 100);

        Table[index].unitflashcolors.Add(new ByteColor(200, 0, 200, 200));
        Table[index].unitflashcolors.Add(new ByteColor(50, 255, 0, 150));

        // Sets both power and effectpower to 50, and the description prints effectpower. The
        // effect byte is the INVOCATION ID (13).
        Table[index].power = 50;
        Table[index].magicbase = 130;
        Table[index].rangebase = 0;
        Table[index].areabase = 0;

        Table[index].effectpower = 50;
        Table[index].effects.Add(INVOCATION);
        Table[index].desc = "使用者变为一只狼人。在这个形态下承受的所有伤害将减少魔法值而不是生命值。当魔法降为0时使用者将会转换为普通形态。巫师能够提升其力量。基础力量：" + Table[index].effectpower;

        // Among IDs below 80, this is the only spell that leaves poweraddfromskill at 0. Power is
        // also 0, magicbase is set to 0 explicitly, and desc is a fixed string with no numbers.
        index = REVERT_FORM;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "复原";
        Table[index].ringname = "复原";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_SELF;
        Table[index].catagory = CAT_BUFF;
        Table[index].screentintcolor = new ByteColor(60, 40, 150, 100);

        Table[index].unitflashcolors.Add(new ByteColor(200, 0, 200, 200));
        Table[index].unitflashcolors.Add(new ByteColor(50, 255, 0, 150));

        Table[index].magicbase = 0;
        Table[index].desc = "复原为正常形态";

        index = TOWN_GATE;
        Table[index].level = 3;
        Table[index].used = true;
        Table[index].name = "城镇大门";
        Table[index].ringname = "大门";
        // A map spell with catagory CAT_WARP, power 0 and the largest magicbase in the table
        // (500). Range and area stay 0, and maxarea stays 5000.
        Table[index].type = TYPE_SPELL_MAP;
        Table[index].targets = TARGETS_SELF;
        Table[index].catagory = CAT_WARP;
        Table[index].poweraddfromskill = CAT_ADDER;
        Table[index].magiccostperstrength = MAGIC_COST_REDUCE;
        Table[index].screentintcolor = new ByteColor(10, 80, 50, 150);

        Table[index].unitflashcolors.Add(new ByteColor(255, 255, 150, 255));
        Table[index].unitflashcolors.Add(new ByteColor(10, 50, 200, 200));
        Table[index].power = 0;
        Table[index].magicbase = 500;

        Table[index].desc = "传送至已知城镇。力量将降低其魔法消耗。祈祷能够提升其力量";

        // CLEAVE and PIERCE are the only CAT_WEAPONSKILL entries and the only ones with damagetype
        // 0. They differ in targets and in rangebase (0 versus 200).
        index = CLEAVE;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "斩杀";
        Table[index].ringname = "斩杀";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_AROUND_HEX;
        Table[index].catagory = CAT_WEAPONSKILL;
        Table[index].damagetype = 0;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(20, 60, 100, 150);

        Table[index].unitflashcolors.Add(new ByteColor(200, 70, 120, 200));
        Table[index].unitflashcolors.Add(new ByteColor(50, 20, 150, 200));
        Table[index].unitflashcolors.Add(new ByteColor(70, 150, 20, 150));

        Table[index].power = 10;
        Table[index].magicbase = 70;
        Table[index].rangebase = 0;
        Table[index].areabase = 0;
        Table[index].desc = "能够命中释放者周围所有敌人的近战攻击。巫师能够提升其力量。基础力量：" + Table[index].power;

        index = PIERCE;
        Table[index].level = 2;
        Table[index].used = true;
        Table[index].name = "穿刺";
        Table[index].ringname = "穿刺";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_LINE;
        Table[index].catagory = CAT_WEAPONSKILL;
        Table[index].damagetype = 0;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].screentintcolor = new ByteColor(20, 60, 100, 150);

        Table[index].unitflashcolors.Add(new ByteColor(200, 70, 120, 200));
        Table[index].unitflashcolors.Add(new ByteColor(50, 20, 150, 200));
        Table[index].unitflashcolors.Add(new ByteColor(70, 150, 20, 150));

        Table[index].power = 10;
        Table[index].magicbase = 70;
        Table[index].rangebase = 200;
        Table[index].areabase = 0;
        Table[index].desc = "能够命中直线上所有敌人的远程攻击。巫师能够提升其力量。基础力量：" + Table[index].power;

        // SLOW and HASTE share their numbers and effectpower 50. Their effect bytes are AIM (8)
        // and WIZARDRY (14) respectively.
        index = SLOW;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "缓慢";
        Table[index].ringname = "缓慢";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ENEMIES_IN_RANGE;
        Table[index].catagory = CAT_DEBUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(90, 10, 80, 150);

        Table[index].unitflashcolors.Add(new ByteColor(200, 20, 150, 120));
        Table[index].unitflashcolors.Add(new ByteColor(50, 50, 150, 150));

        Table[index].magicbase = 70;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 300;

        Table[index].effectpower = 50;
        Table[index].effects.Add(AIM);
        Table[index].desc = "降低敌人的速度以及移动格数。巫师能够提升其力量。基础力量：" + Table[index].effectpower;

        index = HASTE;
        Table[index].level = 1;
        Table[index].used = true;
        Table[index].name = "急速";
        Table[index].ringname = "急速";
        Table[index].type = TYPE_SPELL_COMBAT;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_BUFF;
        Table[index].poweraddfromskill = CAT_WARP;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(50, 130, 180, 150);

        Table[index].unitflashcolors.Add(new ByteColor(150, 255, 255, 130));
        Table[index].unitflashcolors.Add(new ByteColor(0, 50, 90, 100));

        Table[index].magicbase = 70;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 300;

        Table[index].effectpower = 50;
        Table[index].effects.Add(WIZARDRY);
        Table[index].desc = "降低盟友的速度以及移动格数。巫师能够提升其力量。基础力量：" + Table[index].effectpower;

        index = RESTOREMAGIC;
        Table[index].name = "恢复";
        // desc is a fixed string assigned before power, so the 35 set below never appears in it.
        Table[index].desc = "为一名目标恢复魔法值。";
        Table[index].type = TYPE_SPELL_EVERYWHERE;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_RESTOREMAGIC;
        Table[index].damagetype = 1;
        Table[index].donteffectemptyhexes = true;
        Table[index].screentintcolor = new ByteColor(30, 10, 100, 70);

        Table[index].unitflashcolors.Add(new ByteColor(95, 166, 255, 255));
        Table[index].unitflashcolors.Add(new ByteColor(0, 0, 165, 100));
        Table[index].unitflashcolors.Add(new ByteColor(190, 40, 70, 255));
        Table[index].unitflashcolors.Add(new ByteColor(110, 50, 200, 67));
        Table[index].unitflashcolors.Add(new ByteColor(100, 200, 96, 255));

        Table[index].power = 35;
        Table[index].magicbase = 50;
        Table[index].rangebase = 300;
        Table[index].areabase = 100;
        Table[index].maxarea = 100;

        // INCREASESKILL, LEVELUP and CHANGETOLICH are map spells with power, magicbase, rangebase
        // and areabase all set to 0 explicitly. maxarea stays 5000, and they differ in catagory
        // and colours.
        index = INCREASESKILL;
        Table[index].name = "提升技能";
        Table[index].desc = "提升一个单位的技能。";
        Table[index].type = TYPE_SPELL_MAP;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_INCREASESKILL;
        Table[index].screentintcolor = new ByteColor(200, 80, 200, 80);

        Table[index].unitflashcolors.Add(new ByteColor(150, 150, 0, 255));
        Table[index].unitflashcolors.Add(new ByteColor(100, 150, 255, 50));
        Table[index].unitflashcolors.Add(new ByteColor(150, 125, 150, 180));
        Table[index].unitflashcolors.Add(new ByteColor(100, 50, 255, 60));
        Table[index].power = 0;
        Table[index].magicbase = 0;
        Table[index].rangebase = 0;
        Table[index].areabase = 0;

        index = LEVELUP;
        Table[index].name = "升级";
        Table[index].desc = "升级一个单位。";
        Table[index].type = TYPE_SPELL_MAP;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_LEVELUP;
        Table[index].screentintcolor = new ByteColor(100, 80, 170, 70);

        Table[index].unitflashcolors.Add(new ByteColor(100, 150, 255, 255));
        Table[index].unitflashcolors.Add(new ByteColor(100, 225, 80, 50));
        Table[index].unitflashcolors.Add(new ByteColor(200, 150, 50, 180));
        Table[index].unitflashcolors.Add(new ByteColor(200, 50, 255, 60));

        Table[index].power = 0;
        Table[index].magicbase = 0;
        Table[index].rangebase = 0;
        Table[index].areabase = 0;

        index = CHANGETOLICH;
        Table[index].name = "巫妖变身";
        Table[index].desc = "将一名单位转变为一名巫妖。";
        Table[index].type = TYPE_SPELL_MAP;
        Table[index].targets = TARGETS_ALLIES_IN_RANGE;
        Table[index].catagory = CAT_CHANGETOLICH;
        // Same tint and the same four flash colours as LEVELUP. Only name, desc and catagory
        // differ.
        Table[index].screentintcolor = new ByteColor(100, 80, 170, 70);

        Table[index].unitflashcolors.Add(new ByteColor(100, 150, 255, 255));
        Table[index].unitflashcolors.Add(new ByteColor(100, 225, 80, 50));
        Table[index].unitflashcolors.Add(new ByteColor(200, 150, 50, 180));
        Table[index].unitflashcolors.Add(new ByteColor(200, 50, 255, 60));

        Table[index].power = 0;
        Table[index].magicbase = 0;
        Table[index].rangebase = 0;
        Table[index].areabase = 0;

        index = ROLANDLIGHTNINGPARTY;
        Table[index].level = 1;
        // name is set to the constant's identifier in capitals rather than to a translated display
        // name.
        Table[index].name = "ROLANDLIGHTNINGPARTY";
        Table[index].desc = "队伍生命值减半";
        Table[index].type = TYPE_SPELL_MAP;
        Table[index].targets = TARGETS_ALLIES_IGNORE_RANGE;
        Table[index].catagory = CAT_HALVEHEALTH;
        Table[index].damagetype = 1;
        Table[index].screentintcolor = new ByteColor(0, 60, 70, 70);

        Table[index].unitflashcolors.Add(new ByteColor(200, 225, 255, 255));
        Table[index].unitflashcolors.Add(new ByteColor(0, 50, 150, 50));

        // Power 100 and rangebase and areabase of 100 are stored but not printed, because desc
        // above is a fixed string.
        Table[index].power = 100;
        Table[index].magicbase = 0;
        Table[index].rangebase = 100;
        Table[index].areabase = 100;
    }

}
