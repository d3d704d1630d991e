/*
 * Detail popup for one skill, opened by a skill slot together with the unit window it belongs to.
 * While active, Return, Escape or Space closes it and re-enables the unit window. Unlearning goes
 * through a yes/no dialog: confirming makes the unit forget the skill, refreshes the unit window's
 * skills and closes; declining returns to this window.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillWindow : MonoBehaviour 
{
    public GameObject Ptr_MapEngineObj;

    public GameObject Ptr_Name;
    public GameObject Ptr_Desc;
    public GameObject Ptr_Now;
    public GameObject Ptr_Max;
    public GameObject Ptr_UnlearnBtn;

    bool active;
    SkillClass Ptr_Skill;
    UnitWindow Ptr_UWin;

    public void Load(SkillClass Ptr_Sk, UnitWindow Ptr_UW, bool candelete)
    {
        Ptr_UWin = Ptr_UW;
        Ptr_Skill = Ptr_Sk;
        // The unlearn button appears only when the caller allowed deletion.
        Ptr_UnlearnBtn.SetActive(candelete);
        active = true;
        Ptr_Name.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[(int)Ptr_Skill.type].name;
        Ptr_Now.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(Ptr_Skill.GetCurrent(), true).ToString();
        Ptr_Max.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(Ptr_Skill.GetMax(), true).ToString();
        Ptr_Desc.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[(int)Ptr_Skill.type].desc;
    }

    void Update()
    {
        if(active == false)
        {
            return;
        }
        
        if (Input.GetKeyDown(KeyCode.Return) == true ||
            Input.GetKeyDown(KeyCode.Escape) == true ||
            Input.GetKeyDown(KeyCode.Space) == true)
        {
            Close();
            return;
        }
    }

    public void Close()
    {
        active = false;
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Skill, false, false);
    }

    public void DeleteSkill()
    {
        // Cleared while the yes/no dialog is up so Return, Escape or Space cannot close this
        // window underneath it; DeleteNo sets it again.
        active = false;
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Skill, true, false);
        Ptr_MapEngineObj.GetComponent<MapEngine>().Window_YesNo.GetComponent<YesNoWindow>().Load("删除" + Ptr_MapEngineObj.GetComponent<MapEngine>().SkillLUT.Table[(int)Ptr_Skill.type].name + "?", DeleteYes, DeleteNo);
    }

    void DeleteYes()
    {
        // Uses the unit behind the unit window passed to Load, so Load must have run with that
        // window.
        Ptr_UWin.GetUnitPtr().ForgetSkill(Ptr_Skill.type);
        Ptr_UWin.RefreshSkills(false);
        Close();
    }

    void DeleteNo()
    {
        active = true;
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Skill, true, true);
    }
}
