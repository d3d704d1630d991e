/*
 * A single queued map event: the integer type selects its behaviour, and the generic lists carry
 * its parameters, whose meaning depends on that type. Static helpers build several events and add
 * them in order to the MapEventSystem reached through the MapEngine object, so the order of their
 * AddEvent calls is the order of the sequence. Instance helpers set the type and parameters on an
 * existing event.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEventClass
{
	/// <summary>
	/// Chooses how the lists below are read; each helper sets its own value.
	/// </summary>
	public int type;

    #region Variables
    public ItemSlotClass item = null;
    public Ptr_Func Ptr_Function = null;
    public bool truefalse = false;
    public bool fired = false;
    public bool timed = false;
    public bool delete;
    public float time = 0;

    /// <summary>
    /// Parameter lists are read by index, so helpers add entries in a fixed order.
    /// </summary>
    public List<int> vars = new List<int>();
    public List<Coords> tiles = new List<Coords>();
    public List<PartyClass> parties = new List<PartyClass>();
    public List<GameObject> objects = new List<GameObject>();
    public List<string> strings = new List<string>();
    public List<float> floats = new List<float>();
    public List<Vector2> positions = new List<Vector2>();
    public List<DVec2> dvecs = new List<DVec2>();
    public List<ByteColor> colors = new List<ByteColor>();
    #endregion
    /// <summary>
    /// A callback type with no arguments and no result, used by Ptr_Function.
    /// </summary>
    public delegate void Ptr_Func();

    /// <summary>
    /// Turns this event into type 27, timed for t.
    /// </summary>
    public void Wait(float t)
    {
        type = 27;
        time = t;
        timed = true;
    }

    /// <summary>
    /// Queues four events in order: close the dialog window, darken its background, wait, then show
    /// the new dialog.
    /// </summary>
    public static void DialogPopup(int graphic, string name, int dialog, GameObject Ptr_MapEngine, bool timed = false)
    {
        float waittime = 0f;
        // A timed popup passes 3 as floats[0] of the show event; otherwise that value is 0.
        if (timed) { waittime = 3f; }

        MapEventClass temp_event;
        //close dialog window
        temp_event = new MapEventClass();
        temp_event.type = 17;
        temp_event.vars.Add(49);
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(temp_event);

        //darken window
        temp_event = new MapEventClass();
        temp_event.type = 16;
        // The background object is fetched from the dialog window at queue time, and truefalse
        // true is carried with it.
        temp_event.objects.Add(Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().Ptr_Background);
        temp_event.truefalse = true;
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(temp_event);

        //wait
        temp_event = new MapEventClass();
        temp_event.type = 10;
        temp_event.vars.Add(1);
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(temp_event);

        //show dialog
        temp_event = new MapEventClass();
        // Show event layout: vars[0] graphic, vars[1] dialog, strings[0] name, truefalse the timed
        // flag, floats[0] the wait time.
        temp_event.type = 47;
        temp_event.vars.Add(graphic);
        temp_event.strings.Add(name);
        temp_event.vars.Add(dialog);
        temp_event.truefalse = timed;
        temp_event.floats.Add(waittime);
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(temp_event);
    }

    /// <summary>
    /// Queues the same first three events as DialogPopup, then a type 51 event with the same vars
    /// and strings layout but no timed flag or float.
    /// </summary>
    public static void SwitchDialog(int graphic, string name, int dialog, GameObject Ptr_MapEngine)
    {
        MapEventClass temp_event;
        //close dialog window
        temp_event = new MapEventClass();
        temp_event.type = 17;
        temp_event.vars.Add(49);
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(temp_event);

        //darken window
        temp_event = new MapEventClass();
        temp_event.type = 16;
        temp_event.objects.Add(Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().Ptr_Background);
        temp_event.truefalse = true;
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(temp_event);

        //wait
        temp_event = new MapEventClass();
        temp_event.type = 10;
        temp_event.vars.Add(1);
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(temp_event);

        //show dialog
        temp_event = new MapEventClass();
        temp_event.type = 51;
        temp_event.vars.Add(graphic);
        temp_event.strings.Add(name);
        temp_event.vars.Add(dialog);
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(temp_event);
    }

    /// <summary>
    /// Fills this event as type 57, with the color in colors[0] and floats in the order wait,
    /// duration, time at indices 0 to 2, the same order as the wait, duration and total parameters
    /// of FlashLayerClass.Flash.
    /// </summary>
    public void FlashMapScreen(float wait, float duration, float time, ByteColor c)
    {
        type = 57;
        //color
        colors.Add(c);
        //wait
        floats.Add(wait);
        //duration
        floats.Add(duration);
        //time
        floats.Add(time);
    }
}
