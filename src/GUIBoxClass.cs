/*
 * Turns a sprite collider into a party button that tells a click from a drag. A press records the
 * mouse position, and any movement while held starts a drag that moves the child sprite with the
 * cursor on the Drag sorting layer. Releasing a drag asks the party panel which button is under
 * the mouse and has the map engine swap the two. Plain clicks are latched in wasclicked until
 * CheckForClick reads them. ActivateButton switches the mouse handling and click check on or off
 * and sets whether dragging is allowed.
 */
using UnityEngine;

public class GUIBoxClass : MonoBehaviour
{
    public GameObject Ptr_MapEngine;
    public GameObject Ptr_Camera;
    public GameObject Ptr_Sprite;
    public Color32 normalcolor;
    public bool candrag;
    public bool isdragging;
    Vector2 clickpos;
    private bool ButtonActive = true;
    public int button;
    public bool mouseover;
    public bool wasclicked;

    public void Init(int buttonnumber, bool dragable)
    {
        button = buttonnumber;
        mouseover = false;
        wasclicked = false;
        ActivateButton(true, dragable);
        ResetColor();
    }

    void OnMouseDown()
    {
        if (ButtonActive == false)
        {
            return;
        }

        clickpos = Input.mousePosition;
        if (candrag == false)
        {
            return;
        }

        isdragging = false;
    }

    void OnMouseUp()
    {
        if (ButtonActive == false)
        {
            return;
        }

        if (isdragging == true)
        {
            DropSprite(true);
        }
    }

    void OnMouseDrag()
    {
        if (ButtonActive == false)
        {
            return;
        }

        if (candrag == false)
        {
            return;
        }

        if (isdragging == false)
        {
            // Any change in mouse position, even a single pixel, starts a drag; until then the
            // press is treated as a click.
            if (clickpos.x != Input.mousePosition.x || clickpos.y != Input.mousePosition.y)
            {
                isdragging = true;
                Ptr_Sprite.GetComponent<SpriteRenderer>().sortingLayerName = "Drag";
            }
        }

        if (isdragging == true)
        {
            Vector3 screencoords = Ptr_Camera.GetComponent<CameraFunc>().mycam.ScreenToWorldPoint(Input.mousePosition);
            // Flattens z so the sprite stays in the 2D plane rather than at the camera's depth.
            screencoords.z = 0.0f;
            Ptr_Sprite.transform.position = screencoords;
        }
    }

    void OnMouseEnter()
    {
        if (ButtonActive == false)
        {
            return;
        }

        mouseover = true;
    }

    void OnMouseExit()
    {
        if (ButtonActive == false)
        {
            return;
        }

        mouseover = false;
    }

    void OnMouseUpAsButton()
    {
        if (ButtonActive == false)
        {
            return;
        }

        if (isdragging == true)
        {
            DropSprite(false);
        }
        else
        {
            wasclicked = true;
        }
    }

    void DropSprite(bool swap)
    {
        if (ButtonActive == false)
        {
            return;
        }

        if (swap == true)
        {
            int otherbutton = -1;
            // A result of -1 means no party button is under the mouse, and dropping onto the
            // dragged button itself also swaps nothing.
            otherbutton = Ptr_MapEngine.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().CheckForMouseOverOnPartyButton();
            if (otherbutton != -1)
            {
                if (otherbutton != button)
                {
                    Ptr_MapEngine.GetComponent<MapEngine>().SwapUnitButtons(button, otherbutton);
                }
            }
        }

        isdragging = false;
        Ptr_Sprite.GetComponent<SpriteRenderer>().sortingLayerName = "GUI";
        // Snaps the sprite back onto its button and the GUI layer however the drag ended.
        Ptr_Sprite.transform.localPosition = new Vector2(0, 0);
    }

    public bool CheckForClick()
    {
        if (ButtonActive == false)
        {
            return false;
        }

        bool returnvalue = false;
        // Reads and clears the latch, so each click is reported once; while the button is inactive
        // the latch is left as it is.
        returnvalue = wasclicked;
        wasclicked = false;
        return returnvalue;
    }

    public void ResetColor()
    {
        GetComponent<SpriteRenderer>().color = normalcolor;
    }

    public void ChangeColor(Color32 col)
    {
        GetComponent<SpriteRenderer>().color = col;
    }

    public void ActivateButton(bool active, bool drag)
    {
        ButtonActive = active;
        candrag = drag;
    }
}
