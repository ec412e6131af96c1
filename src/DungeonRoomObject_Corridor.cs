/*
 * Corridor exit that checks every frame whether each living player's creature stands inside its
 * trigger box. When all of them do, it tells its CorridorStruct to move the players on. Online, a
 * creature without a local Player inside the box, while the first active human player's creature
 * is outside, shows a mini warning at most once per 2.75 seconds per player.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomObject_Corridor : DungeonRoomObject
	{
		[Header("Corridor")]
		public BoxCollider2D triggerBox;


		[Header("Assigned @ Runtime")]
		public CorridorStruct corridorStruct;
		public bool doingSkipRoom;

		public override DungeonRoomObjectStruct CreateObjectStructFromReader(NetDataReader reader) { return new CorridorStruct(reader); }
		public override bool MustBeGrounded { get { return true; } }
		protected virtual MiniWarningType MiniWarningType { get { return MiniWarningType.GenericRed; } }

		void Update()
		{
			if(game.dungeonRoomTransitioner.IsEnabled)
				return;

			// Outside the romping state the check is skipped, except that a set doingSkipRoom flag
			// allows exactly one pass and is then cleared.
			bool gameStateIsCorrect = (game.GameState == db.gameState_rompingThroughDungeon);
			if(!gameStateIsCorrect)
			{
				if(doingSkipRoom)
					doingSkipRoom = false;
				else
					return;
			}

			bool playersAreAlive = (game.TotalHumanPlayers > 0);
			if(playersAreAlive)
			{
				var gameStruct = game.currentGameStruct;
				var netIDDatabase = gameStruct.netIDDatabase;

				bool iAmOnline = device.IsOnline;
				bool allPlayersHaveEnteredArea = true;

				foreach(var pair in netIDDatabase.playerStructs)
				{
					var thisPlayerStruct = pair.Value;
					var creatureStruct = thisPlayerStruct.CreatureStruct;

					// Dead creatures lock doors until they become alive again.
					if(creatureStruct == null || !creatureStruct.IsAlive) { allPlayersHaveEnteredArea = false; break; }

					var creature = creatureStruct.creature;

					var bounds = triggerBox.bounds;
					if(creature && bounds.Contains(creature.body.centerPoint.position))
					{
						if(iAmOnline && !creature.player)
						{
							Timer timer = thisPlayerStruct.timer_enteredCorridorTrigger;
							if(!timer.HasDuration || timer.IsDone)
							{
								var localCreature = game.activeHumanPlayers[0].creature;

								if(localCreature && !bounds.Contains(localCreature.body.centerPoint.position))
								{
									timer.SetNewDuration(2.75f);
									game.canvas_miniWarnings.ShowWarning(MiniWarningType, thisPlayerStruct);
								}
							}
						}
					}
					else
					{
						// Offline, one player outside settles the result, so the loop stops.
						// Online, it keeps going so that players waiting in the box still raise
						// warnings.
						allPlayersHaveEnteredArea = false;

						if(!iAmOnline)
							break;
					}
				}

				if(allPlayersHaveEnteredArea)
					corridorStruct.MakePlayersEnterCorridor();
			}
		}
	}
}
