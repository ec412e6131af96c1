/*
 * Animates a creature's waddle by tilting and raising this transform through four phases: up and
 * down to the west, then up and down to the east. StartWaddlingWest or StartWaddlingEast begins a
 * cycle from rest and must be called again each frame to keep it going, because LateUpdate clears
 * keepWaddling. Update advances the phases on a timer, emits dust and drives an optional
 * LegWaddler. It returns to rest and disables itself when the creature leaves solid footing, or
 * when a phase ends without a renewing call.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Waddler : TallowBehaviour
	{
		[Header("Waddler")]
		public CreatureBody creatureBody;

		public float duration;
		public Vector3 upPosition;
		public Vector3 westEulers;
		public Vector3 eastEulers;
		
		public LegWaddler legWaddler;
		
		public Timer timer = new Timer();
		public Timer dustCloudTimer = new Timer();
		public WaddlerState state;
		public bool keepWaddling;
		public bool waddleForcerIsActive;

		/// <summary>
		/// Faster movement shortens each phase, down to 75% of duration. Example: an adjustment of
		/// 1.4 gives InverseLerp 0.5 and Lerp 0.875, so each phase lasts 0.875 × duration; 1.8 or
		/// more gives 0.75, and 1 or less gives the full duration.
		/// </summary>
		float Duration
		{
			get
			{
				float movementSpeedAdjustment = creatureBody.creature.creatureStruct.AlterantTracker.coreAttribute_movementSpeed.movementSpeedAdjustment;
				
				if (movementSpeedAdjustment == 1)
					return duration;
				
				float percent = Mathf.InverseLerp(1.8f, 1, movementSpeedAdjustment);
				percent = Mathf.Lerp(0.75f, 1, percent);
				
				return duration * percent;
			}
		}
		
		public void StartWaddlingWest()
		{
			if (ShouldWaddle)
			{
				keepWaddling = true;

				// A call during a running cycle only renews keepWaddling, so the requested
				// direction only picks the first phase of a new cycle; a running cycle keeps
				// alternating.
				if (state == WaddlerState.Null)
				{
					PlayFootstepSound();
					state = WaddlerState.GoingUpWest;
					timer.SetNewDuration(Duration);
					this.EnableBehaviourIfNeeded();
				}
			}
		}
		
		public void StartWaddlingEast()
		{
			if (ShouldWaddle)
			{
				keepWaddling = true;
				
				if (state == WaddlerState.Null)
				{
					PlayFootstepSound();
					state = WaddlerState.GoingUpEast;
					timer.SetNewDuration(Duration);
					this.EnableBehaviourIfNeeded();
				}
			}
		}
		
		/// <summary>
		/// True on the ground, on another creature, just before landing, or when moving sideways
		/// into something solid.
		/// </summary>
		bool ShouldWaddle
		{
			get
			{
				return IsStandingOnSomethingSolid || creatureBody.IsAboutToBeGrounded || IsMovingAndHumpingWall;
			}
		}
		
		bool IsMovingAndHumpingWall
		{
			get
			{
				Direction moveDir = creatureBody.creature.creatureStruct.movementDirection;
				return (moveDir == Direction.West || moveDir == Direction.East) && creatureBody.IsFacingSomethingSolid;
			}
		}
		
		bool ShouldEmitDustClouds
		{
			get
			{
				// At most once per 0.165 s, and never while the creature is only about to land.
				return dustCloudTimer.IsDone &&
				(IsStandingOnSomethingSolid || IsMovingAndHumpingWall);
			}
		}
		
		bool IsStandingOnSomethingSolid
		{
			get
			{
				return creatureBody.isGrounded || creatureBody.IsStandingOnCreature;
			}
		}
		
		void Update()
		{
			if (ShouldWaddle)
			{
				if (ShouldEmitDustClouds)
				{
					game.EmitDustClouds(transform.position, creatureBody);
					dustCloudTimer.SetNewDuration(.165f);
				}
				
				float percentDone = timer.PercentageDoneSmoothStep;
				switch (state)
				{
					case WaddlerState.GoingUpWest:
						transform.localEulerAngles = Vector3.Lerp(Vector3.zero, westEulers, percentDone);
						transform.localPosition = Vector3.Lerp(Vector3.zero, upPosition, percentDone);
						
						if (timer.IsDone)
						{
							state = WaddlerState.GoingDownWest;
							timer.SetNewDuration(Duration);
						}
						
						break;
						
					case WaddlerState.GoingDownWest:
						transform.localEulerAngles = Vector3.Lerp(westEulers, Vector3.zero, percentDone);
						transform.localPosition = Vector3.Lerp(upPosition, Vector3.zero, percentDone);
						
						// keepWaddling is true here only if a StartWaddling call ran earlier in
						// this frame, since LateUpdate cleared it at the end of the last frame.
						if (timer.IsDone)
						{
							if (keepWaddling)
							{
								PlayFootstepSound();
								state = WaddlerState.GoingUpEast;
								timer.SetNewDuration(Duration);
							}
							else
							{
								state = WaddlerState.Null;
								this.enabled = false;
							}
						}
						
						break;
						
					case WaddlerState.GoingUpEast:
						transform.localEulerAngles = Vector3.Lerp(Vector3.zero, eastEulers, percentDone);
						transform.localPosition = Vector3.Lerp(Vector3.zero, upPosition, percentDone);
						
						if (timer.IsDone)
						{
							state = WaddlerState.GoingDownEast;
							timer.SetNewDuration(Duration);
						}
						
						break;
						
					case WaddlerState.GoingDownEast:
						transform.localEulerAngles = Vector3.Lerp(eastEulers, Vector3.zero, percentDone);
						transform.localPosition = Vector3.Lerp(upPosition, Vector3.zero, percentDone);
						
						if (timer.IsDone)
						{
							if (keepWaddling)
							{
								PlayFootstepSound();
								state = WaddlerState.GoingUpWest;
								timer.SetNewDuration(Duration);
							}
							else
							{
								state = WaddlerState.Null;
								this.enabled = false;
							}
						}
						
						break;
				}
			}
			else
			{
				// Losing footing mid-step snaps the pose back to rest at once instead of finishing
				// the phase.
				state = WaddlerState.Null;
				transform.localRotation = Quaternion.identity;
				transform.localPosition = Vector3.zero;
				this.enabled = false;
			}
			
			// Legs are told to stop on the same frame the state returns to Null, including the
			// frame this component disables itself.
			if (legWaddler)
				if (ShouldMoveLegs)
					legWaddler.OnUpdate();
				else
					legWaddler.OnWaddlingStopped();
		}
		
		bool ShouldMoveLegs
		{
			get
			{
				return state != WaddlerState.Null;
			}
		}
		
		void PlayFootstepSound()
		{
			if (creatureBody.creature.player)
				creatureBody.PlayFootstepSound();
		}
		
		void LateUpdate()
		{
			keepWaddling = false;
		}
	}
}
