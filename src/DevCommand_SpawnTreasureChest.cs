/*
 * While the dungeon-romping game state is on the stack, has the loot factory build a treasure
 * chest struct holding one item. The chest is instantiated in the current room near the first
 * active human player. The item's profile comes from the prefab when one is set, otherwise from
 * the simple item profile, and an optional vessel extension can be added.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_SpawnTreasureChest : DevCommand
	{
		[Header("Chest")]
		public InventoryItem itemPrefab;
		public Element element;

		[Header("OPTIONAL")]
		public InventoryItemProfile simpleItemProfile;
		
		[Header("OPTIONAL - VESSEL EXTENSION")]
		public VesselExtension vesselExtension;

		public override string Name
		{
			get
			{
				StringBuilder stringBuilder = New.StringBuilder(GetString("DevCommand_SpawnTreasureChest"));

				// Same order as execution: the prefab's generic name for the element, else the
				// vessel potion name, else the simple profile's name. With neither item set, only
				// the prefix remains.
				if (itemPrefab)
				{
					stringBuilder.AddColonAndSpace().Add(itemPrefab.profile.GetGenericName(element));
				}
				else if (simpleItemProfile)
				{
					stringBuilder.AddColonAndSpace();

					if (vesselExtension)
					{
						stringBuilder.Add(vesselExtension.PotionName);
					}
					else
					{
						stringBuilder.Add(simpleItemProfile.GetGenericName(null));
					}
				}
				return stringBuilder.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack) { return false; }
			
			Vector2 spawnPosition = Game.GetClosestVectorToPosition(game.activeHumanPlayers[0].creature.body.transform.position);
			// With neither field set, a null profile is passed on.
			InventoryItemProfile inventoryItemProfile = itemPrefab ? itemPrefab.profile : simpleItemProfile;
			VesselExtensionID vesselExtensionID = vesselExtension ? vesselExtension.id : VesselExtensionID.Null;

			// Used as both the level and the number of rooms the chest can be opened without being
			// destroyed. For example, 0 rooms reached gives 1 for both.
			ushort numberOfRoomsTillLootRollIsReRolled = game.currentGameStruct.HighestRoomNumberReached;
			if (numberOfRoomsTillLootRollIsReRolled < 1) { numberOfRoomsTillLootRollIsReRolled = 1; }

			bool createItem;
			bool lockItemToRoomNumber;
			bool allowAlterant;
			// Vessel items turn off createItem and the room-number lock, and all other items keep
			// both on. allowAlterant is true either way.
			if (simpleItemProfile && simpleItemProfile.IsForVessel)
			{
				createItem = false;
				lockItemToRoomNumber = false;
				allowAlterant = true;
			}
			else
			{
				createItem = true;
				lockItemToRoomNumber = true;
				allowAlterant = true;
			}

			// creatureLevelOverride gets the unraised HighestRoomNumberReached, which can still be
			// 0, unlike the level argument.
			DungeonRoomObjectStruct_TreasureChest treasureChestStruct =
				game.lootFactory.CreateTreasureChestStructWithItem(
					game.dungeonRoom.CurrentDungeonRoomStruct,													// dungeonRoomStruct
					game.seedFactory_generic,																	// seeder
					spawnPosition,																				// floorPosition
					inventoryItemProfile,																		// inventoryItemProfile
					element,																					// element
					numberOfRoomsTillLootRollIsReRolled,														// level
					numberOfRoomsTillLootRollIsReRolled,														// numberOfRoomsChestCanBeOpenedWithoutBeingDestroyed
					createItem,																					// createItem
					lockItemToRoomNumber,																		// lockItemToRoomNumber
					allowAlterant,																				// allowAlterantIfNotVesselItem
					NetID.zero,																                // lastHitNetID
                    0,                                                                                          // lastHitControlIndex
					game.currentGameStruct.HighestRoomNumberReached,											// creatureLevelOverride
					RarityTierComboID.Null,                                                                     // rarityTierComboOverride
					vesselExtensionID																			// vesselExtensionID
				);
			
			game.dungeonRoom.InstantiateDungeonRoomObjectFromStruct(treasureChestStruct, false);
			return true;
		}
	}
}
