/*
 * A MonoBehaviour that builds and drives a stack of MeshLayerWindow tile layers, either as a full
 * map view or as a mini map. Create picks the window type and tile scale, then builds a different
 * set of layers for each type, each with its own sort-order offset. SetVisible, SetToUpperLeft and
 * UpdateWindow then touch only the layers that type created, so Create must run before them.
 * UpdateWindow clamps the requested map position with GetRealPosition and hands it to each layer's
 * UpdateView together with the matching map layer. For non-full windows, Update pulses
 * IconMaterial's alpha and cycles the NPC animation frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapWindow : MonoBehaviour 
{
	/// <summary>
	/// Set only by Create. Every other method branches on it because it decides which layer fields
	/// were built.
	/// </summary>
	private int WindowType;
	public const int TYPE_FULL = 1;
	public const int TYPE_MINI = 2;

	public Material TileMaterial;
	public Material NPCMaterial;
	public Material IconMaterial;

	public MeshLayerWindow TileLayer;
	public MeshLayerWindow ObjectLayer;
	public MeshLayerWindow TrapLayer;
	public MeshLayerWindow InfoLayer;
	public MeshLayerWindow NPCLayer;
	public MeshLayerWindow FrontLayer;
	public MeshLayerWindow FScrollLayer;
	public MeshLayerWindow BScrollLayer;

	public bool IsVisible = true;

	/// <summary>
	/// Timers that each fire every 0.1 seconds. Alpha moves between 0 and 1 by step on each tick,
	/// and fadeout holds the current direction.
	/// </summary>
	private float fadeanimtimer;
	private float npcframetimer;
	private float alpha = 1.0f;
	private float step = 0.1f;
	private bool fadeout = true;
	private int npcframe;

	void Update () 
	{
		// Full windows neither pulse icons nor animate NPC frames; only mini windows drive these.
		if (WindowType == TYPE_FULL)
			return;
		
		// At 0.1 per tick, a fade from 1 to 0 takes about ten ticks (about one second), so a full
		// pulse lasts about two seconds.
		fadeanimtimer += Time.deltaTime;
		if (fadeanimtimer >= 0.1f)
		{
			fadeanimtimer = 0.0f;

			if (fadeout)
			{
				alpha -= step;
				IconMaterial.color = new Color(1.0f, 1.0f, 1.0f, alpha);
				// The clamps stop float drift from pushing alpha outside 0..1 before the direction
				// flips.
				if (alpha <= 0.0f)
				{
					alpha = 0.0f;
					fadeout = false;
				}
			}
			else
			{
				alpha += step;
				IconMaterial.color = new Color(1.0f, 1.0f, 1.0f, alpha);
				if (alpha >= 1.0f)
				{
					alpha = 1.0f;
					fadeout = true;
				}
			}
		}

		// npcframe runs 0..9. MeshLayerWindow.UpdateView adds it to an NPC marker index times ten,
		// so each marker kind owns ten consecutive sheet tiles.
		npcframetimer += Time.deltaTime;
		if (npcframetimer >= 0.1f)
		{
			npcframetimer = 0.0f;
			npcframe++;
			if (npcframe > 9)
				npcframe = 0;
		}
	}

	public void SetVisible(bool v)
	{
		// These three layers exist for both types. The others are toggled only for the type that
		// created them. IsVisible also gates UpdateWindow.
		TileLayer.SetVisible(v);
		ObjectLayer.SetVisible(v);
		FrontLayer.SetVisible(v);
		if (WindowType == TYPE_FULL)
		{
			TrapLayer.SetVisible(v);
			FScrollLayer.SetVisible(v);
			BScrollLayer.SetVisible(v);
		}
		if (WindowType == TYPE_MINI)
		{
			InfoLayer.SetVisible(v);
			NPCLayer.SetVisible(v);
		}

		IsVisible = v;
	}

	/// <summary>
	/// Shifts every layer left and down by half the window in tiles, at 100 pixels per unit. For a
	/// window 20 tiles wide with tilewidth 60: hww = 10, and add.x = -600/100 - 0.67 = -6.67.
	/// </summary>
	public void SetToUpperLeft(int tilewidth, int tileheight)
	{
		Vector2 add = new Vector2(0,0);
		// windowwidth and windowheight are ints, so the halving truncates before the conversion to
		// float: a width of 21 gives 10.
		float hww = TileLayer.windowwidth/2;
		float hwh = TileLayer.windowheight/2;
		add.x -= hww * tilewidth;
		add.x /= 100;
		add.x -= 0.67f;
		add.y -= hwh * tileheight;
		add.y /= 100;

		TileLayer.SetPos(add.x, add.y);
		ObjectLayer.SetPos(add.x, add.y);
		FrontLayer.SetPos(add.x, add.y);
		if (WindowType == TYPE_FULL)
		{
			TrapLayer.SetPos(add.x, add.y);
			FScrollLayer.SetPos(add.x, add.y);
			BScrollLayer.SetPos(add.x, add.y);
		}
		if (WindowType == TYPE_MINI)
		{
			InfoLayer.SetPos(add.x, add.y);
			NPCLayer.SetPos(add.x, add.y);
		}
	}

	/// <summary>
	/// t is the window type, w and h are the window size in tiles, and pos is the starting position
	/// of every layer. The layerorder offsets set back-to-front drawing: BScroll +1, Tile +2,
	/// Object +3, Trap +6, Front +7, Info +8, NPC +9, FScroll +11. An unknown t builds no layers.
	/// </summary>
	public void Create(int t, int w, int h, Vector2 pos, string layername, int layerorder)
	{
		WindowType = t;

		// The scale is the size of one tile quad in local units. The 60, 60 passed below is the
		// tile size in pixels on the sprite sheet.
		float actualscale = 0.6f;
		switch (WindowType)
		{
		case TYPE_FULL:
			actualscale = 0.6f;
			break;
		case TYPE_MINI:
			actualscale = 0.1002f;
			break;
		default: break;
		}

		if (WindowType == TYPE_FULL)
		{
			BScrollLayer = new MeshLayerWindow();
			BScrollLayer.Create(0, "BScrollLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+1, TileMaterial, gameObject);
			BScrollLayer.SetPos(pos.x, pos.y);
			TileLayer = new MeshLayerWindow();
			TileLayer.Create(0, "TileLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+2, TileMaterial, gameObject);
			TileLayer.SetPos(pos.x, pos.y);
			ObjectLayer = new MeshLayerWindow();
			ObjectLayer.Create(0, "ObjectLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+3, TileMaterial, gameObject);
			ObjectLayer.SetPos(pos.x, pos.y);
			TrapLayer = new MeshLayerWindow();
			TrapLayer.Create(MeshLayerWindow.TYPE_TRAP, "TrapLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+6, IconMaterial, gameObject);
			TrapLayer.SetPos(pos.x, pos.y);
			FrontLayer = new MeshLayerWindow();
			FrontLayer.Create(0, "FrontLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+7, TileMaterial, gameObject);
			FrontLayer.SetPos(pos.x, pos.y);
			FScrollLayer = new MeshLayerWindow();
			FScrollLayer.Create(0, "FScrollLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+11, TileMaterial, gameObject);
			FScrollLayer.SetPos(pos.x, pos.y);
		}
		if (WindowType == TYPE_MINI)
		{
			TileLayer = new MeshLayerWindow();
			TileLayer.Create(MeshLayerWindow.TYPE_TILES, "TileLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+2, TileMaterial, gameObject);
			TileLayer.SetPos(pos.x, pos.y);
			ObjectLayer = new MeshLayerWindow();
			ObjectLayer.Create(MeshLayerWindow.TYPE_TILES, "ObjectLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+3, TileMaterial, gameObject);
			ObjectLayer.SetPos(pos.x, pos.y);
			FrontLayer = new MeshLayerWindow();
			FrontLayer.Create(0, "FrontLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+7, TileMaterial, gameObject);
			FrontLayer.SetPos(pos.x, pos.y);
			InfoLayer = new MeshLayerWindow();
			InfoLayer.Create(MeshLayerWindow.TYPE_INFO, "InfoLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+8, IconMaterial, gameObject);
			InfoLayer.SetPos(pos.x, pos.y);
			NPCLayer = new MeshLayerWindow();
			NPCLayer.Create(MeshLayerWindow.TYPE_NPCS, "NPCLayer", w, h, 60, 60, actualscale, actualscale, layername, layerorder+9, NPCMaterial, gameObject);
			NPCLayer.SetPos(pos.x, pos.y);
		}
	}

	/// <summary>
	/// Clamps a top-left tile position so the window stays on the map. With mapwidth 50, winwidth
	/// 20 and x = 40: 40 + 20 &gt;= 51, so x becomes 50 - 19 = 31. The upper clamp runs last, so a
	/// window wider than the map ends with a negative position.
	/// </summary>
	public DVec2 GetRealPosition(DVec2 pos, double winwidth, double winheight, double mapwidth, double mapheight)
	{
		DVec2 r = new DVec2(pos.x, pos.y);

		if (r.x < 0.0)
			r.x = 0.0;
		if (r.y < 0.0)
			r.y = 0.0;

		if (r.x+winwidth >= mapwidth+1.0)
			r.x = mapwidth-(winwidth-1.0);
		if (r.y+winheight > mapheight+1.0)
			r.y = mapheight-(winheight-1.0);

		return r;
	}

	public void UpdateWindow(DVec2 MapPos, float time, MapClass Map, MapEngine Ptr_MapEngine, Coords PlayerTilePos)
	{
		// Hidden windows skip all UV work.
		if (IsVisible == false)
			return;
		
		if (WindowType == TYPE_FULL)
		{
			MapPos = GetRealPosition(MapPos, TileLayer.windowwidth, TileLayer.windowheight, Map.mapwidth, Map.mapheight);
			TileLayer.UpdateView (PlayerTilePos, MapPos, Map, Map.tilelayer, false, 0);
			ObjectLayer.UpdateView (PlayerTilePos, MapPos, Map, Map.objectlayer, false, 0);
			// The layer passed in also supplies the scroll speed and movement offsets used by
			// UpdateView, even for layer types that ignore its tiles.
			TrapLayer.UpdateView (PlayerTilePos, MapPos, Map, Map.objectlayer, false, 0);
			FrontLayer.UpdateView (PlayerTilePos, MapPos, Map, Map.frontlayer, false, 0);
			BScrollLayer.UpdateView (PlayerTilePos, MapPos, Map, Map.b_scrolllayer, false, 0);
			FScrollLayer.UpdateView (PlayerTilePos, MapPos, Map, Map.f_scrolllayer, false, 0);
		}
		else
		{
			MapPos = GetRealPosition (MapPos, TileLayer.windowwidth, TileLayer.windowheight, Map.mapwidth, Map.mapheight);

			DVec2 MiniMapPos = MapPos;
			// Mini-map layers pass true to enable the fog-of-war check and pass the current
			// animation frame.
			TileLayer.UpdateView (PlayerTilePos, MiniMapPos, Map, Map.tilelayer, true, npcframe);
			ObjectLayer.UpdateView (PlayerTilePos, MiniMapPos, Map, Map.objectlayer, true, npcframe);
			FrontLayer.UpdateView (PlayerTilePos, MiniMapPos, Map, Map.frontlayer, true, npcframe);
			InfoLayer.UpdateView (PlayerTilePos, MiniMapPos, Map, Map.frontlayer, true, npcframe);
			NPCLayer.UpdateView (PlayerTilePos, MiniMapPos, Map, Map.frontlayer, true, npcframe);
		}
	}
}
