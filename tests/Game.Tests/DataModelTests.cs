using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The game's data model: parties from templates, units, items, shops, bags, gold, the map reader and a map file.</summary>
public class DataModelTests
{
	// The engine with its tables set up by MapEngine.Start.
	static MapEngine Engine()
	{
		Driver.Start();
		return Scene.Get<MapEngine>();
	}

	static UnitClass Soldier(MapEngine me)
	{
		var u = new UnitClass();
		u.Create("Test", me.UnitTemplates.FindClass("士兵"), 0, true, me.UnitTemplates);
		return u;
	}

	static ItemSlotClass Slot(Action<ItemClass> make, int number = 1)
	{
		var slot = new ItemSlotClass { item = new ItemClass(), number = number };
		make(slot.item);
		return slot;
	}

	[Fact]
	public void PartyFromTemplateFollowsTheDifficulty()
	{
		var me = Engine();
		short zombie = me.UnitTemplates.FindClass("僵尸");

		// Party 22 always picks its first entry (zombies, 5 spawns). Easy lowers the level cap by one
		// and takes the charms; hard raises the member counts and the level cap by one.
		me.SaveData.difficulty = 0;
		var easy = new PartyClass();
		easy.Create(false, true, 50, 22, 2, 2, 2, 2, 3, 3, 2, 2, 0, me);
		Assert.Equal(2, easy.members.Count);
		Assert.All(easy.members, u => { Assert.Equal(zombie, u.unitclass); Assert.Equal(2, u.level); Assert.True(u.Charm1.IsEmpty() && u.Charm2.IsEmpty()); });

		me.SaveData.difficulty = 3;
		var hard = new PartyClass();
		hard.Create(false, true, 51, 22, 2, 2, 2, 2, 3, 3, 2, 2, 0, me);
		Assert.Equal(3, hard.members.Count);
		Assert.All(hard.members, u => { Assert.InRange(u.level, 3, 4); Assert.False(u.Charm1.IsEmpty()); });

		// The same rolls at normal (growth 100%) and at difficulty 4 (200%): a skill known from level 1
		// grows twice as much above its starting value, the class's high roll.
		UnitClass Build(int difficulty)
		{
			me.SaveData.difficulty = difficulty;
			UnityEngine.Random.InitState(7);
			var p = new PartyClass();
			p.Create(false, true, 52, 22, 2, 2, 1, 1, 5, 5, 1, 1, 0, me);
			return p.members[0];
		}
		UnitClass normal = Build(2), tough = Build(4);
		int skill = me.UnitTemplates.Table[zombie].SkillLevelGuide.First(g => g.leveltolearn <= 1 && g.skill != SkillLUTClass.HEALTH).skill;
		int start = normal.Skills[skill].GetLevelHigh();
		Assert.True(normal.Skills[skill].GetFloor() > start);
		Assert.Equal(2 * (normal.Skills[skill].GetFloor() - start), tough.Skills[skill].GetFloor() - start);
	}

	[Fact]
	public void ExperienceLevelsTheUnitAndTrainingRaisesASkill()
	{
		var me = Engine();
		var u = Soldier(me);

		// Experience is counted per level: 100 x level squared to the next.
		u.GiveExperience(150, false);
		Assert.True(u.IsReadyToLevel());
		int health = u.Skills[SkillLUTClass.HEALTH].GetFloor();
		int growth = u.Skills[SkillLUTClass.HEALTH].levelup;
		u.LevelUp(50);
		Assert.Equal(2, u.level);
		Assert.Equal(150 - UnitClass.GetExpForNextLevel(1), u.experience);
		Assert.Equal(health + growth * 50 / 100, u.Skills[SkillLUTClass.HEALTH].GetFloor());
		Assert.False(u.IsReadyToLevel());

		// A level-now gift tops the experience up to the next level.
		u.GiveExperience(0, true);
		Assert.Equal(UnitClass.GetExpForNextLevel(2), u.experience);

		// Wisdom raises the experience gained.
		u.IncreaseOrLearnSkill(SkillLUTClass.WISDOM, 0);
		int wisdom = u.Skills[SkillLUTClass.WISDOM].GetCurrent();
		int before = u.experience;
		u.GiveExperience(100, false);
		Assert.Equal(before + SkillClass.CalcSkillRatio(100, wisdom, 0), u.experience);

		// Only known skills train; each 1000 training points add 10 to the skill.
		Assert.False(u.TrainSkill(SkillLUTClass.STRENGTH, 0));
		int floor = u.Skills[SkillLUTClass.HEALTH].GetFloor();
		int sessions = 0;
		while (!u.TrainSkill(SkillLUTClass.HEALTH, 0) && sessions++ < 100)
		{
			Assert.Equal(floor, u.Skills[SkillLUTClass.HEALTH].GetFloor());
			u.LowerSkillTrainResistances();
		}
		Assert.Equal(floor + 10, u.Skills[SkillLUTClass.HEALTH].GetFloor());
	}

	[Fact]
	public void EquipmentChangesTheUnitsCombatNumbers()
	{
		var me = Engine();
		var u = Soldier(me);
		var pack = new BagClass();

		// Bare hands.
		Assert.True(u.CanAttackWithHand(0));
		Assert.Equal(20, u.GetBaseWeaponDamage(0));
		Assert.Equal(1, u.GetPhysicalAttackRange());

		// A sword in the right hand, a shield in the left: the weapon's numbers, the shield's defence.
		pack.AddItem(Slot(i => i.MakeWeapon(ItemClass.WeaponType.SWORD, 2, false)));
		pack.AddItem(Slot(i => i.MakeArmor(ItemClass.TYPE_SHIELD, 1, false)));
		var sword = pack.itemlist[0].item;
		var shield = pack.itemlist[1].item;
		u.EquipItemToHand(0, pack.itemlist[0], pack);
		u.EquipItemToHand(1, pack.itemlist[0], pack);
		Assert.Empty(pack.itemlist);
		Assert.Equal(sword.damage, u.GetBaseWeaponDamage(0));
		Assert.Equal(sword.accuracy, u.GetBaseAccuracy(0));
		Assert.False(u.CanAttackWithHand(1));
		Assert.Equal(sword.defense + shield.defense, u.GetDefenseFromItems());

		// Worn skills count once stats are refreshed; the speed loss shrinks with strength.
		u.RefreshStats(me.SkillLUT);
		Assert.Equal(shield.skills.First(s => s.type == SkillLUTClass.DEFENSE).level, u.Skills[SkillLUTClass.DEFENSE].GetPlus());
		int enc = sword.speedreduce + shield.speedreduce;
		enc -= enc * u.Skills[SkillLUTClass.STRENGTH].GetCurrent() / 1000;
		Assert.Equal(enc, u.AddEncumberance());
		Assert.Equal(-(u.Skills[SkillLUTClass.SPEED].GetFloor() * enc / 100), u.Skills[SkillLUTClass.SPEED].GetPlus());

		// A two-handed staff sends both the sword and the shield back to the pack.
		pack.AddItem(Slot(i => i.MakeWeapon(ItemClass.WeaponType.STAFF, 1, false)));
		u.EquipItemToHand(0, pack.itemlist[0], pack);
		Assert.Equal(2, pack.itemlist.Count);
		Assert.True(u.LHand.IsEmpty());
		Assert.Equal(2, u.GetPhysicalAttackRange());

		// A bow shoots: not melee, and agility gives its damage bonus.
		pack.AddItem(Slot(i => i.MakeWeapon(ItemClass.WeaponType.BOW, 1, false)));
		u.EquipItemToHand(0, pack.itemlist.Last(), pack);
		Assert.False(u.IsMelee());
		Assert.Equal(4, u.GetPhysicalAttackRange());
		Assert.Equal(u.Skills[SkillLUTClass.AGILITY].GetCurrent(), u.GetDamageBonusForHand(0));
	}

	[Fact]
	public void ShopSalesMoveGoldAndItems()
	{
		var me = Engine();
		var gold = me.SaveData.Gold;
		var pack = me.SaveData.Backpack;
		ShopsClass.Shop weapons = me.SaveData.Shops.ShopList[4];
		gold.Give(1000, 0);

		// Buying one: the base cost at 100%, from the shop's stack into the backpack.
		ItemSlotClass goods = weapons.bag.itemlist[0];
		int stock = goods.number, cost = goods.item.basecost;
		Assert.True(weapons.BuyItemFromShop(goods, 1, gold, pack));
		Assert.Equal(1000 - cost, gold.Count());
		Assert.Equal(stock - 1, weapons.bag.CountItemsOfSameType(pack.itemlist[0]));
		Assert.Equal(1, pack.CountItemsOfSameType(pack.itemlist[0]));

		// Selling it back pays half the base cost.
		Assert.True(weapons.SellItemToShop(pack.itemlist[0], 1, gold, pack));
		Assert.Equal(1000 - cost + cost * 50 / 100, gold.Count());
		Assert.Empty(pack.itemlist);

		// Refused: more than the stack, too little gold, a shop that does not buy, a story item.
		Assert.False(weapons.BuyItemFromShop(goods, goods.number + 1, gold, pack));
		gold.Give(-gold.Count(), 0);
		Assert.False(weapons.BuyItemFromShop(goods, 1, gold, pack));
		pack.AddItem(Slot(i => i.MakePotion(ItemClass.POTION_HEALTH, 1), 3));
		Assert.False(me.SaveData.Shops.ShopList[0].SellItemToShop(pack.itemlist[0], 1, gold, pack));
		pack.itemlist[0].item.SetFlag(ItemClass.FLAG_QUEST);
		Assert.False(weapons.SellItemToShop(pack.itemlist[0], 1, gold, pack));
		Assert.Equal(0, gold.Count());
		Assert.Equal(3, pack.itemlist[0].number);

		// The antiques dealer asks 150%.
		Assert.Equal(300, me.SaveData.Shops.ShopList[14].GetItemBuyPrice(100, 2));
	}

	[Fact]
	public void BagStacksTo99AndRemovesEmptiedSlots()
	{
		var bag = new BagClass();
		var potion = Slot(i => i.MakePotion(ItemClass.POTION_HEALTH, 1), 90);
		bag.AddItem(potion);
		bag.AddItem(potion, 25);
		Assert.Equal(new[] { 99, 16 }, bag.itemlist.Select(s => s.number));
		Assert.Equal(115, bag.CountItemsOfSameType(potion));

		// A different potion and equipment do not stack.
		bag.AddItem(Slot(i => i.MakePotion(ItemClass.POTION_MAGIC, 1)));
		var sword = Slot(i => i.MakeWeapon(ItemClass.WeaponType.SWORD, 1, false));
		bag.AddItem(sword);
		bag.AddItem(sword);
		Assert.Equal(5, bag.itemlist.Count);
		Assert.Equal(2, bag.CountItemsOfSameType(sword));

		// A capped add that would pass 99 of the same item is refused.
		bag.AddItem(sword, 98, true);
		Assert.Equal(2, bag.CountItemsOfSameType(sword));

		bag.RemoveItem(bag.itemlist[0], 9);
		Assert.Equal(90, bag.itemlist[0].number);
		bag.RemoveItem(bag.itemlist[1], 50);
		Assert.Equal(4, bag.itemlist.Count);
		Assert.Equal(90, bag.CountItemsOfSameType(potion));
	}

	[Fact]
	public void MapTextSearchReadsNumbersBoolsAndStopsAtTheBlockEnd()
	{
		// The layer properties as MapClass reads them: the value starts 28 after "SpeedX" and 26 after "WrapX".
		string text = "<property name=\"SpeedX\" type=\"float\" value=\"-1.5\"/><property name=\"WrapX\" type=\"bool\" value=\"true\"/><data>width=\"12\"";

		var speed = StringSearchClass.FindProperty(ref text, 0, "SpeedX", "<data>");
		Assert.True(speed.wasfound);
		var num = StringSearchClass.GetNumberAtPos(ref text, speed.indexat + 28);
		Assert.Equal(-1.5f, num.floatnum);

		var wrap = StringSearchClass.FindProperty(ref text, 0, "WrapX", "<data>");
		Assert.True(StringSearchClass.GetBoolAtPos(ref text, wrap.indexat + 26).boolvalue);

		// A property past the stop text is not found: the search stays inside one block.
		Assert.False(StringSearchClass.FindProperty(ref text, 0, "width=", "<data>").wasfound);
		var width = StringSearchClass.GetPropertyValue2(ref text, 0, 7, "width=");
		Assert.Equal(12, width.number);
	}

	[Fact]
	public void SmallMapFileLoadsAndBlocksItsWall()
	{
		var me = Engine();
		string assets = Path.Combine(Driver.DataPath, "assets");
		Directory.CreateDirectory(Path.Combine(assets, "Maps"));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "Small.tmx"), Path.Combine(assets, "Maps", "Map1.tmx"));
		var map = new MapClass();
		Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", assets);
		try { Assert.True(map.InitFromTMX(1, me)); }
		finally { Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null); }

		// 3 x 2 tiles; the file's top row is row 1, the wall (gid 3) at its right end is tile 2.
		Assert.Equal((3, 2), (map.mapwidth, map.mapheight));
		Assert.Equal(2, map.GetTileAt(2, 1));
		Assert.Equal(1, map.GetTileAt(0, 0));
		Assert.Equal(0, map.tileLUT[2].Pass);

		// Objects: pixels over the tile size, y counted up from the bottom edge.
		var shop = map.GetInfoForPos(0, 1);
		Assert.Equal((MapClass.INFO_SHOP, 4), (shop.type, (int)shop.index));
		Assert.Equal(2, map.GetInfoForPos(1, 0).mapevent);
		PartyClass guard = map.CheckForPartyAtPos(1, 1);
		Assert.Equal((100, 4, 2), (guard.UniqueID, guard.Dialog, (int)guard.alignment));
		Assert.Equal(me.UnitTemplates.FindClass("Guard"), guard.members.Single().unitclass);

		// Moves: open ground, the wall, the guard, off the map, and fog for the player.
		var from = new Coords(0, 0, 0);
		Assert.True(map.CanMoveOnTile(0, from, 1, 0).possible);
		var wall = map.CanMoveOnTile(0, from, 2, 1);
		Assert.False(wall.possible);
		Assert.Equal(2, wall.tile);
		Assert.Same(guard, map.CanMoveOnTile(0, from, 1, 1).ptr_party);
		Assert.False(map.CanMoveOnTile(0, from, 3, 0).possible);
		Assert.False(map.CanMoveOnTile(1, from, 1, 0).possible);
		map.ExploreWholeMap();
		Assert.True(map.CanMoveOnTile(1, from, 1, 0).possible);
	}

	[Fact]
	public void GoldGetsTheWealthBonusAndStaysBetweenZeroAndTheCap()
	{
		var gold = new CurrencyClass();
		gold.SetMax(1000);
		gold.Give(200, 120);
		Assert.Equal(204, gold.Count());

		gold.Give(5000, 0);
		Assert.Equal(1000, gold.Count());

		gold.Give(-1500, 0);
		Assert.Equal(0, gold.Count());
	}
}
