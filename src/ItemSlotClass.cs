/*
 * Holds one item and its count, and fills the slot with loot rolled through UnityEngine.Random.
 * Put_Random_Treasure picks a roll by treasure tier and hands off to Put_Random_GoldOrItem,
 * Put_Random_Equip or direct book creation; those reach Put_Random_Item, Put_Gold and Put_Item in
 * turn. Every filler calls Clear first, so a slot ends up holding only the newly rolled contents,
 * or nothing. A null item or a zero count each make the slot empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ItemSlotClass
{
    public const int MAX_COPIES = 99;

    public ItemClass item;
    public int number;
    public ItemSlotClass()
    {

    }
    /// <summary>
    /// Either condition alone counts, so an item with count 0 is still empty; MatchesID and
    /// MatchesCategory check this before reading item.
    /// </summary>
    public bool IsEmpty()
    {
        if (number == 0)
        {
            return true;
        }
        if (item == null)
        {
            return true;
        }
        return false;
    }
    public void Clear()
    {
        item = null;
        number = 0;
    }
    /// <summary>
    /// The slot gets a new ItemClass filled by its CopyItem rather than the source's reference, but
    /// the count comes from num, not from the source; an empty source leaves this slot cleared
    /// whatever num is.
    /// </summary>
    public void CopyItem(ItemSlotClass Ptr_ItemToCopy,int num)
    {
        Clear();
        if(!Ptr_ItemToCopy.IsEmpty())
        {
            item = new ItemClass();
            item.CopyItem(Ptr_ItemToCopy.item);
            number = num;
        }
    }
    public bool MatchesID(int ID)
    {
        if(IsEmpty())
        {
            return false;
        }
        // ID 0 never matches, even if the stored item reports ID 0.
        if(ID==0)
        {
            return false;
        }
        if (ID == item.GetID())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Tiers 1 to 6 roll gold or an item at a level equal to the tier. Tiers 7 to 9 and unlisted
    /// values leave the slot empty. Tiers 10, 12 and 13 build fixed books, and tier 11 gives level
    /// 5 equipment with a rarechance of 100.
    /// </summary>
    public void Put_Random_Treasure(int treasure)
    {
        Clear();
        switch(treasure)
        {
            case 1:
                Put_Random_GoldOrItem(10, 30, 1, 1);
                break;
            case 2:
                Put_Random_GoldOrItem(10, 30, 2, 2);
                break;
            case 3:
                Put_Random_GoldOrItem(10, 30, 3, 3);
                break;
            case 4:
                Put_Random_GoldOrItem(10, 30, 4, 4);
                break;
            case 5:
                Put_Random_GoldOrItem(10, 30, 5, 5);
                break;
            case 6:
                Put_Random_GoldOrItem(10, 30, 6, 6);
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                item=new ItemClass();
                item.MakeBook(0, 1);
                number = 1;
                break;
            case 11:
                Put_Random_Equip(5,5,true,100);
                break;
            case 12:
                
                item = new ItemClass();
                item.MakeBook(18,1);
                number = 2;
                break;
            case 13:
                item = new ItemClass();
                item.MakeBook(0, 5);
                number = 1;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Both chances are percentages tested against Random.Range(1, 101), which yields 1 to 100
    /// because the int upper bound is exclusive. With nothingchance 10 and itemchance 30, rolls 1
    /// to 10 leave the slot empty. Of the remaining 90%, 30% becomes an item and 70% gold, so 27%
    /// item and 63% gold overall.
    /// </summary>
    private void Put_Random_GoldOrItem(int nothingchance,int itemchance,int lvlmin,int lvlmax)
    {
        Clear();
        int k;
        k = UnityEngine.Random.Range(1, 101);
        if (k > nothingchance)//determine if treasure is empty
        {
            k = UnityEngine.Random.Range(1, 101);
            if (k <= itemchance)//if full, determine if it is an item or gold
            {
                Put_Random_Item(lvlmin,lvlmax);
            }
            else
            {
                Put_Gold(lvlmin, lvlmax);
            }
        }
    }
    /// <summary>
    /// Tries a book, then consumables, then equipment, each only if the earlier ones missed. The
    /// consumable roll is drawn even after a book is found, but foundsomething blocks it. Overall:
    /// 10% book, 0.9 * 0.2 = 18% consumable, 72% equipment.
    /// </summary>
    public void Put_Random_Item(int lvlmin,int lvlmax)
    {
        Clear();
        bool foundsomething = false;
        int k;
        k = UnityEngine.Random.Range(1, 101);
        if (k <= 10)//10% of finding a spell book
        {
            item = new ItemClass();
            item.MakeBook(0, lvlmax);
            number = 1;
            foundsomething = true;
        }
        k = UnityEngine.Random.Range(1, 101);
        if (!foundsomething && k <= 20)//20% of finding consumables
        {
            // k from 1 to 10 weights the outcome: MakePotion codes 1, 2 and 3 get 20% each, code 4
            // gets 10%, and scrolls get 30%. The level is uniform over lvlmin to lvlmax inclusive,
            // and the stack holds 1 to 5 copies.
            k = UnityEngine.Random.Range(1, 11);
            item = new ItemClass();
            foundsomething = true;
            switch (k)
            {
                case 1:
                case 2:
                    item.MakePotion(1, UnityEngine.Random.Range(lvlmin,lvlmax+1));
                    number = UnityEngine.Random.Range(1, 6);
                    break;
                case 3:
                case 4:
                    item.MakePotion(2, UnityEngine.Random.Range(lvlmin, lvlmax + 1));
                    number = UnityEngine.Random.Range(1, 6);
                    break;
                case 5:
                case 6:
                    item.MakePotion(3, UnityEngine.Random.Range(lvlmin, lvlmax + 1));
                    number = UnityEngine.Random.Range(1, 6);
                    break;
                case 7:
                    item.MakePotion(4, UnityEngine.Random.Range(lvlmin, lvlmax + 1));
                    number = UnityEngine.Random.Range(1, 6);
                    break;
                case 8:
                case 9:
                case 10:
                    item.MakeScroll(0, UnityEngine.Random.Range(lvlmin, lvlmax + 1));
                    number = UnityEngine.Random.Range(1, 6);
                    break;
                default:
                    break;
            }
        }
        // Equipment is the fallback, with the default rare chance of 5.
        if (!foundsomething)//ok, give equipment
        {
            Put_Random_Equip(lvlmin, lvlmax,true,5);
            foundsomething = true;
        }
    }

    /// <summary>
    /// Gold grows with the square of a level picked between lvlmin and lvlmax inclusive. For
    /// example, level 3 gives 9 * 150 = 1350 up to 9 * 300 = 2700, inclusive. Type 1 is the same
    /// type Put_Item case 1 assigns.
    /// </summary>
    public void Put_Gold(int lvlmin,int lvlmax)
    {
        Clear();
        item = new ItemClass();
        item.type = 1;
        item.name = "黄金";
        int leveltouse, goldlow, goldhigh, goldfinal;
        leveltouse = UnityEngine.Random.Range(lvlmin, lvlmax + 1);
        goldlow = (leveltouse * leveltouse) * 150;
        goldhigh = (leveltouse * leveltouse) * 300;
        goldfinal = UnityEngine.Random.Range(goldlow, goldhigh + 1);
        number = goldfinal;
    }
    /// <summary>
    /// The amount is stored without a range check, so 0 produces a slot that IsEmpty reports as
    /// empty.
    /// </summary>
    public void Put_Gold(int amount)
    {
        Clear();
        item = new ItemClass();
        item.type = 1;
        item.name = "黄金";
        number = amount;
    }

    /// <summary>
    /// Picks uniformly from the listed type codes, so each code has the same weight. A level
    /// uniform over lvlmin to lvlmax inclusive goes with it to Put_Item, along with count 1 and
    /// category 0.
    /// </summary>
    private void Put_Random_Equip(int lvlmin, int lvlmax, bool rare, int rarechance = 5)
    {
        Clear();
        List<byte> typelist = new List<byte>();
        typelist.Add(3);
        typelist.Add(4);
        typelist.Add(5);
        typelist.Add(6);
        typelist.Add(7);
        typelist.Add(9);
        typelist.Add(10);
        typelist.Add(11);
        typelist.Add(13);
        typelist.Add(14);
        typelist.Add(15);
        typelist.Add(16);
        typelist.Add(17);
        typelist.Add(18);
        typelist.Add(19);
        typelist.Add(21);
        typelist.Add(23);
        typelist.Add(24);
        typelist.Add(26);
        byte itemtype;
        itemtype = typelist[UnityEngine.Random.Range(0, typelist.Count)];

        int finallevel = UnityEngine.Random.Range(lvlmin, lvlmax + 1);
        Put_Item(itemtype, finallevel, 0, 1, rare, rarechance);
    }

    /// <summary>
    /// Builds a weighted pool in which each TYPE_GENERIC entry adds its itemtype chances times. An
    /// entry with chances 3 is therefore three times as likely as one with chances 1, and other
    /// entry types are ignored. If no generic entry has positive chances, the pool is empty and
    /// indexing it throws ArgumentOutOfRangeException.
    /// </summary>
    public void FillFromClassEquipList(List<UnitClassLUTClass.ClassEquipment> list, int minlevel,int maxlevel,bool rareok)
    {
        Clear();
        List<byte> typelist = new List<byte>();
        foreach(UnitClassLUTClass.ClassEquipment temp in list)
        {
            if(temp.type== UnitClassLUTClass.ClassEquipment.TYPE_GENERIC)
            {
                for (int k = 0; k < temp.chances; k++)
                {
                    typelist.Add(temp.itemtype);
                }
            }
        }
        byte itemtype;
        itemtype = typelist[UnityEngine.Random.Range(0, typelist.Count)];

        int finallevel = UnityEngine.Random.Range(minlevel, maxlevel + 1);
        // A rolled level below 1 turns rare rolls off whatever the caller passed.
        if(finallevel<1)
        {
            rareok = false;
        }
        Put_Item(itemtype, finallevel, 0, 1, rareok, 5);
    }

    public bool MatchesCategory(int cat)
    {
        if(IsEmpty())
        {
            return false;
        }
        // Category matching is decided by the static ItemClass.MatchesCategory from the stored
        // item's type alone.
        return ItemClass.MatchesCategory(cat, item.type);
    }
    public void Put_Unique_Item(int index)
    {
        Clear();
        // The slot keeps the lookup's item reference itself rather than a new copy, so it shares
        // that object; without an item the slot stays cleared.
        ItemLUTClass.UniqueInfoClass temp = ItemLUTClass.GetUniqueItem(index);
        if(temp.item!=null)
        {
            item = temp.item;
            number = temp.number;
        }
    }

    /// <summary>
    /// Returns true only when an item was built, and then sets the count to num. Type 8 and
    /// unlisted codes leave the slot empty and return false. Weapon, armour and charm codes always
    /// produce an item, because any null left by the rare or special paths falls back to a plain
    /// one.
    /// </summary>
    public bool Put_Item(byte type,int lvl, int cat = 0, int num = 1,bool rareOK=false,int rarechance=5)
    {
        Clear();

        bool rare = false;
        bool special = false;

        // Random.Range(0, 101) yields 0 to 100, so rarechance 5 passes on 6 of 101 values. A
        // second draw of 25 or less then makes the item special, and otherwise it is rare.
        if(rareOK && (UnityEngine.Random.Range(0,101)<=rarechance))
        {
            //special rare item!
            if(UnityEngine.Random.Range(0,101)<=25)
            {
                special = true;
            }
            else
            {
                rare = true;
            }
        }

        switch (type)
        {
            // Codes 28 and 1 make a bare item that only has its type set.
            case 28://Leftover Food
                item = new ItemClass();
                item.type = type;
                break;
            case 1:
                item = new ItemClass();
                item.type = type;
                break;
            case 2:
                item = new ItemClass();
                item.MakePotion(cat, lvl);
                break;
            case 27://scroll
                item = new ItemClass();
                item.MakeScroll(cat, lvl);
                break;
            case 25:
                item = new ItemClass();
                item.MakeBook(cat, lvl);
                break;
            case 3://sword
            case 4://axe
            case 5://dagger
            case 6://bow
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 16:
            case 18:
            case 19:
            case 23:
            case 26:
                // A rare roll builds a rare weapon, and a special roll asks the item table, which
                // may return null; any null result falls through to a plain MakeWeapon.
                if(rare)
                {
                    item = new ItemClass();
                    item.MakeRareWeapon(type, lvl);
                }
                else
                {
                    if(special)
                    {
                        item = ItemClass.Ptr_MapEngine.ItemLUT.GetSpecialRareItem(type, lvl, lvl);
                    }
                }
                if (item == null)
                {
                    item = new ItemClass();
                    item.MakeWeapon(type, lvl, true);
                }
                break;
            case 7://armor
            case 15:
            case 17:
            case 21:
            case 24:
                if(rare)
                {
                    item = new ItemClass();
                    item.MakeRareArmor(type, lvl);
                }
                else
                {
                    if(special)
                    {
                        item = ItemClass.Ptr_MapEngine.ItemLUT.GetSpecialRareItem(type, lvl, lvl);
                    }
                }
                if (item == null)
                {
                    item = new ItemClass();
                    item.MakeArmor(type, lvl, true);
                }
                break;
            case 9://charm
                if (rare)
                {
                    item = new ItemClass();
                    // The third argument is a random integer from 0 to 20 times the level
                    // inclusive, for example 0 to 60 at level 3.
                    item.MakeCustomRareCharm(ItemLUTClass.GenerateRandomCharmName(), lvl, UnityEngine.Random.Range(0, (20 * lvl) + 1), 0, 50, 3, 500, 400, 150);
                }
                else
                {
                    if (special)
                    {
                        item = ItemClass.Ptr_MapEngine.ItemLUT.GetSpecialRareItem(type, lvl, lvl);
                    }
                }
                // Covers the plain case and a special lookup that returned null.
                if(item==null)
                {
                    item=new ItemClass();
                    item.MakeSkillRing(0,lvl);
                }
                break;
            case 8:
                break;
            default:
                break;
        }
        bool success = false;
        if (item!=null)
        {
            number = num;
            success = true;
        }
        return success;
    }
    public void Debug_PrintStats()
    {
        // Logs the item and its count to the Unity console for inspection.
        Debug.Log("ItemSlotClass.item = " + item+" number = "+number);
    }
}
