using UnityEngine;

/// <summary>
/// Skill kinds as SkillLUTClass.SkillInfo.type values, and the skill that powers items used.
/// </summary>
public static class Skills
{
	public enum SkillType
	{
		NORMAL = SkillLUTClass.TYPE_SPELL_MAP,
		COMBAT = SkillLUTClass.TYPE_SPELL_COMBAT
	}

	public enum PrimarySkillType
	{
		ARTISAN = SkillLUTClass.ALCHEMY
	}
}
