using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One item: its kind (type), level, combat numbers, price, description key, skill bonuses, flags
/// and, for the unique items of ItemLUTClass, an id. A new item is blank; one of the Make methods
/// (or GetUniqueItem) fills it. Consumables carry the skill they cast in skills[0] (books: the skill
/// they teach in skills[1]). The static Ptr_MapEngine gives access to the skill and item tables.
/// </summary>
[System.Serializable]
public class ItemClass
{
	//item types
	public const byte TYPE_GOLD = 1;
	public const byte TYPE_POTION = 2;
	public const byte TYPE_SHIELD = 7;
	public const byte TYPE_GEM = 8;
	public const byte TYPE_RING = 9;
	public const byte TYPE_BOOTS = 15;
	public const byte TYPE_HELMET = 17;
	public const byte TYPE_EGG = 20;
	public const byte TYPE_ROBE = 21;
	public const byte TYPE_ARMOR = 24;
	public const byte TYPE_BOOK = 25;
	public const byte TYPE_SCROLL = 27;
	public const byte TYPE_FOOD = 28;

	/// <summary>
	/// The weapon kinds among the item types; a unit's weapon type is its weapon's item type.
	/// </summary>
	public class WeaponType
	{
		public const int SCEPTER = 3;
		public const int STAFF = 4;
		public const int SPEAR = 5;
		public const int SWORD = 6;
		public const int GREATAXE = 10;
		public const int HAMMER = 11;
		public const int CLAWS = 12;
		public const int DAGGER = 13;
		public const int THROWING_KNIFE = 14;
		public const int AXE = 16;
		public const int ARROWS = 18;
		public const int MACE = 19;
		public const int THROWING_STONE = 22;
		public const int BOW = 23;
		public const int CLUB = 26;
	}

	//flags
	public const int FLAG_QUEST = 1;		// story item: cannot be sold, dropped or looted
	public const int FLAG_LOCKED = 4;		// worn by a guest: cannot be taken off or looted

	//potion kinds (the cat of MakePotion)
	public const int POTION_HEALTH = 1;
	public const int POTION_CURE = 2;
	public const int POTION_MAGIC = 3;
	public const int POTION_REVIVE = 4;
	public const int POTION_LEVELUP = 5;

	public const int MAX_SKILLS = 6;

	// Icons past the item types: the potion kinds other than health.
	public const int ICON_POTION_CURE = 29;
	public const int ICON_POTION_MAGIC = 30;
	public const int ICON_POTION_REVIVE = 31;
	public const int ICON_POTION_LEVELUP = 32;

	// Skills that rings and the random bonuses of rare items can carry.
	static readonly byte[] BONUS_SKILLS = { SkillLUTClass.HEALTH, SkillLUTClass.MAGIC, SkillLUTClass.SPEED, SkillLUTClass.STRENGTH, SkillLUTClass.AGILITY, SkillLUTClass.REFLEXES,
		SkillLUTClass.AIM, SkillLUTClass.LUCK, SkillLUTClass.DEFENSE, SkillLUTClass.RESISTANCE, SkillLUTClass.SORCERY, SkillLUTClass.INVOCATION,
		SkillLUTClass.WIZARDRY, SkillLUTClass.ALCHEMY, SkillLUTClass.LOCKS, SkillLUTClass.WEALTH, SkillLUTClass.WISDOM, SkillLUTClass.HEALTH_REGEN, SkillLUTClass.MAGIC_REGEN };

	/// <summary>
	/// One skill bonus: the skill id (SkillLUTClass) and the points added (or taken, when negative).
	/// </summary>
	[System.Serializable]
	public class ItemSkill
	{
		public byte type;
		public int level;
	}

	public static MapEngine Ptr_MapEngine;

	public string name = "";
	public byte type;
	public int level;
	public short damage;
	public short defense;
	public int accuracy;
	public int critical;
	public int counter;
	public int range;
	public int speedreduce;
	public int basecost;
	public int description;
	public ItemSkill[] skills;
	int id;
	int flags;

	public ItemClass()
	{
		skills = new ItemSkill[MAX_SKILLS];
		for (int s = 0; s < skills.Length; s++)
		{
			skills[s] = new ItemSkill();
		}
	}

	//----------------------------------------------------------------------
	// id, flags, skills
	//----------------------------------------------------------------------

	public int GetID()
	{
		return id;
	}

	public void SetID(int i)
	{
		id = i;
	}

	public void SetFlag(int flag)
	{
		flags |= flag;
	}

	public void RemoveFlag(int flag)
	{
		flags &= ~flag;
	}

	public bool IsFlagOn(int flag)
	{
		return (flags & flag) != 0;
	}

	/// <summary>
	/// Adds amount to the bonus for skill, in the slot that has it or else the first free one.
	/// With every slot taken by other skills nothing is added.
	/// </summary>
	public void AddSkill(int skill, int amount)
	{
		for (int s = 0; s < skills.Length; s++)
		{
			if (skills[s].type == skill)
			{
				skills[s].level += amount;
				return;
			}
		}
		for (int s = 0; s < skills.Length; s++)
		{
			if (skills[s].type == 0)
			{
				skills[s].type = (byte)skill;
				skills[s].level = amount;
				return;
			}
		}
	}

	public void CopyItem(ItemClass other)
	{
		name = other.name;
		type = other.type;
		level = other.level;
		damage = other.damage;
		defense = other.defense;
		accuracy = other.accuracy;
		critical = other.critical;
		counter = other.counter;
		range = other.range;
		speedreduce = other.speedreduce;
		basecost = other.basecost;
		description = other.description;
		id = other.id;
		flags = other.flags;
		skills = new ItemSkill[other.skills.Length];
		for (int s = 0; s < skills.Length; s++)
		{
			skills[s] = new ItemSkill();
			skills[s].type = other.skills[s].type;
			skills[s].level = other.skills[s].level;
		}
	}

	/// <summary>
	/// Two items are the same when every property matches, so only true copies stack or count
	/// together.
	/// </summary>
	public static bool IsSameItem(ItemClass a, ItemClass b)
	{
		if (a == null || b == null)
			return false;
		if (a.type != b.type || a.name != b.name || a.level != b.level || a.id != b.id || a.flags != b.flags)
			return false;
		if (a.damage != b.damage || a.defense != b.defense || a.accuracy != b.accuracy || a.critical != b.critical
			|| a.counter != b.counter || a.range != b.range || a.speedreduce != b.speedreduce)
			return false;
		if (a.basecost != b.basecost || a.description != b.description)
			return false;
		if (a.skills.Length != b.skills.Length)
			return false;
		for (int s = 0; s < a.skills.Length; s++)
		{
			if (a.skills[s].type != b.skills[s].type || a.skills[s].level != b.skills[s].level)
				return false;
		}
		return true;
	}

	//----------------------------------------------------------------------
	// categories
	//----------------------------------------------------------------------

	/// <summary>
	/// Item categories: 0 everything, 1 held in a hand (weapons and shields), 2 one-handed weapons,
	/// 3 two-handed weapons, 4 weapons, 7 magic weapons (scepters, staves), 8 head, 9 body, 10 feet,
	/// 11 charms, 12 shields, 14 weapons for the off hand (one-handed melee), 15 worn protection.
	/// </summary>
	public static bool MatchesCategory(int cat, int t)
	{
		switch (cat)
		{
			case 0:
				return true;
			case 1:
				return MatchesCategory(4, t) || t == TYPE_SHIELD;
			case 2:
				return t == WeaponType.SCEPTER || t == WeaponType.SWORD || t == WeaponType.HAMMER || t == WeaponType.CLAWS
					|| t == WeaponType.DAGGER || t == WeaponType.AXE || t == WeaponType.ARROWS || t == WeaponType.MACE
					|| t == WeaponType.THROWING_STONE || t == WeaponType.BOW || t == WeaponType.CLUB;
			case 3:
				return t == WeaponType.STAFF || t == WeaponType.SPEAR || t == WeaponType.GREATAXE || t == WeaponType.THROWING_KNIFE;
			case 4:
				return MatchesCategory(2, t) || MatchesCategory(3, t);
			case 7:
				return t == WeaponType.SCEPTER || t == WeaponType.STAFF;
			case 8:
				return t == TYPE_HELMET;
			case 9:
				return t == TYPE_ROBE || t == TYPE_ARMOR;
			case 10:
				return t == TYPE_BOOTS;
			case 11:
				return t == TYPE_RING || t == TYPE_GEM;
			case 12:
				return t == TYPE_SHIELD;
			case 14:
				return t == WeaponType.SCEPTER || t == WeaponType.SWORD || t == WeaponType.HAMMER || t == WeaponType.DAGGER
					|| t == WeaponType.AXE || t == WeaponType.MACE || t == WeaponType.CLUB;
			case 15:
				return t == TYPE_SHIELD || t == TYPE_HELMET || t == TYPE_ROBE || t == TYPE_ARMOR || t == TYPE_BOOTS
					|| t == TYPE_RING || t == TYPE_GEM;
		}
		return false;
	}

	//----------------------------------------------------------------------
	// what can be done with it
	//----------------------------------------------------------------------

	// Story items: flagged ones, the egg, and potions, books or scrolls that carry no skill.
	bool IsQuestItem()
	{
		if (IsFlagOn(FLAG_QUEST))
			return true;
		if (type == TYPE_EGG)
			return true;
		if ((type == TYPE_POTION || type == TYPE_BOOK || type == TYPE_SCROLL) && skills[0].type == 0)
			return true;
		return false;
	}

	public bool CanSell()
	{
		if (IsQuestItem())
			return false;
		if (type == TYPE_GOLD || type == WeaponType.CLAWS)
			return false;
		return basecost > 0;
	}

	public bool CanDrop()
	{
		return !IsQuestItem();
	}

	/// <summary>
	/// Whether a beaten enemy's gear can be taken: not natural weapons, story items or locked gear.
	/// </summary>
	public bool CanLoot()
	{
		if (type == WeaponType.CLAWS)
			return false;
		if (IsQuestItem() || IsFlagOn(FLAG_LOCKED))
			return false;
		return true;
	}

	public bool CanStack()
	{
		return type == TYPE_GOLD || type == TYPE_POTION || type == TYPE_BOOK || type == TYPE_SCROLL || type == TYPE_FOOD;
	}

	public bool CanUnequip()
	{
		if (type == WeaponType.CLAWS)
			return false;
		return !IsFlagOn(FLAG_LOCKED);
	}

	/// <summary>
	/// Potions and scrolls work anywhere, books only outside battle; all need the skill they cast.
	/// </summary>
	public bool CanUse(bool incombat)
	{
		if (type != TYPE_POTION && type != TYPE_SCROLL && type != TYPE_BOOK)
			return false;
		if (skills[0].type == 0)
			return false;
		if (type == TYPE_BOOK && incombat)
			return false;
		return true;
	}

	//----------------------------------------------------------------------
	// display and sorting
	//----------------------------------------------------------------------

	/// <summary>
	/// Index into the item icon sprites (ItemInfoWindow.IconGFX): the item type, and for potions
	/// other than health 29-32 by the skill they cast. 33 icons in all.
	/// </summary>
	public int GetIcon()
	{
		if (type == TYPE_POTION)
		{
			switch (skills[0].type)
			{
				case SkillLUTClass.PURIFY: return ICON_POTION_CURE;
				case SkillLUTClass.RESTOREMAGIC: return ICON_POTION_MAGIC;
				case SkillLUTClass.REVIVE: return ICON_POTION_REVIVE;
				case SkillLUTClass.LEVELUP: return ICON_POTION_LEVELUP;
			}
		}
		return type;
	}

	/// <summary>
	/// Bag order: weapons, shields, head, body, feet, charms, potions, scrolls, books, the rest; then
	/// by type, by the first skill and by level.
	/// </summary>
	public int GetSortOrder()
	{
		int group = 10;
		if (MatchesCategory(4, type)) group = 1;
		else if (type == TYPE_SHIELD) group = 2;
		else if (MatchesCategory(8, type)) group = 3;
		else if (MatchesCategory(9, type)) group = 4;
		else if (MatchesCategory(10, type)) group = 5;
		else if (MatchesCategory(11, type)) group = 6;
		else if (type == TYPE_POTION) group = 7;
		else if (type == TYPE_SCROLL) group = 8;
		else if (type == TYPE_BOOK) group = 9;

		int lvl = Mathf.Clamp(level, 0, 99);
		return group * 1000000 + type * 10000 + skills[0].type * 100 + lvl;
	}

	public string GetNameForItemType()
	{
		switch (type)
		{
			case TYPE_GOLD: return "黄金";
			case TYPE_POTION: return "药水";
			case WeaponType.SCEPTER: return "权杖";
			case WeaponType.STAFF: return "长杖";
			case WeaponType.SPEAR: return "长矛";
			case WeaponType.SWORD: return "剑";
			case TYPE_SHIELD: return "盾牌";
			case TYPE_GEM: return "宝石";
			case TYPE_RING: return "戒指";
			case WeaponType.GREATAXE: return "双刃斧";
			case WeaponType.HAMMER: return "战锤";
			case WeaponType.CLAWS: return "爪";
			case WeaponType.DAGGER: return "匕首";
			case WeaponType.THROWING_KNIFE: return "飞镖";
			case TYPE_BOOTS: return "靴子";
			case WeaponType.AXE: return "斧";
			case TYPE_HELMET: return "头盔";
			case WeaponType.ARROWS: return "箭矢";
			case WeaponType.MACE: return "钉锤";
			case TYPE_EGG: return "蛋";
			case TYPE_ROBE: return "长袍";
			case WeaponType.THROWING_STONE: return "投石";
			case WeaponType.BOW: return "弓";
			case TYPE_ARMOR: return "盔甲";
			case TYPE_BOOK: return "书";
			case WeaponType.CLUB: return "棍棒";
			case TYPE_SCROLL: return "卷轴";
			case TYPE_FOOD: return "剩饭";
		}
		return "物品";
	}

	//----------------------------------------------------------------------
	// makers
	//----------------------------------------------------------------------

	// Price growth with the level: half the base at level 0, the base at 1, 2x at 2, 3.5x at 3...
	static int LevelCost(int cost, int lvl)
	{
		if (lvl < 0) lvl = 0;
		return cost * (lvl * lvl + lvl + 2) / 4;
	}

	// Stat growth with the level: pct percent of the level-1 value per level above 1.
	static int LevelStat(int stat, int lvl, int pct)
	{
		return stat * (100 + (lvl - 1) * pct) / 100;
	}

	static int RandomBonusSkill()
	{
		return BONUS_SKILLS[Random.Range(0, BONUS_SKILLS.Length)];
	}

	/// <summary>
	/// A plain weapon of kind t. The level-1 numbers per kind grow with the level (damage 40% a
	/// level, accuracy 2 points); random varies the damage by up to 10% either way. Scepters and
	/// staves add a bonus to a casting skill.
	/// </summary>
	public void MakeWeapon(int t, int lvl, bool random)
	{
		type = (byte)t;
		level = lvl;

		// level-1 damage, accuracy, critical, counter, range, speed loss, defence, price, description
		int dmg = 30, acc = 80, crit = 10, cnt = 10, rng = 1, spd = 10, def = 0, cost = 100, desc = 204;
		switch (t)
		{
			case WeaponType.SCEPTER: dmg = 20; acc = 80; crit = 5; cnt = 10; rng = 1; spd = 5; def = 0; cost = 120; desc = 202; break;
			case WeaponType.STAFF: dmg = 15; acc = 85; crit = 5; cnt = 30; rng = 2; spd = 5; def = 5; cost = 100; desc = 209; break;
			case WeaponType.SPEAR: dmg = 28; acc = 80; crit = 15; cnt = 25; rng = 2; spd = 10; def = 5; cost = 100; desc = 208; break;
			case WeaponType.SWORD: dmg = 35; acc = 90; crit = 10; cnt = 15; rng = 1; spd = 10; def = 5; cost = 150; desc = 204; break;
			case WeaponType.GREATAXE: dmg = 55; acc = 75; crit = 15; cnt = 10; rng = 1; spd = 20; def = 0; cost = 180; desc = 210; break;
			case WeaponType.HAMMER: dmg = 45; acc = 65; crit = 20; cnt = 10; rng = 1; spd = 15; def = 0; cost = 140; desc = 206; break;
			case WeaponType.CLAWS: dmg = 30; acc = 85; crit = 20; cnt = 25; rng = 1; spd = 0; def = 0; cost = 0; desc = 200; break;
			case WeaponType.DAGGER: dmg = 22; acc = 85; crit = 25; cnt = 15; rng = 1; spd = 0; def = 0; cost = 80; desc = 203; break;
			case WeaponType.THROWING_KNIFE: dmg = 35; acc = 70; crit = 25; cnt = 5; rng = 3; spd = 5; def = 0; cost = 120; desc = 211; break;
			case WeaponType.AXE: dmg = 40; acc = 80; crit = 15; cnt = 10; rng = 1; spd = 10; def = 0; cost = 130; desc = 205; break;
			case WeaponType.ARROWS: dmg = 15; acc = 0; crit = 0; cnt = 0; rng = 0; spd = 0; def = 0; cost = 40; desc = 213; break;
			case WeaponType.MACE: dmg = 42; acc = 80; crit = 10; cnt = 10; rng = 1; spd = 15; def = 0; cost = 140; desc = 207; break;
			case WeaponType.THROWING_STONE: dmg = 25; acc = 70; crit = 10; cnt = 0; rng = 3; spd = 0; def = 0; cost = 20; desc = 211; break;
			case WeaponType.BOW: dmg = 30; acc = 85; crit = 10; cnt = 0; rng = 4; spd = 5; def = 0; cost = 150; desc = 212; break;
			case WeaponType.CLUB: dmg = 30; acc = 80; crit = 5; cnt = 25; rng = 1; spd = 10; def = 0; cost = 60; desc = 201; break;
		}

		dmg = LevelStat(dmg, lvl, 40);
		if (random)
		{
			dmg = dmg * Random.Range(90, 111) / 100;
		}
		if (dmg < 1 && t != WeaponType.ARROWS)
		{
			dmg = 1;
		}
		damage = (short)dmg;
		accuracy = acc > 0 ? acc + (lvl - 1) * 2 : 0;
		critical = crit;
		counter = cnt;
		range = rng;
		speedreduce = spd;
		defense = (short)(def * (lvl > 0 ? lvl : 0));
		basecost = LevelCost(cost, lvl);
		description = desc;

		if (t == WeaponType.SCEPTER)
		{
			AddSkill(SkillLUTClass.SORCERY + Random.Range(0, 3), 50 * lvl);
		}
		if (t == WeaponType.STAFF)
		{
			int[] staffskills = { SkillLUTClass.MAGIC, SkillLUTClass.SORCERY, SkillLUTClass.INVOCATION, SkillLUTClass.WIZARDRY };
			AddSkill(staffskills[Random.Range(0, staffskills.Length)], 100 * lvl);
		}

		name = GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// A plain piece of armour of kind t: defence grows 50% a level, random varies it by up to 10%.
	/// Each kind carries its own bonuses and penalties (see the descriptions 300-304).
	/// </summary>
	public void MakeArmor(int t, int lvl, bool random)
	{
		type = (byte)t;
		level = lvl;

		int def = 20, spd = 5, cost = 80, desc = 303;
		switch (t)
		{
			case TYPE_SHIELD: def = 40; spd = 10; cost = 120; desc = 300; break;
			case TYPE_BOOTS: def = 10; spd = 0; cost = 60; desc = 304; break;
			case TYPE_HELMET: def = 20; spd = 5; cost = 80; desc = 303; break;
			case TYPE_ROBE: def = 15; spd = 0; cost = 100; desc = 301; break;
			case TYPE_ARMOR: def = 60; spd = 20; cost = 200; desc = 302; break;
		}

		def = LevelStat(def, lvl, 50);
		if (random)
		{
			def = def * Random.Range(90, 111) / 100;
		}
		if (def < 0)
		{
			def = 0;
		}
		defense = (short)def;
		speedreduce = spd;
		damage = 0;
		accuracy = 0;
		critical = 0;
		counter = 0;
		range = 0;
		basecost = LevelCost(cost, lvl);
		description = desc;

		int plus = 50 * lvl;
		int minus = -30 * lvl;
		switch (t)
		{
			case TYPE_SHIELD:
				AddSkill(SkillLUTClass.DEFENSE, plus);
				AddSkill(SkillLUTClass.REFLEXES, plus);
				AddSkill(SkillLUTClass.AGILITY, minus);
				break;
			case TYPE_BOOTS:
				AddSkill(SkillLUTClass.SPEED, plus);
				break;
			case TYPE_HELMET:
				AddSkill(SkillLUTClass.RESISTANCE, plus);
				break;
			case TYPE_ROBE:
				AddSkill(SkillLUTClass.MAGIC, plus);
				break;
			case TYPE_ARMOR:
				AddSkill(SkillLUTClass.HEALTH, plus);
				AddSkill(SkillLUTClass.MAGIC, minus);
				break;
		}

		name = GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// A ring with a bonus of 100 points a level to skill cat (0: a random stat skill), named after
	/// the skill's ring name.
	/// </summary>
	public void MakeSkillRing(int cat, int lvl)
	{
		type = TYPE_RING;
		level = lvl;
		int skill = cat;
		if (skill == 0)
		{
			skill = RandomBonusSkill();
		}
		AddSkill(skill, 100 * lvl);
		basecost = LevelCost(100, lvl);
		description = 400;
		name = Ptr_MapEngine.SkillLUT.Table[skill].ringname + " " + GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// A potion of kind cat (POTION_*; 0: health, cure, magic or revive at random) that casts its
	/// skill at 100 points a level.
	/// </summary>
	public void MakePotion(int cat, int lvl)
	{
		type = TYPE_POTION;
		level = lvl;
		if (cat == 0)
		{
			cat = Random.Range(POTION_HEALTH, POTION_REVIVE + 1);
		}
		int skill = SkillLUTClass.HEAL;
		string kind = "生命";
		int cost = 20;
		description = 10;
		switch (cat)
		{
			case POTION_HEALTH: skill = SkillLUTClass.HEAL; kind = "生命"; cost = 20; description = 10; break;
			case POTION_CURE: skill = SkillLUTClass.PURIFY; kind = "净化"; cost = 30; description = 11; break;
			case POTION_MAGIC: skill = SkillLUTClass.RESTOREMAGIC; kind = "魔法"; cost = 30; description = 12; break;
			case POTION_REVIVE: skill = SkillLUTClass.REVIVE; kind = "复活"; cost = 150; description = 13; break;
			case POTION_LEVELUP: skill = SkillLUTClass.LEVELUP; kind = "升级"; cost = 500; description = 14; break;
		}
		AddSkill(skill, 100 * lvl);
		basecost = cost * (lvl > 0 ? lvl : 1);
		name = kind + GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// A scroll that casts spell cat (0: a random spell whose tier is at most the level) at 150
	/// points a level.
	/// </summary>
	public void MakeScroll(int cat, int lvl)
	{
		type = TYPE_SCROLL;
		level = lvl;
		SkillLUTClass lut = Ptr_MapEngine.SkillLUT;
		int spell = cat;
		if (spell == 0)
		{
			List<int> spells = new List<int>();
			for (int i = 1; i < SkillLUTClass.RESTOREMAGIC; i++)
			{
				SkillLUTClass.SkillInfo s = lut.Table[i];
				bool isspell = s.type == SkillLUTClass.TYPE_SPELL_MAP || s.type == SkillLUTClass.TYPE_SPELL_COMBAT || s.type == SkillLUTClass.TYPE_SPELL_EVERYWHERE;
				if (s.used && isspell && s.catagory != SkillLUTClass.CAT_WEAPONSKILL
					&& i != SkillLUTClass.SHAPESHIFT_BEAR && i != SkillLUTClass.REVERT_FORM && s.level <= Mathf.Max(lvl, 1))
				{
					spells.Add(i);
				}
			}
			spell = spells[Random.Range(0, spells.Count)];
		}
		AddSkill(spell, 150 * lvl);
		int tier = lut.Table[spell].level;
		basecost = 50 * (lvl > 0 ? lvl : 1) * (tier > 0 ? tier : 1);
		description = 50;
		name = lut.Table[spell].name + " " + GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// A book that teaches skill cat (0: a random learnable skill whose tier is at most the level):
	/// skills[0] is the increase-skill effect with the points learned (100 a level), skills[1] the
	/// skill taught.
	/// </summary>
	public void MakeBook(int cat, int lvl)
	{
		type = TYPE_BOOK;
		level = lvl;
		SkillLUTClass lut = Ptr_MapEngine.SkillLUT;
		int skill = cat;
		if (skill == 0)
		{
			List<int> learnable = new List<int>();
			for (int i = 1; i < SkillLUTClass.RESTOREMAGIC; i++)
			{
				SkillLUTClass.SkillInfo s = lut.Table[i];
				if (s.used && s.learnable && i != SkillLUTClass.REVERT_FORM && s.level <= Mathf.Max(lvl, 1))
				{
					learnable.Add(i);
				}
			}
			skill = learnable[Random.Range(0, learnable.Count)];
		}
		int points = 100 * (lvl > 0 ? lvl : 1);
		AddSkill(SkillLUTClass.INCREASESKILL, points);
		AddSkill(skill, points);
		basecost = 200 * (lvl > 0 ? lvl : 1);
		description = 100;
		name = lut.Table[skill].name + " " + GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// Raises stat by a percent rolled in [pctmin, pctmax] plus a flat amount rolled in
	/// [flatmin, flatmax]. With atleastone a non-zero percent moves the stat by at least one point,
	/// so small stats change too.
	/// </summary>
	public int RareBoostItemStat(int stat, int pctmin, int pctmax, bool atleastone, int flatmin, int flatmax)
	{
		int pct = Random.Range(pctmin, pctmax + 1);
		int change = stat * pct / 100;
		if (atleastone && change == 0 && pct != 0 && stat != 0)
		{
			change = pct > 0 ? 1 : -1;
		}
		return stat + change + Random.Range(flatmin, flatmax + 1);
	}

	// count random skill bonuses of perlevel..perlevel*spread% points a level
	void AddRandomSkills(int perlevel, int count, int spread)
	{
		int lvl = level > 0 ? level : 1;
		for (int k = 0; k < count; k++)
		{
			int low = perlevel * lvl;
			int high = low * spread / 100;
			if (high < low)
			{
				high = low;
			}
			AddSkill(RandomBonusSkill(), Random.Range(low, high + 1));
		}
	}

	// every skill bonus the base item had changes by pct percent
	void BoostBaseSkills(int pct)
	{
		for (int s = 0; s < skills.Length; s++)
		{
			if (skills[s].type != 0)
			{
				skills[s].level = RareBoostItemStat(skills[s].level, pct, pct, true, 0, 0);
			}
		}
	}

	/// <summary>
	/// A rare weapon: a plain one of type t and level lvl whose numbers change by percents —
	/// rangeplus hexes more range, then damage, accuracy, counter, critical, defence, the base skill
	/// bonuses and the speed loss by the given percents — plus skillcount random skill bonuses of
	/// skillamount (to skillamount*skillspread%) points a level, description desc, price costpct%.
	/// </summary>
	public void MakeCustomRareWeapon(string n, int t, int lvl, int rangeplus, int dmgpct, int accpct, int cntpct, int critpct, int defpct, int skillpct, int speedpct, int skillamount, int skillcount, int desc, int costpct, int skillspread)
	{
		MakeWeapon(t, lvl, false);
		range += rangeplus;
		damage = (short)RareBoostItemStat(damage, dmgpct, dmgpct, true, 0, 0);
		accuracy = RareBoostItemStat(accuracy, accpct, accpct, true, 0, 0);
		counter = RareBoostItemStat(counter, cntpct, cntpct, true, 0, 0);
		critical = RareBoostItemStat(critical, critpct, critpct, true, 0, 0);
		defense = (short)RareBoostItemStat(defense, defpct, defpct, true, 0, 0);
		BoostBaseSkills(skillpct);
		speedreduce = RareBoostItemStat(speedreduce, speedpct, speedpct, true, 0, 0);
		if (speedreduce < 0)
		{
			speedreduce = 0;
		}
		AddRandomSkills(skillamount, skillcount, skillspread);
		description = desc;
		basecost = basecost * costpct / 100;
		name = n + " " + GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// A rare armour piece: a plain one whose defence and base skill bonuses change by percents,
	/// plus random skill bonuses as for the rare weapons.
	/// </summary>
	public void MakeCustomRareArmor(string n, int t, int lvl, int defpct, int skillpct, int skillamount, int skillcount, int desc, int costpct, int skillspread)
	{
		MakeArmor(t, lvl, false);
		defense = (short)RareBoostItemStat(defense, defpct, defpct, true, 0, 0);
		BoostBaseSkills(skillpct);
		AddRandomSkills(skillamount, skillcount, skillspread);
		description = desc;
		basecost = basecost * costpct / 100;
		name = n + " " + GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// A rare charm: a ring with no skill of its own, def defence and spd speed loss, plus random
	/// skill bonuses as for the rare weapons.
	/// </summary>
	public void MakeCustomRareCharm(string n, int lvl, int def, int spd, int skillamount, int skillcount, int desc, int costpct, int skillspread)
	{
		type = TYPE_RING;
		level = lvl;
		defense = (short)def;
		speedreduce = spd;
		AddRandomSkills(skillamount, skillcount, skillspread);
		description = desc;
		basecost = LevelCost(100, lvl) * costpct / 100;
		name = n + " " + GetNameForItemType() + " 大" + lvl;
	}

	/// <summary>
	/// A rare weapon with random improvements (description 500).
	/// </summary>
	public void MakeRareWeapon(int t, int lvl)
	{
		// Reach weapons sometimes reach one hex further.
		int rangeplus = 0;
		if (MatchesCategory(3, t) && Random.Range(0, 4) == 0)
		{
			rangeplus = 1;
		}
		MakeCustomRareWeapon(ItemLUTClass.GenerateRandomWeaponName(), t, lvl, rangeplus,
			Random.Range(10, 51), Random.Range(0, 21), Random.Range(0, 31), Random.Range(0, 51),
			Random.Range(0, 51), Random.Range(0, 51), -Random.Range(0, 51),
			50, Random.Range(1, 3), 500, 300, 150);
	}

	/// <summary>
	/// A rare armour piece with random improvements (description 500).
	/// </summary>
	public void MakeRareArmor(int t, int lvl)
	{
		MakeCustomRareArmor(ItemLUTClass.GenerateRandomArmorName(), t, lvl,
			Random.Range(10, 51), Random.Range(0, 51), 50, Random.Range(1, 3), 500, 350, 150);
	}
}
