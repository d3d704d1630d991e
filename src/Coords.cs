using UnityEngine;

/// <summary>
/// Serializable lets Unity store and show these fields in the inspector.
/// </summary>
[System.Serializable]
public class Coords {
    public int x; //gets x co ordinate.
    public int y; //gets y co ordinate
    public int r; //gets the ring 

    public Coords() { //set up for empty coords class.
        x = -1; //initialises as -1 so that it doesnt default to 0 as position 0 is valid.
        y = -1;//initialises as -1 so that it doesnt default to 0 as position 0 is valid.
        r = 0;
    }

    public Coords(int newx, int newy, int ring = 0) { //can create a coords class with specified values
        x = newx;
        y = newy;
        r = ring;
    }

    public void Clear() { //used to clear the values from a class.
        // Clear sets 0, not the -1 unset marker, so a cleared Coords reads as position (0,0),
        // which is valid.
        x = 0;
        y = 0;
        r = 0;
    }
}
