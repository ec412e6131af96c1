/*
 * Equips an inventory item on a given creature, then closes the context menu if it is open. The
 * shield and weapon view actions run it directly for self-managed items.
 */
using UnityEngine;

namespace Tallowmere2
{
	[System.Serializable]
	public class Action_Inventory_EquipItemStruct : Action
	{
		public InventoryItemStruct itemStruct;
		public CreatureStruct creatureStruct;

		public Action_Inventory_EquipItemStruct(InventoryItemStruct newItemStruct, CreatureStruct newCreatureStruct)
		{
			itemStruct = newItemStruct;
			creatureStruct = newCreatureStruct;
		}

		public override string Title { get => GetString("COMMON_Equip"); }

		public override void PrepRightPanelForMode()
		{
			bool viewingBackpackItemsBelongingToAnotherCreature = false;
			// Shown as the player's own item, never as another creature's backpack content.
			canvasMenu.PrepRightPanelForMode_InventoryItem(itemStruct, InventoryActionIntention.SelfManaging, viewingBackpackItemsBelongingToAnotherCreature);
		}

		public override string ConfirmText { get => Title; }

		public override void ExecuteAction()
		{
			// A null creature only logs a warning; nothing is equipped and the menu stays as it
			// is.
			if (creatureStruct == null)
			{
				Debug.LogWarning("WARNING: Action_Inventory_EquipItemStruct.ExecuteAction -- creatureStruct is null");
				return;
			}
			// Equips the item (acquiring it first if needed); only weapons and shields can be
			// equipped.
			creatureStruct.AcquireOrEquipInventoryItemStruct(itemStruct, equip: true, transferringFromOtherCreature: false);
			CanvasMenuItemPanel contextMenu = game.contextMenu;
			// The context menu check comes after equipping, so a missing menu still leaves the
			// item equipped.
			if (!contextMenu)
			{
				Debug.LogWarning("WARNING: Action_Inventory_EquipItemStruct.ExecuteAction -- contextMenu is null");
				return;
			}
			if (contextMenu.IsActive)
			{
				contextMenu.HideContextMenu();
			}
		}
	}
}
