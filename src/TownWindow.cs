/*
 * Picker that lists, in three reusable slots, every town map in the save data that is loaded and
 * visited, then casts a spell at the chosen one. Load stores the spell info and the cast and close
 * callbacks, builds the slots once with dragging off, and rebuilds the list. RefreshButtons
 * rescans the save data on every call, so the shown towns follow its current state. index is the
 * list position in the first slot and selectedbutton the highlighted slot. Keys, the mouse wheel
 * and the scrollbar move these; clicking the highlighted row again, or Cast, fills castinfo with
 * the town and its position and calls the cast callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TownWindow : MonoBehaviour
{
    public GameObject Ptr_MapEngineObj;
    public GameObject Ptr_BackgroundObj;

    public GameObject Done_Btn;
    public GameObject Cast_Btn;

    public GameObject Ptr_TownSlotObj;
    public GameObject Ptr_TownBox;
    public GameObject Slider;
    public GameObject Up_Btn;
    public GameObject Down_Btn;

    /// <summary>
    /// Three visible rows. Scrolling keeps index between 0 and TownList.Count - 3.
    /// </summary>
    GameObject[] TownButtons = new GameObject[3];
    
    /// <summary>
    /// The highlight flash reverses direction each time this timer reaches bflash_timerMAX, which
    /// is 0.2 s.
    /// </summary>
    float bflash_timer = 0;
    Color32 BflashColor = new Color32(103, 81, 221, 255);
    private bool bflash_updown = true;
    private float bflash_timerMAX = 0.2f;
    
    public delegate void Ptr_CastFunc(SpellInfoClass spinf);
    Ptr_CastFunc Ptr_Cast;

    public delegate void Ptr_CloseFunc();
    Ptr_CloseFunc Ptr_Close;

    bool initialized = false;

    /// <summary>
    /// Highlighted slot, from 0 to 2, or -1 when no town is listed; ClickCast and Enter act on it.
    /// </summary>
    public int selectedbutton = 0;

    /// <summary>
    /// List position (index plus slot) of the row being held down, or -1; RefreshButtons tints that
    /// row.
    /// </summary>
    public int presseditem = -1;

    SpellInfoClass castinfo;

    float Timer_scroll = 0;

    /// <summary>
    /// List position of the town shown in the first slot.
    /// </summary>
    int index = 0;

    /// <summary>
    /// Resets scrolling and the highlight to the top on each open. The slots and their ItemDrag
    /// callbacks are built on the first Load only and reused after that.
    /// </summary>
    public void Load(SpellInfoClass spinf, Ptr_CastFunc Ptr_Ca, Ptr_CloseFunc Ptr_Cl)
    {
        castinfo = spinf;

        Ptr_Cast = Ptr_Ca;
        Ptr_Close = Ptr_Cl;

        index = 0;
        selectedbutton = 0;
        Slider.GetComponent<Scrollbar>().value = 0;

        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_TownListWindow, true, true);

        if (!initialized)
        {
            //Set up GUI
            
            initialized = true;

            for (int a = 0; a < TownButtons.Length; a++)
            {
                TownButtons[a] = MakeSpellSlot(a);
                TownButtons[a].GetComponent<ItemDrag>().Init(a);
                TownButtons[a].GetComponent<ItemDrop>().button = a;
                // The drag and swap handlers are null; since dragenabled is false, the drag paths
                // return before they would call them.
                TownButtons[a].GetComponent<ItemDrag>().SetFunctions(ClickButton, null, null, PressSpell, null, StopPressingSpell, null);
                TownButtons[a].GetComponent<ItemDrag>().dragenabled = false;
            }
        }

        RefreshButtons();
    }

    public void SetPos(Vector2 pos)
    {
        Ptr_BackgroundObj.transform.localPosition = pos;
    }

    public GameObject MakeSpellSlot(int num)
    {
        GameObject Object = Instantiate(Ptr_TownSlotObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        Object.name = "法术槽 -" + num;
        Object.transform.SetParent(Ptr_TownBox.transform);
        Object.transform.localScale = new Vector3(1, 1, 1);

        return Object;
    }



    /// <summary>
    /// Keys are read only while the Done button is active. Each branch returns, so at most one key
    /// action runs per frame. Enter or U cast only when Cast is shown. Number keys go through
    /// ClickButton, so the first press selects a row and a second press on that row casts.
    /// </summary>
    void Update()
    {
        if (!Done_Btn.activeSelf)
        {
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

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.U))
        {
            if (Cast_Btn.activeSelf)
            {
                ClickCast();
                return;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            Close();
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            ClickButton(0);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            ClickButton(1);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            ClickButton(2);
            return;
        }

        bool mouseon = false;        

        Timer_scroll += Time.deltaTime;
        if (Timer_scroll > 0.1f)
        {
            Timer_scroll = 0;
        }
        if (!mouseon)
        {
            // The wheel takes the same path as the arrow keys but plays no sound.
            float sw = Input.GetAxis("Mouse ScrollWheel");
            if (sw > 0f) //up
            {
                SliderBtn(true, false);
            }
            else if (sw < 0f) //down
            {
                SliderBtn(false, false);
            }
        }

        // bflash_timer * 5 takes the lerp from 0 to 1 over the 0.2 s period. For example, at 0.1 s
        // the colour is halfway between the flash colour and the original.
        if (selectedbutton != -1)
        {
            bflash_timer += Time.deltaTime;
            if (bflash_timer >= bflash_timerMAX)
            {
                bflash_timer = 0;
                bflash_updown = !bflash_updown;
            }

            Color32 col = new Color32();
            Color32 origcol = TownButtons[selectedbutton].GetComponent<ItemDrag>().GetOrigColor();

            if (bflash_updown)
            {
                col = Color32.Lerp(BflashColor, origcol, bflash_timer * 5f);
            }
            else
            {
                col = Color32.Lerp(origcol, BflashColor, bflash_timer * 5f);
            }

            TownButtons[selectedbutton].GetComponent<ItemDrag>().SetColor(col);
        }

    }

    /// <summary>
    /// Stores a list position rather than a slot number, matching the index2 comparison in
    /// RefreshButtons.
    /// </summary>
    public void PressSpell(int b)
    {
        presseditem = b + index;
        
        RefreshButtons();
    }

    public void StopPressingSpell()
    {
        presseditem = -1;

        RefreshButtons();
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
    /// Moves the highlight one row. At the top or bottom slot it scrolls the list instead, then
    /// clamps index to 0..Count-3. With 5 towns maxindex is 2, so index 1 sets the scrollbar to
    /// 0.5. maxindex is raised to at least 1 only for the division. RefreshButtons then clamps
    /// index and selectedbutton again against the rebuilt list.
    /// </summary>
    public void SliderBtn(bool up, bool soundyes)
    {
        if (TownList.Count < 1)
        {
            return;
        }

        if (soundyes)
        {
            Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
        }

        if (up)
        {
            selectedbutton -= 1;
            if (selectedbutton < 0)
            {
                selectedbutton = 0;
                index -= 1;
            }
        }
        else
        {
            selectedbutton += 1;
            if (selectedbutton > (TownButtons.Length-1))
            {
                selectedbutton = TownButtons.Length-1;
                index += 1;
            }
        }

        int maxindex = TownList.Count - TownButtons.Length;

        if (index < 0)
        {
            index = 0;
        }

        if (index > maxindex)
        {
            index = maxindex;
        }

        if(maxindex < 1)
        {
            maxindex = 1;
        }

        Slider.GetComponent<Scrollbar>().value = (float)index / (float)maxindex;

        RefreshButtons();

    }

    public void MoveSlider() //called from the slider
    {
        index = GetIndexForSliderPos();
        RefreshButtons();
    }

    /// <summary>
    /// Maps the scrollbar's 0..1 value to a list position, truncating. For example, with 5 towns
    /// (max 2) a value of 0.7 gives (int)1.4 = 1.
    /// </summary>
    int GetIndexForSliderPos()
    {
        int value = 0;

        int max = (int)(TownList.Count - TownButtons.Length);
        if (max < 0)
        {
            max = 0;
        }

        value = (int)(Slider.GetComponent<Scrollbar>().value * max);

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

    public void ClickCast()
    {
        ClickButton(selectedbutton);
    }

    /// <summary>
    /// Ignored while the window is hidden, Done is disabled, or the slot shows no town. A click on
    /// an unselected row only selects it; a click on the row already selected plays the sound and
    /// casts at TownList[index + b].
    /// </summary>
    void ClickButton(int b)
    {
        if (!Done_Btn.activeSelf)
        {
            return;
        }

        if (!Done_Btn.GetComponent<Button>().enabled)
        {
            return;
        }
      

        if(!TownButtons[b].activeSelf)
        {
            return;
        }

        if (b == selectedbutton)
        {
            int index2 = index + b;

            Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
            GateToTown(TownList[index2]);
        }
        selectedbutton = b;

    }

    /// <summary>
    /// town is an index into SaveData.Maps; the cast coordinates are that map's town position.
    /// </summary>
    public void GateToTown(int town)
    {
        castinfo.target = town;
        castinfo.x = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Maps[town].town_x;
        castinfo.y = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Maps[town].town_y;
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
        Ptr_Cast(castinfo);
    }

    public void Close()
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
        Ptr_Close();
    }

    List<int> TownList = new List<int>();

    /// <summary>
    /// Hides and resets every slot, then rebuilds TownList from maps that are loaded, towns and
    /// visited. It clamps index and selectedbutton, shows Cast only when a row is selected, hides
    /// the scroll controls when every town fits, and fills the visible rows.
    /// </summary>
    void RefreshButtons()
    {
        Cast_Btn.SetActive(false);

        for (int a = 0; a < TownButtons.Length; a++)
        {
            TownButtons[a].SetActive(false);
            TownButtons[a].GetComponent<ItemDrag>().ResetColor();

        }

        TownList = new List<int>();

        //Go through available towns

        MapEngine.SaveDataClass SaveData = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData;

        for(int a = 0; a < SaveData.Maps.Length; a++)
        {
            if(!SaveData.Maps[a].loaded)
            {
                continue;
            }

            if (!SaveData.Maps[a].is_town)
            {
                continue;
            }

            if (!SaveData.Maps[a].visited)
            {
                continue;
            }

            TownList.Add(a);
        }

        // With 4 towns index can be at most 1. With fewer than 3 towns the bound goes negative,
        // and the next check raises index to 0.
        if (index  > TownList.Count - TownButtons.Length)
        {
            index = TownList.Count - TownButtons.Length;
        }
        if (index < 0)
        {
            index = 0;
        }
        if (TownList.Count < 1)
        {
            selectedbutton = -1;
        }
        else if (selectedbutton > (TownList.Count-1))
        {
            selectedbutton = (TownList.Count-1);
        }

        if (selectedbutton != -1)
        {
            Cast_Btn.SetActive(true);
            Cast_Btn.GetComponent<Button>().enabled = true;            
            Cast_Btn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            Cast_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
        }

        Slider.SetActive(true);
        Up_Btn.SetActive(true);
        Down_Btn.SetActive(true);

        if (TownList.Count <= TownButtons.Length)
        {
            Slider.SetActive(false);
            Up_Btn.SetActive(false);
            Down_Btn.SetActive(false);
        }

        for(int a = 0; a < TownButtons.Length; a++)
        {
            int index2 = index + a;

            if(index2 < TownList.Count)
            {
                TownButtons[a].SetActive(true);
                TownButtons[a].GetComponent<ItemDrag>().Ptr_Button.SetActive(true); //reactivate button here
                TownButtons[a].GetComponent<ItemDrag>().ResetColor();
                // The number shown is the town's index in SaveData.Maps, not its row position.
                TownButtons[a].GetComponent<ItemDrag>().SetTown(SaveData.Maps[TownList[index2]].town_name, TownList[index2]);
                
                if (presseditem == index2)
                {
                    TownButtons[a].GetComponent<ItemDrag>().SetColor(new Color(1, 0.9f, 0.7f, 1));
                }
            }
        }

    }

}
