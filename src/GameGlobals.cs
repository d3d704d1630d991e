/*
 * Compile-time switches for debug and platform features, plus the build and save-format version
 * numbers.
 */
using UnityEngine;

public class GameGlobals 
{
	public const bool MQ3GUI = false;
	public const bool Auto_Win = false;
	public const bool Show_BHexNumbers = false;
	public const bool Debug_Mode = false;
	public const bool Steam_Enabled = true;
	public const int Version = 127; 
	public const int SaveVersion = 127;
	public const int Steam_AppID = 0;
}
