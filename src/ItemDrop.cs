/*
 * Writes this slot's index into the dragged ItemDrag's droppedbutton when a drag is released over
 * the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ItemDrop : MonoBehaviour, IDropHandler
{
    public int button;

    void IDropHandler.OnDrop(UnityEngine.EventSystems.PointerEventData eventData)
    {
        ItemDrag drag = eventData.pointerDrag.GetComponent<ItemDrag>();

        if(drag != null)
        {
            drag.droppedbutton = button;
        }
    }

}
