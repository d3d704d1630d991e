using UnityEngine;

/// <summary>
/// Sounds (SoundClass ids) that UnitAttackClass plays for a skill attack.
/// </summary>
public static class Actions
{
	public const int HEALED = 26;
	public const int IL_TAKEHIT = 27;
	public const int YELLING = 52;
	public const int THROWING = 53;
}
