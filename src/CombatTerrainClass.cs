using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle terrain lookup for CombatGridClass.SetBattleTerrain. TileLUT holds one entry per combat
/// tile (its index is the combat tile and the index into CombatGridClass.TileGFX); ObjectLUT holds
/// the objects scattered on the hexes (index into CombatGridClass.ObjectGFX). MapTiles turns a map
/// tile id into a combat tile.
/// </summary>
public class CombatTerrainClass
{
	// Combat tiles (TileLUT and TileGFX index).
	public const int TILE_GRASS = 0;
	public const int TILE_DIRT = 1;
	public const int TILE_FOREST = 2;
	public const int TILE_SAND = 3;
	public const int TILE_SNOW = 4;
	public const int TILE_STONEFLOOR = 5;

	// Scattered objects (ObjectLUT index).
	public const int OBJ_TREE = 0;
	public const int OBJ_PINE = 1;
	public const int OBJ_BUSH = 2;
	public const int OBJ_ROCK = 3;
	public const int OBJ_STONES = 4;
	public const int OBJ_FLOWERS = 5;
	public const int OBJ_STUMP = 6;
	public const int OBJ_CACTUS = 7;
	public const int OBJ_SNOWPINE = 8;
	public const int OBJ_ICEROCK = 9;
	public const int OBJ_PILLAR = 10;
	public const int OBJ_BARREL = 11;
	public const int OBJ_CRATE = 12;
	public const int OBJ_RUBBLE = 13;

	/// <summary>
	/// Map tile id (ground or object layer) to combat tile. -1 gives no terrain: an object leaves it
	/// to the ground below, and a neighbouring tile adds no patch. Ids past the end are grass.
	/// </summary>
	private static readonly int[] MapTiles = {
		-1,					// 0 nothing
		TILE_GRASS,			// 1 floor (plain ground)
		-1,					// 2 wall
		-1,					// 3 closed chest
		-1,					// 4 open chest
		-1,					// 5 sign
		-1,					// 6 exit
		-1,					// 7 shop door
		TILE_DIRT,			// 8 road
		TILE_FOREST,		// 9 forest floor
		TILE_SAND,			// 10 sand
		TILE_SNOW,			// 11 snow
		TILE_STONEFLOOR,	// 12 stone floor (castle, dungeon, inside)
	};
	// 50 and 51 are water: a tile no party stands on, and no patch.
	private const int MAPTILE_WATER = 50;
	private const int MAPTILE_WATER2 = 51;

	public List<CombatTileInfo> TileLUT = new List<CombatTileInfo>();
	public List<CombatObjectInfo> ObjectLUT = new List<CombatObjectInfo>();

	private CombatTileInfo NoTerrain = new CombatTileInfo();

	/// <summary>
	/// One combat tile: its graphic, whether it mixes with the neighbouring map tiles, the percent
	/// chance of an object on each hex, the objects it may get, and the grid's object budget.
	/// </summary>
	public class CombatTileInfo
	{
		public int combattile = -1;
		public bool add_surrounding_tiles;
		public int objectchance;
		public int objectnumber;
		public List<int> objects = new List<int>();
	}

	/// <summary>
	/// One scattered object: sprite index, sprite offset on the hex, and whether units may stand on it.
	/// </summary>
	public class CombatObjectInfo
	{
		public int graphic;
		public Vector2 offset;
		public bool canmove;
	}

	public void Init()
	{
		AddTile(TILE_GRASS, true, 12, new int[] { OBJ_TREE, OBJ_BUSH, OBJ_ROCK, OBJ_STONES, OBJ_FLOWERS });
		AddTile(TILE_DIRT, true, 8, new int[] { OBJ_ROCK, OBJ_STONES, OBJ_BUSH });
		AddTile(TILE_FOREST, true, 30, new int[] { OBJ_TREE, OBJ_PINE, OBJ_BUSH, OBJ_STUMP });
		AddTile(TILE_SAND, true, 6, new int[] { OBJ_CACTUS, OBJ_ROCK, OBJ_STONES });
		AddTile(TILE_SNOW, true, 10, new int[] { OBJ_SNOWPINE, OBJ_ICEROCK, OBJ_STONES });
		AddTile(TILE_STONEFLOOR, false, 6, new int[] { OBJ_PILLAR, OBJ_BARREL, OBJ_CRATE, OBJ_RUBBLE });

		AddObject(OBJ_TREE, 0.25f, false);
		AddObject(OBJ_PINE, 0.25f, false);
		AddObject(OBJ_BUSH, 0.05f, true);
		AddObject(OBJ_ROCK, 0.05f, false);
		AddObject(OBJ_STONES, 0.0f, true);
		AddObject(OBJ_FLOWERS, 0.0f, true);
		AddObject(OBJ_STUMP, 0.05f, true);
		AddObject(OBJ_CACTUS, 0.2f, false);
		AddObject(OBJ_SNOWPINE, 0.25f, false);
		AddObject(OBJ_ICEROCK, 0.05f, false);
		AddObject(OBJ_PILLAR, 0.3f, false);
		AddObject(OBJ_BARREL, 0.1f, false);
		AddObject(OBJ_CRATE, 0.1f, false);
		AddObject(OBJ_RUBBLE, 0.0f, true);
	}

	void AddTile(int combattile, bool surrounding, int chance, int[] objects)
	{
		CombatTileInfo t = new CombatTileInfo();
		t.combattile = combattile;
		t.add_surrounding_tiles = surrounding;
		t.objectchance = chance;
		t.objects.AddRange(objects);
		TileLUT.Add(t);
	}

	// The object's graphic is its own index; the offset lifts tall sprites above the hex centre.
	void AddObject(int index, float yoffset, bool canmove)
	{
		CombatObjectInfo o = new CombatObjectInfo();
		o.graphic = index;
		o.offset = new Vector2(0, yoffset);
		o.canmove = canmove;
		ObjectLUT.Add(o);
	}

	/// <summary>
	/// The combat tile entry for a map tile id; an entry with combattile -1 when it gives no terrain
	/// (nothing, -1 off the map, objects, walls, water).
	/// </summary>
	public CombatTileInfo GetCombatTileInfoForMapTile(int maptile)
	{
		if (maptile < 0) return NoTerrain;
		if (maptile == MAPTILE_WATER || maptile == MAPTILE_WATER2) return NoTerrain;

		int combattile = TILE_GRASS;
		if (maptile < MapTiles.Length) combattile = MapTiles[maptile];

		if (combattile == -1) return NoTerrain;
		return TileLUT[combattile];
	}
}
