using UnityEngine;

/// <summary>
/// Item codes for the potion rewards of ResultsWindow: the potion item type, the potion kinds
/// (ItemClass.MakePotion cat: 1-3 common drops, 4 the scarce one, 5 the unique one) and the rare
/// chance passed to ItemSlotClass.Put_Item.
/// </summary>
public static class Item
{
	public const byte BOTTLE = 2;

	public const int COMMON = 1;
	public const int UNCOMMON = 2;
	public const int RARE = 4;
	public const int LEGENDARY = 5;

	public const int MAX_SOCKETS = 5;
}
