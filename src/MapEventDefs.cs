/*
 * Gives names to the integer codes that map events carry, so code that queues or dispatches events
 * can use a name instead of a bare number. The values run from 1 to 59 without a gap, then 71 and
 * 72. No two constants share a value, so each name picks out exactly one dispatch case. The class
 * holds only constants and keeps no state.
 */
using UnityEngine;

/// <summary>
/// Map-event codes that MapEventSystem.HandleEvents dispatches on (MapEventClass.type), matching
/// the literals other files queue. 27 (MapEventClass.Wait) is TYPE_LEVELUP, whose handler does
/// nothing, so a timed event just waits; an unknown type is deleted at once.
/// </summary>
public static class MapEventDefs
{
	/// <summary>
	/// Codes start at 1. Other files queue these values as plain literals, so renumbering a
	/// constant here would not change those literals: they would then reach a different handler, or
	/// be deleted as unknown.
	/// </summary>
	public const int TYPE_ENTERMAPANIM = 1;
	public const int TYPE_EXITMAPANIM = 2;
	public const int TYPE_LOADNEWMAP = 3;
	public const int TYPE_SETBLACKSCREENVISIBILITY = 4;
	public const int TYPE_SETMMCOVERVISIBILTY = 5;
	public const int TYPE_ENGINECYCLE = 6;
	public const int TYPE_SETENGINEFREEZE = 7;
	public const int TYPE_ENTERSHOP = 8;
	public const int TYPE_DIAG_OPENCHEST = 9;
	public const int TYPE_MAKEPARTYLEAVEMAP = 10;
	public const int TYPE_DIAG_READSIGN = 11;
	public const int TYPE_DIAG_DOORLOCKED = 12;
	public const int TYPE_DIAG_TALKTOPARTY = 13;
	public const int TYPE_NARRATION = 14;
	public const int TYPE_LOADWINDOW = 15;
	public const int TYPE_SETOBJECTACTIVE = 16;
	public const int TYPE_PLAYSOUND = 17;
	public const int TYPE_GUI_FADEIN = 18;
	public const int TYPE_GUISAVE = 19;
	public const int TYPE_BLACKOUTMM = 20;
	public const int TYPE_MM_FADEIN = 21;
	public const int TYPE_GUI_FADEOUT = 22;
	public const int TYPE_FLASHOBJECT = 23;
	public const int TYPE_POPPARTYBTNTEXT = 24;
	public const int TYPE_MM_REFRESHBARS = 25;
	public const int TYPE_MAPCOPYEFFECTSTATIC = 26;
	public const int TYPE_LEVELUP = 27;
	public const int TYPE_GUI_FIN_FOUT = 28;
	public const int TYPE_UNITWINDOW = 29;
	public const int TYPE_MUSICSTOP = 30;
	public const int TYPE_MUSICPLAY = 31;
	public const int TYPE_POPGUITEXT = 32;
	public const int TYPE_MMADDPARTY = 33;
	public const int TYPE_MMDELETEPARTY = 34;
	public const int TYPE_MAPMOVEPARTY = 35;
	public const int TYPE_MAPSETPARTYPOS = 36;
	public const int TYPE_MAPTILEEVENT = 37;
	public const int TYPE_BEGINBATTLE = 38;
	public const int TYPE_MM_OPENDOORSANDPORTALS = 39;
	public const int TYPE_GOTTREASURE = 40;
	public const int TYPE_LOADMAPEVENT = 41;
	public const int TYPE_SETWORLDPARTYPOS = 42;
	public const int TYPE_SCROLLWORLDPARTYPOS = 43;
	public const int TYPE_MMPARTYWALKEVENT = 44;
	public const int TYPE_SHAKEMAP = 45;
	public const int TYPE_FADEOUT = 46;
	public const int TYPE_DIAG_TALKTOGHOST = 47;
	public const int TYPE_MM_LOCKSCREEN = 48;
	public const int TYPE_UNLOCKSCREEN = 49;
	public const int TYPE_MM_SPLITPARTY = 50;
	public const int TYPE_DIAG_SWITCH = 51;
	public const int TYPE_MM_HIDEPLAYER = 52;
	public const int TYPE_WORLDMM_SHOWSKIPBTN = 53;
	public const int TYPE_PUTGUITEXT = 54;
	public const int TYPE_MM_EXPLOREWHOLEMAP = 55;
	public const int TYPE_MM_PARTYFADE = 56;
	public const int TYPE_FULLFLASH = 57;
	public const int TYPE_MM_SHOWFIRSTMAP = 58;
	public const int TYPE_GUIBACKGROUND_VISIBLE = 59;
	/// <summary>
	/// No constant here uses 60 through 70, so the two window-opening codes sit apart from the run
	/// that ends at 59.
	/// </summary>
	public const int TYPE_OPENUNITWINDOW = 71;
	public const int TYPE_OPENBACKPACK = 72;
}
