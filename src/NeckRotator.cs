using UnityEngine;

namespace Tallowmere2
{
	public class NeckRotator : TallowBehaviour
	{
		private const float FlinchNeckMoveDuration = 0.4f; // this value is EXTREMELY closely tied to the StunEnable clip's length!!!
		public const float FlinchNeckReturnDuration = 0.19f; // also tied to the end of the clip! enough time for the character to be recovered b4 exclamation
		private const float FlinchZ = 30;
		private const float DownAngle = -13;

		[Header("Neck Rotator - Assigned @ Runtime")]
		public Timer timer = new Timer();
		public NeckRotationMode mode;
		public Quaternion rotationA;
		public Quaternion rotationB;

		public bool hasCustomAngleApplied;

		/// <summary>
		/// Used during the strange process of attacking that I'm entirely unsure of any more.
		/// </summary>
		public bool CanBeRotatedByWorldRotationEnforcer
		{
			get
			{
				return !enabled && !hasCustomAngleApplied;
			}
		}


		public void Flinch()
		{
			// Flinch length must match the stun clip so the neck returns as the animation ends.
			DoRotation(NeckRotationMode.Flinching, FlinchNeckMoveDuration);
		}


		public void DoRotation(NeckRotationMode newMode, float newDuration)
		{
			switch (newMode)
			{
				case NeckRotationMode.Flinching:
					// Flinching never overrides bloat chirping, so rotation and mode stay
					// unchanged.
					if (mode == NeckRotationMode.BloatChirping) { return; } // bloats always chirp at highest priority

					rotationA = Quaternion.Euler(0, 0, FlinchZ);
					rotationB = Quaternion.identity;
					break;

				case NeckRotationMode.BloatChirping:
					// Chirping starts from the current pose, so it blends smoothly from any angle.
					rotationA = transform.localRotation;
					rotationB = Quaternion.Euler(0f, 0f, 16f);
					break;

				case NeckRotationMode.ReturningToNormalPostStun:
					rotationA = Quaternion.Euler(0, 0, DownAngle);
					rotationB = Quaternion.identity;
					break;
			}

			mode = newMode;
			timer.SetNewDuration(newDuration);
			this.EnableBehaviourIfNeeded();
			// Immediate update applies the start rotation this frame instead of waiting a tick.
			Update();
		}


		public void MakeNeckLookDown()
		{
			if (transform.localEulerAngles.z != DownAngle)
			{
				transform.localRotation = Quaternion.Euler(0, 0, DownAngle);
				return;
			}
		}


		public void MakeNeckLookStraight()
		{
			transform.localRotation = Quaternion.identity;
			hasCustomAngleApplied = false;
		}


		public void BobNeckForTalkingIfNeeded(Timer voiceBoxNeckTimer)
		{
			// Alternates between straight and a random 3 to 7 degree tilt each call, giving a bob
			// while talking.
			float z = transform.localEulerAngles.z == 0f ? game.seedFactory_generic.GetRandomFloat(3, 7) : 0;
			transform.localRotation = Quaternion.Euler(0, 0, z);
			voiceBoxNeckTimer.SetNewDuration(0.09f);
			hasCustomAngleApplied = true;
		}


		private void Update()
		{
			if (Time.timeScale <= 0) { return; }

			// Chirping never disables itself; it holds the end rotation until another mode
			// replaces it.
			transform.localRotation = Quaternion.Lerp(rotationA, rotationB, timer.PercentageDoneSmoothStep);

			switch (mode)
			{
				case NeckRotationMode.BloatChirping:
					break;

				default:
					if (timer.IsDone)
					{
						enabled = false;
					}
					break;
			}
		}
	}
}
