using UnityEngine;

/// <summary>
/// Codes for the map parties (PartyClass): AI kinds, goals, actions, goal priority, alignments,
/// directions from the player, and the unit flags PartyClass tests.
/// </summary>
public static class GlobalHelp
{
	// PartyClass.AI: 0 = standstill 1 = random 2 = aggro
	public const int PARTY_AI_STANDSTILL = 0;

	// PartyClass.alignment: 0 = friend 1 = neutral 2 = enemy
	public const int PARTY_ALIGNMENT_FRIENDLY = 0;
	public const int PARTY_ALIGNMENT_NEUTRAL = 1;
	public const int PARTY_ALIGNMENT_ENEMY = 2;

	// PartyGoalClass.type; 0 is what ClearGoal and a new goal hold
	public const int PARTY_GOAL_NONE = 0;
	public const int PARTY_GOAL_CHECKEVENT = 1;
	public const int PARTY_GOAL_GOTO = 2;
	public const int PARTY_GOAL_APPROACH = 3;
	public const int PARTY_GOAL_MEET = 4;

	// PartyActionClass.type; 1 is the one-second pause the check-event goal queues
	public const int PARTY_ACTION_MOVE = 2;
	public const int PARTY_ACTION_CHECK_EVENT = 3;
	public const int PARTY_ACTION_MAP_MEET = 4;

	public const int PARTY_PRIORITY_LOW = 1;

	// Side of the player a party stands on, as CombatEngine.DIRECTION_*
	public const int DIR_NONE = -1;
	public const int DIR_UP = CombatEngine.DIRECTION_UP;
	public const int DIR_RIGHT = CombatEngine.DIRECTION_RIGHT;
	public const int DIR_DOWN = CombatEngine.DIRECTION_DOWN;
	public const int DIR_LEFT = CombatEngine.DIRECTION_LEFT;

	public const int UNIT_FLAG_ALIVE = UnitClass.FLAG_ALIVE;
	public const int UNIT_FLAG_PLAYER = UnitClass.FLAG_ALLY;
}
