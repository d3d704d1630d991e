/*
 * Fills one hire-list row from a unit: sprite, name, level, hire cost and fee. Each frame it
 * watches the game engine's walk frame, and when that changes it swaps the sprite to the
 * lookup-table entry at graphic plus that frame, which animates the portrait.
 */
using UnityEngine;
using UnityEngine.UI;

public class MercSlotClass : MonoBehaviour 
{
    public GameObject Ptr_MapEngine;
    public GameObject Ptr_GameEngine;
    public GameObject Ptr_Sprite;
    public GameObject Ptr_Name;
    public GameObject Ptr_Level;
    public GameObject Ptr_Cost;
    public GameObject Ptr_Percent;

    private int currentframe;
    private int graphic;

	public void Load(UnitClass Ptr_U, int g)
    {
        graphic = g;
        Ptr_Sprite.GetComponent<Image>().sprite = Ptr_MapEngine.GetComponent<MapEngine>().UnitObjLUT[graphic].GetComponent<SpriteRenderer>().sprite;
        Ptr_Name.GetComponent<Text>().text = Ptr_U.name;
        Ptr_Level.GetComponent<Text>().text = "等级" + Ptr_U.level.ToString();
        Ptr_Cost.GetComponent<Text>().text = Ptr_U.GetCostToHire().ToString();
        Ptr_Percent.GetComponent<Text>().text = "% " + Ptr_U.fee.ToString();
    }
	
    void Update()
    {
        int newframe = Ptr_GameEngine.GetComponent<GameEngine>().GFX_WalkFrame;
        if (currentframe != newframe)
        {
            currentframe = newframe;
            // For example, graphic 40 with walk frame 1 shows entry 41, so the table needs an
            // entry past the base index for every frame value.
            int tempframe = graphic + currentframe;
            Ptr_Sprite.GetComponent<Image>().sprite = Ptr_MapEngine.GetComponent<MapEngine>().UnitObjLUT[tempframe].GetComponent<SpriteRenderer>().sprite;
        }
	}
}
