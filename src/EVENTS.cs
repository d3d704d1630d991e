/*
 * Integer codes, one for each kind of combat event, giving the event builders and the
 * CombatEventSystem dispatch a single shared numbering. As const ints they can be used directly as
 * switch case labels, and two codes with the same value could not be told apart.
 */
using UnityEngine;

/// <summary>
/// Combat-event codes that CombatEventSystem.Update dispatches on (CombatEventClass.type), matching
/// the literals the event builders write. 0 is left for Wait events, which set no type.
/// </summary>
public static class EVENTS
{
	public const int NONE = 0;
	public const int MOVE_UNIT_BY_COORD = 1;
	public const int CHANGE_PHASE = 2;
	public const int MOVE_UNIT_BY_UNIT_PIXEL = 3;
	public const int SET_UNIT_SPRITE = 4;
	public const int FREEZE_ANIM_UPDATE = 6;
	public const int DELETE_UNIT = 7;
	public const int SEL_AOE_HEX = 8;
	public const int SELECT_UNIT = 9;
	public const int CLEAR_HEX_COVER = 10;
	public const int SHOW_MOVE_AREA = 11;
	public const int HIGHLIGHT_VALID_TARGETS = 12;
	public const int CENTER_VIEW_ON_POS = 13;
	public const int SET_HEXLENSE_VISIBILITY = 14;
	public const int FLASH_HEXES = 15;
	public const int SET_HEXLENSE_COLOR = 16;
	public const int VIEW_SPELL_AREA_EFFECT = 17;
	public const int VIEW_SPELL_AREA_RANGE = 18;
	public const int UPDATE_UNIT_BARS = 19;
	public const int DISPLAY_RISING_TEXT = 20;
	public const int TINT_WHOLE_SCREEN_ENTER = 21;
	public const int TINT_WHOLE_SCREEN_EXIT = 22;
	public const int FLASH_WHOLE_SCREEN = 23;
	/// <summary>
	/// HexEffectClass has a matching pair of setups: InitStatic for an effect held on a hex or
	/// object after a delay, and InitMoving for one that flies through a list of positions.
	/// </summary>
	public const int HEX_EFFECT_STATIC = 24;
	public const int FINALIZE_SEL_AOE_HEX = 25;
	public const int CHANGE_HEX_COLOR = 26;
	public const int SET_UNIT_DETAILS_VISIBILITY = 27;
	public const int SET_UNIT_SPRITE_VISIBILITY = 28;
	public const int FLASH_TARGET_COLOR = 29;
	public const int HEX_EFFECT_MOVING = 30;
	public const int PLAY_SOUND = 31;
	public const int OPEN_UNIT_LEVEL_UP_WINDOW = 32;
	public const int MOVE_GRID_TO_POSOFFSET = 33;
	public const int DELETE_UNIT_FROM_COMBAT = 34;
	/// <summary>
	/// CombatDialogWindow.Load shows such a line by setting its Text and activating the window.
	/// </summary>
	public const int LOAD_CHAT = 35;
	public const int SHAKE_COMBAT_SCREEN = 36;
	public const int HEX_EFFECT_BOMBARDMENT = 37;
	public const int UPDATE_UNIT_BARS_FAKE = 38;
	public const int UNIT_SHAPESHIFT_ANIM = 39;
}
