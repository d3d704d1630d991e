using UnityEngine;

/// <summary>
/// Combat phases that CombatEventSystem returns to, as CombatEngine.PHASE_* values.
/// </summary>
public static class PHASES
{
	public const int ALIGNMENT_TURN = CombatEngine.PHASE_ADVANCETIMETILLUNITTURN;
	public const int SELECTING_UNIT = CombatEngine.PHASE_UNITPRETURN;
}
