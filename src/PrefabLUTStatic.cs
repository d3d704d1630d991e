using UnityEngine;

/// <summary>
/// Static effects in CombatEngine.SpecialEffects, counted from PrefabLUTOffset.STATIC: the burst
/// on a unit's own hex (as Defend) and the bless burst.
/// </summary>
public static class PrefabLUTStatic
{
	public const int DUST_AOE = 9;
	public const int TEXTFLIT = 17;
}
