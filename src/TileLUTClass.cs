/*
 * Gives access to tile sprites by number, using the child order of the Tiles/TileObjs resource.
 * Init loads that resource once and assigns a shared material to every child; GetTileSprite then
 * returns the sprite of the t-th child.
 */
using UnityEngine;

public class TileLUTClass
{
    private GameObject TileObj;
    private bool initialized;

    public TileLUTClass()
    {
        
    }

    public void Init(Material TileMaterial)
    {
        if (initialized == true) { return; }
        TileObj = (GameObject)Resources.Load("Tiles/TileObjs", typeof(GameObject));
        if (TileObj == null)
        {
            Debug.Log("Cant find TileObjs");
            return;
        }

        // initialized is set only after a successful load, so a failed Init can be called again.
        initialized = true;

        Debug.Log("TileLUTClass Init total tiles = " + TileObj.transform.childCount);

        foreach (Transform child in TileObj.transform) 
        {
            child.GetComponent<Renderer>().sharedMaterial = TileMaterial;
        }
    }

    public Sprite GetTileSprite(int t)
    {
        if (initialized == false)
        {
            Debug.Log("TileLUTClass::GetTileSprite() TileLUT Class NOT initialized, returning");
            return null;
        }
        // The tile number is the child's position under TileObjs, so reordering the children
        // changes which sprite each number returns.
        GameObject Ptr_T = TileObj.transform.GetChild(t).gameObject;

        return Ptr_T.GetComponent<SpriteRenderer>().sprite;
    }
    
}
