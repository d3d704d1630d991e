///<summary>
///BagClass contains a list of all ItemSlots that a bag actually carries.
///
///</summary>

using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BagClass {

	public List <ItemSlotClass> itemlist = new List <ItemSlotClass> ();


	public BagClass (){}
	
	
	
	//gives the player's starting items
	public void SetPlayerStartItems (){
		
		ItemSlotClass temp = new ItemSlotClass ();
		temp.Put_Item (2, 1, 1, 5, false, 5);
		AddItem (temp);
		
		temp = new ItemSlotClass ();
		temp.Put_Item (2, 1, 3, 1, false, 5);
		AddItem (temp);
		
		temp = new ItemSlotClass ();
		temp.Put_Item (2, 1, 4, 1, false, 5);
		AddItem (temp);
		
	}
	
	///<summary>
	///AddItem adds the item (possibly multiple copies) to a bag. Special attribute
	///given to the parameters allows this function to test item equality or add it
	///to an existing bag element if it can stack (such as coins, money, resources...)
    
    ///int num lets you choose the number of items added to the bag:
    ///either the item's current number
    ///or a number less than the quantity held by the item
	///</summary>
	
	///<parameter name = "complete_item">This parameter is an item class that's the complete item,
	///including name, id, type, weight, flags and number ie Soulstone, Decay, Greater, Req_STR, Flag_Uses, 1</parameters>
	public void AddItem (ItemSlotClass item,int num=0, bool capat99=false){
        if (item.IsEmpty())
            return;

        //handle a num==0 as a flag to add all items in the stack
        if (num == 0)
            num = item.number;
        
        //if it's an unstackable item that needs to respect the cap...
        if (capat99 && CountItemsOfSameType(item) > 99 - num){
            return;
        }

        bool stacked = false;
        
        //search through bag for similar element
		for (int i = 0; i < itemlist.Count && ! stacked; i++){
            // Existing matching stacks are filled to 99 before any new slot is made; e.g. a stack
            // of 90 plus 25 becomes 99 with 16 left over.
            if (CanCombineItems(item.item, itemlist[i].item)) {
                if (itemlist[i].number + num <= 99) {
                    itemlist[i].number += num;
                    stacked = true;
                } else {
                    // stacked stays false here, so the loop goes on to the next matching stack
                    // with the reduced num.
                    num -= 99 - itemlist[i].number;
                    itemlist[i].number = 99;
                }
            }
        }
		
        // Leftovers go into new slots of at most 99 each; e.g. 250 becomes 99, 99 and 52.
        while (!stacked){
            if (num <= 99){
                ItemSlotClass newitem = new ItemSlotClass ();
                newitem.CopyItem (item, num);
                stacked=true;
                itemlist.Add (newitem);
            } else {
                ItemSlotClass newitem = new ItemSlotClass();
                newitem.CopyItem(item, 99);
                itemlist.Add(newitem);
                num -= 99;
            }
		}
	}
	
	///<summary>
	///RemoveItem removes the item (stacked or not) from the player inventory. 
	///</summary>
	///<parameter name = "ptr_item">a pointer to the itemslot, which is determined from the ItemClass returned from the select command</parameters>	
	///<parameter name = "number">the number that you want to remove from the ItemSlot (could be all, could be part)</parameters>	
	
	public void RemoveItem (ItemSlotClass ptr_item, int number){
        // Asking for more than the slot holds just empties it.
        if (number > ptr_item.number){
            number -= number - ptr_item.number;
            ptr_item.number=0;
        } else
            ptr_item.number -= number;
            
		// An emptied slot leaves the list, so indices of later slots shift down by one.
		if (ptr_item.number <= 0){
			itemlist.Remove (ptr_item);
		}
	}

    ///<summary>
    ///CountItemsOfSameType adds up the number of items in all bag entries that hold the same item
    ///</summary>
    public int CountItemsOfSameType (ItemSlotClass itm) {
		int count = 0;
		foreach (ItemSlotClass slot in itemlist){
            // Counts across all slots of the same item, whether or not it can stack.
            if (ItemClass.IsSameItem(slot.item, itm.item)) {
                count += slot.number;
            }
		}
        return count;
    }
	
	///<summary>
	///SwapItems changes the position of two itemesets
	///</summary>	
	public void SwapItems (ItemSlotClass ptr_item1, ItemSlotClass ptr_item2){
		int slotnum1 = itemlist.IndexOf (ptr_item1);
		int slotnum2 = itemlist.IndexOf (ptr_item2);

        //if the two items aren't in the bag; safety catch, nothing's been broken yet here.
		if (slotnum1 == -1 || slotnum2 == -1) {
			return;
		}
			
        // Stackable items of the same kind are merged instead of swapped, so the second slot may
        // vanish or keep the overflow.
        if (CanCombineItems(itemlist[slotnum1].item, itemlist[slotnum2].item)) {
			CombineItems (slotnum1, slotnum2);
		}else{
			//SWAP
			ItemSlotClass temp = itemlist [slotnum2];
			itemlist [slotnum2] = itemlist [slotnum1];
			itemlist [slotnum1] = temp;
		}
	}
	
	///<summary>
	///Determines whether two items in the bag can be combined based on their flags
	///</summary>
	public bool CanCombineItems (ItemClass i1, ItemClass i2){
	
		//items that cannot under any circumstances be stacked
		if (! i1.CanStack() || ! i2.CanStack()) {
			return (false);
		}
		
		//items that simply can't be stacked on top of each other without parameters
		//match. can stack, but they are different IDs. these include zones
		if (!ItemClass.IsSameItem (i1, i2)) {
			return (false);
		}
		
		return true;
	}
	
	///<summary>
	///Combines two item stacks together; if there's more than 99 items in a stack 
	///after combination, the original stack has 99 items and the new item slot
	///gets the rest. Note that items CANNOT currently have more than 99 items in one
	///stack, it simply breaks otherwise.
	///</summary>
	public bool CombineItems (int i1, int i2) {
		
		if (! CanCombineItems (itemlist [i1].item, itemlist [i2].item)) {
			return false;
		}
		

		//if they can both combine into 99 items without overflowing...
		if (itemlist[i1].number + itemlist[i2].number <= 99)  {  
			// The second slot is removed, so entries after i2 shift down by one.
			itemlist[i1].number += itemlist[i2].number;
			itemlist.RemoveAt (i2);
		} else { //there's leftovers because the item hit the 99 limit.
			// e.g. 80 and 50 gives 99 in i1 and 31 left in i2.
			itemlist[i2].number -= 99 - itemlist[i1].number;
			itemlist[i1].number = 99;
		}
		return true;
	}
	
	///<summary>
	///Call combineitems on all possible items, to compact a bag.
	///</summary>
	public void Clean () {
		int i,j;
		for (i=0; i < itemlist.Count; i++) {
			for (j=0; j < itemlist.Count; j++) {
				
				// CombineItems can remove entries inside the inner loop, so the list may have
				// shrunk below i.
				if (i!=j && i < itemlist.Count) {
					
					//CombineItems can and often will return false
					CombineItems (i,j);
				}
			}
		}
	}
	
		///<summary>
	///Call sort on bag to compact a bag, using the item class sort method.
	///</summary>
	
	public void Sort (){
		itemlist.Sort (delegate (ItemSlotClass p1, ItemSlotClass p2) {
			
				// Ties in sort order are broken by ID, so equal items end up next to each other
				// before Clean merges them.
				int comparedOrder = p1.item.GetSortOrder().CompareTo(p2.item.GetSortOrder());
				if (comparedOrder == 0)
					return p1.item.GetID().CompareTo(p2.item.GetID());
				return comparedOrder;
			});	
		
		//then it does the clean up operation
		Clean();
	}
	
}
