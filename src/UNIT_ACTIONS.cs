using UnityEngine;

/// <summary>
/// Unit argument of CombatEngine.SetPhase; NOTHING is its default, no unit.
/// </summary>
public static class UNIT_ACTIONS
{
	public const int NOTHING = -1;
}
