using UnityEngine;

/// <summary>
/// One tile layer of a map: width by height tile ids, row 0 at the bottom, plus the parallax
/// speed and the auto-scroll (pixels per step) of the scroll layers. A layer that the map file
/// does not hold is never created and stays 0 by 0; every read of it gives tile 0.
/// </summary>
[System.Serializable]
public class MapLayerClass
{
	public int width;
	public int height;
	public int tilewidth;
	public int tileheight;

	// Tile ids, row by row from the bottom row up: tiles[y * width + x].
	public short[] tiles = new short[0];

	// Multipliers of the view position; 1 moves with the map, less is further away.
	public float scrollspeedx = 1;
	public float scrollspeedy = 1;

	// Pixels the layer drifts each UpdateLayerMovement, and the drift so far.
	public int moveovertimeX;
	public int moveovertimeY;
	public int moveoffsetX;
	public int moveoffsetY;

	// A wrapped layer repeats itself endlessly on that axis.
	public bool wraparoundx;
	public bool wraparoundy;

	/// <summary>
	/// Sizes the layer and clears its tiles and drift. The speeds, move rates and wrap flags that
	/// MapClass read from the file before this call are kept.
	/// </summary>
	public void Create(int w, int h, int tw, int th)
	{
		width = w;
		height = h;
		tilewidth = tw;
		tileheight = th;
		tiles = new short[width * height];
		moveoffsetX = 0;
		moveoffsetY = 0;
	}

	/// <summary>
	/// The tile at (x, y), y counted from the bottom. On a wrapped axis the position repeats;
	/// outside an unwrapped layer the tile is 0 (empty).
	/// </summary>
	public short GetTileAt(int x, int y)
	{
		if (width <= 0 || height <= 0)
			return 0;

		if (wraparoundx)
			x = ((x % width) + width) % width;
		if (wraparoundy)
			y = ((y % height) + height) % height;

		if (x < 0 || y < 0 || x >= width || y >= height)
			return 0;

		return tiles[y * width + x];
	}

	public void SetTileAt(short tile, int x, int y, bool debug)
	{
		if (debug)
			Debug.Log("MapLayerClass.SetTileAt x = " + x + " y = " + y + " tile = " + tile);

		tiles[y * width + x] = tile;
	}

	/// <summary>
	/// One step of auto-scroll: the drift grows by the move rates and wraps after a whole layer's
	/// pixel extent, so it stays within one layer length either way.
	/// </summary>
	public void UpdateLayerMovement()
	{
		moveoffsetX += moveovertimeX;
		moveoffsetY += moveovertimeY;

		int extentx = width * tilewidth;
		int extenty = height * tileheight;

		if (extentx > 0)
			moveoffsetX %= extentx;
		if (extenty > 0)
			moveoffsetY %= extenty;
	}
}
