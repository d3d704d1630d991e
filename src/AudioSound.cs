using UnityEngine;

/// <summary>
/// SoundClass sound ids.
/// </summary>
public static class AudioSound
{
	public const int SELECT = 12;
	public const int CAMERASHUTTERCLICK = 12;
}
