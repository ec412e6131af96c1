/*
 * While the dungeon-romping game state is on the stack, builds a pedestal struct for the
 * configured offering and instantiates it in the current room without a network insert. It returns
 * false otherwise.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_SpawnPedestal : DevCommand
	{
		[Header("DevCommand: Spawn Pedestal")]
		public OfferingID offeringID;

		public override string Name
		{
			get
			{
				return
					New.StringBuilder(GetString("DevCommand_SpawnPedestal"))
					.AddColonAndSpace()
					.Add(offeringID.OfferingProfile().Name)
					.ToString()
					;
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack) { return false; }
			
			PedestalStruct pedestalStruct = CreatePedestalStruct(offeringID, game.currentGameStruct);
			bool doNetworkInsert = false;
			game.dungeonRoom.InstantiateDungeonRoomObjectFromStruct(pedestalStruct, doNetworkInsert);
			return true;
		}

		/// <summary>
		/// Static, so it reads Game.Global rather than instance fields. It places the pedestal at
		/// the vector GetClosestVectorToPosition returns for the first active human player and
		/// rolls a random curse from the game struct to pair with the offering. The net ID is zero
		/// and spawnedOnFloor is false.
		/// </summary>
		public static PedestalStruct CreatePedestalStruct(OfferingID offeringID, GameStruct gameStruct)
		{
			Vector2 spawnPosition = Game.GetClosestVectorToPosition(Game.Global.activeHumanPlayers[0].creature.body.transform.position);
			DungeonRoomStruct roomStruct = gameStruct.CurrentDungeonRoomStruct;
			Curse curseID = gameStruct.RollRandomCurseForPedestal(Game.Global.seedFactory_generic);
			OfferingStruct offeringStruct = new OfferingStruct(offeringID, curseID.ID);
			NetID netID = NetID.zero;
			bool spawnedOnFloor = false;
			
			PedestalStruct pedestalStruct = new PedestalStruct(spawnPosition, roomStruct, offeringStruct, netID, spawnedOnFloor);

			return pedestalStruct;
		}
	}
}
