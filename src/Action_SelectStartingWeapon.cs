/*
 * Changes a player creature's character class, which swaps its starting weapon. Online, the change
 * is sent to the server as the creature's net ID and class ID; offline, SELECT_STARTING_WEAPON
 * applies it directly. That static method removes the current main item, sets the class on both
 * the prefab and the struct, equips a new starting weapon and records the class as last used.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_SelectStartingWeapon : Action
	{
		public CharacterClass characterClass;



		public Action_SelectStartingWeapon(CharacterClass newCharacterClass)
		{
			characterClass = newCharacterClass;
		}



		public override void ExecuteAction()
		{
			CreatureStruct creatureStruct = db2.gameState_usingQuasiModalCanvas.Player.creature.creatureStruct;

			//No change
			if (creatureStruct.characterClass == characterClass)
				return;

			if (device.IsOnline)
			{
				// The class ID is narrowed to ushort to fit the message struct.
				NetworkStruct_NetID_UShort messageStruct = new NetworkStruct_NetID_UShort(creatureStruct.netID, (ushort)characterClass.id);
				network.message_setCharacterClass2.SendToServer(messageStruct);
			}
			else
				SELECT_STARTING_WEAPON(creatureStruct, characterClass, NetID.zero);
		}

		public static WeaponStruct SELECT_STARTING_WEAPON(CreatureStruct creatureStruct, CharacterClass newCharacterClass, NetID forceExistingWeaponNetID)
		{
			//Destroy current item

			NetID currentWeaponNetID = creatureStruct.inventoryStruct.currentMainItemNetID;

			bool doDestroy = false;
			bool forceRemove = true;
			creatureStruct.inventoryStruct.RemoveItemNetID(currentWeaponNetID, creatureStruct, doDestroy, forceRemove);

			//New class
			creatureStruct.creaturePrefab.characterClass = newCharacterClass;
			creatureStruct.characterClass = newCharacterClass;

			//New starting item
			WeaponStruct weaponStruct = creatureStruct.CreateInsertAndEquipStartingWeaponStruct(Game.Global.seedFactory_generic, forceExistingWeaponNetID);

			//Set last used
			PlayerStruct playerStruct = creatureStruct.ParentPlayerStruct;
			// Creatures with no parent player skip the last-used update.
			if (playerStruct != null)
			{
				LastUsedPlayerInfo temp = playerStruct.lastUsedPlayerInfo;
				temp._characterClassID = newCharacterClass.id;
				playerStruct.lastUsedPlayerInfo = temp;
			}

			return weaponStruct;
		}
	}
}
