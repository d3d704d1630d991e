/*
 * Shows one skill row in the unit window. Load stores the skill and flags, and Refresh redraws the
 * row. An empty type 0 shows only the divider; any other type shows name, current and max values,
 * plus the level-up extras when islevelup is set. On a level-up a known skill advertises +50,
 * while a new one shows its GetLevelHigh value on a highlight color, and AddLevelUpStat previews
 * the values after the gain. Click opens the skill detail window for this skill.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillSlot : MonoBehaviour 
{
    public GameObject Ptr_MapEngineObj;
    public GameObject Ptr_WindowSkill;

    public GameObject Ptr_NameBG;
    public GameObject Ptr_StatBG;

    public GameObject Ptr_Name; // main stat
    public GameObject Ptr_Now;
    public GameObject Ptr_Divider;
    public GameObject Ptr_Max;

    public GameObject Ptr_Learn;// new skill
    public GameObject Ptr_Increase;
    public GameObject Ptr_Up;

    public GameObject Ptr_Plus_Btn;

    public Color NewColor;
    public Color OrigColor;

    public SkillClass Ptr_Skill;
    public bool isnewskill;   // new skill
    public bool islevelup;    // showing the +50
    bool candelete;

    public void Load(SkillClass sk, bool levelup, bool newskill, bool delete)
    {
        isnewskill = newskill;
        islevelup = levelup;
        candelete = delete;

        Ptr_Skill = sk;
        // The skill table can forbid deletion for a skill type, overriding the caller's delete
        // flag.
        if(Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[(int)Ptr_Skill.type].candelete == false)
        {
            candelete = false;
        }        
        Refresh();
    }

    public void Refresh()
    {
        // Every optional part is reset first so a reused row does not keep the previous skill's
        // state.
        Ptr_NameBG.SetActive(false);
        Ptr_StatBG.SetActive(false);
        Ptr_Increase.SetActive(false);
        Ptr_Plus_Btn.SetActive(false);
        Ptr_Divider.SetActive(true);
        Ptr_Learn.SetActive(false);

        GetComponent<Image>().color = OrigColor;

        if(Ptr_Skill.type > 0)
        {
            Ptr_NameBG.SetActive(true);
            Ptr_StatBG.SetActive(true);

            Ptr_Name.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[(int)Ptr_Skill.type].name;
            Ptr_Now.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(Ptr_Skill.GetCurrent(), false).ToString();
            Ptr_Max.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(Ptr_Skill.GetMax(), false).ToString();

            if(islevelup == true)
            {
                ShowLevelUP();
            }
        }
    }

    public void NewSkill()
    {
        Ptr_Divider.SetActive(false);
        Ptr_Learn.SetActive(true);
        GetComponent<Image>().color = NewColor;

        int stat = Ptr_Skill.GetLevelHigh();
        Ptr_Up.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(stat, true).ToString();
    }

    public void AddLevelUpStat()
    {
        // For a known skill the preview raises both values by 50, so 120/300 becomes 170/350; a
        // new skill shows GetLevelHigh for both.
        int stat = Ptr_Skill.GetCurrent() + 50;
        int max = Ptr_Skill.GetMax() + 50;
        if(isnewskill == true)
        {
            stat = Ptr_Skill.GetLevelHigh();
            max = Ptr_Skill.GetLevelHigh();
        }
        Ptr_Now.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(stat, false).ToString();
        Ptr_Max.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(max, false).ToString();
    }

    public void ShowLevelUP()
    {
        if (Ptr_Skill.type > 0)
        {
            Ptr_Plus_Btn.SetActive(true);
            Ptr_Increase.SetActive(true);
            if(isnewskill == true)
            {
                NewSkill();
            }
            else
            {
                int stat = 50;
                Ptr_Up.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(stat, true).ToString();
            }
        }
    }

    public void Click()
    {
        // Type 0 marks an empty slot, so clicking it does nothing.
        if(Ptr_Skill.type > 0)
        {
            Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
            Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, false);
            Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Skill, true, true);
            // Passes the delete permission settled in Load so the detail window knows whether to
            // offer unlearning.
            Ptr_WindowSkill.GetComponent<SkillWindow>().Load(Ptr_Skill, Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>(), candelete);
        }
    }
}
