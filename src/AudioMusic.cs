using UnityEngine;

/// <summary>
/// MusicClass track ids.
/// </summary>
public static class AudioMusic
{
	public const int TRACK_08_DEFEAT = 7;
}
