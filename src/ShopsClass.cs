using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world's shops (ShopList, indexed by the SHOP objects of the maps) and the mercenaries that
/// every tavern offers. A new one builds the shops of a new game; it needs ItemClass.Ptr_MapEngine
/// with its tables set up, for the owners and the goods.
/// Shop indices: 0 church and 1 general store in the castle; 2-8 Steepleton (2 tavern, 3 church,
/// 4 weapons, 5 armour, 6 general store, 7 magic, 8 jeweller), locked until the goblins are gone;
/// 9-14 a later town (9 tavern, 10 church, 11 weapons, 12 armour, 13 magic, 14 antiques).
/// </summary>
[System.Serializable]
public class ShopsClass
{
	//shop types (the window each one opens)
	public const int TYPE_CHURCH = 3;
	public const int TYPE_TAVERN = 4;
	public const int TYPE_WEAPONS = 5;
	public const int TYPE_ARMOR = 6;
	public const int TYPE_GENERAL = 7;
	public const int TYPE_MAGIC = 8;
	public const int TYPE_JEWELLER = 9;
	public const int TYPE_ANTIQUES = 10;

	/// <summary>
	/// One shop: its kind, its keeper (shown as the portrait), its goods and whether it buys from
	/// the player. Prices are the item's base cost times buypercent (selling: sellpercent).
	/// </summary>
	[System.Serializable]
	public class Shop
	{
		public int type;
		public UnitClass owner;
		public BagClass bag = new BagClass();
		public bool cansell;
		public bool doorislocked;
		public int buypercent = 100;
		public int sellpercent = 50;

		/// <summary>
		/// What number copies cost; at least 1 gold each.
		/// </summary>
		public int GetItemBuyPrice(int basecost, int number)
		{
			int price = basecost * buypercent / 100;
			if (price < 1)
			{
				price = 1;
			}
			return price * number;
		}

		/// <summary>
		/// What the shop pays for number copies.
		/// </summary>
		public int GetItemSellPrice(int basecost, int number)
		{
			return basecost * sellpercent / 100 * number;
		}

		/// <summary>
		/// Moves number copies of item from the goods to the backpack for their price. Fails, with
		/// nothing changed, for a bad count or too little gold.
		/// </summary>
		public bool BuyItemFromShop(ItemSlotClass item, int number, CurrencyClass gold, BagClass backpack)
		{
			if (item.IsEmpty() || number < 1 || number > item.number)
			{
				return false;
			}
			int price = GetItemBuyPrice(item.item.basecost, number);
			if (gold.Count() < price)
			{
				return false;
			}
			gold.Give(-price, 0);
			backpack.AddItem(item, number);
			bag.RemoveItem(item, number);
			return true;
		}

		/// <summary>
		/// Moves number copies of item from the backpack to the goods and pays for them. Fails, with
		/// nothing changed, for a bad count, a shop that does not buy or an item it cannot take.
		/// </summary>
		public bool SellItemToShop(ItemSlotClass item, int number, CurrencyClass gold, BagClass backpack)
		{
			if (!cansell || item.IsEmpty() || number < 1 || number > item.number)
			{
				return false;
			}
			if (!item.item.CanSell())
			{
				return false;
			}
			int price = GetItemSellPrice(item.item.basecost, number);
			bag.AddItem(item, number);
			backpack.RemoveItem(item, number);
			gold.Give(price, 0);
			return true;
		}
	}

	public List<Shop> ShopList = new List<Shop>();
	public List<UnitClass> Mercenaries = new List<UnitClass>();

	public ShopsClass()
	{
		MapEngine ME = ItemClass.Ptr_MapEngine;

		//castle
		AddShop(ME, TYPE_CHURCH, "神父", "主教", false, 0, 0);
		AddShop(ME, TYPE_GENERAL, "军需官", "士兵", false, 1, 1);

		//Steepleton
		AddShop(ME, TYPE_TAVERN, "酒馆老板", "Peasant", true, 0, 0);
		AddShop(ME, TYPE_CHURCH, "牧师", "Cleric", true, 0, 0);
		AddShop(ME, TYPE_WEAPONS, "武器商", "Warrior", true, 1, 2);
		AddShop(ME, TYPE_ARMOR, "防具商", "骑士", true, 1, 2);
		AddShop(ME, TYPE_GENERAL, "杂货商", "Merchant", true, 1, 2);
		AddShop(ME, TYPE_MAGIC, "法术商", "法师", true, 1, 2);
		AddShop(ME, TYPE_JEWELLER, "珠宝商", "Merchant", true, 1, 2);

		//later town
		AddShop(ME, TYPE_TAVERN, "旅店老板", "Peasant", false, 0, 0);
		AddShop(ME, TYPE_CHURCH, "主教", "主教", false, 0, 0);
		AddShop(ME, TYPE_WEAPONS, "铁匠", "Warrior", false, 3, 4);
		AddShop(ME, TYPE_ARMOR, "护甲匠", "骑士", false, 3, 4);
		AddShop(ME, TYPE_MAGIC, "贤者", "Sage", false, 3, 4);
		AddShop(ME, TYPE_ANTIQUES, "古董商", "Merchant", false, 3, 5);

		//mercenaries for hire from the start
		Mercenaries.Add(MakeMerc(ME, "士兵", "士兵", -1, 1));
		Mercenaries.Add(MakeMerc(ME, "弓箭手", "弓箭手", -1, 1));
		Mercenaries.Add(MakeMerc(ME, "Cleric", "Cleric", -1, 1));
	}

	public static string GetShopName(int type)
	{
		switch (type)
		{
			case TYPE_CHURCH: return "教堂";
			case TYPE_TAVERN: return "酒馆";
			case TYPE_WEAPONS: return "武器店";
			case TYPE_ARMOR: return "防具店";
			case TYPE_GENERAL: return "杂货店";
			case TYPE_MAGIC: return "魔法店";
			case TYPE_JEWELLER: return "珠宝店";
			case TYPE_ANTIQUES: return "古董店";
		}
		return "商店";
	}

	//----------------------------------------------------------------------
	// building the shops
	//----------------------------------------------------------------------

	void AddShop(MapEngine ME, int type, string ownername, string ownerclass, bool locked, int lvlmin, int lvlmax)
	{
		Shop s = new Shop();
		s.type = type;
		s.owner = new UnitClass();
		s.owner.Create(ownername, ME.UnitTemplates.FindClass(ownerclass), 0, false, ME.UnitTemplates);
		s.doorislocked = locked;
		s.cansell = type >= TYPE_WEAPONS && type <= TYPE_JEWELLER;
		if (type == TYPE_ANTIQUES)
		{
			s.buypercent = 150;
		}
		FillGoods(ME, s, lvlmin, lvlmax);
		ShopList.Add(s);
	}

	// one stack of a plain item of type t into the shop
	static void Stock(BagClass bag, int t, int lvl, int cat, int number)
	{
		ItemSlotClass slot = new ItemSlotClass();
		if (slot.Put_Item((byte)t, lvl, cat, number, false, 5))
		{
			bag.AddItem(slot);
		}
	}

	static void FillGoods(MapEngine ME, Shop s, int lvlmin, int lvlmax)
	{
		int[] weapons = { ItemClass.WeaponType.SCEPTER, ItemClass.WeaponType.STAFF, ItemClass.WeaponType.SPEAR, ItemClass.WeaponType.SWORD,
			ItemClass.WeaponType.GREATAXE, ItemClass.WeaponType.HAMMER, ItemClass.WeaponType.DAGGER, ItemClass.WeaponType.THROWING_KNIFE, ItemClass.WeaponType.AXE,
			ItemClass.WeaponType.ARROWS, ItemClass.WeaponType.MACE, ItemClass.WeaponType.BOW, ItemClass.WeaponType.CLUB };
		int[] armor = { ItemClass.TYPE_SHIELD, ItemClass.TYPE_BOOTS, ItemClass.TYPE_HELMET, ItemClass.TYPE_ROBE, ItemClass.TYPE_ARMOR };

		for (int lvl = lvlmin; lvl <= lvlmax; lvl++)
		{
			switch (s.type)
			{
				case TYPE_WEAPONS:
					foreach (int t in weapons)
					{
						Stock(s.bag, t, lvl, 0, Random.Range(1, 4));
					}
					break;
				case TYPE_ARMOR:
					foreach (int t in armor)
					{
						Stock(s.bag, t, lvl, 0, Random.Range(1, 4));
					}
					break;
				case TYPE_GENERAL:
					for (int p = ItemClass.POTION_HEALTH; p <= ItemClass.POTION_REVIVE; p++)
					{
						Stock(s.bag, ItemClass.TYPE_POTION, lvl, p, Random.Range(10, 21));
					}
					break;
				case TYPE_MAGIC:
					for (int k = 0; k < 4; k++)
					{
						Stock(s.bag, ItemClass.TYPE_SCROLL, lvl, 0, Random.Range(2, 6));
					}
					for (int k = 0; k < 2; k++)
					{
						Stock(s.bag, ItemClass.TYPE_BOOK, lvl, 0, 1);
					}
					break;
				case TYPE_JEWELLER:
					for (int k = 0; k < 4; k++)
					{
						Stock(s.bag, ItemClass.TYPE_RING, lvl, 0, 1);
					}
					break;
			}
		}

		if (s.type == TYPE_ANTIQUES)
		{
			for (int k = 0; k < 6; k++)
			{
				ItemClass rare = ME.ItemLUT.GetSpecialRareItem(0, lvlmin, lvlmax);
				if (rare != null)
				{
					ItemSlotClass slot = new ItemSlotClass();
					slot.item = rare;
					slot.number = 1;
					s.bag.AddItem(slot);
				}
			}
		}

		s.bag.Sort();
	}

	//----------------------------------------------------------------------
	// mercenaries
	//----------------------------------------------------------------------

	// A hireable unit of class uclass, levelled to lvl and equipped for it; graphic -1 keeps the
	// class's look.
	static UnitClass MakeMerc(MapEngine ME, string name, string uclass, int graphic, int lvl)
	{
		UnitClass u = new UnitClass();
		u.Create(name, ME.UnitTemplates.FindClass(uclass), 0, true, ME.UnitTemplates);
		if (graphic >= 0)
		{
			u.graphic = (short)graphic;
		}
		ME.UnitTemplates.AutoLevelUnit(u, lvl - 1, DifficultyWindow.DIFFICULTY_MEDIUM, ME.SkillLUT);
		ME.UnitTemplates.AutoEquipUnit(u, lvl, lvl, true, false);
		return u;
	}

	public void AddIvanToTavern(MapEngine Ptr_ME)
	{
		UnitClass u = MakeMerc(Ptr_ME, "伊凡", "弓箭手", 93, 3);
		u.LHand.Clear();
		u.RHand.Put_Unique_Item(1041);
		Mercenaries.Add(u);
	}

	public void AddMadrickToTavern(MapEngine Ptr_ME)
	{
		UnitClass u = MakeMerc(Ptr_ME, "马德里克", "Merchant", 105, 3);
		u.Charm1.Put_Unique_Item(2501);
		Mercenaries.Add(u);
	}

	public void AddOlavToTavern(MapEngine Ptr_ME)
	{
		UnitClass u = MakeMerc(Ptr_ME, "欧拉夫", "Warrior", 129, 5);
		u.LHand.Clear();
		u.RHand.Put_Unique_Item(1221);
		Mercenaries.Add(u);
	}

	public void AddLucyToTavern(MapEngine Ptr_ME)
	{
		UnitClass u = MakeMerc(Ptr_ME, "露西", "Cleric", -1, 5);
		u.RHand.Put_Unique_Item(721);
		Mercenaries.Add(u);
	}

	public void AddAlbertToTavern(MapEngine Ptr_ME)
	{
		UnitClass u = MakeMerc(Ptr_ME, "阿尔贝特", "Sage", 54, 7);
		u.LHand.Clear();
		u.RHand.Put_Unique_Item(1131);
		Mercenaries.Add(u);
	}

	public void AddEvanToTavern(MapEngine Ptr_ME)
	{
		UnitClass u = MakeMerc(Ptr_ME, "埃文", "Peasant", 138, 8);
		u.Charm1.Put_Unique_Item(2502);
		Mercenaries.Add(u);
	}
}
