using UnityEngine;

/// <summary>
/// Unit flag tested by CombatEventSystem: a unit is dead when ALIVE is off.
/// </summary>
public static class UNIT_FLAGS
{
	public const int ALIVE = UnitClass.FLAG_ALIVE;
}
