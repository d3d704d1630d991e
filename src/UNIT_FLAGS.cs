using UnityEngine;

/// <summary>
/// Unit flag tested by CombatEventSystem. DEAD is the alive bit: a unit is dead when it is off.
/// </summary>
public static class UNIT_FLAGS
{
	public const int DEAD = UnitClass.FLAG_ALIVE;
}
