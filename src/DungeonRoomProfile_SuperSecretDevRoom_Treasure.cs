/*
 * Builds a showcase room entered from a west corridor at (0,0), with a gold pot next to it. Beyond
 * that, each weapon profile in db2.itemProfileGroup_weapons gets its own row of open chests, one
 * chest per name/element pair per rarity. A final row holds one pedestal per curse. Rows step down
 * by two from a base vector at (3,0), and every placed object also adds a wall vector at its cell.
 * One LootRollParams value is reused, with its forced profile, element and rarity-tier combo
 * overwritten before each chest is created from gameStruct.seedFactory_itemRolling.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomProfile_SuperSecretDevRoom_Treasure : DungeonRoomProfile
	{

		protected override void _PopulateStructsWithStuff(GameStruct gameStruct, NetworkedRoomStructBlob blob, DungeonRoomParams roomParams)
		{

			//	--------- SETUP ---------

			var netIDDatabase = gameStruct.netIDDatabase;
			var roomStruct = blob.roomStruct;

			ushort highestRoomNumberReached = gameStruct.HighestRoomNumberReached;
			ushort roomNumber = roomParams.roomNumber;

			var seedFactory = gameStruct.seedFactory_itemRolling;

			//	--------- CORRIDOR ---------

			Vector2 corridorSpawnVector = Vector2.zero;

			var corridorStruct = new CorridorStruct(DungeonRoomObjectID.CorridorWest, corridorSpawnVector);
			corridorStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
			blob.objectStructs.Add(corridorStruct);

			//	--------- POT OF GOLD (x2) ---------
			{
				Vector2 spawnVec = corridorSpawnVector.Plus(1,0);
				var potStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Pot_Spooky_Gold, spawnVec);
				blob.objectStructs.Add(potStruct);

				// The pot's cell (1,0) and the next cell (2,0) become walls, which fills the space
				// between the corridor and the treasure base at (3,0).
				roomStruct.AddWallVector(spawnVec);
				roomStruct.AddWallVector(spawnVec.Plus(1,0));
			}

			//	--------- TREASURE ROOM ---------

			Vector2 treasureRoomBaseVector = corridorSpawnVector.Plus(3, 0);
			roomStruct.AddWallVector(treasureRoomBaseVector);

			LootRollParams lootRollParams = LootRollParams.Basic;
			lootRollParams.luckChance = gameStruct.AverageLuckForParty;
			// Min and max are both the current room number, so every roll is pinned to this room.
			lootRollParams.minRoomNumber = roomNumber;
			lootRollParams.maxRoomNumber = roomNumber;
			lootRollParams.highestRoomNumberReached = highestRoomNumberReached;

			int yy = 0;

			//	--------- ALL WEAPONS ---------
			InventoryItemProfileGroup weaponProfileGroup = db2.itemProfileGroup_weapons;
			for(int i = 0; i < weaponProfileGroup.itemProfiles.Length; i++)
			{
				// Weapon rows sit two apart: i = 0 uses row 0, i = 1 uses row -2 and i = 2 uses
				// row -4.
				yy = -i * 2;
				// Each row below the first also walls the base column at yy and at the row in
				// between, for example (3,-1) and (3,-2) when i = 1.
				if(yy < 0)
				{
					roomStruct.AddWallVector(
						treasureRoomBaseVector.Plus(0, yy + 1)
					);
					roomStruct.AddWallVector(
						treasureRoomBaseVector.Plus(0, yy)
					);
				}

				var weaponProfile = weaponProfileGroup.itemProfiles[i];
				// xx restarts per weapon rather than per name pair, so all chests of one weapon
				// share a row. For example, 2 pairs × 4 rarities fill x offsets 1 to 8.
				int xx = 1;

				for(int nameIndex = 0; nameIndex < weaponProfile.itemNameElementPairs.Length; nameIndex++)
				{
					var nePair = weaponProfile.itemNameElementPairs[nameIndex];
					lootRollParams.forceItemProfile = weaponProfile;
					lootRollParams.forceElement = nePair.element;

					var tier = db.itemTier_1;

					for(int rarityIndex = 0; rarityIndex < db.rarities.Count; rarityIndex++)
					{
						// Rarity IDs are taken as 1-based, so index 0 looks up ID 1. Every chest
						// uses db.itemTier_1.
						var rarityID = rarityIndex + 1;
						var rarity = db.GetRarityByID(rarityID);
						var rtcID = db.GetRarityTierComboID(tier, rarity);
						lootRollParams.forceRarityTierComboID = rtcID;


						var vec = treasureRoomBaseVector.Plus(xx, yy);
						var treasureChestStruct = game.lootFactory.CreateTreasureChestStructWithItem(roomStruct, seedFactory, vec, lootRollParams);
						treasureChestStruct.chestState = TreasureChestState.Open;
						blob.objectStructs.Add(treasureChestStruct);

						roomStruct.AddWallVector(
							treasureRoomBaseVector.Plus(xx,yy)
						);

						xx++;
					}
				}
			}

			//	--------- ALL CURSES ---------
			yy = yy - 2;

			// The curse row sits two rows below the last weapon row, or at -2 if the weapon group
			// is empty.
			roomStruct.AddWallVector(
				treasureRoomBaseVector.Plus(0, yy)
			);
			roomStruct.AddWallVector(
				treasureRoomBaseVector.Plus(0, yy + 1)
			);

			var curses = db.list_curses;
			for(int i = 0; i < curses.Count; i++)
			{
				var curse = curses[i];
				int xx = i + 1;

				Vector2 vec = treasureRoomBaseVector.Plus(xx,yy);
				var offeringID = db.GetRandomOfferingGroup(seedFactory).GetRandomOfferingProfile(seedFactory).offeringID;
				// This roll draws from game.seedFactory_generic, not from the item-rolling factory
				// used for the offering. When LuckyRoll(50) returns true, the pedestal gets
				// CurseID.Null instead of this curse.
				var curseID = game.seedFactory_generic.LuckyRoll(50) ? CurseID.Null : curse.ID;
				var offeringStruct = new OfferingStruct(offeringID, curseID);
				var netIDItem = NetID.zero;
				bool bankrupt = false;

				var pedestalStruct = new PedestalStruct(vec, roomStruct, offeringStruct, netIDItem, bankrupt);
				blob.objectStructs.Add(pedestalStruct);

				roomStruct.AddWallVector(
					treasureRoomBaseVector.Plus(xx,yy)
				);
			}

			//
			//	Import blob.
			//
			netIDDatabase.ImportRoomBlob(blob);
		}
	}
}
