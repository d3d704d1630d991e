/*
 * Builds a fixed grid mesh of w*h quads once, then each UpdateView rewrites only its UVs so every
 * quad shows a tile from the material's sprite sheet. UpdateView also shifts the mesh by the
 * fractional part of the scroll position, giving smooth sub-tile scrolling. LayerType decides
 * where each cell's tile index comes from: map layer tiles, info markers, player and party markers
 * with an animation frame, or always empty. Most methods do nothing or return zero until Create
 * has run. The position helpers convert between local positions and tile coordinates at 100 pixels
 * per unit.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MeshLayerWindow
{
	public const int TYPE_TILES = 0;
	public const int TYPE_INFO = 1;
	public const int TYPE_NPCS = 2;
	public const int TYPE_TRAP = 3;
	private int LayerType;

	public float tilescalex;
	public float tilescaley;

	public int windowwidth = 0;
	public int windowheight = 0;
	public int tilesizex;
	public int tilesizey;

	private int tilesheetwidth;
	private int tilesheetheight;

	/// <summary>
	/// Makes Create run once; later calls return without rebuilding.
	/// </summary>
	private bool initialized = false;

	public GameObject TileMesh;
	private MeshFilter mesh_filter;

	Vector2 baseposition;

	public MeshLayerWindow ()
	{
	}

	public void Create(int type, string name, int w, int h, int tx, int ty, float scalex, float scaley, string layername, int layerorder, Material mat, GameObject parent)
	{
		if (initialized)
			return;

		SetPos(0.0f, 0.0f);
		LayerType = type;
		windowwidth = w;
		windowheight = h;
		tilesizex = tx;
		tilesizey = ty;
		tilescalex = scalex;
		tilescaley = scaley;

		List<Vector3> newVertices = new List<Vector3>();
		List<int> newTriangles = new List<int>();

		// Quads are appended column by column (x outer, y inner). UpdateView appends UVs in the
		// same order, so its cell (i, j) lines up with vertex quad (x = i, y = j).
		for (int x = 0; x < w; x++)
		{
			for (int y = 0; y < h; y++)
			{
				float fx = x * tilescalex;
				float fy = y * tilescaley;

				// Corner order is bottom-left, bottom-right, top-left, top-right. The UVs in
				// UpdateView follow the same order.
				newVertices.Add(new Vector3(fx, fy, 0));
				newVertices.Add(new Vector3(fx + tilescalex, fy, 0));
				newVertices.Add(new Vector3(fx, fy + tilescaley, 0));
				newVertices.Add(new Vector3(fx + tilescalex, fy + tilescaley, 0));

				// p walks quads in row order rather than append order. For x < w and y < h it
				// still hits each quad index exactly once, so every quad gets its two triangles.
				int p = w * y * 4 + x * 4;

				// Both triangles wind clockwise as seen from a camera looking along +z, which
				// Unity renders as front-facing.
				newTriangles.Add(p + 0);
				newTriangles.Add(p + 2);
				newTriangles.Add(p + 1);
				newTriangles.Add(p + 2);
				newTriangles.Add(p + 3);
				newTriangles.Add(p + 1);
			}
		}

		Mesh m = new Mesh();
		m.vertices = newVertices.ToArray();
		m.triangles = newTriangles.ToArray();
		m.RecalculateNormals();

		TileMesh = new GameObject();
		TileMesh.name = name + " w = " + w + " h = " + h;
		TileMesh.transform.SetParent(parent.transform);
		baseposition = new Vector3(0, 0);
		TileMesh.transform.localPosition = baseposition;
		mesh_filter = TileMesh.AddComponent<MeshFilter>();
		mesh_filter.mesh = m;

		MeshRenderer mesh_renderer = TileMesh.AddComponent<MeshRenderer>();
		mesh_renderer.material = mat;

		// The material needs a main texture. Its size drives all the UV maths in UpdateView.
		tilesheetwidth = mat.mainTexture.width;
		tilesheetheight = mat.mainTexture.height;

		// The sorting layer and order decide how the stacked layers overlap.
		TileMesh.GetComponent<Renderer>().sortingLayerName = layername;
		TileMesh.GetComponent<Renderer>().sortingOrder = layerorder;

		initialized = true;
	}

	public void SetVisible(bool visible)
	{
		if (!initialized)
			return;
		
		TileMesh.SetActive(visible);
	}

	public void SetPos(float x, float y)
	{
		if (!initialized)
			return;
		
		baseposition.x = x;
		baseposition.y = y;
		TileMesh.transform.localPosition = baseposition;
	}

	/// <summary>
	/// Adds one tile scale, which GetTileForScreenPos subtracts again, so the net result there is
	/// the position relative to the mesh.
	/// </summary>
	public Vector2 GetPos()
	{
		if (!initialized)
			return new Vector2(0, 0);
		
		Vector2 v = TileMesh.transform.localPosition;
		v.x += tilescalex;
		v.y += tilescaley;
		return v;
	}

	/// <summary>
	/// Centre of the first quad at the base position. It ignores the sub-tile shift that UpdateView
	/// applies.
	/// </summary>
	public Vector2 GetBasePos()
	{
		if (!initialized)
			return new Vector2(0, 0);
		
		Vector2 v = baseposition;
		v.x += tilescalex / 2.0f;
		v.y += tilescaley / 2.0f;
		return v;
	}

	/// <summary>
	/// Example: local x -6.0, pos.x 3.0, tilewidth 60 gives (3 + 6) * 100 / 60 = 15, so the result
	/// is tile 15 + mappos.x. The int cast truncates toward zero.
	/// </summary>
	public Vector2 GetTileForScreenPos(Vector2 pos, Vector2 mappos, float tilewidth, float tileheight)
	{
		Vector2 mypos = GetPos();
		pos.x -= mypos.x;
		pos.y -= mypos.y;
		pos.x += tilescalex;
		pos.y += tilescaley;
		pos.x *= 100;
		pos.x /= tilewidth;
		pos.y *= 100;
		pos.y /= tilewidth;

		int x = (int)pos.x;
		int y = (int)pos.y;

		x += (int)(mappos.x);
		y += (int)(mappos.y);

		return new Vector2(x, y);
	}

	public void UpdateView(Coords playerpos, DVec2 realpos, MapClass Map, MapLayerClass MapLayer, bool fogofwar, int npcframe)
	{
		if (!initialized)
			return;

		// Does nothing until the map reports loaded.
		if (Map.loaded == false)
			return;

		// Scales the position by the layer's scroll speed and adds the pixel movement offset
		// converted to tiles. Example: realpos.x 10.5, scrollspeedx 0.5, moveoffsetX 30, tilewidth
		// 60 gives 5.25 + 0.5 = 5.75.
		DVec2 Tiles = new DVec2(realpos.x, realpos.y);
		Tiles.x *= MapLayer.scrollspeedx;
		Tiles.y *= MapLayer.scrollspeedy;
		if (MapLayer.moveovertimeX < 0)
		{
			// When the movement runs backwards, width * tilewidth is added before the pixel
			// offset.
			int m = MapLayer.width * Map.tilewidth;
			Tiles.x += (m) + ((double)MapLayer.moveoffsetX / (double)Map.tilewidth);
		}
		else
		{
			Tiles.x += (double)MapLayer.moveoffsetX / (double)Map.tilewidth;
		}
		if (MapLayer.moveovertimeY < 0)
		{
			int m = MapLayer.height * Map.tileheight;
			Tiles.y += (m) + ((double)MapLayer.moveoffsetY / (double)Map.tileheight);
		}
		else
		{
			Tiles.y += (double)MapLayer.moveoffsetY / (double)Map.tileheight;
		}

		int iTilesX = (int)Tiles.x;
		int iTilesY = (int)Tiles.y;

		// Continuing the example, 5.75 gives iTilesX 5 and a remainder of 0.75 * 0.6 = 0.45 units.
		// The mesh moves left by that amount. A negative position gives a negative remainder and
		// the mesh shifts the other way.
		double remainderx = Tiles.x - Math.Truncate(Tiles.x);
		remainderx *= tilescalex;

		double remaindery = Tiles.y - Math.Truncate(Tiles.y);
		remaindery *= tilescaley;

		TileMesh.transform.localPosition = new Vector3(baseposition.x - (float)remainderx, baseposition.y - (float)remaindery);

		List<Vector2> uvs = new List<Vector2>();

		// sheetsizex is the number of tiles per sheet row; dgiantx and dgianty are one tile's
		// width and height in UV units.
		int sheetsizex = tilesheetwidth / tilesizex;
		double dgiantx = ((double)tilesizex / (double)tilesheetwidth);
		double dgianty = ((double)tilesizey / (double)tilesheetheight);

		for (int y = 0; y < windowwidth; y++)
		{
			for (int x = 0; x < windowheight; x++)
			{
				int tex = 0;
                // The cell is filled only when this is true. Without fog of war every cell is
                // filled.
                bool invis = Map.CanSeeTile(iTilesX + y, iTilesY + x);
                if(fogofwar == false)
                {
                    invis = true;
                }

                if (invis)
				{
					switch(LayerType)
					{
					case TYPE_TILES:
						tex = MapLayer.GetTileAt (iTilesX+y, iTilesY+x);
						break;
					case TYPE_TRAP:
						tex = 0;
						break;
					case TYPE_INFO:
						{
							// Info types map to marker tiles. Unlisted types leave index 0, which
							// draws as empty.
							MapClass.InfoLayerClass m = Map.GetInfoForPos (iTilesX + y, iTilesY + x);
							if (m.type > 0)
							{
								switch (m.type)
								{
								case 3: tex = 2; break;
								case 1: tex = 3; break;
								case 7: tex = 3; break; 
								case 8: tex = 3; break;
								case 9: tex = 3; break;
								case 4: tex = 1; break; 
								case 6: tex = 3; break;
								case 10: tex = 3; break;
								default: break;
								}
							}
						}
						break;
					case TYPE_NPCS:
						// The player marker takes precedence over a party on the same tile.
						if (playerpos.x == iTilesX + y && playerpos.y == iTilesY + x)
						{
							tex = 1;
						}
						else
						{
							PartyClass Group = Map.CheckForPartyAtPos (iTilesX + y, iTilesY + x);
							if (Group != null)
							{
								switch(Group.alignment)
								{
								case 2: tex = 3; break;
								case 1: tex = 4; break;
								case 0: tex = 2; break;
								default: break;
								}
							}
						}
						// Alignment 1 with npcframe 3 gives 4 * 10 + 3 = 43. A cell with neither
						// player nor party gets npcframe itself.
						tex *= 10;
						tex += npcframe;
						break;
					default: break;
					}
				}

				// Index 0 or below draws tile 0. A positive index with animation frames is
				// replaced by the tile of its current frame.
				if (tex > 0)
				{
					if (Map.tileLUT[tex].AnimationFrames > 0)
						tex = Map.tileLUT[tex].FrameArray [(int)Map.tileLUT[tex].CurrentFrame].Tile;
				}
				else tex = 0;

				// Sheet rows count down from the top because UV v starts at the bottom. On a
				// 600x600 sheet with 60-pixel tiles, index 43 gives tilex 3 and tiley 4, so u =
				// 0.3 and v runs from 0.5 to 0.6.
				int tilex = tex % sheetsizex;
				int tiley = tex / sheetsizex;
				int pixelx = tilex * tilesizex;
				int pixely = tilesheetheight - (tiley * tilesizey);
				double dpixelx = (double)pixelx / (double)tilesheetwidth;
				double dpixely = (double)pixely / (double)tilesheetheight;

				uvs.Add (new Vector2 ((float)dpixelx, (float)(dpixely - dgianty)));
				uvs.Add (new Vector2 ((float)(dpixelx + dgiantx), (float)(dpixely - dgianty)));
				uvs.Add (new Vector2 ((float)dpixelx, (float)dpixely));
				uvs.Add (new Vector2 ((float)(dpixelx + dgiantx), (float)dpixely));
			}
		}

		// Only the UVs change; the vertices built by Create stay as they are.
		mesh_filter.mesh.uv = uvs.ToArray();
	}

	/// <summary>
	/// Maps tile (x, y) relative to the origin (pixelx, pixely) into local units. The mesh's
	/// current position includes the last scroll shift. Example: x 7, pixelx 5, tilewidth 60 gives
	/// 2 * 0.6 = 1.2 plus the mesh x.
	/// </summary>
	public DVec2 GetWTilePixelPos(int x, int y, double pixelx, double pixely, double tilewidth, double tileheight)
	{
		double mytilex = (double)x, mytiley = (double)y;
		mytilex -= pixelx;
		mytilex *= (tilewidth / 100.0);
		mytilex += TileMesh.transform.localPosition.x;
		mytiley -= pixely;
		mytiley *= (tileheight / 100.0);
		mytiley += TileMesh.transform.localPosition.y;
		return new DVec2(mytilex, mytiley);
	}
}
