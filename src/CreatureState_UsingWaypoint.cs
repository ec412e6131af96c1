/*
 * Animates a creature using a waypoint through states polled in Update. ShowingFlare spawns a
 * flare with a sound and swirls, aims the camera at the creature, then hides the body when its
 * timer ends. Dropping spawns a flare and plays the room's entrance sound. When its timer ends, it
 * reactivates the body and returns the state to the pool. Lifting lerps the body from positionA to
 * positionB and then moves to ShowingFlare. StartAnimation goes straight to ShowingFlare. Pooling
 * reactivates the body and resets to Null with the behaviour disabled.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class CreatureState_UsingWaypoint : CreatureState {

		//= constants =================================================================================

		private const float LiftDuration = 1f;
		public static float TotalDuration { get { return Database.Global.database2.prefab_waypointFlare.duration; } }

		//= classes ===================================================================================

		[Header("Using Waypoint")]

		public CreatureUsingWaypointState state;
		public Timer animationTimer = new Timer();
		public Vector2 positionA;
		public Vector2 positionB;

		[Header("Assigned @ Runtime")]

		public SoundEffectInstance raiseSoundInstance;

		//= methods ===================================================================================

		public const float AirPositionOffset = 0.3f;
 
		public void StartAnimation () {
			BeginState_ShowingFlare ();
		}

		private void CreateFlare () {
			Vector2 centerPoint = creature.body.centerPoint.position;
			// flare
			Instantiate (db2.prefab_waypointFlare, centerPoint, Quaternion.identity) .OnInstantiated ();

			// raise sound
			if (raiseSoundInstance) {
				// The reference is cleared after stopping, so a later CreateFlare cannot stop the
				// same instance a second time.
				raiseSoundInstance.StopPlaying ();
				raiseSoundInstance = null;
			}
			
			// blip sound
			db2.waypointBlipSoundProfile.PlaySoundEffect ();

			// swirling effect during blip
			{
				// 35 blue and 20 white swirl particles burst from the body's center point.
				game.waypointSwirls_blue .EmitAtPosition (35, centerPoint);
				game.waypointSwirls_white .EmitAtPosition (20, centerPoint);
			}
		}

		public void StartDroppingAnimation () {
			// One fifth of the flare prefab's duration; a 2 s flare gives a 0.4 s drop before the
			// body reappears.
			animationTimer.SetNewDuration (db2.prefab_waypointFlare.duration * (1f/5f));
			state = CreatureUsingWaypointState.Dropping;
			// Enabling the behaviour lets Update poll the drop timer; each phase turns it off
			// again when it completes.
			enabled = true;

			// flare
			{
				CreateFlare ();
				
				// entrance sound
				SoundEffectProfile entrance = game.dungeonRoom.CurrentDungeonRoomStruct.RoomProfile.waypointEntranceSound;
				// Rooms without an entrance sound are allowed.
				if (entrance) {
					entrance.PlaySoundEffect ();
				}
			}
		}

		private void Update () {
			switch (state) {
				case CreatureUsingWaypointState.Lifting:
					Transform ourTransform = creature.body.transform;
					{
						// Smooth-stepped progress eases the lift between the two stored positions.
						ourTransform.position = Vector2.Lerp (positionA, positionB, animationTimer.PercentageDoneSmoothStep);
					}
					if (animationTimer.IsDone) {
						BeginState_ShowingFlare ();
					}
				break;

				case CreatureUsingWaypointState.ShowingFlare:
					if (animationTimer.IsDone) {
						// The body is deactivated rather than destroyed, so Dropping or a pool
						// return can bring it back.
						creature.body.gameObject .SetActive (false);
						enabled = false;
					}
				break;

				case CreatureUsingWaypointState.Dropping:
					if (animationTimer.IsDone) {
						creature.body.gameObject .SetActive (true);
						enabled = false;
						ReturnCreatureStateToPool ();
					}
				break;
			}
		}

		private void BeginState_ShowingFlare () {
			{
				CreateFlare ();
			}

			state = CreatureUsingWaypointState.ShowingFlare;
			animationTimer.SetNewDuration (db2.prefab_waypointFlare.duration * (1f/5f));
			
			// take control of the camera
			{
				Vector2 position = creature.body.centerPoint.position;
				{
					game.gameCamera.SetTargetPosition (position);
				}
			}

			enabled = true;
		}

		#region Returning to Pool

		protected override void OnReturnedToPool () {
			// restore player visibility
			{
				// Covers a state pooled while ShowingFlare has left the body inactive.
				creature.body.SetActiveIfNeeded ();
			}

			// default state
			state = CreatureUsingWaypointState.Null;
			enabled = false;
		}

		#endregion
		
	}
}
