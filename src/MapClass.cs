/*
 * Holds one tile map read from a Tiled TMX file and answers the game's questions about it.
 * InitFromTMX reads the whole file into one string and scans it in order: map and tile sizes, town
 * properties, the tileset into tileLUT, each named layer into its MapLayerClass, the info objects
 * into infolayer and the unit objects into UnitGroups, and it sets loaded only at the end. tileLUT
 * is the lookup shared by all layers, indexed by the tile numbers they store. Movement, visibility
 * and lookup methods read these grids afterwards, and Explore, CanSeeTile and CanMoveOnTile return
 * early until loaded is set. UpdateMap must be called every frame with the frame time to advance
 * tile animations and scroll layers.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MapClass
{
    /// <summary>
    /// Set only after InitFromTMX has parsed every section; a load that throws leaves it unchanged.
    /// </summary>
    public bool loaded;
    public bool visited;
    public bool is_town;
    public string town_name = "空白";
    public int town_x;
    public int town_y;
    public int mapwidth;
    public int mapheight;
    public int tilewidth;
    public int tileheight;
    public int number_of_tiles;
    public string tileGFXfile = string.Empty;
    public Coords playerstartpos;
    public int gfxwidth;
    public int gfxheight;
    public const int MAX_MAPS = 200;
    public const int MAX_TILE_ANIM_FRAMES = 10;
    public TileInfoClass[] tileLUT;
    /// <summary>
    /// Indexed [x, y] with the map's size; 0 marks an unseen cell and 1 a seen one. It is allocated
    /// only when a Tile_Layer section exists.
    /// </summary>
    public byte[,] foglayer;
    /// <summary>
    /// Every special spot on the map, found by a linear search on locx/locy. Lookups stop at the
    /// first match, so a duplicate position hides any later entry.
    /// </summary>
    public List<InfoLayerClass> infolayer = new List<InfoLayerClass>();
    public MapLayerClass tilelayer = new MapLayerClass();
    public MapLayerClass objectlayer = new MapLayerClass();
    public MapLayerClass frontlayer = new MapLayerClass();
    public MapLayerClass f_scrolllayer = new MapLayerClass();
    public MapLayerClass b_scrolllayer = new MapLayerClass();
    /// <summary>
    /// Counts up frame time in UpdateMap and goes back to zero at each scroll step.
    /// </summary>
    float Scroll_Timer;
    public List<PartyClass> UnitGroups = new List<PartyClass>();
    //Info layer types.
    public const byte INFO_NEWMAP = 1;
    public const byte INFO_SHOP = 3;
    public const byte INFO_CHEST = 4;
    public const byte INFO_SIGN = 5;
    public const byte INFO_DOOR = 6;
    public const byte INFO_WARPBASE = 7;
    public const byte INFO_WARPRETURN = 8;
    public const byte INFO_PORTAL = 9;
    public const byte INFO_SWITCH = 10;

    [System.Serializable]
    public class TileInfoClass
    {
        [System.Serializable]
        public class TileAnimClass
        {
            public short Tile;
            public float Seconds;
        }

        /// <summary>
        /// CanMoveOnTile reads this: 0 blocks everyone, 2 lets only mover 1 through, 3 on the
        /// object layer allows the move whatever the ground is, and other values fall through to
        /// the next check.
        /// </summary>
        public byte Pass;
        public byte AnimationFrames;
        public byte CurrentFrame;
        public float Timer;
        /// <summary>
        /// The object tile that TriggerSwitch puts in place of this one; 0 means the tile has no
        /// switch.
        /// </summary>
        public short SwitchTile;
        /// <summary>
        /// Holds MAX_TILE_ANIM_FRAMES empty slots; the loader creates entries only for the first
        /// AnimationFrames slots, which is all UpdateMap reads.
        /// </summary>
        public TileAnimClass[] FrameArray = new TileAnimClass[MAX_TILE_ANIM_FRAMES];
    }

    [System.Serializable]
    public class InfoLayerClass
    {
        public byte type;
        public short index;
        public TrapClass Trap = new TrapClass();
        public ItemSlotClass Treasure = new ItemSlotClass();
        public short mapevent;
        public short locked;
        /// <summary>
        /// Read from the mapx and mapy properties of the object, not worked out from its position.
        /// </summary>
        public short mapx;
        public short mapy;
        /// <summary>
        /// Tile position; locy is already flipped from the file's top-down pixel y.
        /// </summary>
        public short locx;
        public short locy;
    }

    /// <summary>
    /// Sets the fog of a block of cells to seen. Any cell that falls outside the map is skipped, so
    /// the block may hang off the edges.
    /// </summary>
    public void Explore(int startx, int starty, int width, int height)
    {
        if (!loaded)
            return;

        int minx = 0;
        int miny = 0;
        int maxx = mapwidth - 1;
        int maxy = mapheight - 1;

        // The upper bound of each loop stops one short of start plus size, so the last cell it
        // marks on each axis is start + size - 2.
        for (int i = startx; i < (startx + width) - 1; i++)
        {
            for (int j = starty; j < (starty + height) - 1; j++)
            {
                if (i >= minx && j >= miny && i <= maxx && j <= maxy)
                    foglayer[i, j] = 1;
            }
        }
    }

    /// <summary>
    /// Returns -1 for any position off the map, so callers must check for it before using the
    /// result as a tileLUT index.
    /// </summary>
    public int GetTileAt(int x, int y)
    {
        if (MapPosIsValid(x, y))
            return tilelayer.GetTileAt(x, y);

        return -1;
    }

    public int GetObjectAt(int x, int y)
    {
        if (MapPosIsValid(x, y))
            return objectlayer.GetTileAt(x, y);

        return -1;
    }

    public void VisitMap()
    {
        visited = true;
    }

    /// <summary>
    /// Unlike Explore, this does not check loaded, so it needs foglayer to have been allocated by a
    /// load.
    /// </summary>
    public void ExploreWholeMap()
    {
        for (int j = 0; j < mapwidth; j++)
        {
            for (int k = 0; k < mapheight; k++)
            {
                foglayer[j, k] = 1;
            }
        }
    }

    /// <summary>
    /// Swaps the object at (x, y) for the SwitchTile named in its tileLUT entry. The object found
    /// there must be a valid tileLUT index, and a SwitchTile of 0 leaves the cell as it is.
    /// </summary>
    public void TriggerSwitch(int x, int y)
    {
        short tile = objectlayer.GetTileAt(x, y);
        tile = tileLUT[tile].SwitchTile;
        if (tile == 0)
            return;
        objectlayer.SetTileAt(tile, x, y, false);
    }

    /// <summary>
    /// A cell counts as visible only when the map is loaded, the position is on the map and its fog
    /// value is not 0.
    /// </summary>
    public bool CanSeeTile(int x, int y)
    {
        if (!loaded)
            return false;
        if (!MapPosIsValid(x, y))
            return false;
        if (foglayer[x, y] == 0)
            return false;
        return true;
    }

    /// <summary>
    /// Returns the first party in UnitGroups whose current tile is (x, y), or null if none; it
    /// checks the current tile, not the next one.
    /// </summary>
    public PartyClass CheckForPartyAtPos(int x, int y)
    {
        foreach (PartyClass buddy in UnitGroups)
        {
            if (buddy.location.GetTileNowX() == x && buddy.location.GetTileNowY() == y)
                return buddy;
        }
        return null;
    }

    /// <summary>
    /// True only for the four orthogonal neighbours; the same tile or a diagonal one gives false.
    /// For example (3,4) against (4,4) gives true and (3,3) against (4,4) gives false.
    /// </summary>
    public static bool IsNextToTile(int x, int y, int tilex, int tiley)
    {
        if (x == tilex - 1 && y == tiley) return true;
        if (x == tilex + 1 && y == tiley) return true;
        if (x == tilex && y == tiley - 1) return true;
        if (x == tilex && y == tiley + 1) return true;
        return false;
    }

    /// <summary>
    /// Builds a result whose possible flag starts false and is set true only on the two accepting
    /// paths. Each blocking case returns at once, so the order of checks decides which fields a
    /// caller finds filled. When who is 1, the info entry is read before the fog check, so a caller
    /// learns what sits on an unseen cell even though the move is refused.
    /// </summary>
    public TileMoveAttemptClass CanMoveOnTile(int who, Coords playerpos, int x, int y)
    {
        TileMoveAttemptClass atempt = new TileMoveAttemptClass();
        
        if (!loaded)
            return atempt;

        if (!MapPosIsValid(x, y))
            return atempt;

        //check fog
        if (who == 1)
        {
            atempt.info = GetInfoForPos(x, y);
            if (foglayer[x, y] == 0)
                return atempt;
        }

        // The cell given as playerpos counts as taken, so no mover can step onto it.
        if (playerpos.x == x && playerpos.y == y)
            return atempt;

        // An occupied cell is reported through ptr_party with possible still false, so the caller
        // can treat the move as meeting that party.
        PartyClass ptr_party = CheckForPartyAtPos(x, y);
        if (ptr_party != null)
        {
            atempt.ptr_party = ptr_party;
            return atempt;
        }

        // Object tiles are checked before ground tiles; an object with Pass 1 or any other
        // unhandled value falls through, and the ground tile then decides.
        int obj = objectlayer.GetTileAt(x, y);
        if (obj > 0)
        {
            //impossible
            atempt.obj = obj;
            if (tileLUT[obj].Pass == 0)
                return atempt;

            if (tileLUT[obj].Pass == 2 && who != 1)
                return atempt;

            // Pass 3 accepts the move without looking at the ground tile, so an object can make an
            // empty or blocked ground cell walkable.
            if (tileLUT[obj].Pass == 3)
            {
                atempt.possible = true;
                return atempt;
            }
        }

        int tile = tilelayer.GetTileAt(x, y);
        // A ground tile of 0 or less counts as nothing to stand on and blocks the move. For
        // example, ground tile 5 with Pass 2 lets who = 1 through and blocks any other mover.
        if (tile > 0)
        {
            //impossible
            atempt.tile = tile;
            if (tileLUT[tile].Pass == 0)
                return atempt;

            if (tileLUT[tile].Pass == 2 && who != 1)
                return atempt;
        }
        else
            return atempt;

        //possible
        atempt.possible = true;
        return atempt;
    }

    /// <summary>
    /// Valid cells run from 0 to mapwidth - 1 and from 0 to mapheight - 1; before a load both sizes
    /// are 0, so every position fails.
    /// </summary>
    bool MapPosIsValid(int x, int y)
    {
        int minx = 0;
        int miny = 0;
        int maxx = mapwidth - 1;
        int maxy = mapheight - 1;

        if ((x < minx) || (y < miny))
            return false;

        if ((x > maxx) || (y > maxy))
            return false;

        return true;
    }

    /// <summary>
    /// Flips y between the file's top-down rows and the map's bottom-up rows: with mapheight 20,
    /// file row 0 becomes 19 and row 19 becomes 0.
    /// </summary>
    public Coords ConvertFromTiledCoords(Coords pos)
    {
        Coords finalpos = new Coords(pos.x, (mapheight - pos.y - 1), 0);
        return finalpos;
    }

    public static Coords STATIC_ConvertFromTiledCoords(Coords pos, int map_h)
    {
        Coords finalpos = new Coords(pos.x, (map_h - pos.y - 1), 0);
        return finalpos;
    }

    /// <summary>
    /// Applies the chest's switch tile, then sets the info type to 0 so the spot no longer counts
    /// as a chest. If no info entry sits at (x, y), the change lands on a throwaway entry and its
    /// empty Treasure is returned.
    /// </summary>
    public ItemSlotClass OpenChest(int x, int y)
    {
        //remove chest clientside
        TriggerSwitch(x, y);
        InfoLayerClass info = GetInfoForPos(x, y);
        info.type = 0;
        return info.Treasure;
    }

    /// <summary>
    /// Returns the index of the first shop entry whose shop type in Ptr_ShopLUT is 4, in infolayer
    /// order, and 0 when none is found. Each shop index must be within ShopList.
    /// </summary>
    public int GetTavernOnMap(ShopsClass Ptr_ShopLUT)
    {
        for (int i = 0; i < infolayer.Count; i++)
        {
            if (infolayer[i].type == INFO_SHOP)
            {
                int shop_index = infolayer[i].index;
                if (Ptr_ShopLUT.ShopList[shop_index].type == 4)
                    return shop_index;
            }
        }
        return 0;
    }

    /// <summary>
    /// Never returns null: when nothing sits at (x, y) it returns a new entry of type 0 that is not
    /// added to infolayer, so changes to it are lost.
    /// </summary>
    public InfoLayerClass GetInfoForPos(int x, int y)
    {
        for (int i = 0; i < infolayer.Count; i++)
        {
            int infox = infolayer[i].locx;
            int infoy = infolayer[i].locy;
            if (infox == x && infoy == y)
                return infolayer[i];
        }
        InfoLayerClass dummy = new InfoLayerClass();
        return dummy;
    }

    /// <summary>
    /// Updates the event on an existing entry at (x, y), or adds a new entry that has only its
    /// position and event set and type 0.
    /// </summary>
    public void InsertEventAtTile(short mapevent, int x, int y)
    {
        for (int i = 0; i < infolayer.Count; i++)
        {
            int infox = infolayer[i].locx;
            int infoy = infolayer[i].locy;
            if (infox == x && infoy == y)
            {
                infolayer[i].mapevent = mapevent;
                return;
            }
        }
        InfoLayerClass newinfolayer = new InfoLayerClass();
        newinfolayer.locx = (short)x;
        newinfolayer.locy = (short)y;
        newinfolayer.mapevent = mapevent;
        infolayer.Add(newinfolayer);
    }

    /// <summary>
    /// Each animated tile adds the frame time to its own timer and moves on one frame once the
    /// timer reaches that frame's Seconds. For example, with 0.2 s frames and 0.016 s per call, it
    /// advances on the thirteenth call. The timer goes back to zero rather than carrying the extra
    /// time over, and the frame wraps to 0 after the last one.
    /// </summary>
    public void UpdateMap(float time)
    {
        //update the map animations
        for (int i = 0; i < number_of_tiles; i++)
        {
            if (tileLUT[i].AnimationFrames > 0)
            {
                tileLUT[i].Timer += time;
                int numb = tileLUT[i].CurrentFrame;
                if (tileLUT[i].Timer >= tileLUT[i].FrameArray[numb].Seconds)
                {
                    tileLUT[i].Timer = 0.0f;
                    tileLUT[i].CurrentFrame++;
                    if (tileLUT[i].CurrentFrame >= tileLUT[i].AnimationFrames)
                        tileLUT[i].CurrentFrame = 0;
                }
            }
        }

        //update the scrolling layers
        Scroll_Timer += time;
        // The scroll layers move one step per 0.05 s; resetting to zero means at most one step per
        // call, even after a long frame.
        if (Scroll_Timer >= 0.05f)
        {
            Scroll_Timer = 0.0f;
            b_scrolllayer.UpdateLayerMovement();
            f_scrolllayer.UpdateLayerMovement();
        }
    }

    /// <summary>
    /// Reads one layer's settings and then sizes Ptr_Tiles. Every search starts at the layer's own
    /// start index and ends at its data tag, so only this layer's properties are read and their
    /// order does not matter. Each fixed offset skips from the start of the match to the start of
    /// its value.
    /// </summary>
    public void CreateLayer(int wd, int ht, int start, ref string text, MapLayerClass Ptr_Tiles)
    {
        //<layer name='Tile_Layer' width='25' speedx='0' speedy='0' moveovertimex='0' moveovertimey='0' wraparoundx='False' wraparoundy='False'  Height='25'>
        StringSearchClass.StringSearchDatclass srch = new StringSearchClass.StringSearchDatclass();
        //MoveX
        srch = StringSearchClass.FindProperty(ref text, start, "MoveX", "<data>", false);
        if (srch.wasfound)
        {
            srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 25);
            Ptr_Tiles.moveovertimeX = srch.number;
        }
        //MoveY
        srch = StringSearchClass.FindProperty(ref text, start, "MoveY", "<data>", false);
        if (srch.wasfound)
        {
            srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 25);
            Ptr_Tiles.moveovertimeY = srch.number;
        }
        srch = StringSearchClass.FindProperty(ref text, start, "WrapX", "<data>", false);
        if (srch.wasfound)
        {
            srch = StringSearchClass.GetBoolAtPos(ref text, srch.indexat + 26);
            Ptr_Tiles.wraparoundx = srch.boolvalue;
        }
        srch = StringSearchClass.FindProperty(ref text, start, "WrapY", "<data>", false);
        if (srch.wasfound)
        {
            srch = StringSearchClass.GetBoolAtPos(ref text, srch.indexat + 26);
            Ptr_Tiles.wraparoundy = srch.boolvalue;
        }
        srch = StringSearchClass.FindProperty(ref text, start, "SizeX", "<data>", false);
        if (srch.wasfound)
        {
            srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 25);
            // wd and ht are value parameters: a SizeX or SizeY property here overrides the size
            // the caller passed, which is how the scroll layers called with 0, 0 get their size.
            wd = srch.number;
        }
        srch = StringSearchClass.FindProperty(ref text, start, "SizeY", "<data>", false);
        if (srch.wasfound)
        {
            srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 25);
            ht = srch.number;
        }
        srch = StringSearchClass.FindProperty(ref text, start, "SpeedX", "<data>", false);
        if (srch.wasfound)
        {
            srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 28);
            Ptr_Tiles.scrollspeedx = srch.number;
        }
        srch = StringSearchClass.FindProperty(ref text, start, "SpeedY", "<data>", false);
        if (srch.wasfound)
        {
            srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 28);
            Ptr_Tiles.scrollspeedy = srch.number;
        }

        Ptr_Tiles.Create(wd, ht, tilewidth, tileheight);
    }

    /// <summary>
    /// Reads the layer's tile elements in file order by moving a character index in fixed steps, so
    /// it depends on the exact layout the exporter writes for each element.
    /// </summary>
    public void LoadTileLayer(int wd, int ht, int start, ref string text, MapLayerClass Ptr_Tiles, bool debug = false)
    {
        //<layer name="Tile_Layer" width="47" height="47">
        //  <data encoding="csv">
        //<tile gid="2" />

        CreateLayer(wd, ht, start, ref text, Ptr_Tiles);

        StringSearchClass.StringSearchDatclass srch = new StringSearchClass.StringSearchDatclass();
        int i = start;
        // i is set to the first tile element after start; everything below moves from there
        // without searching again.
        srch = StringSearchClass.FindProperty(ref text, i, "<tile", "</data>", false);
        i = srch.indexat;

        //DEBUG
        Debug.Log("Loadtilelayer layerwidth = " + Ptr_Tiles.width + " height = " + Ptr_Tiles.height + " mapwidth = " + mapwidth + " mapheight = " + mapheight);

        int t = 0;
        // Iterates over the map's size, not the layer's; cells outside the layer are read past but
        // not stored.
        for (int y = 0; y < mapheight; y++)
        {
            int x = 0;
            int k = 0;
            for (x = 0; x < mapwidth; x++)
            {
                i += 5;
                short tile = 0;
                // A space after the tag name means the element carries a gid attribute; otherwise
                // it is an empty cell and tile stays 0.
                if (text[i].ToString() == " ")
                {
                    i += 6;
                    srch = StringSearchClass.GetNumberAtPos(ref text, i);
                    // File ids start at 1 and tileLUT starts at 0, so gid 2 is stored as tile 1.
                    tile = (short)(srch.number - 1);
                    i = srch.indexafter;
                    i += 8;
                }
                else
                    i += 7;
                if (k < Ptr_Tiles.width)
                {
                    // File row t is stored at layer row height - 1 - t, so the first row read
                    // lands at the top row: with height 10, t = 0 goes to row 9.
                    if (t < Ptr_Tiles.height)
                        Ptr_Tiles.SetTileAt(tile, k, (Ptr_Tiles.height - 1) - t, debug);
                }
                k++;
            }
            t++;
        }
    }

    /// <summary>
    /// Moves a position back by half the given size minus one on each axis. For example, (20, 20)
    /// with Lwidth 10 and Lheight 8 gives (16, 17).
    /// </summary>
    public DVec2 GetObjectMapPos(DVec2 ppos, int Lwidth, int Lheight)
    {
        DVec2 ret = new DVec2(ppos.x, ppos.y);
        Lwidth /= 2;
        Lwidth--;
        Lheight /= 2;
        Lheight--;
        ret.x -= Lwidth;
        ret.y -= Lheight;

        return ret;
    }

    /// <summary>
    /// Loads map number map from the Maps folder under StreamingAssets and returns true only when
    /// the whole parse finishes. Any exception is logged and gives false, but fields set before it
    /// keep their new values.
    /// </summary>
    public bool InitFromTMX(int map, MapEngine Ptr_ME)
    {
        Debug.Log("Load map " + map + " from disk START");
        bool success = false;

        //Get the resourceName
        string name = "无";
        // Only maps 1 to 6 have a file name; any other number keeps the default name in the path.
        switch (map)
        {
            case 1: name = "Map1.tmx"; break;
            case 2: name = "Map2.tmx"; break;
            case 3: name = "Map3.tmx"; break;
            case 4: name = "Map4.tmx"; break;
            case 5: name = "Map5.tmx"; break;
            case 6: name = "Map6.tmx"; break;
            default: break;
        }

        string path = Application.streamingAssetsPath;
        path += "/Maps/" + name;

        Debug.Log("map path = " + path);

        try
        {
            using (StreamReader sr = new StreamReader(path, Encoding.Default))
            {
                string text = sr.ReadToEnd();
                sr.Close();

                // "width"
                StringSearchClass.StringSearchDatclass srch = new StringSearchClass.StringSearchDatclass();
                // The header searches are chained: each one starts at the end index of the one
                // before, so these must appear in this order in the file.
                srch = StringSearchClass.FindProperty(ref text, 0, "width=", null, false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 7);
                    mapwidth = srch.number;
                }

                // "height"
                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "height=", null, false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 8);
                    mapheight = srch.number;
                }

                // "tilewidth"
                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "tilewidth=", null, false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 11);
                    tilewidth = srch.number;
                }

                // "tileheight"
                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "tileheight=", null, false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 12);
                    tileheight = srch.number;
                }

                //DEBUG
                Debug.Log("width = " + mapwidth + " height = " + mapheight + " tilewidth = " + tilewidth + " tileheight = " + tileheight);

                //Town
                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "Is_Town", "<image source", false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetBoolAtPos(ref text, srch.indexat + 28);
                    is_town = srch.boolvalue;
                }

                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "Town_Name", "<image source", false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetStringAtPos(ref text, srch.indexat + 18);
                    town_name = srch.text;
                }

                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "Town_X", "<image source", false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 26);
                    town_x = srch.number;
                }

                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "Town_Y", "<image source", false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 26);
                    town_y = srch.number;
                }

                // "tilecount"
                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "tilecount=", null, false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 11);
                    number_of_tiles = srch.number;
                }

                // "source"
                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "<image source=", null, false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetStringAtPos(ref text, srch.indexat + 15);
                    tileGFXfile = srch.text;
                }

                // "width"
                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "width=", null, false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 7);
                    gfxwidth = srch.number;
                }

                // "height"
                srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "height=", null, false);
                if (srch.wasfound)
                {
                    srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 8);
                    gfxheight = srch.number;
                }

                //DEBUG
                Debug.Log("GFX file = " + tileGFXfile + " width = " + gfxwidth + " height = " + gfxheight);

                //Make the TileLUT
                tileLUT = new TileInfoClass[number_of_tiles];
                for (int i = 0; i < number_of_tiles; i++)
                    tileLUT[i] = new TileInfoClass();

                Debug.Log("Loading tiles LUT, max tiles = " + number_of_tiles);
                //iterate
                bool complete = false;
                int i2 = srch.indexafter;
                // Walks the tileset's tile entries until the end of the tileset or until
                // number_of_tiles - 1 entries have been read. Entries whose id is not below
                // number_of_tiles are read past and ignored.
                for (int i = 1; i < number_of_tiles && complete == false; i++)
                {
                    int a = 0;
                    srch = StringSearchClass.FindProperty(ref text, i2, "<tile id", "</tileset>", false);
                    i2 = srch.indexafter;
                    if (srch.wasfound)
                    {
                        //These look like:
                        //<tile id="279" type="scenery">

                        // "tile id"
                        srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + MAX_TILE_ANIM_FRAMES);
                        a = srch.number;
                    }
                    else
                        complete = true;

                    int i2a = 0;
                    if (!complete && a < number_of_tiles)
                    {
                        bool foundthepropertyforthissearch = false;
                        //search for the end of the property
                        for (int i2b = i2; i2b < text.Length; i2b++)
                        {
                            if (text[i2b] == '/')
                                break;
                            if (text[i2b] == '>')
                            {                             
                                foundthepropertyforthissearch = true;
                                i2a = i2b;
                                break;
                            }
                        }

                        if (!foundthepropertyforthissearch)
                            continue;

                        //properties
                        //<property name="Pass" value="1" />
                        srch = StringSearchClass.FindProperty(ref text, i2a, "Pass", "</tile>", false);
                        if (srch.wasfound)
                        {
                            srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 24);
                            tileLUT[a].Pass = (byte)srch.number;
                        }

                        //<property name="SwitchTile" value="275" />
                        srch = StringSearchClass.FindProperty(ref text, i2a, "switchtile", "</tile>", false);
                        if (srch.wasfound)
                        {
                            srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 30);
                            tileLUT[a].SwitchTile = (short)srch.number;
                        }

                        //frames
                        byte numberofanimationframes = 0;
                        srch = StringSearchClass.FindProperty(ref text, i2a, "<frame tileid", "</tile>", false);
                        // Reads at most MAX_TILE_ANIM_FRAMES frames. Each later search ends at the
                        // animation's closing tag, so the frames of the next tile are never read.
                        while (srch.wasfound && numberofanimationframes < MAX_TILE_ANIM_FRAMES)
                        {
                            int pos = srch.indexat;
                            tileLUT[a].FrameArray[numberofanimationframes] = new TileInfoClass.TileAnimClass();

                            //Set the tile array
                            //<frame tileid="37" duration="200" />
                            srch = StringSearchClass.GetNumberAtPos(ref text, pos + 15);
                            tileLUT[a].FrameArray[numberofanimationframes].Tile = (short)srch.number;

                            srch = StringSearchClass.GetNumberAtPos(ref text, pos + 29);
                            float f = srch.number;
                            // Frame durations are in milliseconds in the file, so 200 becomes 0.2
                            // seconds.
                            f /= 1000;
                            tileLUT[a].FrameArray[numberofanimationframes].Seconds = f;

                            numberofanimationframes++;
                            srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "<frame tileid", "</animation>", false);
                        }

                        //how many frames?
                        tileLUT[a].AnimationFrames = numberofanimationframes;
                    }
                }

                Debug.Log("finished loading the tileLUT size of text = " + text.Length);

                // "Tile_Layer"
                srch = StringSearchClass.FindProperty(ref text, 0, "Tile_Layer", null, false);
                if (srch.wasfound)
                {
                    //initialize the fog layer
                    foglayer = new byte[mapwidth, mapheight];
                    for (int x = 0; x < mapwidth; x++)
                    {
                        for (int y = 0; y < mapheight; y++)
                        {
                            foglayer[x, y] = 0;
                        }
                    }

                    Debug.Log("Load Tile Layer");
                    LoadTileLayer(mapwidth, mapheight, srch.indexafter, ref text, tilelayer, false);
                }

                // "Object_Layer"
                srch = StringSearchClass.FindProperty(ref text, 0, "Object_Layer", null, false);
                if (srch.wasfound)
                {
                    Debug.Log("Load Object Layer");
                    LoadTileLayer(mapwidth, mapheight, srch.indexafter, ref text, objectlayer, false);
                }

                // "Front_Layer"
                srch = StringSearchClass.FindProperty(ref text, 0, "Front_Layer", null, false);
                if (srch.wasfound)
                {
                    Debug.Log("Load Front Layer");
                    LoadTileLayer(mapwidth, mapheight, srch.indexafter, ref text, frontlayer, false);
                }

                // "BScroll_Layer"
                srch = StringSearchClass.FindProperty(ref text, 0, "BScroll_Layer", null, false);
                if (srch.wasfound)
                {
                    Debug.Log("Load BScroll Layer");
                    // Passing 0, 0 leaves the size to the layer's own SizeX and SizeY properties.
                    LoadTileLayer(0, 0, srch.indexafter, ref text, b_scrolllayer);
                }

                srch = StringSearchClass.FindProperty(ref text, 0, "FScroll_Layer", null, false);
                if (srch.wasfound)
                {
                    Debug.Log("Load FScroll Layer");
                    LoadTileLayer(0, 0, srch.indexafter, ref text, f_scrolllayer);
                }

                srch = StringSearchClass.FindProperty(ref text, 0, "Info_Layer", null, false);
                if (srch.wasfound)
                {
                    Debug.Log("Load Info Layer");

                    // Reads info objects one after another until none is left before the object
                    // group's closing tag.
                    while (true)
                    {
                        //<object id="3" gid="1249" x="160" y="128" width="32" height="32">
                        srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "<object id=", "</objectgroup>", false);
                        if (srch.wasfound)
                        {
                            int j = srch.indexafter;
                            InfoLayerClass info = new InfoLayerClass();

                            //<object id=
                            //see if we can get x
                            srch = StringSearchClass.FindProperty(ref text, j, "x=", null, false);
                            if (srch.wasfound)
                            {
                                srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 3);
                                // Pixel positions become tile positions by integer division: x =
                                // 160 with tilewidth 32 gives tile 5.
                                srch.number /= tilewidth;
                                info.locx = (short)srch.number;
                            }

                            //<object id=
                            //see if we can get y
                            srch = StringSearchClass.FindProperty(ref text, j, "y=", null, false);
                            if (srch.wasfound)
                            {
                                srch = StringSearchClass.GetNumberAtPos(ref text, srch.indexat + 3);
                                srch.number /= tileheight;
                                // y is flipped as mapheight minus the tile row: y = 128 with
                                // tileheight 32 gives row 4, and with mapheight 20 the result is
                                // 16.
                                info.locy = (short)(mapheight - srch.number);
                            }

                            //<properties>
                            srch = StringSearchClass.GetPropertyValue1(ref text, j, 7, "<property name=\"locked\"", "</object>");
                            info.locked = (short)srch.number;

                            srch = StringSearchClass.GetPropertyValue1(ref text, j, 7, "<property name=\"Type\"", "</object>");
                            info.type = (byte)srch.number;

                            srch = StringSearchClass.GetPropertyValue1(ref text, j, 7, "<property name=\"index\"", "</object>");
                            info.index = (short)srch.number;

                            srch = StringSearchClass.GetPropertyValue1(ref text, j, 7, "<property name=\"mapevent\"", "</object>");
                            info.mapevent = (short)srch.number;

                            srch = StringSearchClass.GetPropertyValue1(ref text, j, 7, "<property name=\"mapx\"", "</object>");
                            info.mapx = (short)srch.number;

                            srch = StringSearchClass.GetPropertyValue1(ref text, j, 7, "<property name=\"mapy\"", "</object>");
                            info.mapy = (short)srch.number;

                            srch = StringSearchClass.GetPropertyValue1(ref text, j, 7, "<property name=\"treasure\"", "</object>");
                            if (srch.wasfound)
                            {
                                // A treasure property fills the chest at random; an item property
                                // read after it puts a unique item into the same Treasure.
                                info.Treasure.Put_Random_Treasure(srch.number);
                            }

                            srch = StringSearchClass.GetPropertyValue1(ref text, j, 7, "<property name=\"item\"", "</object>");
                            if (srch.wasfound)
                            {
                                info.Treasure.Put_Unique_Item(srch.number);
                            }
                            infolayer.Add(info);
                        }
                        else
                            break;
                    }
                }

                //clear unitgroups
                UnitGroups = new List<PartyClass>();
                srch = StringSearchClass.FindProperty(ref text, 0, "Unit_Layer", "", false);
                if (srch.wasfound)
                {
                    Debug.Log("Found the Unit Layer");
                    int fakei = 2;
                    while (true)
                    {
                        // Unlike the info layer, every search here goes on from where the previous
                        // one ended, so each unit's properties must come in exactly this order; a
                        // property that is missing makes the later searches start from wherever
                        // that failed search ended.
                        srch = StringSearchClass.FindProperty(ref text, srch.indexafter, "<object id=", null, false);
                        if (!srch.wasfound)
                            break;

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 3, "x=", null);
                        int locx = 0;
                        if (srch.wasfound)
                        {
                            srch.number /= tilewidth;
                            locx = srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 3, "y=", null);
                        int locy = 0;
                        if (srch.wasfound)
                        {
                            srch.number /= tileheight;
                            locy = mapheight - srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 37, "<property name=\"#\"", null);
                        int id = 0;
                        // Units without an id property get made-up ids counting up from 2, in the
                        // order they appear in the file.
                        if (srch.wasfound)
                        {
                            id = srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 38, "<property name=\"AI\"", null);
                        byte ai = 0;
                        if (srch.wasfound)
                        {
                            ai = (byte)srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 42, "<property name=\"Dialog\"", null);
                        int dialog = 0;
                        if (srch.wasfound)
                        {
                            dialog = srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 41, "<property name=\"Group\"", null);
                        int group = 0;
                        if (srch.wasfound)
                        {
                            group = srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 45, "<property name=\"LoseEvent\"", null);
                        int loseevent = 0;
                        if (srch.wasfound)
                        {
                            loseevent = srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 45, "<property name=\"MeetEvent\"", null);
                        int meetevent = 0;
                        if (srch.wasfound)
                        {
                            meetevent = srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 41, "<property name=\"Quest\"", null);
                        int quest = 0;
                        if (srch.wasfound)
                        {
                            quest = srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 44, "<property name=\"WinEvent\"", null);
                        int winevent = 0;
                        if (srch.wasfound)
                        {
                            winevent = srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 45, "<property name=\"alignment\"", null);
                        byte alignment = 0;
                        if (srch.wasfound)
                        {
                            alignment = (byte)srch.number;
                        }
                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 44, "<property name=\"distance\"", null);
                        short distance = 0;
                        if (srch.wasfound)
                        {
                            distance = (short)srch.number;
                        }

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 46, "<property name=\"itemLVLmax\"", null);
                        int itemLVLmax = 0;
                        if (srch.wasfound)
                            itemLVLmax = srch.number;
                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 46, "<property name=\"itemLVLmin\"", null);
                        int itemLVLmin = 0;
                        if (srch.wasfound)
                            itemLVLmin = srch.number;

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 45, "<property name=\"membermax\"", null);
                        int membermax = 0;
                        if (srch.wasfound)
                            membermax = srch.number;
                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 45, "<property name=\"membermin\"", null);
                        int membermin = 0;
                        if (srch.wasfound)
                            membermin = srch.number;

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 47, "<property name=\"skilllvlmax\"", null);
                        int skilllvlmax = 0;
                        if (srch.wasfound)
                            skilllvlmax = srch.number;

                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 46, "<property name=\"unitLVLmax\"", null);
                        int unitLVLmax = 0;
                        if (srch.wasfound)
                            unitLVLmax = srch.number;
                        srch = StringSearchClass.GetPropertyValue2(ref text, srch.indexafter, 46, "<property name=\"unitLVLmin\"", null);
                        int unitLVLmin = 0;
                        if (srch.wasfound)
                            unitLVLmin = srch.number;

                        PartyClass buddy = new PartyClass();
                        if (id == 0)
                            id = fakei++;

                        buddy.Create(false, true, id, group, ai, alignment,
                            membermin, membermax, unitLVLmin, unitLVLmax,
                            itemLVLmin, itemLVLmax, skilllvlmax, Ptr_ME);
                        buddy.Dialog = dialog;
                        buddy.Quest = quest;
                        buddy.WinEvent = winevent;
                        buddy.LoseEvent = loseevent;
                        buddy.MeetEvent = meetevent;

                        // Anchor, current and next tile are all set to the spawn cell, so the
                        // party starts standing still where the map places it.
                        buddy.location.anchor.x = locx;
                        buddy.location.anchor.y = locy;
                        buddy.location.SetTileNowX(locx);
                        buddy.location.SetTileNowY(locy);
                        buddy.location.SetTileNextX(locx);
                        buddy.location.SetTileNextY(locy);
                        buddy.distance = distance;
                        UnitGroups.Add(buddy);
                    }

                    Debug.Log("finished loading the unit array");
                }

                Debug.Log("Map " + path + " loaded successfully!");
                // Set only here, after every section has parsed without an exception.
                loaded = true;
                success = true;
            }
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("{0} failed to load", path));
            Debug.Log(e.Message);
        }
        Debug.Log("End Loading Map");
        return success;
    }

    public int GetMusicForMap(int m)
    {
        // Maps 1 to 6 give the values 9 to 14, and any other map gives -1.
        int music = -1;

        switch (m)
        {
            case 1: music = 9; break;
            case 2: music = 10; break;
            case 3: music = 11; break;
            case 4: music = 12; break;
            case 5: music = 13; break;
            case 6: music = 14; break;
            default: break;
        }

        return music;
    }

    /// <summary>
    /// Adds GetExpForKilling over every member of every party whose alignment is 2; the result does
    /// not depend on Ptr_Savedata.
    /// </summary>
    public int Debug_GetExpForMap(MapEngine.SaveDataClass Ptr_Savedata)
    {
        int exp = 0;
        foreach (PartyClass party in UnitGroups)
        {
            if (party.alignment != 2)
                continue;
            foreach (UnitClass unit in party.members)
            {
                exp += unit.GetExpForKilling();
            }
        }
        return exp;
    }

/// <summary>
/// What CanMoveOnTile returns: possible is true only when the move is allowed, and obj and tile
/// stay -1 unless the check reached that layer.
/// </summary>
public class TileMoveAttemptClass
    {
        public bool possible;
        /// <summary>
        /// Filled only for mover 1; otherwise it is a default entry of type 0.
        /// </summary>
        public InfoLayerClass info = new InfoLayerClass();
        /// <summary>
        /// CanMoveOnTile never sets this, so it stays 0 in the results it returns.
        /// </summary>
        public int tileevent;
        public int obj = -1;
        public int tile = -1;
        /// <summary>
        /// Set only when a party stands on the target cell; it is null otherwise.
        /// </summary>
        public PartyClass ptr_party;
    }
}
