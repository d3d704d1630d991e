/*
 * Holds fixed item tables and the lookups built on them. The first is a list of hand-built rare
 * templates that Init fills and GetSpecialRareItem searches. The second is a switch that builds
 * one unique item per known index. The third maps each item description code to display text. The
 * last three methods each pick a random name prefix from a word list. Only the template list is
 * shared state, so Init must run on an instance before GetSpecialRareItem. The static methods
 * build everything they need on each call and touch no fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lookup class for items. Its one instance field is the rare template list, used only by
/// GetSpecialRareItem. GetUniqueItem, GetDescriptionString and the name generators are static and
/// can be called without an instance or without Init having run.
/// </summary>
public class ItemLUTClass {
    /// <summary>
    /// Rare item templates. The field is null until Init assigns it, and each later Init call
    /// replaces it with a new list. GetSpecialRareItem only reads it and gives callers a
    /// CopyItem-filled new item, not the stored template object.
    /// </summary>
    private List<ItemClass> SpecialRares;

    /// <summary>
    /// The constructor does no setup. Init must be called separately before GetSpecialRareItem,
    /// because that method enumerates SpecialRares, and the field is still null until Init runs.
    /// </summary>
    public ItemLUTClass()
    {
    }

    /// <summary>
    /// Returns a copy of one template whose type matches and whose level lies in the inclusive
    /// range levelmin to levelmax, or null when none qualifies. A type of zero or less switches the
    /// type filter off. For example, a template with type 13 and level 4 is kept for (13, 3, 5) and
    /// for (0, 4, 4). It is dropped for (6, 3, 5) and for (13, 5, 5). When levelmin exceeds
    /// levelmax no level can pass and the result is null.
    /// </summary>
    public ItemClass GetSpecialRareItem(int type, int levelmin, int levelmax)
    {
        // A new candidate list is built on every call, so shuffling it below never reorders
        // SpecialRares itself.
        List<ItemClass> MatchList = new List<ItemClass>();
        // Every template is tested; nothing stops early, so the cost grows with the size of the
        // table.
        foreach (ItemClass ic in this.SpecialRares)
        {
            // Starts true so that, when the type filter is off, the level bounds alone decide
            // whether an entry is kept.
            bool MatchesFilters = true;
            // The type > 0 guard makes zero and negative type values act as a wildcard. Only a
            // positive type can reject an entry here.
            if (type > 0 && ic.type != type)
            {
                MatchesFilters = false;
            }
            // Both bounds are inclusive. A call with levelmin equal to levelmax asks for exactly
            // that level, and an entry rejected by type never reaches the level test.
            if (MatchesFilters && ic.level >= levelmin && ic.level <= levelmax)
            {
                MatchList.Add(ic);
            }
        }
        // No candidates gives null rather than an item, so every caller has to handle a null
        // result.
        if (MatchList.Count < 1)
        {
            return null;
        }
        // ShuffleList is applied to the candidate list before element 0 is taken, so which
        // candidate comes back depends on the order that call leaves. With exactly one candidate,
        // that one is always the result.
        UsefulFunctions.ShuffleList<ItemClass>(MatchList);
        // The caller receives a new ItemClass filled by CopyItem from the chosen template, not the
        // template object kept in SpecialRares.
        ItemClass result = new ItemClass();
        result.CopyItem(MatchList[0]);
        return result;
    }

    /// <summary>
    /// Builds the template list from scratch. Each block creates an item and fills it through
    /// MakeCustomRareWeapon, MakeCustomRareArmor or MakeCustomRareCharm. It may then overwrite
    /// fields or add skills before appending the item. The order of entries has no effect on
    /// GetSpecialRareItem, because that method filters every entry and shuffles the matches.
    /// </summary>
    public void Init()
    {
        // Assigning a new list here means repeated Init calls never pile templates onto an older
        // list; earlier templates are dropped.
        this.SpecialRares = new List<ItemClass>();
        // newItem is reused as the variable for every entry, but each block assigns a new
        // ItemClass before filling it. No two list entries are the same object.
        ItemClass newItem = new ItemClass();
        // The third-from-last argument is a sequence number, starting at 1022 on this first weapon
        // and going up by one through the last charm. GetDescriptionString has a case label for
        // each of these numbers.
        newItem.MakeCustomRareWeapon("将军", 6, 1, 0, 50, 10, 0, 10, 10, 10, 0, 0, 0, 1022, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("魔法骑士", 6, 2, 0, 15, 15, 0, 0, -20, 30, -30, 0, 0, 1023, 300, 150);
        // AddSkill calls come after the Make call and pass their two numbers through as given. An
        // entry may add none, one, two or three skills this way.
        newItem.AddSkill(3, 400);
        newItem.AddSkill(46, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("权威", 6, 3, 0, 25, 10, 0, 50, 50, 0, 20, 0, 0, 1024, 300, 150);
        newItem.AddSkill(7, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("裂缝", 6, 4, 0, 10, 10, 0, 20, 0, 10, -80, 0, 0, 1025, 300, 150);
        newItem.AddSkill(47, 100);
        newItem.AddSkill(4, 800);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("龙", 6, 5, 0, 35, 0, 0, 20, 0, 25, 50, 0, 0, 1026, 300, 150);
        newItem.AddSkill(5, 1000);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("仪式", 3, 1, 0, 20, 0, 0, 0, 50, 75, 30, 0, 0, 1027, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("星辰", 3, 2, 0, 20, -10, 0, 20, 35, 60, 20, 0, 0, 1028, 300, 150);
        newItem.AddSkill(32, 400);
        newItem.AddSkill(46, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("大气权杖", 3, 3, 0, 15, 0, 0, 0, 20, 0, 0, 0, 0, 1029, 300, 150);
        // Field writes such as this defense value come after the Make call, so that call cannot
        // overwrite them. This is how a template departs from what its Make call produced.
        newItem.defense = -400;
        newItem.AddSkill(25, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("光之杖", 3, 4, 0, 25, 5, 0, 0, 50, 75, 40, 0, 0, 1030, 300, 150);
        newItem.AddSkill(34, 800);
        newItem.AddSkill(3, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("暗之杖", 3, 5, 0, -20, 20, 0, 0, 20, 0, 100, 0, 0, 1031, 300, 150);
        newItem.AddSkill(27, 1000);
        // Several entries pass a negative second number to AddSkill, as here. The values are
        // stored as given, with no sign check in this method.
        newItem.AddSkill(47, -100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("獠牙", 13, 1, 0, 10, 0, 0, 160, 0, 0, 0, 0, 0, 1032, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("剃刀", 13, 2, 0, 70, 0, 0, 0, 0, 0, 0, 0, 0, 1033, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("骨刃", 13, 3, 0, 10, 0, 0, -20, 100, 0, 0, 0, 0, 1034, 300, 150);
        newItem.AddSkill(22, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("水晶", 13, 4, 0, -50, 0, 0, 20, 0, 50, 0, 0, 0, 1035, 350, 150);
        newItem.AddSkill(17, 500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("防御者", 13, 5, 0, 15, 0, 0, 20, 0, 0, 0, 0, 0, 1036, 300, 150);
        // A plain field override placed after the Make call, so this defense number is final for
        // the template.
        newItem.defense = 600;
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("血脚趾", 11, 1, 0, 30, -30, 0, 100, 0, 0, 0, 0, 0, 1037, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("火焰", 11, 3, 0, 20, 0, 0, 30, 0, 0, 50, 0, 0, 1038, 300, 150);
        newItem.defense = -200;
        newItem.AddSkill(23, 400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("要塞", 11, 3, 0, 15, 0, 0, 25, 25, 0, 30, 0, 0, 1039, 300, 150);
        newItem.defense = 100;
        newItem.AddSkill(10, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("魔精", 11, 4, 0, 30, 10, 0, -50, 0, -50, 0, 0, 0, 1040, 300, 150);
        newItem.AddSkill(36, 1200);
        newItem.AddSkill(1, -200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("泰坦", 11, 5, 0, 50, -10, 0, 20, 30, 50, 50, 0, 0, 1041, 300, 150);
        newItem.AddSkill(5, -500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("红宝石钉子", 19, 1, 0, 25, 0, 0, 20, 0, 40, 20, 0, 0, 1042, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("军用钉锤", 19, 2, 0, 30, 0, 0, 20, 20, 0, 20, 0, 0, 1043, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("狂怒", 19, 3, 0, 15, -20, 0, 20, 0, 0, 0, 0, 0, 1044, 300, 150);
        newItem.AddSkill(42, 500);
        newItem.defense = -400;
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("粉碎者", 19, 4, 0, 30, -10, 0, 30, 0, 0, 20, 0, 0, 1045, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("冰冻", 19, 5, 0, 10, 0, 0, 0, 0, 0, 20, 0, 0, 1046, 300, 150);
        newItem.AddSkill(3, -200);
        newItem.AddSkill(24, 1000);
        newItem.defense = -100;
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        // Random.Range with int arguments excludes its upper bound, so this argument falls between
        // 10 and 20 inclusive. It is rolled once for each Init call, not for each
        // GetSpecialRareItem call, so the template keeps that rolled value until Init runs again.
        newItem.MakeCustomRareWeapon("焚烧", 26, 1, 0, UnityEngine.Random.Range(10, 21), 0, 0, 20, 0, 20, 0, 0, 0, 1047, 300, 150);
        // counter is written directly after the Make call, like defense, critical and accuracy on
        // other entries, so this number is not replaced by the Make call.
        newItem.counter = 20;
        newItem.AddSkill(23, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("巨魔棍棒", 26, 2, 0, 0, 0, 0, 10, 0, 0, 20, 0, 0, 1048, 300, 150);
        newItem.AddSkill(19, 300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("暴击", 26, 3, 0, -10, 0, 0, 0, 0, 20, 20, 0, 0, 1049, 300, 150);
        // critical is set after the Make call, so 95 is the value the template ends with, whatever
        // the Make call put there.
        newItem.critical = 95;
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("加长棍棒", 26, 4, 1, 10, 10, -30, 0, 0, 50, 0, 0, 0, 1050, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("残暴", 26, 5, 0, 30, 0, 0, 20, 0, 0, 50, 0, 0, 1051, 300, 150);
        // accuracy is overridden after the Make call in the same way as critical above.
        newItem.accuracy = 95;
        newItem.AddSkill(1, -400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("猪斧", 16, 1, 0, 30, 5, 0, 20, 0, 0, -50, 0, 0, 1052, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("迅捷", 16, 2, 0, 15, -10, 0, 10, -10, 0, 0, 0, 0, 1053, 300, 150);
        // speedreduce is forced to 0 after the Make call. Other entries write their own
        // speedreduce values the same way, and each written value is final.
        newItem.speedreduce = 0;
        newItem.AddSkill(4, 400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("幸运", 16, 3, 0, 25, 15, 0, 20, 50, 10, 20, 0, 0, 1054, 300, 150);
        newItem.AddSkill(9, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("法师杀手", 16, 4, 0, 20, 0, 0, 0, 0, 0, 100, 0, 0, 1055, 300, 150);
        newItem.AddSkill(11, 1000);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("不稳定", 16, 5, 0, 50, 0, 0, 100, 0, 0, 30, 0, 0, 1056, 300, 150);
        newItem.accuracy = 45;
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("临界点", 5, 1, 1, 20, 20, -30, 0, 20, -30, 0, 0, 0, 1057, 300, 150);
        newItem.AddSkill(8, 300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("圣枪", 5, 2, 0, 15, 0, 0, 0, 0, 50, 0, 0, 0, 1058, 300, 150);
        newItem.AddSkill(28, 400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("星矛", 5, 3, 0, 15, 0, 0, 0, 100, 100, -50, 0, 0, 1059, 300, 150);
        newItem.AddSkill(6, 600);
        newItem.AddSkill(35, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("愤怒", 5, 4, 0, 30, -20, 0, 20, -50, -30, -30, 0, 0, 1060, 300, 150);
        newItem.AddSkill(42, 800);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("投枪", 5, 4, 1, 25, 0, -40, 0, 50, 50, 20, 0, 0, 1061, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("附魔", 4, 1, 1, 50, 0, 0, 50, 25, 0, 0, 0, 0, 1062, 300, 150);
        newItem.defense = -200;
        newItem.AddSkill(3, 250);
        newItem.AddSkill(45, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("神域", 4, 2, 0, 20, 20, 0, 100, 100, 0, 0, 0, 0, 1063, 300, 150);
        newItem.AddSkill(9, 500);
        newItem.AddSkill(3, -300);
        newItem.AddSkill(46, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("冰冻长杖", 4, 2, 0, 10, 0, 0, 0, 20, -50, 50, 0, 0, 1064, 300, 150);
        newItem.AddSkill(24, 200);
        newItem.AddSkill(3, 100);
        newItem.AddSkill(46, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("军用长杖", 4, 3, 0, 20, 10, -50, 50, 50, 50, -50, 0, 0, 1065, 300, 150);
        newItem.AddSkill(23, 700);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("骸骨长杖", 4, 3, 0, 0, -20, 0, -100, -100, 50, -30, 0, 0, 1066, 300, 150);
        newItem.AddSkill(11, 500);
        newItem.AddSkill(14, 200);
        newItem.AddSkill(1, 400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("震颤", 4, 4, 1, 10, 20, 0, 50, 10, 0, -20, 0, 0, 1067, 300, 150);
        newItem.AddSkill(26, 800);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("灵魂", 4, 5, 0, 15, 20, 0, 0, -50, 100, 0, 0, 0, 1068, 300, 150);
        newItem.AddSkill(31, 1000);
        newItem.AddSkill(46, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("猩红", 10, 1, 0, 20, 0, 0, 0, 0, 50, 25, 0, 0, 1069, 300, 150);
        newItem.AddSkill(34, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("颤动", 10, 2, 0, 10, -10, 0, 25, -50, -100, 25, 0, 0, 1070, 300, 150);
        newItem.AddSkill(26, 400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("铁拳", 10, 3, 0, 20, 5, 0, -10, 0, 50, 0, 0, 0, 1071, 300, 150);
        newItem.speedreduce = 20;
        newItem.AddSkill(10, 600);
        newItem.AddSkill(47, -50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("掘墓人", 10, 3, 0, 15, -20, 0, 0, 0, 25, 0, 0, 0, 1072, 300, 150);
        newItem.AddSkill(24, 500);
        newItem.AddSkill(3, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("蹂躏者", 10, 4, 0, 15, 0, 0, 30, 0, -50, 50, 0, 0, 1073, 300, 150);
        newItem.AddSkill(42, 1500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("吐息", 10, 5, 0, 20, 0, 0, 10, 0, 50, 20, 0, 0, 1074, 300, 150);
        newItem.AddSkill(21, 1000);
        newItem.AddSkill(45, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("蜃楼", 14, 1, 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 1075, 300, 150);
        newItem.defense = 100;
        newItem.AddSkill(38, 300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("闪星", 14, 2, 0, 30, 0, -50, 0, 0, 0, 0, 0, 0, 1076, 300, 150);
        newItem.AddSkill(39, 500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("锯齿", 14, 3, 0, 40, 0, 0, 0, 0, 0, 0, 0, 0, 1077, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("星陨", 14, 4, 1, 15, 10, -20, 20, 0, 0, 20, 0, 0, 1078, 300, 150);
        newItem.AddSkill(27, 800);
        newItem.AddSkill(1, -200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("刺客", 14, 5, 0, 20, 0, -30, 10, 0, 0, 0, 0, 0, 1079, 300, 150);
        newItem.AddSkill(43, 1000);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("贵族", 23, 1, 0, 20, 5, 0, 0, 0, 0, 0, 0, 0, 1080, 300, 150);
        newItem.AddSkill(17, 500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("穿刺者", 23, 2, 0, 10, -10, 0, 40, 0, 0, 0, 0, 0, 1081, 300, 150);
        newItem.AddSkill(9, 400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("铁皮", 23, 3, 0, 30, 0, 100, 0, 0, 0, 0, 0, 0, 1082, 300, 150);
        newItem.AddSkill(16, 500);
        newItem.defense = 200;
        newItem.speedreduce = 15;
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("丝线", 23, 4, 0, 20, 0, 0, 20, 0, 0, -50, 0, 0, 1083, 300, 150);
        newItem.AddSkill(47, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("妖妇", 23, 5, 0, 40, 10, 20, 0, 0, 0, 0, 0, 0, 1084, 300, 150);
        newItem.AddSkill(41, 1000);
        newItem.AddSkill(45, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("老鹰", 18, 1, 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 1085, 300, 150);
        newItem.AddSkill(8, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("重型", 18, 1, 0, 200, 0, 0, -80, 0, 0, 0, 0, 0, 1086, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("致命", 18, 2, 0, 0, 0, 0, 200, 0, 0, 0, 0, 0, 1087, 300, 150);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("白色", 18, 3, 0, 20, 0, 0, 0, 0, 0, 0, 0, 0, 1088, 300, 150);
        newItem.AddSkill(33, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("剧毒", 18, 4, 1, 20, 0, 0, 50, 0, 0, 0, 0, 0, 1089, 300, 150);
        newItem.AddSkill(43, 700);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareWeapon("吮吸者", 18, 5, 1, 30, 0, 0, 0, 0, 0, 0, 0, 0, 1090, 300, 150);
        newItem.AddSkill(30, 1000);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        // Armor templates use MakeCustomRareArmor, which takes a shorter argument list than the
        // weapon call. Its sequence number continues from the last weapon, 1090, and runs from
        // 1091.
        newItem.MakeCustomRareArmor("护盾", 7, 1, 20, 0, 0, 0, 1091, 350, 150);
        newItem.AddSkill(11, 200);
        newItem.AddSkill(10, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("壁垒", 7, 2, 50, 100, 0, 0, 1092, 350, 150);
        newItem.AddSkill(38, 400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("神盾", 7, 3, 30, -10, 0, 0, 1093, 350, 150);
        newItem.AddSkill(5, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("哨兵", 7, 4, 30, 20, 0, 0, 1094, 350, 150);
        newItem.AddSkill(19, 600);
        newItem.AddSkill(3, -400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("暗影", 7, 5, 40, 0, 0, 0, 1095, 350, 150);
        newItem.speedreduce = 5;
        newItem.AddSkill(6, 1000);
        newItem.AddSkill(7, 500);
        newItem.AddSkill(3, -200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("白银", 24, 1, 20, 0, 0, 0, 1096, 350, 150);
        newItem.AddSkill(39, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("放逐", 24, 2, 50, 30, 0, 0, 1097, 350, 150);
        newItem.AddSkill(10, 200);
        newItem.AddSkill(11, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("战士", 24, 2, 30, 10, 0, 0, 1098, 350, 150);
        // SetID follows the Make call, so 1721 is the id this template keeps, whatever that call
        // assigned.
        newItem.SetID(1721);
        newItem.AddSkill(11, 300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("秘法", 24, 3, 20, 0, 0, 0, 1099, 350, 150);
        newItem.speedreduce = 5;
        newItem.AddSkill(3, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("神圣", 24, 4, 20, 0, 0, 0, 1100, 350, 150);
        newItem.AddSkill(28, 800);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("不朽", 24, 5, 50, 50, 0, 0, 1101, 350, 150);
        newItem.AddSkill(3, -250);
        newItem.AddSkill(19, 1000);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("冰冻", 21, 1, 10, 0, 0, 0, 1102, 350, 150);
        newItem.AddSkill(24, 300);
        newItem.AddSkill(23, -300);
        newItem.AddSkill(45, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("英勇", 21, 2, 20, 0, 0, 0, 1103, 350, 150);
        newItem.AddSkill(37, 500);
        newItem.AddSkill(11, -300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("红丝", 21, 3, 30, 20, 0, 0, 1104, 350, 150);
        newItem.AddSkill(3, 300);
        newItem.AddSkill(23, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("狂暴", 21, 4, 20, 0, 0, 0, 1105, 350, 150);
        newItem.AddSkill(42, 800);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("窃贼", 21, 5, 0, 0, 0, 0, 1106, 350, 150);
        newItem.AddSkill(16, 1000);
        newItem.AddSkill(47, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("远见", 17, 1, 50, 0, 0, 0, 1107, 250, 150);
        newItem.AddSkill(8, 150);
        newItem.AddSkill(46, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("破碎", 17, 2, 0, 0, 0, 0, 1108, 250, 150);
        newItem.defense = -300;
        newItem.AddSkill(29, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("强盗", 17, 3, 10, 0, 0, 0, 1109, 250, 150);
        newItem.AddSkill(16, 500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("仪式", 17, 3, -20, 30, 0, 0, 1110, 250, 150);
        newItem.AddSkill(46, 50);
        newItem.AddSkill(45, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("无限", 17, 4, 20, 0, 0, 0, 1111, 250, 150);
        newItem.AddSkill(1, 400);
        newItem.AddSkill(3, 400);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("冰冠", 17, 5, 20, 50, 0, 0, 1112, 250, 150);
        newItem.AddSkill(24, 1000);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("冰刺", 15, 1, 30, 0, 0, 0, 1113, 250, 150);
        newItem.AddSkill(24, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("迅雷", 15, 2, 30, 0, 0, 0, 1114, 250, 150);
        newItem.AddSkill(11, -400);
        newItem.AddSkill(25, 500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("光环", 15, 3, -20, 0, 0, 0, 1115, 250, 150);
        newItem.AddSkill(33, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("命运", 15, 4, 10, 0, 0, 0, 1116, 250, 150);
        newItem.AddSkill(3, -400);
        newItem.AddSkill(9, 800);
        newItem.AddSkill(47, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareArmor("智慧", 15, 5, 100, 0, 0, 0, 1117, 250, 150);
        newItem.AddSkill(4, 1000);
        newItem.AddSkill(47, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        // Charm templates use MakeCustomRareCharm, with sequence numbers from 1118. Many of them
        // then write defense and speedreduce directly, sometimes to 0, so those fields end up as
        // written here.
        newItem.MakeCustomRareCharm("天使", 1, 0, 0, 0, 0, 1118, 400, 150);
        newItem.defense = 10;
        newItem.AddSkill(47, 25);
        newItem.AddSkill(37, 200);
        newItem.AddSkill(32, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("巫师", 1, 0, 0, 0, 0, 1119, 400, 150);
        newItem.defense = 0;
        newItem.speedreduce = 10;
        newItem.AddSkill(14, 300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("青春", 1, 0, 0, 0, 0, 1120, 400, 150);
        newItem.defense = 0;
        newItem.speedreduce = 10;
        newItem.AddSkill(19, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("状态", 1, 0, 0, 0, 0, 1121, 400, 150);
        newItem.defense = 200;
        newItem.speedreduce = 50;
        newItem.AddSkill(47, -100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("术士", 1, 0, 0, 0, 0, 1122, 400, 150);
        newItem.defense = 0;
        newItem.speedreduce = 10;
        newItem.AddSkill(12, 300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("祷告者", 1, 0, 0, 0, 0, 1123, 400, 150);
        newItem.defense = 0;
        newItem.speedreduce = 10;
        newItem.AddSkill(13, 300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("旅行", 2, 0, 0, 0, 0, 1124, 400, 150);
        newItem.AddSkill(47, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("法术使", 2, 0, 0, 0, 0, 1125, 400, 150);
        newItem.AddSkill(45, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("占星师", 2, 0, 0, 0, 0, 1126, 400, 150);
        newItem.AddSkill(46, 50);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("指骨", 2, 0, 0, 0, 0, 1127, 400, 150);
        newItem.speedreduce = 5;
        newItem.AddSkill(25, 300);
        newItem.AddSkill(3, -100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("节奏", 2, 0, 0, 0, 0, 1128, 400, 150);
        newItem.speedreduce = 15;
        newItem.AddSkill(7, 400);
        newItem.AddSkill(6, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("翡翠宝石", 2, 0, 0, 0, 0, 1129, 400, 150);
        newItem.AddSkill(9, 300);
        newItem.AddSkill(4, 100);
        newItem.AddSkill(8, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("珍贵", 3, 0, 0, 0, 0, 1130, 400, 150);
        newItem.defense = -200;
        newItem.speedreduce = 10;
        newItem.AddSkill(17, 500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("鲜血", 3, 0, 0, 0, 0, 1131, 400, 150);
        newItem.speedreduce = 5;
        newItem.AddSkill(45, 100);
        newItem.AddSkill(29, 500);
        newItem.AddSkill(1, -100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("祝福", 3, 0, 0, 0, 0, 1132, 400, 150);
        newItem.speedreduce = 5;
        newItem.AddSkill(33, 500);
        newItem.AddSkill(25, -300);
        newItem.AddSkill(22, -300);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("护符", 3, 0, 0, 0, 0, 1133, 400, 150);
        newItem.AddSkill(43, 400);
        newItem.AddSkill(1, 100);
        newItem.AddSkill(4, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("酿造", 3, 0, 0, 0, 0, 1134, 400, 150);
        newItem.AddSkill(15, 600);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("邪恶", 3, 0, 0, 0, 0, 1135, 400, 150);
        newItem.AddSkill(1, -200);
        newItem.AddSkill(46, 100);
        newItem.AddSkill(45, -100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("沉默", 4, 0, 0, 0, 0, 1136, 400, 150);
        newItem.speedreduce = 5;
        newItem.AddSkill(11, 1000);
        newItem.AddSkill(3, -500);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("急速", 4, 0, 0, 0, 0, 1137, 400, 150);
        newItem.AddSkill(4, 800);
        newItem.AddSkill(6, 100);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        newItem.MakeCustomRareCharm("九头蛇", 4, 0, 0, 0, 0, 1138, 400, 150);
        newItem.defense = 60;
        newItem.AddSkill(1, 700);
        newItem.AddSkill(19, 200);
        this.SpecialRares.Add(newItem);

        newItem = new ItemClass();
        // Last template appended. Its sequence number, 1139, is the highest one Init passes, and
        // GetDescriptionString has a case label for it.
        newItem.MakeCustomRareCharm("泰坦", 5, 0, 0, 0, 0, 1139, 400, 150);
        newItem.defense = 100;
        newItem.AddSkill(5, 1000);
        newItem.AddSkill(10, 1000);
        this.SpecialRares.Add(newItem);
    }

    /// <summary>
    /// Builds the unique item for a given index and wraps it with a quantity. A new ItemClass is
    /// created on every call, so results are never shared between calls. Each known index has its
    /// own case. Any other index gives a wrapper with a null item and number 0, so callers must
    /// check before using the item.
    /// </summary>
    public static UniqueInfoClass GetUniqueItem(int index)
    {
        // The wrapper is always created and returned, even for an unknown index, so the method
        // itself never returns null.
        UniqueInfoClass result = new UniqueInfoClass();
        ItemClass newItem = new ItemClass();
        // The id is set to index before the switch. Cases that only assign fields keep index as
        // the id, and cases that call a Make method run it after this SetID call.
        newItem.SetID(index);
        // The default quantity is one. The book cases raise it to 2, and the default case clears
        // it to 0.
        int number = 1;
        switch (index)
        {
            // Cases 2 to 6 differ only in name and in the two skills added. All five set type 8,
            // level 20, defense 50, basecost 10000 and description code 3, and call SetFlag(1).
            case 2:
                newItem.type = 8;
                newItem.name = "水";
                newItem.level = 20;
                newItem.defense = 50;
                newItem.basecost = 10000;
                newItem.AddSkill(11, 200);
                newItem.AddSkill(24, 200);
                newItem.description = 3;
                newItem.SetFlag(1);
                break;
            case 3:
                newItem.type = 8;
                newItem.name = "火";
                newItem.level = 20;
                newItem.defense = 50;
                newItem.basecost = 10000;
                newItem.AddSkill(5, 200);
                newItem.AddSkill(23, 200);
                newItem.description = 3;
                newItem.SetFlag(1);
                break;
            case 4:
                newItem.type = 8;
                newItem.name = "地";
                newItem.level = 20;
                newItem.defense = 50;
                newItem.basecost = 10000;
                newItem.AddSkill(10, 200);
                newItem.AddSkill(32, 200);
                newItem.description = 3;
                newItem.SetFlag(1);
                break;
            case 5:
                newItem.type = 8;
                newItem.name = "大气";
                newItem.level = 20;
                newItem.defense = 50;
                newItem.basecost = 10000;
                newItem.AddSkill(4, 200);
                newItem.AddSkill(25, 200);
                newItem.description = 3;
                newItem.SetFlag(1);
                break;
            case 6:
                newItem.type = 8;
                newItem.name = "意志";
                newItem.level = 20;
                newItem.defense = 50;
                newItem.basecost = 10000;
                newItem.AddSkill(3, 200);
                newItem.AddSkill(27, 200);
                newItem.description = 3;
                newItem.SetFlag(1);
                break;
            // MakePotion alone builds this entry; no field is overridden afterwards and the
            // quantity stays at 1.
            case 45:
                newItem.MakePotion(5, 10);
                break;
            // Each of the three book cases calls MakeBook and returns a quantity of 2 in the
            // wrapper.
            case 115:
                newItem.MakeBook(16, 1);
                number = 2;
                break;
            case 117:
                newItem.MakeBook(18, 1);
                number = 2;
                break;
            case 133:
                newItem.MakeBook(34, 1);
                number = 2;
                break;
            // Weapon cases call MakeWeapon first and only then read newItem.level to build the
            // name. The number appended to the name is therefore whatever level MakeWeapon set,
            // not the index.
            case 231:
                newItem.MakeWeapon(6, 3, false);
                newItem.name = "日蚀 大"+newItem.level;
                
                // RareBoostItemStat takes and returns an int, and the result is cast back to short
                // for the damage field. A returned value outside the short range would not fit and
                // would be narrowed by the cast.
                newItem.damage = (short)newItem.RareBoostItemStat((int)newItem.damage, 25, 25, true, 0, 0);
                newItem.AddSkill(22, 400);
                newItem.AddSkill(8, -200);
                newItem.description = 1019;
                break;
            case 232:
                newItem.MakeWeapon(6, 2, false);
                newItem.name = "村正 大" + newItem.level;
                
                newItem.damage = (short)newItem.RareBoostItemStat((int)newItem.damage, 20, 20, true, 0, 0);
                newItem.AddSkill(6, 100);
                newItem.AddSkill(24, 200);
                newItem.AddSkill(11, -200);
                newItem.description = 1141;
                break;
            // Unlike the other boosted cases, this one passes two different numbers, 20 and 40,
            // and false as the fourth argument to RareBoostItemStat.
            case 620:
                newItem.MakeWeapon(11, 3, false);
                newItem.name = "火焰 大" + newItem.level;

                newItem.damage = (short)newItem.RareBoostItemStat((int)newItem.damage, 20, 40, false, 0, 0);
                newItem.AddSkill(23, 400);
                newItem.description = 1021;
                break;
            case 721:
                newItem.MakeWeapon(19, 2, false);
                newItem.name = "圣星 大" + newItem.level;

                newItem.damage = (short)newItem.RareBoostItemStat((int)newItem.damage, 15, 15, true, 0, 0);
                newItem.defense = 100;
                newItem.AddSkill(28, 250);
                newItem.description = 1018;
                break;
            case 1041:
                newItem.MakeWeapon(5, 4, false);
                newItem.name = "草叉 大" + newItem.level;
                
                newItem.damage = (short)newItem.RareBoostItemStat((int)newItem.damage, 15, 20, true, 0, 0);
                newItem.AddSkill(43, 600);
                newItem.description = 1015;
                break;
            // The two staff cases skip RareBoostItemStat, so their damage is whatever MakeWeapon
            // produced. They differ from one another only in skills and description code.
            case 1122:
                newItem.MakeWeapon(4, 2, false);
                newItem.name = "紫衫杖 大" + newItem.level;
                
                newItem.AddSkill(45, 100);
                newItem.description = 1017;
                break;
            case 1131:
                newItem.MakeWeapon(4, 3, false);
                newItem.name = "聪慧法杖 大" + newItem.level;

                newItem.AddSkill(18, 800);
                newItem.description = 1016;
                break;
            case 1221:
                newItem.MakeWeapon(10, 2, false);
                newItem.name = "矮人 大" + newItem.level;

                newItem.damage = (short)newItem.RareBoostItemStat((int)newItem.damage, 20, 20, true, 0, 0);
                newItem.AddSkill(38, 300);
                newItem.AddSkill(5, 200);
                newItem.description = 1014;
                break;
            case 1331:
                newItem.MakeWeapon(14, 3, false);
                newItem.name = "手里剑 大" + newItem.level;

                newItem.damage = (short)newItem.RareBoostItemStat((int)newItem.damage, 15, 15, true, 0, 0);
                newItem.AddSkill(19, 200);
                // basecost is overwritten after MakeWeapon, so 1500 is the final cost for this
                // entry.
                newItem.basecost = 1500;
                newItem.description = 1013;
                break;
            case 1441:
                newItem.MakeWeapon(23, 4, false);
                newItem.name = "弩手 大" + 4;

                newItem.damage = (short)newItem.RareBoostItemStat((int)newItem.damage, 25, 25, true, 0, 0);
                // speedreduce is written after MakeWeapon, so 50 replaces whatever MakeWeapon set.
                newItem.speedreduce = 50;
                newItem.AddSkill(10, 400);
                newItem.description = 1012;
                break;
            // Armor cases call MakeArmor and boost defense rather than damage, with the same int
            // round trip through RareBoostItemStat and the same cast back to short.
            case 1621:
                newItem.MakeArmor(7, 2, false);
                newItem.name = "钢铁 大" + newItem.level;

                newItem.defense = (short)newItem.RareBoostItemStat((int)newItem.defense, 25, 25, true, 0, 0);
                newItem.AddSkill(3, -200);
                newItem.AddSkill(7, 200);
                // speedreduce is written last here, so 1 is final regardless of MakeArmor.
                newItem.speedreduce = 1;
                newItem.description = 1011;
                break;
            case 1711:
                newItem.MakeArmor(24, 1, false);
                newItem.name = "圣骑士 大" + newItem.level;

                newItem.defense = (short)newItem.RareBoostItemStat((int)newItem.defense, 15, 15, true, 0, 0);
                newItem.AddSkill(3, 50);
                newItem.speedreduce = 10;
                newItem.description = 1020;
                break;
            case 1811:
                newItem.MakeArmor(21, 1, false);
                newItem.name = "法衣 大" + newItem.level;

                newItem.defense = (short)newItem.RareBoostItemStat((int)newItem.defense, 15, 15, true, 0, 0);
                newItem.AddSkill(37, 100);
                newItem.AddSkill(3, 100);
                newItem.description = 1006;
                break;
            case 1941:
                newItem.MakeArmor(17, 4, false);
                newItem.name = "兜帽 大" + newItem.level;

                newItem.defense = (short)newItem.RareBoostItemStat((int)newItem.defense, 15, 15, true, 0, 0);
                newItem.AddSkill(1, 300);
                newItem.description = 1010;
                break;
            case 2011:
                newItem.MakeArmor(15, 1, false);
                newItem.name = "结实靴子 大" + newItem.level;

                newItem.defense = (short)newItem.RareBoostItemStat((int)newItem.defense, 25, 25, true, 0, 0);
                newItem.AddSkill(5, 50);
                newItem.description = 1007;
                break;
            // Cases from 2421 on set fields directly, with no Make call. level is assigned before
            // the name line, so the name uses it: this entry's name ends in 2.
            case 2421:
                newItem.level = 2;
                newItem.type = 9;
                newItem.name = "游荡者 大" + newItem.level;
                newItem.defense = 10;
                newItem.AddSkill(16, 100);
                newItem.AddSkill(6, 200);
                newItem.basecost = 500;
                newItem.description = 1008;
                break;
            case 2436:
                newItem.level = 3;
                newItem.type = 9;
                newItem.name = "保护 大" + newItem.level;
                newItem.defense = 10;
                newItem.AddSkill(11, 400);
                newItem.AddSkill(7, 200);
                newItem.basecost = 1000;
                newItem.description = 1009;
                break;
            // Sets type 7 directly with defense 400 and speedreduce 0, without MakeArmor, so every
            // field not assigned here keeps its new ItemClass value.
            case 2500:
                newItem.level = 4;
                newItem.type = 7;
                newItem.name = "光之壁 大"+newItem.level;
                newItem.defense = 400;
                newItem.basecost = 2000;
                newItem.speedreduce = 0;
                newItem.AddSkill(11, 600);
                newItem.AddSkill(3, 200);
                newItem.description = 1000;
                break;
            case 2501:
                newItem.level = 1;
                newItem.type = 9;
                newItem.name = "贪婪指环 大" + newItem.level;
                newItem.defense = 20;
                newItem.basecost = 500;
                newItem.speedreduce = 0;
                newItem.AddSkill(17, 300);
                newItem.description = 1001;
                break;
            case 2502:
                newItem.level = 1;
                newItem.type = 9;
                newItem.name = "埃文之戒 大" + newItem.level;
                newItem.defense = 20;
                newItem.basecost = 500;
                newItem.speedreduce = 0;
                newItem.AddSkill(38, 200);
                newItem.description = 1002;
                break;
            // The last three cases set only type, name, level, basecost and a description code.
            // They add no skills and no defense.
            case 2600:
                newItem.type = 25;
                newItem.name = "死亡之书";
                newItem.level = 10;
                newItem.basecost = 2000;
                newItem.description = 1003;
                break;
            case 2601:
                newItem.type = 2;
                newItem.name = "不朽";
                newItem.level = 10;
                newItem.basecost = 2000;
                newItem.description = 1004;
                break;
            case 2602:
                newItem.type = 20;
                newItem.name = "蜥蜴蛋";
                newItem.level = 10;
                newItem.basecost = 100;
                newItem.description = 1005;
                break;
            // Any index without a case ends here, including negative ones. The item becomes null
            // and the quantity 0, and no exception is thrown.
            default:
                newItem = null;
                number = 0;
                break;
        }
        // Both fields are copied into the wrapper for every path. Callers tell an unknown index
        // apart by the null item or the zero number.
        result.item = newItem;
        result.number = number;
        return result;
    }

    /// <summary>
    /// A small result holder pairing an item with a quantity. GetUniqueItem is the only method
    /// shown that fills it.
    /// </summary>
    public class UniqueInfoClass
    {
        /// <summary>
        /// The built item, or null when GetUniqueItem has no case for the requested index.
        /// </summary>
        public ItemClass item;
        /// <summary>
        /// The quantity: 1 by default, 2 for the book cases, 0 when item is null.
        /// </summary>
        public int number;
    }

    /// <summary>
    /// Maps an item's description code to display text. Where the text needs it, the result
    /// includes the item type name from GetNameForItemType or skill names looked up by skill type
    /// in the skill table. A code with no case returns the fallback string assigned first.
    /// </summary>
    public static string GetDescriptionString(ItemClass i)
    {
        // The fallback text returned for any description code that no case below matches.
        string result = "无描述";
        // The skill table is fetched through the static Ptr_MapEngine before the switch. That
        // reference must be set even when the code being looked up never reads a skill name.
        SkillLUTClass s = ItemClass.Ptr_MapEngine.SkillLUT;
        // The switch reads only the item's description field; other fields matter only inside the
        // cases that splice in names.
        switch (i.description)
        {
            case 1:
                result = "白银是王国间的通用货币。";
                break;
            case 2:
                result = "黄金非常宝贵。";
                break;
            case 3:
                result = "打造全能王冠所需的5枚宝石之一。";
                break;
            case 10:
                // Cases 10, 11 and 12 build their text around the item's type name from
                // GetNameForItemType rather than a fixed noun.
                result = "A " + i.GetNameForItemType() + "能够恢复生命值。";
                break;
            case 11:
                result = "A " + i.GetNameForItemType() + "能够恢复生命值并且能够治愈中毒与其他状态。";
                break;
            case 12:
                result = "A " + i.GetNameForItemType() + "能够恢复魔法值。";
                break;
            case 13:
                result = "复活一名死去的同伴。";
                break;
            case 14:
                result = "使用者提升一个等级。";
                break;
            case 50:
                // Code 50 names the item's first skill and code 100 its second. The skill's type
                // is cast to int and used as an index into SkillLUT.Table, so the item must
                // already hold that many skills.
                result = "释放" + s.Table[(int)i.skills[0].type].name + "法术。";
                break;
            case 100:
                result = "改良" + s.Table[(int)i.skills[1].type].name + "技能。";
                break;
            case 200:
                result = "单手。无法移除。" + i.GetNameForItemType() + "非常快速，yog高暴击率与反击率。";
                break;
            case 201:
                result = "单手。" + i.GetNameForItemType() + "有不错的反击率。";
                break;
            case 202:
                // Code 202 reads skill 0 in the same way, so it needs an item with at least one
                // skill.
                result = "单手。" + i.GetNameForItemType() + "有稍稍加成：" + s.Table[(int)i.skills[0].type].name + "技能。";
                break;
            case 203:
                result = "单手。" + i.GetNameForItemType() + "上海不高但是暴击率很高。";
                break;
            case 204:
                result = "单手。" + i.GetNameForItemType() + "有很高的伤害与命中率。";
                break;
            case 205:
                result = "单手。" + i.GetNameForItemType() + "有良好的伤害与暴击率。";
                break;
            case 206:
                result = "单手。" + i.GetNameForItemType() + "有很高的伤害与暴击率，但是命中率较低。";
                break;
            case 207:
                result = "单手。" + i.GetNameForItemType() + "有高伤害与相对平均的暴击率与命中率。";
                break;
            case 208:
                result = "双手。" + i.GetNameForItemType() + "有不错的暴击率与普普通通的伤害量以及良好的反击率与额外攻击范围。";
                break;
            case 209:
                // Code 209 splices the first skill's name between fixed phrases, so the text
                // depends on which skill sits at index 0.
                result = "双手。" + i.GetNameForItemType() + "能够提供加成给" + s.Table[(int)i.skills[0].type].name + ".低伤害，高反击率与额外攻击范围。";
                break;
            case 210:
                result = "双手。" + i.GetNameForItemType() + "拥有极高伤害与不错的暴击率。";
                break;
            case 211:
                result = "双手。" + i.GetNameForItemType() + "拥有不错的伤害与高暴击率，但是对付远距离目标时命中率不高。";
                break;
            case 212:
                result = "单手（但是需要副手装备弓箭）。" + i.GetNameForItemType() + "命中率不错，还拥有相对平均的暴击率。";
                break;
            case 213:
                result = "单手（但是需要副手装备弓箭）。" + i.GetNameForItemType() + "必须与弓搭配使用。";
                break;
            case 300:
                // Code 300 reads skills by position 0, 1 and 2, so it needs an item with at least
                // three skills. The first two are named as boosts and the third in the penalty
                // clause.
                result = "单手。" + i.GetNameForItemType() + "能够提升护甲与" + s.Table[(int)i.skills[0].type].name + "以及" + s.Table[(int)i.skills[1].type].name + "，但是对于此类有惩罚效果：" + s.Table[(int)i.skills[2].type].name + ".";
                break;
            case 301:
                result = i.GetNameForItemType() + "能够提升护甲并提供加成给" + s.Table[(int)i.skills[0].type].name + ".";
                break;
            case 302:
                // Code 302 names skill 0 as the boosted one and skill 1 as the penalised one. The
                // order of the item's skills list decides which name lands in which clause.
                result = i.GetNameForItemType() + "提供最高护甲加成并且能够提供加成给" + s.Table[(int)i.skills[0].type].name + "但是同时也会有惩罚效果给" + s.Table[(int)i.skills[1].type].name + ".";
                break;
            case 303:
                result = i.GetNameForItemType() + "提供护甲加成并且能够提升" + s.Table[(int)i.skills[0].type].name + ".";
                break;
            case 304:
                result = i.GetNameForItemType() + "提供少量护甲加成并且能够提升" + s.Table[(int)i.skills[0].type].name + ".";
                break;
            case 400:
                // Code 400 needs only one skill and names it after the type name.
                result = "此" + i.GetNameForItemType() + "提供加成给" + s.Table[(int)i.skills[0].type].name + ".";
                break;
            // Code 500 builds a handedness prefix from the item type's category, then the generic
            // rare text. The prefix starts empty, so a type in neither category gets no prefix.
            case 500:
                string handy = string.Empty;
                if (global::ItemClass.MatchesCategory(2, i.type))
                {
                    handy = "单手。";
                }
                // Checked after category 2, so a type that matched both categories ends up with
                // this second prefix.
                if (global::ItemClass.MatchesCategory(3, i.type))
                {
                    handy = "双手。";
                }
                result = handy +"一件稀有" + i.GetNameForItemType() + ".稀有道具拥有随机属性。";
                break;
            // Codes from 1000 up return fixed text with no splicing. Codes 1000 to 1021 and code
            // 1141 are the ones GetUniqueItem assigns to its items.
            case 1000:
                result = "盾牌能够发射魔法。";
                break;
            case 1001:
                result = "马德里克的戒指。";
                break;
            case 1002:
                result = "雕刻着“埃文”字样的金戒指。";
                break;
            case 1003:
                result = "书里面描述着一种奇怪的仪式，也许你应该留着这本书。";
                break;
            case 1004:
                result = "闪烁着的绿色药水，仅供仪式使用。";
                break;
            case 1005:
                result = "尺寸不同寻常的鸡蛋。以后肯定用得着。";
                break;
            case 1006:
                result = "迈克尔的长袍。";
                break;
            case 1007:
                result = "纳什的靴子。";
                break;
            case 1008:
                result = "帕特里克的戒指。";
                break;
            case 1009:
                result = "杰森的戒指。";
                break;
            case 1010:
                result = "提摩西的头盔。";
                break;
            case 1011:
                result = "埃里克的盾牌。";
                break;
            case 1012:
                result = "乔治的弩弓。";
                break;
            case 1013:
                result = "威兰德的飞镖。";
                break;
            case 1014:
                result = "欧拉夫的双刃斧";
                break;
            case 1015:
                result = "伊凡的长矛。";
                break;
            case 1016:
                result = "阿尔伯特的长杖。";
                break;
            case 1017:
                result = "达伦的长杖";
                break;
            case 1018:
                result = "露西的钉锤。";
                break;
            case 1019:
                result = "普雷斯顿的剑。";
                break;
            case 1020:
                result = "温博德队长的盔甲。";
                break;
            case 1021:
                result = "提升施法者的火焰技能。";
                break;
            // Codes 1022 onward match, one for one, the sequence numbers Init passes to its Make
            // calls. Weapons run up to 1090, armor from 1091 and charms from 1118.
            case 1022:
                result = "将军之剑。";
                break;
            case 1023:
                result = "为强大法师打造的宝剑。";
                break;
            case 1024:
                result = "为强大法师打造的宝剑。";
                break;
            case 1025:
                result = "此剑能够提升使用者的速度。";
                break;
            case 1026:
                result = "蕴含巨龙之力。";
                break;
            case 1027:
                result = "仪式用权杖。";
                break;
            case 1028:
                result = "强大主教曾经使用过的权杖。";
                break;
            case 1029:
                result = "蕴含大气之力的权杖。";
                break;
            case 1030:
                result = "这柄权杖拥有复苏死者之力。";
                break;
            case 1031:
                result = "蕴含黑暗之力的权杖。";
                break;
            case 1032:
                result = "这把匕首能够精准追踪敌人弱点。";
                break;
            case 1033:
                result = "异常强大的匕首。";
                break;
            case 1034:
                result = "骷髅用过的匕首。";
                break;
            case 1035:
                result = "伤害力不高的装饰匕首。";
                break;
            case 1036:
                result = "能够大幅度提升防御力的匕首。";
                break;
            case 1037:
                result = "这柄战锤常常打到人脚。";
                break;
            case 1038:
                result = "提升施法者的火焰技能。";
                break;
            case 1039:
                result = "提升使用者的伤害抵抗能力。";
                break;
            case 1040:
                result = "据说被诅咒的战锤。";
                break;
            case 1041:
                result = "只有最强大的战士才能挥舞这柄战锤";
                break;
            case 1042:
                result = "哥布林亲王使用过的传说钉锤。";
                break;
            case 1043:
                result = "战争中大量使用的钉锤。";
                break;
            case 1044:
                result = "这柄强大钉锤会降低防御力。";
                break;
            case 1045:
                result = "能够造成额外伤害的强大钉锤。";
                break;
            case 1046:
                result = "赋予使用者冰魔法的强大战锤。";
                break;
            case 1047:
                result = "火焰仪式中用过的棍棒。";
                break;
            case 1048:
                result = "巨魔们普遍使用的武器。";
                break;
            case 1049:
                result = "永远暴击。";
                break;
            case 1050:
                result = "相当长的棍棒。";
                break;
            case 1051:
                result = "伤害敌我双方。";
                break;
            case 1052:
                result = "带上这个吃饭不愁。";
                break;
            case 1053:
                result = "非常轻便的斧子。";
                break;
            case 1054:
                result = "提升使用者的幸运。";
                break;
            case 1055:
                result = "过去用来讨伐法师的斧子。";
                break;
            case 1056:
                result = "威力强大但是使用困难的斧子。";
                break;
            case 1057:
                result = "拥有数百年历史的长矛。";
                break;
            case 1058:
                result = "为贤者打造的长矛。";
                break;
            case 1059:
                result = "提升使用者的灵敏性。";
                break;
            case 1060:
                result = "能够激发使用者的狂怒状态的长矛。";
                break;
            case 1061:
                result = "攻击范围极大的长矛。";
                break;
            case 1062:
                result = "基础魔法杖。";
                break;
            case 1063:
                result = "能够给使用者们算命的长杖。";
                break;
            case 1064:
                result = "能够强化冰系法术的长杖。";
                break;
            case 1065:
                result = "能够释放威力极其强劲的火球。";
                break;
            case 1066:
                result = "亡灵法师长杖。";
                break;
            case 1067:
                result = "蕴含大地之力的长杖。";
                break;
            case 1068:
                result = "终极治疗之杖。";
                break;
            case 1069:
                result = "拥有复苏能力的双刃斧。";
                break;
            case 1070:
                result = "挥舞这柄双刃斧时大地都会随之一起震撼。";
                break;
            case 1071:
                result = "提升防御力但是会降低使用者速度。";
                break;
            case 1072:
                result = "允许使用者释放冰系法术。";
                break;
            case 1073:
                result = "触发使用者的怒火。";
                break;
            case 1074:
                result = "允许使用者释放火焰吐息。";
                break;
            case 1075:
                result = "允许使用者施放壁垒法术。";
                break;
            case 1076:
                result = "允许使用者释放盾牌法术。";
                break;
            case 1077:
                result = "能够轻松斩断大树的飞镖。";
                break;
            case 1078:
                result = "能够降下漫天陨石。";
                break;
            case 1079:
                result = "剧毒攻击。";
                break;
            case 1080:
                result = "能够提升使用者财运的弓。";
                break;
            case 1081:
                result = "能够轻松穿透护甲的弓。";
                break;
            case 1082:
                result = "可以提供高防御力的弓。";
                break;
            case 1083:
                result = "大幅度提升使用者速度的弓。";
                break;
            case 1084:
                result = "可以在战斗中召唤魔像。";
                break;
            case 1085:
                result = "提升命中率。";
                break;
            case 1086:
                result = "高伤害箭矢。";
                break;
            case 1087:
                result = "高暴击率弓箭。";
                break;
            case 1088:
                result = "拥有治疗能力的弓箭。";
                break;
            case 1089:
                result = "箭头带毒。";
                break;
            case 1090:
                result = "能够吸收敌人魔法。";
                break;
            case 1091:
                result = "拥有绝佳防御力的盾牌。";
                break;
            case 1092:
                result = "能够赋予使用者壁垒法术的盾牌。";
                break;
            case 1093:
                result = "能够强化佩戴者体力的盾牌。";
                break;
            case 1094:
                result = "提升使用者的生命值恢复速度。";
                break;
            case 1095:
                result = "提升使用者的闪躲率。";
                break;
            case 1096:
                result = "非常贵重的一套盔甲。";
                break;
            case 1097:
                result = "能够抵御魔法与物理攻击。";
                break;
            case 1098:
                result = "坚固而又轻盈的盔甲。";
                break;
            case 1099:
                result = "为魔法师们准备的轻便盔甲。";
                break;
            case 1100:
                result = "可以凭借神圣魔法摧毁邪恶生物。";
                break;
            case 1101:
                result = "佩戴者几乎无敌。";
                break;
            case 1102:
                result = "蕴含冰魔法的长袍。";
                break;
            case 1103:
                result = "能够赐予祝福但是会降低抗性。";
                break;
            case 1104:
                result = "火法师的盔甲。";
                break;
            case 1105:
                result = "战士的轻便盔甲。";
                break;
            case 1106:
                result = "允许你轻松通过上锁之门。";
                break;
            case 1107:
                result = "提升使用者的精准度。";
                break;
            case 1108:
                result = "这顶头盔已经失去了大部分力量。";
                break;
            case 1109:
                result = "著名大盗的头盔。";
                break;
            case 1110:
                result = "邪教徒专用头盔。";
                break;
            case 1111:
                result = "小神头盔。";
                break;
            case 1112:
                result = "至尊冰魔法之盔";
                break;
            case 1113:
                result = "提升冰魔法力量。";
                break;
            case 1114:
                result = "允许使用者操纵闪电魔法。";
                break;
            case 1115:
                result = "著名圣人的凉拖。";
                break;
            case 1116:
                result = "法师请自行远离。";
                break;
            case 1117:
                result = "终极之靴。";
                break;
            case 1118:
                result = "蕴含天使之力的戒指。";
                break;
            case 1119:
                result = "能够提升法术效果的戒指。";
                break;
            case 1120:
                result = "能够缓慢治愈伤口的戒指。";
                break;
            case 1121:
                result = "提升防御力，但是会大幅度降低使用者的机动能力。";
                break;
            case 1122:
                result = "能够提升伤害性法术效果的戒指。";
                break;
            case 1123:
                result = "能够提升治疗法术效果的戒指。";
                break;
            case 1124:
                result = "能够提升机动能力的戒指。";
                break;
            case 1125:
                result = "能够提升法术射程的戒指。";
                break;
            case 1126:
                result = "能够提升法术作用范围的戒指。";
                break;
            case 1127:
                result = "做成手指模样的指环。";
                break;
            case 1128:
                result = "帮助使用者反击的戒指。";
                break;
            case 1129:
                result = "拥有许多特殊效果的绿色指环。";
                break;
            case 1130:
                result = "非常宝贵的古董戒指。";
                break;
            case 1131:
                result = "强大吸血鬼的戒指。";
                break;
            case 1132:
                result = "圣人用过的戒指。";
                break;
            case 1133:
                result = "忍者的幸运护符。";
                break;
            case 1134:
                result = "炼金术士的戒指。";
                break;
            case 1135:
                result = "恶魔的诅咒戒指。";
                break;
            case 1136:
                result = "提供强大抗性但是会提升魔法消耗的戒指。";
                break;
            case 1137:
                result = "提升使用者速度。";
                break;
            case 1138:
                result = "能够延长使用者寿命的附魔戒指。";
                break;
            case 1139:
                result = "赋予使用者巨人之力。";
                break;
            case 1140:
                result = "赋予使用者额外法术射程。";
                break;
            case 1141:
                result = "这把剑赋予了使用者魔法力量，但是它能够降低魔法抗性。";
                break;
        }
        // Exactly one string is returned. It is either a case's text or the fallback, since every
        // case overwrites result before its break.
        return result;
    }

    /// <summary>
    /// Returns one prefix word chosen at random from a fixed word list. The list is rebuilt on
    /// every call, which keeps the method free of shared state at the cost of a small allocation
    /// each time.
    /// </summary>
    public static string GenerateRandomWeaponName()
    {
        List<string> names = new List<string>();
        names.Add("珠宝");
        names.Add("黄金");
        names.Add("钻石");
        names.Add("红宝石");
        names.Add("绿宝石");
        names.Add("古代");
        names.Add("精英");
        names.Add("力量");
        names.Add("超级");
        names.Add("魔法");
        names.Add("黑暗");
        names.Add("光明");
        names.Add("神秘");
        names.Add("杰出");
        names.Add("符文");
        names.Add("致命");
        names.Add("尖锐");
        names.Add("敏捷");
        names.Add("良好");
        names.Add("熔铸");
        names.Add("风暴");
        names.Add("伟大");
        names.Add("尊贵");
        names.Add("卓越");
        names.Add("究极");
        names.Add("血腥");
        names.Add("强大");
        names.Add("命运");
        names.Add("怒火");
        names.Add("完美");
        names.Add("守护者");
        names.Add("残暴");
        names.Add("恶魔");
        names.Add("勇猛");
        names.Add("深渊");
        // Random.Range with int arguments excludes its upper bound, so the index runs from 0 to
        // Count minus 1 and always lands inside the list. Adding or removing words needs no other
        // change.
        return names[global::UnityEngine.Random.Range(0, names.Count)];
    }

    /// <summary>
    /// Same scheme as the weapon generator but with its own list. Many words repeat between the two
    /// lists and some differ, so each pick is independent of the weapon list.
    /// </summary>
    public static string GenerateRandomArmorName()
    {
        List<string> names = new List<string>();
        names.Add("珠宝");
        names.Add("黄金");
        names.Add("钻石");
        names.Add("红宝石");
        names.Add("绿宝石");
        names.Add("古代");
        names.Add("精英");
        names.Add("力量");
        names.Add("超级");
        names.Add("魔法");
        names.Add("黑暗");
        names.Add("光明");
        names.Add("神秘");
        names.Add("杰出");
        names.Add("符文");
        names.Add("熔铸");
        names.Add("实体");
        names.Add("护甲");
        names.Add("良好");
        names.Add("哥布林");
        names.Add("风暴");
        names.Add("伟大");
        names.Add("尊贵");
        names.Add("卓越");
        names.Add("究极");
        names.Add("红色");
        names.Add("强大");
        names.Add("幸运");
        names.Add("大师");
        names.Add("完美");
        names.Add("守护者");
        names.Add("残暴");
        names.Add("恶魔");
        names.Add("品质");
        names.Add("闪耀");
        // Same bound rule as the weapon generator: every index from 0 to Count minus 1 can be
        // chosen, each with the same chance under Random.Range.
        return names[global::UnityEngine.Random.Range(0, names.Count)];
    }

    /// <summary>
    /// Same scheme again with the charm word list, which overlaps the armor list heavily but is not
    /// identical to it.
    /// </summary>
    public static string GenerateRandomCharmName()
    {
        List<string> names = new List<string>();
        names.Add("珠宝");
        names.Add("黄金");
        names.Add("钻石");
        names.Add("红宝石");
        names.Add("绿宝石");
        names.Add("古代");
        names.Add("精英");
        names.Add("力量");
        names.Add("超级");
        names.Add("魔法");
        names.Add("黑暗");
        names.Add("光明");
        names.Add("英雄");
        names.Add("杰出");
        names.Add("符文");
        names.Add("熔铸");
        names.Add("护甲");
        names.Add("良好");
        names.Add("哥布林");
        names.Add("风暴");
        names.Add("伟大");
        names.Add("究极");
        names.Add("幸运");
        names.Add("大师");
        names.Add("完美");
        names.Add("守护者");
        names.Add("残暴");
        names.Add("恶魔");
        names.Add("品质");
        names.Add("闪耀");
        // The uniform pick over this list's current length means the chance of any one word is one
        // over the number of words added above.
        return names[global::UnityEngine.Random.Range(0, names.Count)];
    }
}
