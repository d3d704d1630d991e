/*
 * Holds a party's map position, with now and next stored as tile indices scaled by the tile size
 * and anchor kept as raw tile indices. Setters multiply a tile index by the tile size and getters
 * divide it back with integer division. With the default size of 60, a stored now.x of 130 reads
 * as tile 2, and changing the tile size later changes what the getters return.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PartyCoords
{
		
	public Coords anchor = new Coords();
	public Coords now = new Coords();
	public Coords next = new Coords ();

	public int tileheight = 60;
	public int tilewidth = 60;
	
	public PartyCoords()
	{
		Clear();
	}
	
	public void Clear()
	{
		anchor = new Coords();
		now = new Coords ();
		next = new Coords ();
	}
	
	public void SetAllTile(int x, int y)
	{
		// The anchor keeps the raw tile index, unlike now and next, which are scaled.
		anchor.x=x;
		anchor.y=y;
		SetTileNextX(x);
		SetTileNextY(y);
		SetTileNowX(x);
		SetTileNowY(y);
	}
	
	public void SetTileSize(int width, int height)
	{
		tilewidth = width;
		tileheight = height;
	}
	
	public void SetTileNowX(int x)
	{
		now.x= x*tilewidth;
	}
	
	public void SetTileNowY(int y)
	{
		now.y= y*tileheight;
	}
	
	public void SetTileNextX(int x)
	{
		next.x= x*tilewidth;
	}
	
	public void SetTileNextY(int y)
	{
		next.y= y*tileheight;
	}
	
	public int GetTileNowX()
	{
		return now.x/tilewidth;
	}
	
	public int GetTileNowY()
	{
		return now.y/tileheight;
	}
	
	public int GetTileNextX()
	{
		return next.x/tilewidth;
	}
	
	public int GetTileNextY()
	{
		return next.y/tileheight;
	}
	
	public DVec2 GetMapPos()
	{
		DVec2 v = new DVec2();
		v.x = next.x;
		v.y = next.y;
		v.x /= tilewidth;
		v.y /= tileheight;
		return v;
	}
	
	public Coords GetTileCoordsNow()
	{
		Coords c = new Coords(GetTileNowX(), GetTileNowY());
		return(c);
	}
	
	
	public Coords GetTileCoordsNext()
	{
		Coords c = new Coords(GetTileNextX(), GetTileNextY());
		return(c);
	}
	
	
}
