/*
 * Shows a unit's active effects as a fixed pool of 15 text slots cloned from a template under the
 * list object. Load builds the pool once, binds the unit and refreshes. RefreshEffectsList then
 * hides every slot and shows again only those whose index the unit reports as active, filling in
 * text and color from the unit's effect data.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectsWindow : MonoBehaviour 
{
    public GameObject Ptr_EffectObj;   // object in the list
    public GameObject Ptr_List;          // the white list

    bool initialized;
    GameObject[] Effects;       // the final Effect list

    UnitClass Ptr_Unit;

    GameObject MakeEffectSlot(int num)
    {
        GameObject newnum = Instantiate(Ptr_EffectObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        newnum.name = "效果槽 -" + num.ToString();
        newnum.transform.SetParent(Ptr_List.transform);
        newnum.transform.localScale = new Vector3(1, 1, 1);
        newnum.SetActive(true);
        return newnum;
    }

    public void Load(UnitClass Ptr_U)
    {
        if (initialized == false)
        {
            initialized = true;
            // The slot index doubles as the effect index queried in RefreshEffectsList, so only
            // effects 0 to 14 can be shown.
            Effects = new GameObject[15];
            for (int i = 0; i < Effects.Length; i++)
            {
                Effects[i] = MakeEffectSlot(i);
                Effects[i].SetActive(true);
            }
        }

        Ptr_Unit = Ptr_U;
        RefreshEffectsList();
    }

    public void RefreshEffectsList()
    {
        // Load must have run first, because Effects stays null until the pool is built there.
        for (int i = 0; i < Effects.Length; i++)
        {
            Effects[i].SetActive(false);
            if(Ptr_Unit.Effects.HasEffect(i) == true)
            {
                Effects[i].SetActive(true);
                EffectsClass.EffectString es = Ptr_Unit.Effects.GetStringForEffect(i);
                Effects[i].GetComponent<Text>().text = es.text;
                Effects[i].GetComponent<Text>().color = es.color;
            }
        }
    }
}
