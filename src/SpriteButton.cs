/*
 * A sprite button that ignores input while the map engine has pending events or is paused, or
 * while the button is deactivated. A press, not a release, sets the wasclicked latch, which
 * CheckForClick reads and clears under the same guards, and hover sets mouseover. A highlight
 * flash swaps to GFX_Highlight, and Update swaps back to GFX_Normal after half a second.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour 
{
    public GameObject Ptr_MapEngine;
    public Sprite GFX_Normal;
    public Sprite GFX_Highlight;
    public bool mouseover;
    public bool wasclicked;

    float flash_timer;
    bool flashing;

    private bool ButtonActive = true;

    void Update()
    {
        if(flashing == true)
        {
            // Counts down in frame time; when the timer reaches zero the normal sprite returns and
            // the timer is clamped to zero.
            flash_timer -= Time.deltaTime;
            if(flash_timer <= 0.0f)
            {
                flash_timer=0f;
                flashing = false;
                GetComponent<SpriteRenderer>().sprite = GFX_Normal;
            }
        }
    }

    void FlashButton()
    {
        flashing = true;
        flash_timer = 0.5f;
        GetComponent<SpriteRenderer>().sprite = GFX_Highlight;
    }

    void OnMouseDown()
    {
        if (Ptr_MapEngine.GetComponent<MapEngine>().ThereAreEvents() == true)
        {
            return;
        }

        if (Ptr_MapEngine.GetComponent<MapEngine>().IsTheEnginePaused() == true)
        {
            return;
        }

        if (ButtonActive == false)
        {
            return;
        }

        // Latching on press means the click registers even if the mouse is released somewhere
        // else.
        wasclicked = true;
    }

    void OnMouseUp()
    {
        if (Ptr_MapEngine.GetComponent<MapEngine>().ThereAreEvents() == true)
        {
            return;
        }

        if (Ptr_MapEngine.GetComponent<MapEngine>().IsTheEnginePaused() == true)
        {
            return;
        }

        if (ButtonActive == false)
        {
            return;
        }
    }

    void OnMouseEnter()
    {
        if (Ptr_MapEngine.GetComponent<MapEngine>().ThereAreEvents() == true)
        {
            return;
        }

        if (Ptr_MapEngine.GetComponent<MapEngine>().IsTheEnginePaused() == true)
        {
            return;
        }

        if (ButtonActive == false)
        {
            return;
        }
        // Enter and exit obey the same guards, so mouseover keeps its last value if the pointer
        // leaves while input is blocked.
        mouseover = true;
    }

    void OnMouseExit()
    {
        if (Ptr_MapEngine.GetComponent<MapEngine>().ThereAreEvents() == true)
        {
            return;
        }

        if (Ptr_MapEngine.GetComponent<MapEngine>().IsTheEnginePaused() == true)
        {
            return;
        }

        if (ButtonActive == false)
        {
            return;
        }
        mouseover = false;
    }

    public bool CheckForClick()
    {
        // When a guard blocks the check the latch is not cleared, so a press made earlier is still
        // reported once the engine is free.
        if (Ptr_MapEngine.GetComponent<MapEngine>().ThereAreEvents() == true)
        {
            return false;
        }

        if (Ptr_MapEngine.GetComponent<MapEngine>().IsTheEnginePaused() == true)
        {
            return false;
        }

        if (ButtonActive == false)
        {
            return false;
        }

        bool returnvalue = false;
        returnvalue = wasclicked;
        wasclicked = false;
        return returnvalue;
    }

    public void ActivateButton(bool active)
    {
        ButtonActive = active;
    }

    public bool IsActive()
    {
        return ButtonActive;
    }
}
