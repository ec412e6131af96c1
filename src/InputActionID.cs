/*
 * Byte input action identifiers numbered by declaration order from Null at 0, grouped by the input
 * devices they serve. Inserting a member shifts every later implicit value, so new actions go at
 * the end.
 */
using UnityEngine;
using InControl;

namespace Tallowmere2
{
	public enum InputActionID : byte
	{
		Null, 

		// Keyboard/mouse + gamepad
		Creature_Jump,
		/// <summary>
		/// Creature_Jump takes 1, so this is 2.
		/// </summary>
		Creature_MoveWest,
		Creature_MoveEast,
		Creature_Attack,
		Creature_RaiseShield,
		Creature_Interact,

		// Keyboard/mouse
		Creature_ToggleInventoryMenu,
		/// <summary>
		/// Follows Creature_ToggleInventoryMenu at 7, so this is 8.
		/// </summary>
		ToggleMainMenu,
		Menus_MoveUp,
		Menus_MoveDown,
		Menus_GoBack,
		Menus_GoForward,
		ToggleDevConsole,
		DungeonRoomEditor_MoveUp,
		DungeonRoomEditor_MoveDown,
		DungeonRoomEditor_MoveLeft,
		DungeonRoomEditor_MoveRight,
		DungeonRoomEditor_ZoomIn,
		DugeoonRoomEditor_ZoomOut,
		QuickSave,
		QuickLoad,

		// Gamepad only
		Creature_QuickHeal,
		/// <summary>
		/// Follows Creature_QuickHeal at 22, so this is 23.
		/// </summary>
		ItemGrid_Show,
		ItemGrid_Up,
		ItemGrid_Down,
		ItemGrid_Left,
		ItemGrid_Right,
		Creature_EquipPreviousItem,
		Creature_EquipNextItem,
		ToggleDevBar,
		DevBar_MoveUp,
		DevBar_MoveDown,
		DevBar_Execute,
		Creature_UseSpecial, 

		// 1.0.1b:
		Chat_OpenPanel, 

		// 1.1.0:
		Menus_Confirm_SmallA, 
		Menus_Confirm_SmallB, 
		Menus_NavigateLeft, 
		Menus_NavigateRight,

		// 1.2.0
		Menus_NPC_ConfirmMain = 42, 
		/// <summary>
		/// Follows the explicit 42, so it is 43; 40 and 41 have no member.
		/// </summary>
		Menus_NPC_ConfirmSecondary,

		// 1.5.0++
		Menus_TabNext, 
		Menus_TabPrevious,
		Menus_Refresh,

		// 2022++
		ToggleControlsPanel,
	}
}
