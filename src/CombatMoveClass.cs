/*
 * Holds the data for one combat move; both coordinates default to (-1, -1, 0) until set.
 */
#pragma warning disable 618
using UnityEngine;
using UnityEngine.UI;

public class CombatMoveClass
{
	public int type;
	public SpellInfoClass spell;
	public Coords hex = new Coords(-1, -1, 0);
	public Coords target = new Coords(-1, -1, 0);
	public int rating;
	public int positioning;
	public bool useless;
}
