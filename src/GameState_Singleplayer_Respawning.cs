/*
 * Runs a singleplayer respawn as a timed sequence that advances each LateUpdate. It starts with a
 * pause, with a skull sound near its end, then shows the "you have died" text, then pans the
 * camera from the death point to the spawn point. A respawn animation follows, after which the
 * creature is placed, healed and reactivated. SetVars must run before the state becomes current,
 * because the later steps read the creature and both positions. While the sequence runs, the
 * state's GameObject sits in the camera's objectsPreventingMovement list, and every copy of it is
 * removed before the state leaves the stack.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class GameState_Singleplayer_Respawning:GameState {

		[Header("Respawning")]
		public SingleplayerRespawnState respawnState;
		public SoundEffectProfile soundProfile_respawnSequence;

		[Header("Skull Reveal Sound Timer")]
		bool waitingToPlaySkullRevealSound;

		[Header("Durations")]
		public float initialPauseDuration;
		public float movingCameraDuration;
		public float respawnAnimationDuration;

		public Timer timer=new Timer();
		public Timer skullRevealSoundTimer=new Timer();

		[Header("Assigned @ Runtime")]
		public Creature creatureToRespawn;
		public Vector2 deathPosition;
		public Vector2 spawnPosition;
		public void SetVars(Creature newCreatureToRespawn,Vector2 newDeathPoint)
		{
			creatureToRespawn=newCreatureToRespawn;
			deathPosition=newDeathPoint;
			CreatureBody body=newCreatureToRespawn.body;
			// The spawn point is the respawn position plus the body's offset from its transform to
			// its center point, so the camera pan ends where the body's center will be once its
			// transform is placed at RespawnPosition.
			spawnPosition=RespawnPosition+(Vector2)(body.centerPoint.position-body.transform.position);
			// The Ankh that allowed this respawn is spent (Creature.CanRespawn).
			game.currentGameStruct.SetOfferingAsUsed(OfferingID.Ankh);
		}
		void MoveCreatureToRespawnPosition()
		{
			creatureToRespawn.body.transform.position=RespawnPosition;
			creatureToRespawn.body.FacePositionXImmediately(RespawnPosition.x+1f);
		}
		Vector2 RespawnPosition=>game.dungeonRoom.PlayerCreatureSpawnPosition;


		public override void _OnBecameCurrentState()
		{
			Debug.Log("RESPAWN STATE BECAME CURRENT STATE",gameObject);
			respawnState=SingleplayerRespawnState.InitialPause;
			timer.SetNewDuration(initialPauseDuration);

			waitingToPlaySkullRevealSound=true;
			// The skull sound fires 0.55 seconds before the pause ends; for example, a 2 second
			// pause plays it at 1.45 seconds.
			skullRevealSoundTimer.SetNewDuration(initialPauseDuration-0.55f);

			// This entry is what holds the camera still; the last step of the sequence removes it.
			game.gameCamera.objectsPreventingMovement.Add(gameObject);
			enabled=true;
		}

		void LateUpdate()
		{
			switch(respawnState)
			{
				case SingleplayerRespawnState.InitialPause:
				{
					if(waitingToPlaySkullRevealSound && skullRevealSoundTimer.IsDone)
					{
						waitingToPlaySkullRevealSound=false;
						game.youHaveDied.soundProfile_skullReveal.PlaySoundEffect();
					}

					if(timer.IsDone)
					{
						respawnState=SingleplayerRespawnState.ShowingYouHaveDied;

						float durationToShowText=1.8f;
						game.youHaveDied.BeginShowingCanvas(durationToShowText,true);
						// The timer runs 0.6 seconds past the text's 1.8 seconds, giving 2.4
						// seconds in total before the camera starts moving.
						timer.SetNewDuration(durationToShowText+0.6f);
					}
				} break;
				case SingleplayerRespawnState.ShowingYouHaveDied:
				{
					if(timer.IsDone)
					{
						respawnState=SingleplayerRespawnState.MovingCameraToSpawnPosition;
						timer.SetNewDuration(movingCameraDuration);
					}
				} break;
				case SingleplayerRespawnState.MovingCameraToSpawnPosition:
				{
					// Each frame the camera is warped to a point between the death and spawn
					// points, picked by the smoothed fraction of movingCameraDuration.
					game.gameCamera.WarpToPosition(Vector2.Lerp(deathPosition,spawnPosition,timer.PercentageDoneSmoothStepDouble));
					if(timer.IsDone)
					{
						respawnState=SingleplayerRespawnState.DoingRespawnAnimation;
						soundProfile_respawnSequence.PlaySoundEffect();
						timer.SetNewDuration(respawnAnimationDuration);

						game.whiteCanvasOverlay.BeginSequence();
					}
				} break;
				case SingleplayerRespawnState.DoingRespawnAnimation:
				{
					// The particles are moved to the spawn point every frame of the animation.
					game.creatureRespawnParticles.transform.position=spawnPosition;
					if(timer.IsDone)
					{
						MoveCreatureToRespawnPosition();
						game.youHaveDied.HideImmediately();
						creatureToRespawn.creatureStruct.RecoverPercentageOfHealth(1f,false,false,HealingType.CreatureRevival);
						creatureToRespawn.body.gameObject.SetActiveIfNeeded();
						// Null has no case in the switch, so nothing runs until
						// _OnBecameCurrentState sets InitialPause again.
						respawnState=SingleplayerRespawnState.Null;

						var list=game.gameCamera.objectsPreventingMovement;
						// List.Remove drops only the first match, so the loop clears every copy
						// added by repeated _OnBecameCurrentState calls.
						while(list.Contains(gameObject))
						{
							list.Remove(gameObject);
						}
						RemoveFromStack();
						enabled=false;
					}
				} break;
			}
		}
	}
}
