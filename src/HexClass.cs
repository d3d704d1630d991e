/*
 * Builds and drives the visuals of one map hex. Create must run before any other method, because
 * it clones the template into a hex sprite, a flash overlay child and a hidden object sprite, and
 * every later call goes through those references. ChangeColorTo starts a timed tint that the
 * caller moves forward with UpdateColorChange each frame, and it acts only on the flash overlay.
 * The MOVE_ fields and AdjHexes are public scratch state that callers read and write.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexClass
{
	public int draworder;
	public int MOVE_movement;
	public bool MOVE_success;
	public bool MOVE_checked;
	public bool MOVE_added;

    public int hextile = -1;
    public int hexobject = -1;
    public int posx = -1;
    public int posy = -1;
    public List<Coords> AdjHexes = new List<Coords>();

    public void Create(int number, int order, int x, int y, GameObject Ptr_Hex, GameObject Ptr_GridObj, GameObject Ptr_UnitTextObj)
    {
        draworder = order;
        posx = x;
        posy = y;
        Hex = MapEngine.MakeCopyOfObj(Ptr_Hex);
        Hex.name = "Hex #" + number + " " + posx + " " + posy;
        Hex.transform.SetParent(Ptr_GridObj.transform);
        Hex.SetActive(true);

        // The flash overlay is a second copy of the same hex template, parented to the hex so it
        // moves with it.
        FlashHex = MapEngine.MakeCopyOfObj(Ptr_Hex);
        FlashHex.name = "FlashHex";
        FlashHex.transform.SetParent(Hex.transform);
        FlashHex.SetActive(true);

        HexRend = Hex.GetComponent<SpriteRenderer>();
        FlashRend = FlashHex.GetComponent<SpriteRenderer>();
        HexRend.sortingOrder = draworder;
        // Giving the overlay one sorting order above the hex keeps the flash tint drawn on top of
        // the terrain sprite.
        FlashRend.sortingOrder = draworder + 1;
        ResetHexColor();

        Obj = new GameObject();
        Obj.name = "HObj";
        Obj.AddComponent<SpriteRenderer>();
        Obj.GetComponent<SpriteRenderer>().sortingLayerName = "Combat";
        // An offset of 40 keeps placed objects above both the hex and its flash layer.
        Obj.GetComponent<SpriteRenderer>().sortingOrder = draworder + 40;
        // The object sprite stays hidden until PutObject gives it a sprite and turns it on.
        Obj.SetActive(false);
        Obj.transform.SetParent(Hex.transform);
    }

    public bool IsInRadius(Vector2 pos, float radius)
    {
        // GetPos returns localPosition, so pos must be in the same parent space as the hex.
        if (Vector2.Distance(GetPos(), pos) <= radius)
        {
            return true;
        }
        return false;
    }

    public Vector2 GetPos()
    {
        return Hex.transform.localPosition;
    }

    public void SetPos(Vector2 pos)
    {
        Hex.transform.localPosition = pos;
    }

    public void SetHexColor(Color32 color)
    {
        HexRend.color= color;
    }

	public void ResetHexColor()
	{
		SetHexColor(new Color32(255,255,255,255));
	}

	public void SetFlashColor(Color32 color)
	{
		FlashRend.color = color;
	}

	public void StopFlash()
	{
		// An alpha of zero makes the overlay invisible without disabling it.
		SetFlashColor(new Color32(0, 0, 0, 0));
	}

    public void ChangeTerrain(int htile, Sprite graphic)
    {
        hextile = htile;
        Hex.GetComponent<SpriteRenderer>().sprite = graphic;
    }

    public void PutObject(int index, Vector2 offset, Sprite graphic)
    {
        hexobject = index;
        Obj.GetComponent<SpriteRenderer>().sprite = graphic;
        Obj.transform.localPosition = offset;
        Obj.SetActive(true);
    }

    public void RemoveObject()
    {
        // The value -1 means "no object", the same as the field's starting value.
        hexobject = -1;
        Obj.SetActive(false);
    }

    public GameObject GetHexObj()
    {
        return Hex;
    }

    public void ChangeColorTo(Color32 col, float timeframe)
    {
        colorchangeon = true;
        colorchange = col;
        colorchangetime = timeframe;
        Timer_colorchange = 0;
    }

    public void StopColorChange()
    {
        colorchangeon = false;
    }

    public void UpdateColorChange(float time)
    {
        if (!colorchangeon) { return; }
        Timer_colorchange += time;

        // When time runs out, the exact target colour is set so the lerp can't stop just short of
        // it.
        if (Timer_colorchange >= colorchangetime)
        {
            colorchangeon = false;
			SetFlashColor(colorchange);
        }
        else
        {
            Color32 col_a = FlashRend.color;
            // The lerp starts from the overlay's current colour, not the colour it had when the
            // change began, so each frame moves it further. For example, at t=0.5 it closes half
            // of whatever gap remains.
            Color32 col_int = Color32.Lerp(col_a, colorchange, (Timer_colorchange / colorchangetime));
			SetFlashColor(col_int);
		}
    }

	public int flash;

    private GameObject Hex;
    private GameObject FlashHex;
    private GameObject Obj;

    private SpriteRenderer HexRend;
    private SpriteRenderer FlashRend;

    private GameObject Ptr_CoordText;

    private bool colorchangeon;
    private Color32 colorchange;
    private float colorchangetime;
    private float Timer_colorchange;

    public void UpdateText(string text)
    {
        Ptr_CoordText.GetComponent<SpriteTextClass>().ChangeText(text);
    }
}
