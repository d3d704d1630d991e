/*
 * Runs the tavern screen, where the player browses the mercenaries in SaveData.Shops.Mercenaries
 * through three reusable slots and hires one into their party. Load builds the slots once, then
 * opens the window and resets the view. Update drives the flashing highlight, the keyboard keys
 * and the scroll wheel. Browsing shares two values: index, the list position shown in the first
 * slot, and selectedbutton, the highlighted slot. SliderBtn and MoveSlider change these and then
 * call RefreshMercs to redraw. A second click on the selected slot opens the unit window, which
 * can call HireUnit or CloseMercScreen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TavernWindow : MonoBehaviour
{
    public GameObject Ptr_MapEngineObj;
    public GameObject Ptr_PlayerUnitPanel;
    public GameObject Ptr_MercSlotObj;
    public GameObject Ptr_MercLayoutObj;
    public GameObject Ptr_Dialog;
    public GameObject Ptr_Slider;
    public GameObject Ptr_Up;
    public GameObject Ptr_Down;
    public GameObject Ptr_PlayerGold;
    public GameObject Ptr_TavernBG;
    public GameObject Exit_Btn;

    /// <summary>
    /// Unit graphic for the shop owner, created once on the first Load and reused on later visits.
    /// </summary>
    private GameObject OwnerButton;

    /// <summary>
    /// Three slot objects that are filled again from the mercenary list whenever the view scrolls.
    /// </summary>
    private GameObject[] Mercs;

    /// <summary>
    /// Set on the first Load so later visits do not create the owner graphic and slots again.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// List position shown in slot 0, so slot b shows Mercenaries[index + b].
    /// </summary>
    private int index;
    private Color32 BflashColor = new Color32(103, 81, 221, 255);
    private ShopsClass.Shop Ptr_Shop;
    /// <summary>
    /// Time since the flash last changed direction; it is reset to zero every bflash_timerMAX
    /// seconds.
    /// </summary>
    private float bflash_timer;
    private bool bflash_updown = true;
    private float bflash_timerMAX = 0.2f;

    /// <summary>
    /// Highlighted slot, from 0 to 2, or -1 when the list is empty and no slot can be highlighted.
    /// </summary>
    public int selectedbutton;

    /*---------------------------------------------------------------------
	--	PUBLIC FUNCTIONS
	---------------------------------------------------------------------*/

    public void Load(ShopsClass.Shop Ptr_S)
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map " + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap, "已进入酒馆");

        Ptr_Shop = Ptr_S;

        // Slot creation runs only on the first visit; each later call only refreshes the content.
        if (initialized == false)
        {
            initialized = true;

            OwnerButton = MapEngine.MakeCopyOfObj(Ptr_MapEngineObj.GetComponent<MapEngine>().UnitGFXObj);
            OwnerButton.name = "拥有者";
            OwnerButton.transform.SetParent(Ptr_TavernBG.transform);
            OwnerButton.GetComponent<UnitGFXClass>().Init(0, "GUI", false);
            OwnerButton.GetComponent<UnitGFXClass>().SetPos(new DVec2(0.6f, 2.7f));

            Mercs = new GameObject[3];
            for (int b = 0; b < Mercs.Length; b++)
            {
                Mercs[b] = Instantiate(Ptr_MercSlotObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                Mercs[b].name = "佣兵" + b;
                Mercs[b].transform.SetParent(Ptr_MercLayoutObj.transform);
                Mercs[b].transform.localPosition = new Vector2(0, 0);
                Mercs[b].transform.localScale = new Vector3(1, 1, 1);
                Mercs[b].SetActive(true);
            }

            // Each listener passes a fixed slot number, so a click means a slot position, not a
            // particular mercenary.
            Mercs[0].GetComponent<Button>().onClick.AddListener(() => { this.ClickMercButton(0); });
            Mercs[1].GetComponent<Button>().onClick.AddListener(() => { this.ClickMercButton(1); });
            Mercs[2].GetComponent<Button>().onClick.AddListener(() => { this.ClickMercButton(2); });
        }

        Ptr_Dialog.GetComponent<Text>().text = "你想要雇佣谁？";

        Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(10);

        Ptr_TavernBG.SetActive(true);

        OwnerButton.GetComponent<UnitGFXClass>().SetUnitShop(Ptr_Shop.owner);

        // Resetting the scrollbar to 0 makes MoveSlider set index to 0, so each visit starts at
        // the top of the list.
        Ptr_Slider.GetComponent<Scrollbar>().value = 0;
        MoveSlider();

        Ptr_MapEngineObj.GetComponent<MapEngine>().Music.Play(16, false);

        Ptr_PlayerGold.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count().ToString();

        Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons(false, false);
    }

    private void Update()
    {
        // Flashing and all input pause whenever the exit button is hidden or disabled.
        if (Exit_Btn.activeSelf == false || Exit_Btn.GetComponent<Button>().enabled == false) { return; }

        if (selectedbutton != -1)
        {
            bflash_timer += Time.deltaTime;
            // The flash changes direction every 0.2 s. Multiplying the timer by 5 maps those 0.2 s
            // to a lerp factor from 0 to 1, so the colour moves fully between the flash colour and
            // the base colour on each half cycle.
            if (bflash_timer >= bflash_timerMAX)
            {
                bflash_timer = 0;
                bflash_updown = !bflash_updown;
            }

            var lerpedColor = new Color32();
            var origColor = Ptr_MercSlotObj.GetComponent<Image>().color;
            if (bflash_updown)
            {
                lerpedColor = Color32.Lerp(BflashColor, origColor, bflash_timer * 5.0f);
            }
            else
            {
                lerpedColor = Color32.Lerp(origColor, BflashColor, bflash_timer * 5.0f);
            }

            Mercs[selectedbutton].GetComponent<Image>().color = lerpedColor;
        }

        // The key checks run in a fixed order and each returns after acting, so only one key takes
        // effect per frame. The gold text at the end is skipped on that frame.
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.PageUp))
        {
            Button_Up();
            return;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.PageDown))
        {
            Button_Down();
            return;
        }
        if (Input.GetKeyDown(KeyCode.Return) && selectedbutton != -1)
        {
            ClickMercButton(selectedbutton);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            Close();
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            ClickMercButton(0);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            ClickMercButton(1);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            ClickMercButton(2);
            return;
        }

        //Scroll Wheel
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        // Scrolling steps the selection like the arrow keys but passes false for soundyes, so it
        // makes no sound.
        if (scroll > 0.0f)
        {
            SliderBtn(true, false);
        }
        else if (scroll < 0.0f)
        {
            SliderBtn(false, false);
        }

        Ptr_PlayerGold.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count().ToString();
    }

    public void RefreshMercs()
    {
        //Check if index is overflowing.
        if (index > (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count - 1))
        {
            index = (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count - 1);
        }

        if (index < 0)
        {
            index = 0;
        }

        if (selectedbutton > (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count - 1))
        {
            selectedbutton = (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count - 1);
        }

        // An empty list leaves nothing to highlight, so the selection is cleared to -1.
        if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count < 1)
        {
            selectedbutton = -1;
        }

        // Every slot is hidden first and then shown only if a mercenary exists at index + b. For
        // example, with index 1 and Count 3, slots 0 and 1 show mercenaries 1 and 2, and slot 2
        // stays hidden.
        for (int b = 0; b < Mercs.Length; b++)
        {
            Mercs[b].SetActive(false);
            if ((b + index) < Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count)
            {
                UnitClass Ptr_U = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries[b + index];

                Mercs[b].SetActive(true);
                Mercs[b].GetComponent<MercSlotClass>().Load(Ptr_U, Ptr_U.graphic);
                // Resets any leftover flash colour to the template slot's colour.
                Mercs[b].GetComponent<Image>().color = Ptr_MercSlotObj.GetComponent<Image>().color;
            }
        }

        Ptr_Slider.SetActive(false);
        Ptr_Up.SetActive(false);
        Ptr_Down.SetActive(false);
        // The scrollbar and arrow buttons appear only when the list has more mercenaries than the
        // three slots can show.
        if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count > Mercs.Length)
        {
            Ptr_Slider.SetActive(true);
            Ptr_Up.SetActive(true);
            Ptr_Down.SetActive(true);
        }
    }

    public void Close()
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

        Ptr_TavernBG.SetActive(false);
        Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(1);
        Ptr_MapEngineObj.GetComponent<MapEngine>().PlayMusicForMap();

        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().EnterMapAnim();
        Ptr_MapEngineObj.GetComponent<MapEngine>().UpdatePlayerMapGraphic();

        Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
        Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().SelectUnit(-1, false);
    }

    private GameObject MakeMercSlot(string name, GameObject parent)
    {
        GameObject Ptr_B = Instantiate(Ptr_MercSlotObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        Ptr_B.name = "佣兵槽-" + name;
        Ptr_B.transform.SetParent(parent.transform);
        Ptr_B.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        return Ptr_B;
    }

    public void Button_Up()
    {
        SliderBtn(true, true);
    }

    public void Button_Down()
    {
        SliderBtn(false, true);
    }

    /// <summary>
    /// Moves the highlight one slot up or down. The list scrolls only when the highlight would pass
    /// the first or last slot. For example, with 5 mercenaries and selectedbutton 2, pressing down
    /// keeps selectedbutton at 2 and raises index from 0 to 1. The scrollbar is then set to 1 / 2 =
    /// 0.5.
    /// </summary>
    private void SliderBtn(bool up, bool soundyes)
    {
        if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count < 1) { return; }

        if (soundyes)
        {
            Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
        }

        if (up)
        {
            selectedbutton--;
            if (selectedbutton < 0)
            {
                selectedbutton = 0;
                index--;
            }
        }
        else
        {
            selectedbutton++;
            if (selectedbutton > (Mercs.Length - 1))
            {
                selectedbutton = (Mercs.Length - 1);
                index++;
            }
        }

        if (index < 0) { index = 0; }
        // Largest allowed index: the number of mercenaries that do not fit in the slots.
        int totunits = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count - Mercs.Length;
        if (index > totunits) { index = totunits; }

        // index is saved and put back around the scrollbar write, so RefreshMercs uses the stepped
        // value whatever runs in response to that write.
        int backup = index;
        Ptr_Slider.GetComponent<Scrollbar>().value = ((float)index) / ((float)totunits);
        index = backup;

        RefreshMercs();
    }

    /// <summary>
    /// Handles direct scrollbar changes by turning the scrollbar position into an index and then
    /// redrawing.
    /// </summary>
    public void MoveSlider()
    {
        index = GetIndexForSliderPos();
        RefreshMercs();
    }

    private int GetIndexForSliderPos()
    {
        int val = 0;

        int totunits = Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count - Mercs.Length;
        if (totunits < 0) { totunits = 0; }

        // The cast drops the fraction. For example, value 0.6 with 5 mercenaries gives 0.6 * 2 =
        // 1.2, which becomes index 1.
        val = (int)(Ptr_Slider.GetComponent<Scrollbar>().value * totunits);

        if (val < 0) { val = 0; }
        if (val > totunits) { val = totunits; }

        return val;
    }

    private void ClickMercButton(int b)
    {
        if (Mercs[b].activeSelf == false) { return; }

        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

        // PIS is true when the click moves the highlight to a different slot. In that case the
        // click only selects; clicking the same slot again opens the unit window.
        bool PIS = false;
        if (selectedbutton != b)
        {
            PIS = true;
        }

        selectedbutton = b;
        RefreshMercs();

        if (PIS == false)
        {
            int selectedMerc = index + b;
            // The list position is index + b, checked against Count because the list may have
            // changed since the slot was drawn.
            if (selectedMerc < Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.Count)
            {
                // Passes false to SetWindowEnabled for the tavern window and true to
                // SetWindowEnabled for the unit window.
                Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Tavern, true, false);
                Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, true, true);

                Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

                // Hiring is refused when the player has less gold than the hire cost or already
                // has 5 or more party members. The unit window still opens, with canHire passed as
                // false.
                bool canHire = true;
                if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count() < Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries[selectedMerc].GetCostToHire())
                {
                    canHire = false;
                }

                if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members.Count >= 5)
                {
                    canHire = false;
                }

                // Hands over CloseMercScreen and HireUnit as callbacks, along with selectedMerc as
                // the list position.
                Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().SetPos(new Vector2(70, 0));
                Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().Load(false,
                                                                                    false,
                                                                                    Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries[selectedMerc],
                                                                                    Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty,
                                                                                    selectedMerc,
                                                                                    canHire,
                                                                                    false,
                                                                                    CloseMercScreen,
                                                                                    HireUnit);
            }
        }
    }

    /// <summary>
    /// Passes true to SetWindowEnabled for the tavern window and false for the unit window.
    /// </summary>
    public void CloseMercScreen()
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Tavern, true, true);
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Unit, false, false);
    }

    /// <summary>
    /// u is a position in SaveData.Shops.Mercenaries. The cost and name are read from that entry
    /// before RemoveAt takes it out of the list, so this order must be kept.
    /// </summary>
    public void HireUnit(int u)
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("Map " + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap, "已雇佣" + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries[u].name);
        
        Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.AddMember(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries[u]);
        // The hire cost is negated and passed to Give.
        Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Give(-Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries[u].GetCostToHire(), 0);
        Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.Mercenaries.RemoveAt(u);
        
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(29);
        Ptr_MapEngineObj.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
        
        Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(10);
        // Removing an entry shortens the list. MoveSlider recomputes index, and RefreshMercs
        // clamps index and selectedbutton to the new Count.
        MoveSlider();
    }
}
