using UnityEngine;

/// <summary>
/// SoundClass sound ids used by BackpackWindow.
/// </summary>
public static class GlobalsClass
{
	public enum Sound
	{
		CANCEL = 8,
		ESC = 12,
		COMBATKILL = 16
	}
}
