using UnityEngine;

/// <summary>
/// Unit flags, skill ids and the kill damage type that CombatEngine reads through a unit's
/// Ptr_ShapeShift.
/// </summary>
public static class ShapeShifter
{
	public const int FLAG_BOSSMUSIC = UnitClass.FLAG_BOSS;
	public const int FLAG_ALIVE = UnitClass.FLAG_ALIVE;
	public const int FLAG_COWARDLYBOSS = UnitClass.FLAG_COWARDLYBOSS;
	public const int FLAG_GUARD = UnitClass.FLAG_AUTOMATED;

	// Trained at the start of each turn: the turn-order skill
	public const int SKILLTYPE_CONCENTRATION = SkillLUTClass.SPEED;

	// Damage type for an outright kill
	public const int DIE_KILLED = EffectsClass.DAMAGE_SPECIAL;
}
