using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The unit-sprite prefab (MapEngine.UnitGFXObj, CombatEngine.Ptr_UnitGFXObj): a unit's sprite
/// from MapEngine.UnitObjLUT walking with the shared walk frame, an alignment-coloured frame, a
/// name label, health/magic bars and a turn bar, and in battle a hit-chance label and swords icon.
/// Used for map parties, battle units, party buttons and the speaker/owner portraits of windows.
/// </summary>
public class UnitGFXClass : MonoBehaviour
{
	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_Sprite;		// SpriteRenderer of the unit; its local position is the attack offset
	public GameObject Ptr_Frame;		// SpriteRenderer under the unit, coloured by alignment
	public GameObject Ptr_Name;			// Text
	public GameObject Ptr_Details;		// parent of the bars
	public GameObject Ptr_HealthBar;	// x scale = health
	public GameObject Ptr_MagicBar;		// x scale = magic
	public GameObject Ptr_TurnBar;		// x scale = turn progress
	public GameObject Ptr_ChanceToHit;	// Text
	public GameObject Ptr_Swords;		// marks a unit that can be attacked

	public static readonly Color32 DEADCOLOR = new Color32(150, 150, 200, 255);
	public static readonly Color32 GHOSTCOLOR = new Color32(200, 220, 255, 140);
	public const float GHOSTSCALE = 0.3f;		// the usual unit scale

	UnitClass Ptr_Unit;
	int graphic = -1;			// base index into UnitObjLUT; -1 when a tile or nothing is shown
	int frame = 0;
	bool animate = false;
	bool freezeanim = false;
	bool alive = true;
	Color32 tint = new Color32(255, 255, 255, 255);
	Color32 framecolor = new Color32(255, 255, 255, 255);

	bool visible = true;
	bool detailsvisible = false;
	bool framevisible = false;
	int sortorder = 0;

	float alpha = 1f;
	float fadetime = 0f;
	float fadetimer = 0f;
	bool fading = false;
	bool fadingin = false;

	/// <summary>
	/// Starts with walk frame f on sortinglayer, everything but the sprite hidden. animate makes
	/// the sprite follow GameEngine.GFX_WalkFrame.
	/// </summary>
	public void Init(int f, string sortinglayer, bool anim)
	{
		frame = f;
		animate = anim;
		freezeanim = false;
		alive = true;
		alpha = 1f;
		fading = false;
		tint = new Color32(255, 255, 255, 255);
		visible = true;
		detailsvisible = false;
		framevisible = false;

		Ptr_Sprite.GetComponent<SpriteRenderer>().sortingLayerName = sortinglayer;
		Ptr_Frame.GetComponent<SpriteRenderer>().sortingLayerName = sortinglayer;
		Ptr_Name.SetActive(false);
		Ptr_ChanceToHit.SetActive(false);
		Ptr_Swords.SetActive(false);
		ApplyVisibility();
		ApplyColors();
	}

	void Update()
	{
		if (fading)
		{
			fadetimer += Time.deltaTime;
			float t = fadetime > 0f ? fadetimer / fadetime : 1f;
			if (t >= 1f)
			{
				t = 1f;
				fading = false;
			}
			alpha = fadingin ? t : 1f - t;
			ApplyColors();
		}

		if (animate && !freezeanim && alive && graphic != -1)
		{
			int wf = Ptr_MapEngineObj.GetComponent<MapEngine>().GameEngineObj.GetComponent<GameEngine>().GFX_WalkFrame;
			if (wf != frame)
			{
				SetSpriteFrame(wf);
			}
		}
	}

	//------------------------------------------------------------------
	// sprite
	//------------------------------------------------------------------

	/// <summary>
	/// Shows unit graphic g (UnitObjLUT[g + frame]).
	/// </summary>
	public void SetGraphic(short g)
	{
		graphic = g;
		Ptr_Sprite.SetActive(visible);
		SetSpriteFrame(frame);
	}

	/// <summary>
	/// Shows frame f of the graphic: 0-2 walking, 2 + hand for a swing. Held while the animation
	/// is frozen.
	/// </summary>
	public void SetSpriteFrame(int f)
	{
		frame = f;
		if (graphic == -1)
		{
			return;
		}
		Ptr_Sprite.GetComponent<SpriteRenderer>().sprite = Ptr_MapEngineObj.GetComponent<MapEngine>().UnitObjLUT[graphic + frame].GetComponent<SpriteRenderer>().sprite;
	}

	public void SetFreezeAnimUpdate(bool freeze)
	{
		freezeanim = freeze;
	}

	/// <summary>
	/// Dead units are drawn greyed and stop walking.
	/// </summary>
	public void SetAliveDead(bool isalive)
	{
		alive = isalive;
		tint = alive ? new Color32(255, 255, 255, 255) : DEADCOLOR;
		if (!alive)
		{
			SetSpriteFrame(0);
		}
		ApplyColors();
	}

	void SetUnit(UnitClass unit)
	{
		Ptr_Unit = unit;
		Ptr_Sprite.transform.localScale = new Vector3(unit.scale, unit.scale, 1f);
		SetGraphic(unit.graphic);
		SetAliveDead(unit.IsFlagOn(UnitClass.FLAG_ALIVE));
	}

	//------------------------------------------------------------------
	// portraits
	//------------------------------------------------------------------

	/// <summary>
	/// Shop, church, tavern owner or class preview: the unit and its name.
	/// </summary>
	public void SetUnitShop(UnitClass unit)
	{
		SetUnit(unit);
		SetName(unit.name);
	}

	/// <summary>
	/// A party's speaker in a dialog: the unit and its name.
	/// </summary>
	public void SetUnitDialog(UnitClass unit)
	{
		SetUnit(unit);
		SetName(unit.name);
	}

	/// <summary>
	/// A ghost speaker: unit graphic g drawn pale and see-through, with its name.
	/// </summary>
	public void SetGhostDialog(int g, string name)
	{
		Ptr_Unit = null;
		Ptr_Sprite.transform.localScale = new Vector3(GHOSTSCALE, GHOSTSCALE, 1f);
		SetGraphic((short)g);
		alive = true;
		tint = GHOSTCOLOR;
		ApplyColors();
		SetName(name);
	}

	/// <summary>
	/// A map tile (sign, door, chest ...) as the speaker; no name until SetName.
	/// </summary>
	public void SetTileDialog(int tile, TileLUTClass TileLUT)
	{
		Ptr_Unit = null;
		graphic = -1;
		alive = true;
		tint = new Color32(255, 255, 255, 255);
		Ptr_Sprite.transform.localScale = new Vector3(1f, 1f, 1f);
		Ptr_Sprite.SetActive(visible);
		Ptr_Sprite.GetComponent<SpriteRenderer>().sprite = TileLUT.GetTileSprite(tile);
		Ptr_Name.SetActive(false);
		ApplyColors();
	}

	public void SetName(string name)
	{
		Ptr_Name.SetActive(true);
		Ptr_Name.GetComponent<Text>().text = name;
	}

	/// <summary>
	/// Hides the sprite, name and all battle details.
	/// </summary>
	public void DeactivateAll()
	{
		Ptr_Sprite.SetActive(false);
		Ptr_Frame.SetActive(false);
		Ptr_Name.SetActive(false);
		Ptr_Details.SetActive(false);
		Ptr_ChanceToHit.SetActive(false);
		Ptr_Swords.SetActive(false);
		framevisible = false;
		detailsvisible = false;
	}

	//------------------------------------------------------------------
	// map and battle
	//------------------------------------------------------------------

	/// <summary>
	/// A battle unit (or party button): the unit with its bars, on a frame of the side's colour.
	/// </summary>
	public void SetForCombat(UnitClass unit, Color color)
	{
		animate = true;
		SetUnit(unit);
		Ptr_Name.SetActive(false);
		detailsvisible = true;
		ColorMapFrame(color);
		UpdateBars(null);
	}

	/// <summary>
	/// Shows the frame in a party's alignment colour.
	/// </summary>
	public void ColorMapFrame(Color32 color)
	{
		framecolor = color;
		framevisible = true;
		ApplyVisibility();
		ApplyColors();
	}

	public void SetPos(DVec2 pos)
	{
		gameObject.transform.localPosition = pos.ToVec2();
	}

	public Vector2 GetPos()
	{
		return gameObject.transform.localPosition;
	}

	/// <summary>
	/// Offset of the sprite from the unit's position (lunges and knock-backs); home is (0,0).
	/// </summary>
	public void SetSpritePos(Vector2 pos)
	{
		Ptr_Sprite.transform.localPosition = pos;
	}

	public Vector2 GetSpritePos()
	{
		return Ptr_Sprite.transform.localPosition;
	}

	public void SetParent(GameObject parent)
	{
		gameObject.transform.SetParent(parent.transform);
	}

	public void SetSortOrder(int order)
	{
		sortorder = order;
		Ptr_Sprite.GetComponent<SpriteRenderer>().sortingOrder = order;
		Ptr_Frame.GetComponent<SpriteRenderer>().sortingOrder = order - 1;
	}

	public int GetSortOrder()
	{
		return sortorder;
	}

	public void FadeIn(float time)
	{
		SetCombatVisibility(true);
		StartFade(time, true);
	}

	public void FadeOut(float time)
	{
		StartFade(time, false);
	}

	void StartFade(float time, bool fadein)
	{
		fadetime = time;
		fadetimer = 0f;
		fading = true;
		fadingin = fadein;
		alpha = fadein ? 0f : 1f;
		ApplyColors();
	}

	public void SetCombatVisibility(bool v)
	{
		visible = v;
		if (!visible)
		{
			Ptr_ChanceToHit.SetActive(false);
			Ptr_Swords.SetActive(false);
		}
		ApplyVisibility();
	}

	public void SetCombatDetailsVisibility(bool v)
	{
		detailsvisible = v;
		ApplyVisibility();
	}

	/// <summary>
	/// Health and magic bars from the unit's current and maximum values.
	/// </summary>
	public void UpdateBars(SkillLUTClass Ptr_SkillLUT)
	{
		SetBar(Ptr_HealthBar, Ptr_Unit.Skills[SkillLUTClass.HEALTH].GetPercent());
		SetBar(Ptr_MagicBar, Ptr_Unit.Skills[SkillLUTClass.MAGIC].GetPercent());
	}

	/// <summary>
	/// Health bar at percent instead of the unit's real health.
	/// </summary>
	public void UpdateBarsFake(int percent)
	{
		SetBar(Ptr_HealthBar, percent / 100f);
	}

	/// <summary>
	/// Turn bar: percent of the way to the unit's next turn.
	/// </summary>
	public void UpdateTurnIndicator(int percent, bool b)
	{
		SetBar(Ptr_TurnBar, percent / 100f);
	}

	void SetBar(GameObject bar, float fraction)
	{
		if (fraction < 0f) fraction = 0f;
		if (fraction > 1f) fraction = 1f;
		bar.transform.localScale = new Vector3(fraction, 1f, 1f);
	}

	public void ShowChanceToHit(string text)
	{
		Ptr_ChanceToHit.SetActive(true);
		Ptr_ChanceToHit.GetComponent<Text>().text = text;
	}

	public void HideChanceToHit()
	{
		Ptr_ChanceToHit.SetActive(false);
	}

	public void SetSwordsVisibility(bool v)
	{
		Ptr_Swords.SetActive(v);
	}

	//------------------------------------------------------------------

	void ApplyVisibility()
	{
		Ptr_Sprite.SetActive(visible);
		Ptr_Frame.SetActive(visible && framevisible);
		Ptr_Details.SetActive(visible && detailsvisible);
	}

	void ApplyColors()
	{
		Color32 c = tint;
		c.a = (byte)(tint.a * alpha);
		Ptr_Sprite.GetComponent<SpriteRenderer>().color = c;
		Color32 f = framecolor;
		f.a = (byte)(framecolor.a * alpha);
		Ptr_Frame.GetComponent<SpriteRenderer>().color = f;
	}
}
