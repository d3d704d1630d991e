/*
 * ByteColor stores an RGBA colour as four bytes that convert to and from Color32 and Color.
 * SpriteTextClass clones a TextMesh template as a child text object and surrounds it with four
 * black copies offset diagonally as an outline, either as a static label or as floating text that
 * rises, fades and then deletes its own object from Update. DisplayRisingText or MakeLabelText
 * must run first, since ChangeText, SetPos and Update use the objects they create.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class ByteColor
{
	public byte red = 255;
	public byte green = 255;
	public byte blue = 255;
	public byte alpha = 255;
	
	public ByteColor(byte r = 255, byte g = 255, byte b = 255, byte a = 255)
	{
		red = r;
		green = g;
		blue = b;
		alpha = a;
	}
	
	public ByteColor(Color32 col)
	{
		red = col.r;
		green = col.g;
		blue = col.b;
		alpha = col.a;
	}
	
	/// <summary>
	/// The Color is cast to Color32 first so its 0–1 float channels become 0–255 bytes.
	/// </summary>
	public ByteColor(Color col)
	{
		Color32 newCol = (Color32)col;
		red = newCol.r;
		green = newCol.g;
		blue = newCol.b;
		alpha = newCol.a;
	}
	
	public Color32 ToColor32()
	{
		Color32 transCol = new Color32(red, green, blue, alpha);
		return(transCol);
	}
	
	public Color ToColor()
	{
		Color transCol = (Color32) new Color32(red, green, blue, alpha);
		return(transCol);
	}
}

public class SpriteTextClass : MonoBehaviour {

	public GameObject HexTextObj;
	public GameObject UnitNameObj;

	int alpha = 255;
	
	/// <summary>
	/// Four outline copies, created by either setup method.
	/// </summary>
	GameObject[] Shadows = new GameObject[4];
	
	float fadeouttime;
	float timer;
	Vector2 moveby;
	
	bool riseandfadeaway;
	
	/// <summary>
	/// The visible text object; the shadows are its children, so moving or hiding it carries them
	/// along.
	/// </summary>
	GameObject DString;
	
	/// <summary>
	/// Seconds left before the rising text appears; while positive, Update does nothing else, so
	/// the fade timer does not advance.
	/// </summary>
	float delaytimer;
	
	void Update () 
	{
		
		if (delaytimer > 0f)	
		{
			
			delaytimer -= Time.deltaTime;
			
			if (delaytimer <= 0f)	
			{
			delaytimer = 0f;
			DString.SetActive(true);
			}
			return;
		}
		
		if (riseandfadeaway == true)
		{
			timer += Time.deltaTime;
			// Fading starts halfway through: with fadeouttime 1, timer 0.5 gives x 1, i 50 and
			// alpha (50*255)/100 = 127, so alpha drops from 255 to 127 there and reaches 0 at
			// timer 1.
			if (timer >= (fadeouttime/2f))
			{
				float x = timer/(fadeouttime/2f);
				int i = (int)((float)x*50f);
				alpha = ((100 -i)*255)/100;
				if (alpha < 0)
				alpha = 0;
				if (alpha > 255)
				alpha = 255;
				Color32 ncol = (Color32)DString.GetComponent<TextMesh>().color;
				ncol.a = (byte)alpha;
				DString.GetComponent<TextMesh>().color = ncol;
				for (int c = 0; c < Shadows.Length; c++)
					{
					Shadows[c].GetComponent<TextMesh>().color = new Color32(0, 0, 0, (byte)alpha);
					}
			}
			// The offset is added once per frame without Time.deltaTime, so the distance travelled
			// depends on the number of frames.
			Vector2 newpos = DString.transform.localPosition;
			newpos.x += moveby.x;
			newpos.y += moveby.y;
			SetPos(newpos);
			// After the full fadeouttime, this component's own GameObject is passed to
			// MapEngine.DeleteObj.
			if (timer >= fadeouttime)
			{
				MapEngine.DeleteObj(gameObject);
			}
		}
	
	}
	
	public void DisplayRisingText(float delay, string text, string sortinglayer, int sortingorder, float size, Color32 color, Vector2 riseby)
	{
		DString = MapEngine.MakeCopyOfObj(HexTextObj);
		DString.transform.SetParent(gameObject.transform);
		DString.transform.localPosition = new Vector2(0f, 0f);
		DString.GetComponent<TextMesh>().color = color;
		DString.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		DString.GetComponent<TextMesh>().text = text;
		DString.GetComponent<MeshRenderer>().sortingLayerName = sortinglayer;
		// The main text sorts one above the shadows, which use sortingorder itself.
		DString.GetComponent<MeshRenderer>().sortingOrder = sortingorder+1;
		DString.GetComponent<TextMesh>().characterSize = size;
		// Shadows must be made after the text, anchor and size are set, because MakeShadow copies
		// them from DString.
		Shadows[0] = MakeShadow(HexTextObj, new Vector2(-0.016f, 0.016f), sortinglayer, sortingorder,  DString);
		Shadows[1] = MakeShadow(HexTextObj, new Vector2(0.016f, 0.016f), sortinglayer, sortingorder,  DString);
		Shadows[2] = MakeShadow(HexTextObj, new Vector2(-0.016f, -0.016f), sortinglayer, sortingorder,  DString);
		Shadows[3] = MakeShadow(HexTextObj, new Vector2(0.016f, -0.016f), sortinglayer, sortingorder,  DString);
		
		riseandfadeaway = true;
		fadeouttime = 1f;
		moveby = riseby;
		
		// Hiding DString also hides its shadow children until Update's delay countdown reactivates
		// it.
		if (delay > 0f)
		{
			delaytimer = delay;
			DString.SetActive(false);
		}
	}
	
		public void MakeLabelText(string text, string sortinglayer, int sortingorder, float size, Color32 color)
	{
		DString = MapEngine.MakeCopyOfObj(UnitNameObj);
		DString.transform.SetParent(gameObject.transform);
		DString.transform.localPosition = new Vector2(0f, 0f);
		DString.GetComponent<TextMesh>().color = color;
		DString.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		DString.GetComponent<TextMesh>().text = text;
		DString.GetComponent<MeshRenderer>().sortingLayerName = sortinglayer;
		DString.GetComponent<MeshRenderer>().sortingOrder = sortingorder+1;
		DString.GetComponent<TextMesh>().characterSize = size;
		// Uses the label template and a smaller outline offset; no fade or movement is started.
		Shadows[0] = MakeShadow(UnitNameObj, new Vector2(-0.013f, 0.013f), sortinglayer, sortingorder,  DString);
		Shadows[1] = MakeShadow(UnitNameObj, new Vector2(0.013f, 0.013f), sortinglayer, sortingorder,  DString);
		Shadows[2] = MakeShadow(UnitNameObj, new Vector2(-0.013f, -0.013f), sortinglayer, sortingorder,  DString);
		Shadows[3] = MakeShadow(UnitNameObj, new Vector2(0.013f, -0.013f), sortinglayer, sortingorder,  DString);
	}
	
	public void ChangeText(string newtext)
	{
		// Shadows keep their own text copies, so each must be updated too.
		DString.GetComponent<TextMesh>().text = newtext;
		for (int c = 0; c < Shadows.Length; c++)
			Shadows[c].GetComponent<TextMesh>().text = newtext;
	}
	
	public void SetPos(Vector2 pos)
	{
		// The position is local to this object; shadows follow because their offsets are relative
		// to DString.
		DString.transform.localPosition = pos;
	}
	
	GameObject MakeShadow(GameObject copy, Vector2 offset, string sortinglayer, int sortingorder, GameObject parent)
	{
		GameObject ns = MapEngine.MakeCopyOfObj(copy);
		ns.transform.SetParent(parent.transform);
		
		ns.transform.localPosition = offset;
		ns.GetComponent<TextMesh>().color = Color.black;
		ns.GetComponent<TextMesh>().anchor = parent.GetComponent<TextMesh>().anchor;
		ns.GetComponent<TextMesh>().text = parent.GetComponent<TextMesh>().text;
		ns.GetComponent<TextMesh>().characterSize = parent.GetComponent<TextMesh>().characterSize;
		ns.GetComponent<MeshRenderer>().sortingLayerName = sortinglayer;
		ns.GetComponent<MeshRenderer>().sortingOrder = sortingorder;
		return ns;
	}
}
