/*
 * Carries every player through a waypoint. When the state is added, each creature starts its
 * waypoint fade-out and a timer begins. When that timer ends, Update starts a room transition and
 * disables itself. The new room must then call OnRoomIsReady, which starts each creature's drop-in
 * animation and a shorter timer. When that timer ends, the state leaves the stack, and
 * OnRemovedFromStack removes the UsingWaypoint creature state from every player's creature.
 * waypointStruct must be set before the state is added.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2 {
	
	public class GameState_UsingWaypoint : GameState {
		
		
		[Header("Assigned @ Runtime")]
		
		public WaypointStruct waypointStruct;
		public UsingWaypointState state;
		public Timer timer=new Timer();
		/// <summary>
		/// This flag makes OnRoomIsReady act only once for each use of the waypoint.
		/// </summary>
		[SerializeField]bool waitingToRevealCreatures;

		public override void OnAddedToStack()
		{
			waitingToRevealCreatures=true;
			state=UsingWaypointState.FadingOutCreature;
			FadeCreatures(SpriteFlasherMode.FadeOut);
		}
		void FadeCreatures(SpriteFlasherMode flasherMode)
		{
			foreach(KeyValuePair<NetID,PlayerStruct> entry in game.currentGameStruct.netIDDatabase.playerStructs)
			{
				var creatureStruct=entry.Value.CreatureStruct;
				if(flasherMode==SpriteFlasherMode.FadeOut)
				{
					var creatureState=CreatureState.AffectCreature(db2.creatureState_usingWaypoint,creatureStruct.creature,-1);
					((CreatureState_UsingWaypoint)creatureState).StartAnimation();
					// The sound plays inside the loop, so it plays once for each player.
					db2.waypointTransitionSoundProfile.PlaySoundEffect();
				}
				else if(flasherMode==SpriteFlasherMode.FadeIn)
				{
					var creatureState=creatureStruct.creature.GetCreatureState_UsingWaypoint();
					creatureState.StartDroppingAnimation();
				}
			}
			if(flasherMode==SpriteFlasherMode.FadeOut)
			{
				// The room transition starts at 75% of the creature animation; for example, a 2
				// second animation gives 1.5 seconds.
				timer.SetNewDuration(CreatureState_UsingWaypoint.TotalDuration*0.75f);
			}
			else if(flasherMode==SpriteFlasherMode.FadeIn)
			{
				// The fade-in waits one fifth of the waypoint flare's duration before leaving the
				// stack.
				timer.SetNewDuration(db2.prefab_waypointFlare.duration*0.2f);
			}
			enabled=true;
		}
		public void OnRoomIsReady()
		{
			if(waitingToRevealCreatures)
			{
				waitingToRevealCreatures=false;
				state=UsingWaypointState.FadingInCreature;
				FadeCreatures(SpriteFlasherMode.FadeIn);
			}
		}

		void Update()
		{
			switch(state)
			{
				case UsingWaypointState.FadingOutCreature:
				{
					if(!timer.IsDone) break;
					ushort roomNumber;
					var connectedWaypointStruct=waypointStruct.ConnectedWaypointStruct;
					// The target is the connected waypoint's room if there is one; otherwise it is
					// the first room of a nonzero sequence.
					if(connectedWaypointStruct!=null)
					{
						roomNumber=connectedWaypointStruct.ParentDungeonRoomStruct.roomNumber;
					}
					else if(waypointStruct.sequenceID!=0)
					{
						roomNumber=game.currentGameStruct.GetFirstDungeonRoomParamsForSequence(waypointStruct.sequenceID).roomNumber;
					}
					else
					{
						Debug.LogError("ERROR: targetRoomNumber is null");
						return;
					}
					game.dungeonRoomTransitioner.BeginTransitioningToRoom(waypointStruct.netID,roomNumber,LoadingSpeed.Regular,true,false);
					// Update stays off while the room loads, and FadeCreatures re-enables it from
					// OnRoomIsReady.
					enabled=false;
					break;
				}
				case UsingWaypointState.FadingInCreature:
				{
					if(timer.IsDone)
					{
						enabled=false;
						RemoveFromStack();
					}
					break;
				}
			}
		}
		public override void OnRemovedFromStack()
		{
			foreach(var entry in game.currentGameStruct.netIDDatabase.playerStructs)
			{
				entry.Value.CreatureStruct.creature.RemoveCreatureState(CreatureStateID.UsingWaypoint);
			}
		}
	}
}
