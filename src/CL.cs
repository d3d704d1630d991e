using UnityEngine;

/// <summary>
/// Skill ids (SkillLUTClass) with special rules: MELEE is the melee weapon skill, whose range is
/// the weapon's.
/// </summary>
public static class CL
{
	public enum SKILL
	{
		MELEE = SkillLUTClass.CLEAVE
	}
}
