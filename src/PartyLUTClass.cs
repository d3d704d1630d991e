/*
 * Holds a table of party templates and turns one template into a list of generated units. Init
 * must run first: it gives each of the 500 slots an empty PartyInfo and fills chosen slots with
 * MemberInfo entries, each holding a unit class index looked up by name, a spawn weight, a
 * per-party cap and an optional ID. FillParty rolls a member count and then picks entries one at a
 * time. Entries with a weight of 100 or more are taken in table order before any weighted draw.
 * Each pick goes to MakeUnitForID, which creates, equips and levels a UnitClass and applies name,
 * graphic, flag and level overrides for that entry's ID. The MemberInfo objects are shared between
 * calls, and FillParty resets and decrements their spawnsleft counters in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slot 0 of Table is never used as a party, because FillParty returns at once for indexes below 1.
/// </summary>
public class PartyLUTClass
{
	/// <summary>
	/// Appends between memmin and memmax units (both inclusive) built from Table[index] to
	/// Ptr_members. The list is not cleared first, so any existing members stay. The level, item
	/// and skill bounds go unchanged to MakeUnitForID for every unit. Init must have run, since
	/// each Table slot is null until then, and an index of 500 or more throws
	/// IndexOutOfRangeException. Fewer units than rolled come back when every entry's cap is used
	/// up or the slot has no entries.
	/// </summary>
	public void FillParty(bool isally, int index, int memmin, int memmax, int lvlmin, int lvlmax, int itemmin, int itemmax, int skillmax, List<UnitClass> Ptr_members, MapEngine Ptr_ME)
	{
		// Zero and negative indexes mean no party, so Ptr_members is left untouched.
		if (index < 1)
		{
			return;
		}
		// Unity's integer Random.Range excludes its upper bound, so adding 1 makes memmax
		// reachable: memmin 2 and memmax 4 give 2, 3 or 4. The result is only a target, because
		// the loop below stops early if the caps run out.
		int num = UnityEngine.Random.Range(memmin, memmax + 1);
		// Counters live on the shared MemberInfo objects, so they are reset at the start of each
		// call. Without this, a second party built from the same index would start with the first
		// party's caps already used up.
		foreach (PartyLUTClass.PartyInfo.MemberInfo memberInfo in this.Table[index].units)
		{
			memberInfo.spawnsleft = memberInfo.spawnnumber;
		}
		// Each pass makes at most one unit, rebuilding the choice from the counters as they stand
		// after the previous pass.
		for (int i = 0; i < num; i++)
		{
			// Each eligible entry appears in this list chancetospawn times, so its chance of being
			// picked equals its weight divided by the total weight of the entries still eligible.
			// The list is rebuilt every pass because a spawn can exhaust an entry and change that
			// total.
			List<PartyLUTClass.PartyInfo.MemberInfo> list = new List<PartyLUTClass.PartyInfo.MemberInfo>();
			foreach (PartyLUTClass.PartyInfo.MemberInfo memberInfo2 in this.Table[index].units)
			{
				// An entry whose cap is used up is left out, and its weight drops out of later
				// draws.
				if (memberInfo2.spawnsleft > 0)
				{
					// A weight of 100 or more forces the entry. Weighted entries gathered earlier
					// in the list are dropped and the scan stops, so no later entry is considered
					// on this pass. As a result, forced entries are taken one per pass in table
					// order, and a weighted draw only happens once no forced entry has spawns
					// left.
					if (memberInfo2.chancetospawn >= 100)
					{
						list.Clear();
						list.Add(memberInfo2);
						break;
					}
					// A weight of zero or less adds nothing, so such an entry is never chosen.
					for (int j = 0; j < memberInfo2.chancetospawn; j++)
					{
						list.Add(memberInfo2);
					}
				}
			}
			// An empty list means every entry is exhausted or weightless, or the slot has no
			// entries, as in the slots Init never fills. The party then ends short of the rolled
			// count.
			if (list.Count < 1)
			{
				break;
			}
			// A uniform index over the expanded list gives weight-proportional odds. With slot
			// 51's weights of 10, 10, 80 and 10, the third entry is picked on 80 of 110 indexes on
			// the first pass, about 73 percent.
			int num2 = UnityEngine.Random.Range(0, list.Count);
			PartyLUTClass.PartyInfo.MemberInfo memberInfo3 = list[num2];
			// The chosen entry's ID decides which overrides MakeUnitForID applies. An entry left
			// at ID 0 gets none.
			UnitClass unitClass = this.MakeUnitForID(isally, memberInfo3, lvlmin, lvlmax, itemmin, itemmax, skillmax, Ptr_ME);
			// The combat position is taken from the entry's combathex and narrowed to short. None
			// of the entries Init creates sets combathex, so each keeps the MemberInfo default and
			// both coordinates come out as -1.
			unitClass.combatposx = (short)memberInfo3.combathex.x;
			unitClass.combatposy = (short)memberInfo3.combathex.y;
			// Units are appended in pick order, so forced entries land in the list before weighted
			// ones.
			Ptr_members.Add(unitClass);
			// The decrement comes after the add, so the next pass leaves this entry out once it
			// reaches zero. An entry with spawnnumber 5 gives at most five units per call.
			memberInfo3.spawnsleft--;
		}
	}

	/// <summary>
	/// Builds the whole table. Every one of the 500 slots first gets an empty PartyInfo, so
	/// FillParty finds a non-null slot at any index below 500, and only the slots assigned below
	/// get entries. FindClass on Ptr_UTmplt is called by name for each entry, and its result is
	/// stored as the short class index that MakeUnitForID later uses to reach the template table.
	/// Calling Init again replaces every slot with new objects, which discards the earlier entries
	/// and their counters.
	/// </summary>
	public void Init(UnitClassLUTClass Ptr_UTmplt)
	{
		// Covers the full array length of 500, including slot 0 and every slot this method never
		// fills.
		for (int i = 0; i < this.Table.Length; i++)
		{
			this.Table[i] = new PartyLUTClass.PartyInfo();
		}
		// num holds the slot being filled. Each block below sets it once and then adds one or more
		// entries, and entry order within a slot matters to FillParty.
		int num = 1;
		// Each entry needs its own new MemberInfo because Add stores a reference. Editing the
		// previous object instead would change an entry already in a list.
		PartyLUTClass.PartyInfo.MemberInfo memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		// ID 1 matches the first case of the switch in MakeUnitForID. Entries that never set ID
		// keep 0 and fall through that switch untouched.
		memberInfo.ID = 1;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Peasant");
		// A weight of 100 makes the entry forced. With spawnnumber 1 it is the slot's only
		// possible unit, so this slot yields one unit whatever count FillParty rolls, as long as
		// the roll is at least 1.
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 2;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 1;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Merchant");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 3;
		// This entry sets no ID, so the unit keeps whatever name and graphic Create gives it.
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Guard");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slots 4, 5 and 6 each hold one forced entry with IDs 2, 3 and 4. MakeUnitForID gives all
		// three a set name, and gives IDs 2 to 4 a set graphic as well.
		num = 4;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 2;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("圣骑士");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 5;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 3;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("弓箭手");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 6;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 4;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Merchant");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slot 7 mixes forced and weighted entries. Tracing FillParty with a rolled count of 5:
		// pass 1 takes the ID 5 entry, and passes 2 and 3 take the two Longbowman entries. Passes
		// 4 and 5 then draw from the last three entries at weight 20 each, one in three per draw.
		// Two Longbowman units are possible only because there are two separate entries, each
		// capped at one.
		num = 7;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		// ID 5 makes MakeUnitForID fix the level at 31 and set flag 1, so lvlmin and lvlmax do not
		// affect this unit.
		memberInfo.ID = 5;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Baron");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Longbowman");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Longbowman");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Pikeman");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Knight Elite");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("忍者");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Slot 8 is a single forced entry capped at one, with no ID.
		num = 8;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Scout");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slot 9 holds six forced entries, each capped at one and led by ID 30. The party has at
		// most six units, and they always appear in this order. Duplicate class names stand for
		// separate entries, each allowing one more unit of that class.
		num = 9;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 30;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Robber");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Beserker");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Beserker");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("忍者");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("忍者");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Thief");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slot 12 is a single forced entry with ID 10, which gets a set name and graphic in
		// MakeUnitForID.
		num = 12;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 10;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骑士");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// In slot 20 the weights 15, 20, 20, 15, 5, 10 and 15 add up to 100, so on the first pass
		// each weight reads directly as a percentage. Once an entry has made five units its weight
		// leaves the total and the others' shares rise. With seven entries capped at five, up to
		// 35 units can come from this slot.
		num = 20;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Peasant");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Barbarian");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Thief");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("弓箭手");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("法师");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("忍者");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("士兵");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// All three entries in slot 21 are forced with cap 5, so the result has no randomness. A
		// count of 7 gives five units from the first entry and then two from the second. The third
		// entry is reached only after ten units.
		num = 21;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Sniper");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Scout");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Scout");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Both entries in slot 22 are forced with cap 5: the first five units come from the first
		// entry, the next five from the second, and a roll above 10 stops at 10.
		num = 22;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("僵尸");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骷髅");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// In slot 30 the weights 25, 25, 20, 15, 5 and 10 total 100. The 5-weight entry has a 5
		// percent chance on the first pass, rising as the other entries reach their cap of five.
		num = 30;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Scout");
		memberInfo.chancetospawn = 25;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Raider");
		memberInfo.chancetospawn = 25;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Sniper");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Shaman");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骷髅");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Troll");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Slot 35 is a single forced entry with ID 29. MakeUnitForID calls SetFloor(3000) on skill
		// slot 1 for it but keeps the rolled level.
		num = 35;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		// ID 29 is also the value of ID_EARTHDRAGON below.
		memberInfo.ID = 29;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("地龙");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slot 40 is an ID 31 leader followed by three forced helpers, each capped at one: four
		// units at most, with the leader first.
		num = 40;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 31;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Chief");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Shaman");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Shaman");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Sniper");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slots 41 to 44 each hold one forced entry with IDs 6 to 9. Only the name changes for IDs
		// 6 to 8, while ID 9 also gets a graphic.
		num = 41;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 6;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Warrior");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 42;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 7;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cleric");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 43;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 8;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Warrior");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 44;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 9;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Warrior");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// In slot 50 the weights 30, 30, 5, 10, 15, 5, 5 and 10 total 110. Each 30-weight entry
		// starts at 30 of 110, about 27 percent, and each 5-weight entry at about 4.5 percent.
		num = 50;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骷髅");
		memberInfo.chancetospawn = 30;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("僵尸");
		memberInfo.chancetospawn = 30;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wraith");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Werewolf");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cultist");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("魔像");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Demon");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cyclops");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Slot 51 is dominated by its 80-weight entry. After five draws of that entry its cap is
		// reached, and the other three entries, at 10 each, then split the draws evenly.
		num = 51;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骷髅");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("僵尸");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Werewolf");
		memberInfo.chancetospawn = 80;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cyclops");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// In slot 52 the weights 10, 10, 20, 20, 15, 15, 5 and 5 total 105, so none reads exactly
		// as a percentage. The two 5-weight entries each start just under 5 percent.
		num = 52;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骷髅");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("僵尸");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wraith");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Phantom");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cultist");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Vampire");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("巫妖");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Demon");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Every entry in slot 55 is forced. The two one-unit entries come first, then up to five
		// from the third entry, then up to five from the fourth: at most 12 units, always in that
		// order.
		num = 55;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cultist");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cultist");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Demon");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骷髅");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Every entry in slot 56 is forced: three one-unit entries, then up to five each from the
		// last three entries, for at most 18 units in table order.
		num = 56;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cultist");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cultist");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cultist");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Demon");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骷髅");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("魔像");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Slots 60 to 63 each hold a single forced entry. Only slot 62 carries an ID (11), which
		// sets a name and graphic.
		num = 60;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Sage");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 61;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Merchant");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 62;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 11;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Sage");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 63;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Sorcerer");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slot 70 is an ID 32 leader, then a forced entry with cap 6. A rolled count of 4 gives
		// the leader and three units of the second class, and counts above 7 stop at 7.
		num = 70;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 32;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Necromancer");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("僵尸");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 6;
		this.Table[num].units.Add(memberInfo);
		// Slots 80 to 85 each hold one forced entry. Slot 80 has no ID, while slots 81 to 85 carry
		// IDs 12 to 16, each of which sets a name in MakeUnitForID.
		num = 80;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Merchant");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 81;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 12;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Merchant");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 82;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 13;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Peasant");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 83;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 14;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Peasant");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 84;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 15;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Peasant");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 85;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 16;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("地龙");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// In slot 90 the eight weights, 15, 15, 10, 15, 15, 15, 5 and 10, total 100, so each
		// first-pass chance equals its weight in percent.
		num = 90;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Pikeman");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骑士");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Knight Elite");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Longbowman");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Crossbowman");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("主教");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wizard");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("圣骑士");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// In slot 91 the nine weights, 10, 5, 15, 10, 20, 5, 15, 10 and 10, also total 100. The
		// 20-weight entry is the single most likely first pick.
		num = 91;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Pikeman");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骑士");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Knight Elite");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Longbowman");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Crossbowman");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("主教");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wizard");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("圣骑士");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wind Dragon");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Slot 92 starts with a forced entry capped at one, so every party from it begins with
		// that unit. The remaining passes draw from nine weighted entries totalling 100, among
		// which the last class name appears again with weight 20.
		num = 92;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wind Dragon");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Pikeman");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骑士");
		memberInfo.chancetospawn = 5;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Knight Elite");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Longbowman");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Crossbowman");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("主教");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wizard");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("圣骑士");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wind Dragon");
		memberInfo.chancetospawn = 20;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Slot 100 is an ID 33 leader followed by seven forced one-unit entries: at most eight
		// units, always in table order.
		num = 100;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 33;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("King");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wind Dragon");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Wind Dragon");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("主教");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("主教");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骑士");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骑士");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Pikeman");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slots 105 and 106 are single named entries with IDs 34 and 36. Both IDs fix the unit's
		// level in MakeUnitForID.
		num = 105;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 34;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Arch Witch");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 106;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 36;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("King");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// In slot 120 the weights 10, 10, 15, 15, 15, 10 and 10 total 85, not 100. A 15-weight
		// entry's first-pass chance is 15 of 85, about 18 percent.
		num = 120;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Phantom");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 2;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Troll");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Hellfrog");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Demon");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Minotaur");
		memberInfo.chancetospawn = 15;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骷髅");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Cyclops");
		memberInfo.chancetospawn = 10;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 5;
		this.Table[num].units.Add(memberInfo);
		// Slot 140 is a named leader (ID 37) followed by a generic forced entry of the same class
		// with cap 6. Because both entries are forced, the leader always comes first, then up to
		// six more; slots 141 and 142 follow the same pattern with IDs 38 and 39.
		num = 140;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 37;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Minotaur");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Minotaur");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 6;
		this.Table[num].units.Add(memberInfo);
		num = 141;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 38;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Demon");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Demon");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 6;
		this.Table[num].units.Add(memberInfo);
		num = 142;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 39;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Hellfrog");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Hellfrog");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 6;
		this.Table[num].units.Add(memberInfo);
		// Slot 150 is a single forced entry with ID 35.
		num = 150;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 35;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Chaos Dragon");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slot 160 reuses IDs 34 and 36 from slots 105 and 106, so its two units get the same
		// names, flags and levels as those single-unit parties.
		num = 160;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 34;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Arch Witch");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 3;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 36;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("King");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slots 170 to 172 each hold one forced entry with IDs 40 to 42. Each of these IDs sets a
		// name, flag 1 and a fixed level.
		num = 170;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 40;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Head");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 171;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 41;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Right Hand");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 172;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.ID = 42;
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Left Hand");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		// Slots 180 to 185 are single forced entries without IDs, so each unit keeps its template
		// name and its rolled level.
		num = 180;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Longbowman");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 181;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("主教");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 182;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("骑士");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 183;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Sorcerer");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 184;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Guard");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
		num = 185;
		memberInfo = new PartyLUTClass.PartyInfo.MemberInfo();
		memberInfo.unitclass = Ptr_UTmplt.FindClass("Sage");
		memberInfo.chancetospawn = 100;
		memberInfo.vulnerability = 1;
		memberInfo.spawnnumber = 1;
		this.Table[num].units.Add(memberInfo);
	}

	/// <summary>
	/// Builds one unit for a table entry. The unit is created from the template at index
	/// minfo.unitclass and equipped within itemmin to itemmax. It then gets a level rolled
	/// inclusively from lvlmin to lvlmax, which the case for minfo.ID may override before leveling.
	/// Ptr_ME supplies the template table, the save's difficulty and the skill table, so all three
	/// must be set before the call.
	/// </summary>
	public UnitClass MakeUnitForID(bool isally, PartyLUTClass.PartyInfo.MemberInfo minfo, int lvlmin, int lvlmax, int itemmin, int itemmax, int skillmax, MapEngine Ptr_ME)
	{
		UnitClass unitClass = new UnitClass();
		// minfo.unitclass is used twice: as the index into the template table, whose stored
		// unitclass value is the first argument, and directly as the second argument.
		unitClass.Create(Ptr_ME.UnitTemplates.Table[(int)minfo.unitclass].unitclass, minfo.unitclass, 0, isally, Ptr_ME.UnitTemplates);
		// Equipment is applied before the ID overrides and before leveling. For ID 33, a second
		// AutoEquipUnit call below runs with fixed bounds of 5 and 5 and a last argument of false.
		Ptr_ME.UnitTemplates.AutoEquipUnit(unitClass, itemmin, itemmax, true, true);
		// This is an inclusive roll like FillParty's count: lvlmin 3 and lvlmax 5 give 3, 4 or 5.
		// Cases that assign num below replace it.
		int num = UnityEngine.Random.Range(lvlmin, lvlmax + 1);
		// IDs with no case, including 0 for unnamed entries, keep the name, graphic, flags and
		// rolled level from creation. The cases only change fields of the unit already built.
		switch (minfo.ID)
		{
		case 1:
			unitClass.name = "Citizen";
			break;
		case 2:
			unitClass.name = "温博德队长";
			unitClass.graphic = 132;
			break;
		case 3:
			unitClass.name = "伊凡";
			unitClass.graphic = 93;
			break;
		case 4:
			unitClass.name = "马德里克";
			unitClass.graphic = 105;
			break;
		case 5:
			unitClass.name = "罗兰德";
			// Fixing num at 31 means 30 is what reaches AutoLevelUnit, because of the subtraction
			// after this switch.
			unitClass.SetFlag(1);
			num = 31;
			break;
		case 6:
			unitClass.name = "Dwarf";
			break;
		case 7:
			unitClass.name = "露西";
			break;
		case 8:
			unitClass.name = "Nori";
			break;
		case 9:
			unitClass.name = "欧拉夫";
			unitClass.graphic = 129;
			break;
		case 10:
			unitClass.name = "骑士";
			unitClass.graphic = 99;
			break;
		case 11:
			unitClass.name = "阿尔贝特";
			unitClass.graphic = 54;
			break;
		case 12:
			unitClass.name = "Prisoner";
			break;
		case 13:
			unitClass.name = "William";
			break;
		case 14:
			unitClass.name = "Evan";
			unitClass.graphic = 138;
			break;
		case 15:
			unitClass.name = "Bumble";
			break;
		case 16:
			unitClass.name = "龙";
			break;
		case 29:
			unitClass.name = "Iron Claw";
			// SetFloor is called on skill slot 1 before leveling, so AutoLevelUnit and the
			// minimum-50 check below both see the changed value.
			unitClass.Skills[1].SetFloor(3000);
			break;
		case 30:
			unitClass.name = "罗宾";
			unitClass.SetFlag(1);
			// IDs 30 to 33 each place a different number in Charm1, from 2 to 5, after the general
			// equipping above.
			unitClass.Charm1.Put_Unique_Item(2);
			num = 7;
			break;
		case 31:
			unitClass.name = "鞋匠王";
			unitClass.SetFlag(1);
			unitClass.Charm1.Put_Unique_Item(3);
			num = 16;
			break;
		case 32:
			unitClass.name = "霸主";
			unitClass.SetFlag(1);
			unitClass.Charm1.Put_Unique_Item(4);
			num = 22;
			break;
		case 33:
			unitClass.name = "约翰王";
			unitClass.graphic = 96;
			unitClass.SetFlag(1);
			// The second equip call uses fixed bounds instead of itemmin and itemmax. It runs
			// before Put_Unique_Item, so the charm item is placed after it.
			Ptr_ME.UnitTemplates.AutoEquipUnit(unitClass, 5, 5, true, false);
			unitClass.Charm1.Put_Unique_Item(5);
			num = 33;
			break;
		case 38:
			unitClass.name = "Asag";
			// IDs 37 to 39 each set a scale below 1, a skill slot 1 floor and a fixed level of 35.
			unitClass.scale = 0.4f;
			unitClass.Skills[1].SetFloor(3000);
			num = 35;
			break;
		case 37:
			unitClass.name = "Taurus";
			unitClass.scale = 0.45f;
			unitClass.Skills[1].SetFloor(6000);
			num = 35;
			break;
		case 39:
			unitClass.name = "Goliath";
			unitClass.scale = 0.4f;
			unitClass.Skills[1].SetFloor(5000);
			num = 35;
			break;
		case 34:
			unitClass.name = "阿斯特拉";
			// ID 34 sets flag 16 as well as flag 1 and fixes the level at 40.
			unitClass.SetFlag(16);
			unitClass.SetFlag(1);
			num = 40;
			break;
		case 35:
			unitClass.name = "Chaos Dragon";
			unitClass.SetFlag(1);
			num = 35;
			break;
		case 36:
			unitClass.name = "理查德王";
			num = 30;
			unitClass.graphic = 144;
			// ID 36 sets flag 8, not flag 1, and fixes the level at 30.
			unitClass.SetFlag(8);
			break;
		case 40:
			unitClass.name = "Witch Head";
			unitClass.SetFlag(1);
			num = 45;
			break;
		case 41:
			unitClass.name = "Right Hand";
			unitClass.SetFlag(1);
			num = 30;
			break;
		case 42:
			unitClass.name = "Left Hand";
			unitClass.SetFlag(1);
			num = 30;
			break;
		}
		skillmax++;
		// num - 1 is passed, so AutoLevelUnit gets one less than the chosen level: a roll of 1
		// passes 0, and ID 40's fixed 45 passes 44. The current save's difficulty and the skill
		// table are passed along with it.
		Ptr_ME.UnitTemplates.AutoLevelUnit(unitClass, num - 1, Ptr_ME.SaveData.difficulty, Ptr_ME.SkillLUT);
		// Skill slot 1 is topped up to at least 50 after leveling. A current value of 38 adds 12
		// to its floor, while values of 50 or more are left alone.
		if (unitClass.Skills[1].GetCurrent() < 50)
		{
			unitClass.Skills[1].AddToFloor((short)(50 - unitClass.Skills[1].GetCurrent()));
		}
		return unitClass;
	}

	/// <summary>
	/// These constants hold the same numbers that Init assigns to IDs and that MakeUnitForID's
	/// switch tests, but both write the numbers directly. Changing a constant alone therefore
	/// changes neither.
	/// </summary>
	public const int ID_CITIZEN = 1;

	public const int ID_WINEBAUD = 2;

	public const int ID_IVAN = 3;

	public const int ID_MADRICK = 4;

	public const int ID_ROLAND = 5;

	public const int ID_DWARF = 6;

	public const int ID_LUCY = 7;

	public const int ID_NORI = 8;

	public const int ID_OLAV = 9;

	public const int ID_KNIGHT = 10;

	public const int ID_ALBERT = 11;

	public const int ID_PRISONER = 12;

	public const int ID_WILLIAM = 13;

	public const int ID_EVAN = 14;

	public const int ID_BUMBLE = 15;

	public const int ID_BABYDRAGON = 16;

	public const int ID_EARTHDRAGON = 29;

	public const int ID_ROBIN = 30;

	public const int ID_KINGCLOBBER = 31;

	public const int ID_NECROMANCER = 32;

	public const int ID_KINGJOHN = 33;

	public const int ID_ASTRA = 34;

	public const int ID_CHAOSDRAGON = 35;

	public const int ID_KINGRICHARD = 36;

	public const int ID_TORUS = 37;

	public const int ID_ASAG = 38;

	public const int ID_GOLIATH = 39;

	public const int ID_WHEAD = 40;

	public const int ID_WRHAND = 41;

	public const int ID_WLHAND = 42;

	/// <summary>
	/// Has a fixed 500 slots, each null until Init runs. Valid party indexes for FillParty run from
	/// 1 to 499.
	/// </summary>
	public PartyLUTClass.PartyInfo[] Table = new PartyLUTClass.PartyInfo[500];

	/// <summary>
	/// Holds one party template as an ordered list of entries. Order matters, because FillParty
	/// takes forced entries in list order and appends units as they are picked.
	/// </summary>
	public class PartyInfo
	{
		public PartyInfo()
		{
		}

		/// <summary>
		/// An empty list is a valid party and makes FillParty add nothing.
		/// </summary>
		public List<PartyLUTClass.PartyInfo.MemberInfo> units = new List<PartyLUTClass.PartyInfo.MemberInfo>();

		/// <summary>
		/// Entry objects are shared by every FillParty call on the same slot, because FillParty
		/// writes spawnsleft directly into them.
		/// </summary>
		[Serializable]
		public class MemberInfo
		{
			public MemberInfo()
			{
			}

			/// <summary>
			/// Selects a case in MakeUnitForID. The default 0 matches no case, so the unit takes no
			/// overrides.
			/// </summary>
			public int ID;

			/// <summary>
			/// Index into the unit template table, as returned by FindClass in Init. MakeUnitForID
			/// casts it to int to read that table.
			/// </summary>
			public short unitclass;

			/// <summary>
			/// Gives how many times the entry is repeated in FillParty's pick list, and so its
			/// weight. 100 or more forces the entry, and zero or less means it is never picked.
			/// </summary>
			public int chancetospawn;

			public int vulnerability;

			/// <summary>
			/// FillParty's running count of spawns remaining for this entry in the current call. It
			/// is set from spawnnumber at the start of each call and decremented per unit made.
			/// </summary>
			public int spawnsleft;

			/// <summary>
			/// Gives the most units this entry can contribute to one party. It defaults to 1, so an
			/// entry that does not set it spawns once at most.
			/// </summary>
			public int spawnnumber = 1;

			/// <summary>
			/// The default of (-1, -1, 0) is what FillParty copies into combatposx and combatposy
			/// for every entry Init creates.
			/// </summary>
			public Coords combathex = new Coords(-1, -1, 0);
		}
	}
}
