/*
 * Picker over the combat engine's graveyard units with alignment 0, shown four at a time, that
 * passes the chosen unit to a click callback. Load sets the title and callbacks, copies the
 * qualifying units into DeadUnitList, builds the four slot buttons once, and refreshes. The list
 * is not reread until the next Load. index is the list position of the first slot. Arrow and page
 * keys or the scrollbar move it, and clicks or number keys 1–4 pick slots relative to it. Each
 * slot shows the sprite, name and level of the unit's Ptr_ShapeShift.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitListWindow : MonoBehaviour
{

    public GameObject Ptr_MapEngine;
    public GameObject Ptr_CombatEngine;
    public GameObject Ptr_Title;
    public GameObject Ptr_UnitSlotObj;
    public GameObject Ptr_UnitBox;
    public GameObject Ptr_Slider;

    public GameObject Cancel_Btn;

    GameObject[] UnitSlots;
    bool initialized = false;


    /// <summary>
    /// Snapshot taken at Load; it does not follow later graveyard changes.
    /// </summary>
    List<CombatUnitClass> DeadUnitList = new List<CombatUnitClass>();


    public delegate void Ptr_FunctionPtr1(CombatUnitClass cmbtunit);
    Ptr_FunctionPtr1 Ptr_ClickButton;
    public delegate void Ptr_FunctionPtr2();
    Ptr_FunctionPtr2 Ptr_ClickCancel;

    /// <summary>
    /// List position of the unit in the first slot, kept between 0 and DeadUnitList.Count - 4.
    /// </summary>
    int index = 0;

    public void Load(string title, Ptr_FunctionPtr1 Ptr_Click, Ptr_FunctionPtr2 Ptr_Cancel)
    {
        index = 0;

        Ptr_Title.GetComponent<Text>().text = title;
        Ptr_ClickButton = Ptr_Click;
        Ptr_ClickCancel = Ptr_Cancel;

        DeadUnitList.Clear();
        List<CombatUnitClass> List = Ptr_CombatEngine.GetComponent<CombatEngine>().GetGraveYardList();

        foreach (CombatUnitClass c in List)
        {
            if(c.alignment == 0)
            {
                DeadUnitList.Add(c);
            }
        }

        
        if (!initialized)
        {
        
            initialized = true;

            UnitSlots = new GameObject[4];

            for (int a = 0; a < UnitSlots.Length; a++)
            {
                UnitSlots[a] = MakeUnitSlot(a);
            }
       
            // Each listener captures a fixed slot number, so button i always picks
            // DeadUnitList[index + i].
            UnitSlots[0].GetComponent<Button>().onClick.AddListener(() => ClickUnitButton(0));
            UnitSlots[1].GetComponent<Button>().onClick.AddListener(() => ClickUnitButton(1));
            UnitSlots[2].GetComponent<Button>().onClick.AddListener(() => ClickUnitButton(2));
            UnitSlots[3].GetComponent<Button>().onClick.AddListener(() => ClickUnitButton(3));
        }

        RefreshButtons();
    }

    /// <summary>
    /// Keys act only while Cancel is shown. Unlike TownWindow, a number key picks its unit at once,
    /// with no separate selection step.
    /// </summary>
    void Update()
    {
        if(!Cancel_Btn.activeSelf)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            ClickCancel();
            return;
        }

        if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.PageUp))
        {
            UpButton();
            return;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.PageDown))
        {
            DownButton();
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            ClickUnitButton(0);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            ClickUnitButton(1);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            ClickUnitButton(2);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            ClickUnitButton(3);
            return;
        }
    }
      

    /// <summary>
    /// Hides each slot and shows it again only when index + a falls inside the list. The sprite is
    /// the UnitObjLUT entry at the unit's graphic number.
    /// </summary>
    void RefreshButtons()
    {
        for (int a = 0; a < UnitSlots.Length; a++)
        {
            UnitSlots[a].SetActive(false);

            int index2 = index + a;
        
            if (index2 < DeadUnitList.Count)
            {
                UnitSlots[a].SetActive(true);

                int graphic = DeadUnitList[index2].Ptr_ShapeShift.graphic;
                UnitSlots[a].transform.Find("SpriteBG").transform.Find("Sprite").GetComponent<Image>().sprite = Ptr_MapEngine.GetComponent<MapEngine>().UnitObjLUT[graphic].GetComponent<SpriteRenderer>().sprite;
                UnitSlots[a].transform.Find("SpriteBG").transform.Find("Name").GetComponent<Text>().text = DeadUnitList[index2].Ptr_ShapeShift.name;
                UnitSlots[a].transform.Find("LevelBG").transform.Find("等级").GetComponent<Text>().text = "LVL " + DeadUnitList[index2].Ptr_ShapeShift.level;
            }
        }
    }


    GameObject MakeUnitSlot(int num)
    {
        GameObject Object = Instantiate(Ptr_UnitSlotObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        Object.name = "UnitSlot - " + num;
        Object.transform.SetParent(Ptr_UnitBox.transform);
        Object.transform.localScale = new Vector3(1, 1, 1);

        return Object;
    }

    /// <summary>
    /// Inactive slots are ignored, so a number key for an empty row does nothing and index + b
    /// stays inside the list.
    /// </summary>
    public void ClickUnitButton(int b)
    {
        if (!UnitSlots[b].activeSelf)
        {
            return;
        }
        Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(12);

        CombatUnitClass cmbt = DeadUnitList[index+b];
        Ptr_ClickButton(cmbt);
    }

    public void ClickCancel()
    {
        Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(12);
        Ptr_ClickCancel();
    }


    public void UpButton()
    {
        SliderBtn(true, true);
    }

    public void DownButton()
    {
        SliderBtn(false, true);
    }
    /// <summary>
    /// Scrolls by one unit. When every unit fits in four slots (maxindex below 1), it returns after
    /// the sound and the list never moves. With 6 units maxindex is 2; at index 2, down keeps index
    /// at 2 and sets the scrollbar to 1.0.
    /// </summary>
    void SliderBtn(bool up, bool soundyes)
    {
        if (soundyes)
        {
            Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(12);
        }


        int maxindex = DeadUnitList.Count - UnitSlots.Length;
        
        if(maxindex < 1)
        {
            return;
        }

        if (up)
        {
            index -= 1;
        }
        else
        {
            index += 1;
        }

        if (index < 0)
        {
            index = 0;
        }
       
        if (index > maxindex)
        {
            index = maxindex;
        }

        // Setting the scrollbar value can fire its change event and recompute index through
        // MoveSlider with truncation; restoring preindex keeps the value computed here.
        int preindex = index;

        Ptr_Slider.GetComponent<Scrollbar>().value = (float)index / (float)maxindex;

        index = preindex;

        RefreshButtons();

    }


    public void MoveSlider() //called from the slider
    {
        index = GetIndexForSliderPos();
        RefreshButtons();
    }

    /// <summary>
    /// Maps the scrollbar's 0..1 value to a list position, truncating. For example, with 7 units
    /// (max 3) a value of 0.5 gives (int)1.5 = 1.
    /// </summary>
    int GetIndexForSliderPos()
    {
        int value = 0;

        int max = (int)(DeadUnitList.Count - UnitSlots.Length);
        if (max < 0)
        {
            max = 0;
        }

        value = (int)(Ptr_Slider.GetComponent<Scrollbar>().value * max);

        if (value < 0)
        {
            value = 0;
        }

        if (value > max)
        {
            value = max;
        }

        return value;
    }
}
