/*
 * Integer codes naming the kinds of action a combat move can be.
 */
using UnityEngine;

public class CombatMoveDefs
{
    public const int TYPE_MOVE = 1;
    public const int TYPE_ATTACK = 2;
    public const int TYPE_SKILL = 3;
    public const int TYPE_DEFEND = 4;
    public const int TYPE_ITEM = 5;
}
