using UnityEngine;

/// <summary>
/// Start of each group in CombatEngine.SpecialEffects; the static effects start at 0.
/// </summary>
public static class PrefabLUTOffset
{
	public const int STATIC = 0;
}
