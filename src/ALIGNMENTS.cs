using UnityEngine;

/// <summary>
/// CombatUnitClass.alignment values: HOMETOWN is the player's side.
/// </summary>
public static class ALIGNMENTS
{
	public const int HOMETOWN = 0;
}
