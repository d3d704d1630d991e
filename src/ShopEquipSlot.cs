/*
 * Shows one equipment row in the shop. PutItem labels the body part and hides the icon,
 * background, name and info button, then shows them again only if the slot holds an item,
 * optionally at reduced alpha. ClickInfo hands the stored slot to the shop window for its detail
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopEquipSlot : MonoBehaviour 
{
    public GameObject Ptr_MapEngine;
    public GameObject Ptr_ShopWindow;
    public GameObject Ptr_ItemInfoWindow;

    public GameObject IconBG;
    public GameObject Icon;
    public GameObject Name;
    public GameObject BPart;
    public GameObject Info_Btn;

    private ItemSlotClass Ptr_Item;

    public void PutItem(ItemSlotClass Ptr_I, string bodypart, bool fadedtext, bool info)
    {
        BPart.GetComponent<Text>().text = bodypart;
        // Hiding everything first means an empty slot shows only the body part label, with nothing
        // left over from the previous item.
        IconBG.SetActive(false);
        Info_Btn.SetActive(false);
        Icon.SetActive(false);
        Name.SetActive(false);

        Ptr_Item = Ptr_I;
        if(Ptr_Item.IsEmpty() == false)
        {
            IconBG.SetActive(true);
            // The info button appears only when the caller asks for it and the slot is not empty.
            Info_Btn.SetActive(info);
            Icon.SetActive(true);
            Name.SetActive(true);

            Icon.GetComponent<Image>().sprite = Ptr_ItemInfoWindow.GetComponent<ItemInfoWindow>().GetIconForItem(Ptr_Item.item);
            Name.GetComponent<Text>().text = Ptr_Item.item.name;
            // Faded drawing uses alpha 150 of 255 on name, icon and background; the else branch
            // restores full alpha because a reused row may have been faded.
            if(fadedtext == true)
            {
                Name.GetComponent<Text>().color = new Color32(255, 255, 255, 150);
                Icon.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
                IconBG.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
            }
            else
            {
                Name.GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                Icon.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                IconBG.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }
        }
    }

    public void ClickInfo()
    {
        Ptr_ShopWindow.GetComponent<ShopWindow>().OpenEquippedItemInfo(Ptr_Item);
    }
}
