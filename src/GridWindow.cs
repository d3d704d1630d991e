/*
 * Relays pointer and drag events from a UI surface to the CombatEngine on Ptr_CombatEngineObj.
 * Init must run before any event: it stores the grid used to turn press and release positions into
 * grid coordinates, and it finds the camera used for drags. Each drag event passes the
 * screen-space movement and the pointer's world position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GridWindow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public GameObject Ptr_CombatEngineObj;
    private CameraFunc Ptr_CamFunct;
    CombatGridClass Ptr_Grid;
    public void Init(CombatGridClass Ptr_G)
    {
        Ptr_Grid = Ptr_G;
        // The camera is reached through the CombatEngine, its map engine object's MapEngine and
        // that engine's CameraObj, so all of them must exist when Init runs.
        Ptr_CamFunct = Ptr_CombatEngineObj.GetComponent<CombatEngine>().Ptr_MapEngineObj.GetComponent<MapEngine>().CameraObj.GetComponent<CameraFunc>();
    }
    private Vector2 move;
    public void OnBeginDrag(PointerEventData eventData)
    {
        move = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 size=(Vector2)Ptr_CamFunct.mycam.ScreenToWorldPoint(eventData.position);
        // Subtracting the current position from the previous one gives the movement reversed: a
        // pointer moving from x=100 to x=110 yields move.x = -10.
        move.x -= eventData.position.x;
        move.y -= eventData.position.y;
        Ptr_CombatEngineObj.GetComponent<CombatEngine>().Drag(move, size);
        move = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
        Vector2 pos = Ptr_Grid.ConvertToGridPos(eventData.position);
        Ptr_CombatEngineObj.GetComponent<CombatEngine>().PointerDown(pos);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        
        Vector2 pos = Ptr_Grid.ConvertToGridPos(eventData.position);
        Ptr_CombatEngineObj.GetComponent<CombatEngine>().PointerUp(pos);
    }
}
