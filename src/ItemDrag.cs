/*
 * Reusable list-slot controller that turns Unity pointer events into handlers supplied by the
 * window that owns the slot. The owner calls Init with the slot's position and SetFunctions to
 * register the handlers, then fills the labels through SetItem, SetTown or SetSpell. A press calls
 * the hold handler, and a release with no drag plays a sound and calls the click handler. A drag
 * shows a tinted copy that follows the pointer; on release, droppedbutton (set by an ItemDrop
 * target) goes to the swap handler. While SetFreezeInput(true) is in effect, every pointer
 * handler, CancelClick and PushInfoButton return at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ItemDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public GameObject Ptr_GUI;
    public GameObject Ptr_Button;
    public GameObject Ptr_Amount;
    public GameObject Ptr_Name;
    public GameObject Ptr_Icon;
    public GameObject Ptr_Index;
    public GameObject Ptr_CostBox;
    public GameObject Ptr_Cost;
    public GameObject Ptr_Magic;
    public GameObject Ptr_SkillLevel;
    public GameObject Ptr_InfoButton;
    public GameObject Ptr_AIButton;
    public GameObject Ptr_SpellButton;

    /// <summary>
    /// Handlers of this type receive the slot index stored in button.
    /// </summary>
    public delegate void Ptr_ButtonFunc1(int b);
    private Ptr_ButtonFunc1 ClickButton;
    private Ptr_ButtonFunc1 InfoButton;
    private Ptr_ButtonFunc1 DragButton;
    public delegate void Ptr_ButtonFunc2();
    private Ptr_ButtonFunc2 StopPressingButton;
    private Ptr_ButtonFunc2 StopDraggingButton;

    private Ptr_ButtonFunc1 HoldDownButton;
    private Ptr_ButtonFunc1 SwapButtonWithDragItem;



    public Sprite Ptr_AIJewel1;
    public Sprite Ptr_AIJewel2;

    public GameObject Ptr_MapEngineObj;

    /// <summary>
    /// Position of this slot in its owning window, set by Init and passed to every handler call.
    /// </summary>
    public int button;
    /// <summary>
    /// Index of the slot a drag was released over, written by ItemDrop.OnDrop; -1 means no drop
    /// target, and it is reset to -1 at each drag start.
    /// </summary>
    public int droppedbutton = -1;
    /// <summary>
    /// Button colour captured by Init; ResetColor restores it and TownWindow's flashing highlight
    /// uses it as the resting colour.
    /// </summary>
    private Color origcolor;

    public bool isdragging = false;
    
    private bool showgold;

    public bool dragenabled = true;
    private GameObject Ptr_Copy = null;
    /// <summary>
    /// Cleared by drag events and set again on pointer-down and at drag end; a release counts as a
    /// click only while this is true and no drag is under way.
    /// </summary>
    private bool canclick = true;

    private bool freezeinput = false;

    /// <summary>
    /// Clears drag and press state whichever way freeze is set, so a slot that is unfrozen later
    /// starts with no stale drop target.
    /// </summary>
    public void SetFreezeInput(bool freeze)
    {
        isdragging = false;
        canclick = true;
        droppedbutton = -1;
        freezeinput = freeze;
    }

    /// <summary>
    /// Must run before ResetColor or GetOrigColor, because it is what captures origcolor.
    /// </summary>
    public void Init(int b)
    {
        button = b;
        origcolor = Ptr_Button.GetComponent<Image>().color;
    }

    /// <summary>
    /// Fills the slot for an item list. The index label gets a trailing dot (3 shows as "3."), the
    /// cost box is shown only when gold is true, and the icon sprite comes from the IconGFX entry
    /// at the item's icon number.
    /// </summary>
    public void SetItem(ItemSlotClass item, int index, int value, bool incombat, bool gold, GameObject[] IconGFX)
    {
        showgold = gold;

        Ptr_CostBox.SetActive(showgold);
        Ptr_Index.GetComponent<Text>().text = index.ToString() + "."; 
        Ptr_Name.GetComponent<Text>().text = item.item.name;
        Ptr_Amount.GetComponent<Text>().text = item.number.ToString();
        Ptr_Cost.GetComponent<Text>().text = value.ToString();
        Ptr_Icon.GetComponent<Image>().sprite = IconGFX[item.item.GetIcon()].GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// Writes only the index and name labels; the other labels keep whatever they last showed.
    /// </summary>
    public void SetTown(string name, int index)
    {
        Ptr_Index.GetComponent<Text>().text = index.ToString() + ".";
        Ptr_Name.GetComponent<Text>().text = name;
    }

    public void SetFunctions(Ptr_ButtonFunc1 ClickBtn, Ptr_ButtonFunc1 InfoBtn, Ptr_ButtonFunc1 DragBtn, Ptr_ButtonFunc1 HoldDwnBtn, Ptr_ButtonFunc1 Swap, Ptr_ButtonFunc2 StopPressBtn, Ptr_ButtonFunc2 StopDragBtn)
    {
        ClickButton = ClickBtn;
        InfoButton = InfoBtn;
        DragButton = DragBtn;
        StopPressingButton = StopPressBtn;
        StopDraggingButton = StopDragBtn;
        HoldDownButton = HoldDwnBtn;
        SwapButtonWithDragItem = Swap;
    }

    /// <summary>
    /// Shows the skill level and the magic value from a SpellInfoClass built for the unit, both
    /// passed through ToMiniStat, plus the name from the lookup entry for the skill's type. The
    /// number is one-based with no dot, so index 0 shows "1". Colours are set to white first, so a
    /// reused slot drops any grey tint left from a skill the unit could not use.
    /// </summary>
    public void SetSpell(int index, SkillClass skill, UnitClass Ptr_Unit, bool incombat, SkillLUTClass Ptr_SkillLUT)
    {
        SpellInfoClass spif = new SpellInfoClass();
        spif.FromSpell(skill, Ptr_Unit, Ptr_SkillLUT);

        Ptr_SkillLevel.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(skill.GetCurrent()).ToString();

        Ptr_Magic.GetComponent<Text>().text = UsefulFunctions.ToMiniStat(spif.magic).ToString();
        Ptr_Name.GetComponent<Text>().text = Ptr_SkillLUT.Table[(int)skill.type].name;
        Ptr_Index.GetComponent<Text>().text = (index + 1).ToString();

        // An AI value of 1 selects the second jewel sprite; any other value shows the first.
        if (skill.AI == 1)
        {
            Ptr_AIButton.GetComponent<Image>().sprite = Ptr_AIJewel2;
        }
        else
        {
            Ptr_AIButton.GetComponent<Image>().sprite = Ptr_AIJewel1;
        }

        Ptr_Name.GetComponent<Text>().color = new Color(1, 1, 1, 1);
        Ptr_SpellButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        Ptr_SkillLevel.GetComponent<Text>().color = new Color(1, 1, 1, 1);

        if (!Ptr_Unit.CanUseSkill(skill, incombat, true, Ptr_SkillLUT))
        {
            Ptr_Name.GetComponent<Text>().color = new Color(0.6f, 0.65f, 0.7f, 1);
            Ptr_SpellButton.GetComponent<Image>().color = new Color(0.5f, 0.6f, 0.7f, 1);
            Ptr_SkillLevel.GetComponent<Text>().color = new Color(0.6f, 0.65f, 0.7f, 1);
        }
    }

    /// <summary>
    /// Duplicates the button under Ptr_GUI so it can be drawn over the other slots. The local scale
    /// is reset because SetParent keeps world scale by default.
    /// </summary>
    public GameObject MakeCopy()
    {
        GameObject Copy = Instantiate(Ptr_Button, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        Copy.name = "ItemCopy";
        Copy.transform.SetParent(Ptr_GUI.transform);
        Copy.transform.localScale = new Vector3(1, 1, 1);

        return Copy;
    }

    /// <summary>
    /// canclick is cleared before CancelClick, so starting a drag ends the press without a click.
    /// With dragging disabled the method stops there, so no copy is made and the later drag events
    /// also return early.
    /// </summary>
    void IBeginDragHandler.OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (freezeinput)
        {
            return;
        }

        canclick = false;

        CancelClick();
       
        if(!dragenabled)
        {
            return;
        }
        
        Ptr_Copy = MakeCopy();
        Ptr_Copy.GetComponent<Image>().color = new Color(0.6f, 0.8f, 1, 1);

        DragButton(button);

        isdragging = true;
        droppedbutton = -1;
    }
    void IDragHandler.OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (freezeinput)
        {
            return;
        }

        canclick = false;

        if (!dragenabled)
        {
            return;
        }

        Ptr_Copy.transform.position = eventData.position;
    }

    /// <summary>
    /// Destroys the copy and shows the button, then passes droppedbutton (-1 when released over no
    /// target) to the swap handler before the stop-drag handler runs.
    /// </summary>
    void IEndDragHandler.OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (freezeinput)
        {
            return;
        }

        canclick = true;
        if (!dragenabled)
        {
            return;
        }
        Destroy(Ptr_Copy);
        Ptr_Copy = null;

        Ptr_Button.SetActive(true);
        SwapButtonWithDragItem(droppedbutton);
        StopDraggingButton();
        
    }


    public void SetColor(Color col)
    {
        Ptr_Button.GetComponent<Image>().color = col;
    }

    public void ResetColor()
    {
        Ptr_Button.GetComponent<Image>().color = origcolor;
    }

    public Color GetOrigColor()
    {
        return origcolor;
    }

    /// <summary>
    /// A new press allows clicking again and reports the hold; TownWindow uses this to tint the
    /// held row.
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (freezeinput)
        {
            return;
        }

        canclick = true;
        HoldDownButton(button);
    }
    /// <summary>
    /// Ends the press through CancelClick, which fires the click handler only if no drag event
    /// cleared canclick, then clears isdragging.
    /// </summary>
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (freezeinput)
        {
            return;
        }

        CancelClick();
        isdragging = false;
    }


    /// <summary>
    /// Always reports the end of the press; the click sound and ClickButton follow only when the
    /// slot is not dragging and no drag event cancelled the click.
    /// </summary>
    private void CancelClick()
    {
        if (freezeinput)
        {
            return;
        }

        StopPressingButton();

        if (!isdragging)
        {
            if (canclick)
            {
                Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
                ClickButton(button);
            }
        }

    }

    /// <summary>
    /// Uses the same gating as CancelClick, but calls the info handler instead of the click
    /// handler.
    /// </summary>
    public void PushInfoButton()
    {
        if (freezeinput)
        {
            return;
        }


        StopPressingButton();

        if (!isdragging)
        {
            if (canclick)
            {
                Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
                InfoButton(button);
            }
        }
    }
    /// <summary>
    /// Gives the drag copy's local position in Ptr_GUI space, or the origin when no copy exists.
    /// </summary>
    public Vector2 GetCopyPosition()
    {
        if(Ptr_Copy != null)
        {
            return Ptr_Copy.GetComponent<RectTransform>().localPosition;
        }
        else
        {
            return new Vector2(0, 0);
        }
    }

 
}
