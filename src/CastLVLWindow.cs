/*
 * Lets the player pick a level for a skill before casting it, and shows the resulting spell stats.
 * Load stores the skill, unit, cast callback and battle flag, then runs ChangeValue. Every later
 * change from the slider, the arrow buttons or the keys also goes through ChangeValue, which
 * clamps levelnow to 0..levelmax, moves the scrollbar and rebuilds sinfo via CalculateStats. Cast
 * hands the most recently built sinfo to the callback, so what is cast matches what is displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CastLVLWindow : MonoBehaviour {
	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_CombatEngineObj;
	
	public GameObject Ptr_Name;
	public GameObject Ptr_SkillLevel;
	public GameObject Ptr_Description;
	
	public GameObject Ptr_PowerBG;
	public GameObject Ptr_DurationBG;
	public GameObject Ptr_MagicBG;
	public GameObject Ptr_AreaBG;
	public GameObject Ptr_RangeBG;
	
	public GameObject Ptr_LevelNow;
	public GameObject Ptr_LevelMax;
	
	public GameObject Ptr_Power;
	public GameObject Ptr_Duration;
	public GameObject Ptr_Magic;
	public GameObject Ptr_Area;
	public GameObject Ptr_Range;

	public GameObject Ptr_Up_Btn;
	public GameObject Ptr_Down_Btn;
	public GameObject Ptr_Slider;
	
	public GameObject Ptr_OK_Btn;
	public GameObject Ptr_Cancel_Btn;

	/// <summary>
	/// Callback supplied by Load; Cast invokes it with the current sinfo and the battle flag.
	/// </summary>
	SpellsWindow.Ptr_CastSpellFunc Ptr_CastFunc;

	bool initialized = false;
	
	SkillLUTClass Ptr_SkillLUT;
	SkillClass Ptr_Skill;
	UnitClass Ptr_Unit;
	
	
	public int levelnow;
	public int levelmax;
	
	SpellInfoClass sinfo;
	
	bool inbattle;
	
	//start it off
	public void Load(SkillClass Ptr_S, UnitClass Ptr_U, SpellsWindow.Ptr_CastSpellFunc CF, bool battle)
	{
		Ptr_CastFunc = CF;
		
		
		Ptr_Skill = Ptr_S;
		Ptr_Unit = Ptr_U;
		inbattle = battle;
		
		
		
		// The skill table is fetched from MapEngine only on the first Load and reused afterwards.
		if(!initialized)
		{
			initialized = true;
			Ptr_SkillLUT = Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT;
		}
		
		// Unit stats are refreshed before anything is displayed, so CalculateStats reads current
		// values.
		Ptr_U.RefreshStats(Ptr_SkillLUT);
		
				
		if(levelnow < 0)
		levelnow = 0;
		
		//Max level
		levelmax = 0;
		if(levelmax < 0)
		levelmax = 0;
		
		//if we now have more than allowed (battle is over?)  reduce to max
		if(levelnow > levelmax)
			levelnow = levelmax;
		
		Ptr_Name.GetComponent<Text>().text = Ptr_SkillLUT.Table[((int)Ptr_Skill.type)].name;
		Ptr_SkillLevel.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(Ptr_Skill.GetCurrent()).ToString();
		
		Ptr_Description.GetComponent<Text>().text = Ptr_SkillLUT.Table[((int)Ptr_Skill.type)].desc;
		
		ChangeValue();
	}
	
	void Update()
	{
		// Keys are ignored unless the Cancel button is both active and enabled, so a hidden or
		// locked window doesn't react.
		if(!Ptr_Cancel_Btn.activeSelf || !Ptr_Cancel_Btn.GetComponent<Button>().enabled) return;
		
		if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.PageUp))
		{
			More();
			return;
		}
		else
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.PageDown))
		{
			Less();
			return;
		}
		else
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.C))
		{
			// Return and C only cast when the OK button is showing, and CalculateStats hides that
			// button when the unit can't use the skill.
			if(Ptr_OK_Btn.activeSelf)
			{
				Cast();
				return;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Close();
			return;
		}
			
		
	}
	
	
	void CalculateStats()
	{
			
		sinfo = new SpellInfoClass();
		sinfo.FromSpell(Ptr_Skill,Ptr_Unit,Ptr_SkillLUT);

		// Levels are stored zero-based and shown one-based, so a levelnow of 0 displays as 1.
		Ptr_LevelNow.GetComponent<Text>().text = (levelnow+1).ToString();
		Ptr_LevelMax.GetComponent<Text>().text = (levelmax+1).ToString();
		Ptr_Power.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(sinfo.spell.GetCurrent()).ToString();
		Ptr_Duration.GetComponent<Text>().text = (sinfo.duration/100).ToString();
		Ptr_Magic.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(sinfo.magic).ToString();
		Ptr_Area.GetComponent<Text>().text = (sinfo.area/100).ToString();
		Ptr_Range.GetComponent<Text>().text = (sinfo.range/100).ToString();
		


		// Each stat background is hidden first, then shown only when that stat is greater than
		// zero.
		Ptr_PowerBG.SetActive(false);
		Ptr_DurationBG.SetActive(false);
		Ptr_MagicBG.SetActive(false);
		Ptr_AreaBG.SetActive(false);
		Ptr_RangeBG.SetActive(false);
		
		if(sinfo.spell.GetCurrent() > 0)
			Ptr_PowerBG.SetActive(true);
		if(sinfo.duration > 0)
			Ptr_DurationBG.SetActive(true);
		if(sinfo.magic > 0)
			Ptr_MagicBG.SetActive(true);
		if(sinfo.area > 0)
			Ptr_AreaBG.SetActive(true);
		if(sinfo.range > 0)
			Ptr_RangeBG.SetActive(true);
		
		Ptr_OK_Btn.SetActive(true);
			
			if(!Ptr_Unit.CanUseSkill(Ptr_Skill,inbattle,true, Ptr_SkillLUT))
			{
				Ptr_OK_Btn.SetActive(false);
			}
		
		
	}

	
	public void MoveSlider()
	{
		int hp = levelmax;
			if(hp<0) hp = 0;
		
		// Maps the 0..1 scrollbar position onto a level and truncates it; with levelmax 4, a value
		// of 0.6 gives 2, and ChangeValue then snaps the bar to 0.5.
		levelnow = (int)(Ptr_Slider.GetComponent<Scrollbar>().value * hp);
		ChangeValue();
	}
	
	public void ChangeValue()
	{
		
		if(levelnow < 0)
			levelnow = 0;
		
		if(levelnow > levelmax) 
			levelnow = levelmax;
			
		float per = levelmax;
		float cur = levelnow;
		
		// When levelmax is 0 the bar is pinned to 0 instead of dividing by zero.
		if(per > 0)
			Ptr_Slider.GetComponent<Scrollbar>().value = (cur/per);
		else
			Ptr_Slider.GetComponent<Scrollbar>().value = 0;
		
		CalculateStats();
	}
	
	
	public void Less()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		
			levelnow-=1;
		ChangeValue();
	}
	
	public void More()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
			levelnow+=1;
		ChangeValue();
	}
	
	
	
	
	public void Close()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
	}
	
	public void Cast()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		
		Ptr_CastFunc(sinfo,inbattle);
	}
}
