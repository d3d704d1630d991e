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
        // Clear sets the -1 unset marker, not 0, so a cleared Coords does not read as position (0,0),
        // which is valid.
        x = -1;
        y = -1;
        r = 0;
    }
}
