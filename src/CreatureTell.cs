/*
 * Fades a creature's warning tell in and out. StartTell brightens the eyes and glow over 0.325
 * seconds and then stops updating at full strength. FadeOut switches updating back on and dims
 * them over 0.325 seconds before deactivating the object. glowTimer's smoothstep percentage sets
 * both the eye alpha and the glow colour, and mode decides whether it is read forwards or in
 * reverse.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CreatureTell : TallowBehaviour
	{
		const float glowDuration = 0.325f; // The amount of time the 'glow' effect shows up
		public const float TotalDuration = 0.55f;
		const float fadeOutDuration = 0.325f; // The amount of time it takes to fade out after the glowDuration ends

		[Header("Creature Tell")]
		public SpriteRenderer glow;
		public SpriteRenderer[] additionalGlows;
		public SpriteRenderer[] eyes;

		[Header("Assigned @ Runtime")]
		public Timer glowTimer = new Timer();
		public CreatureTellProfile profile;
		public CreatureTellMode mode;



		void Awake()
		{
			glow.gameObject.AddComponent<WorldRotationEnforcer>();
		}

		public bool IsShowing
		{
			get
			{
				return mode == CreatureTellMode.Showing;
			}
		}

		public bool IsShowingOrFadingOut
		{
			get
			{
				return (IsShowing || mode == CreatureTellMode.FadingOut);
			}
		}

		/// <summary>
		/// True only once the glow has fully come in, not while it is still brightening.
		/// </summary>
		public bool IsFullyPrimedForTrap
		{
			get
			{
				return (IsShowing && glowTimer.IsDone);
			}
		}

		/// <summary>
		/// Returns false and changes nothing while already showing, but a fade-out in progress
		/// restarts from zero. A null newProfile keeps the current profile, so one must already be
		/// assigned.
		/// </summary>
		public bool StartTell(CreatureTellProfile newProfile)
		{
			if (mode == CreatureTellMode.Showing)
				return false;
			mode = CreatureTellMode.Showing;
			if (newProfile)
				profile = newProfile;
			glowTimer.SetNewDuration(CreatureTell.glowDuration);
			gameObject.SetActiveIfNeeded();
			// Applies the first frame's colours immediately instead of waiting for the next frame.
			Update();
			return true;
		}

		void SetGlowColor(float percentage)
		{
			// A percentage of 0 gives the null colour and 1 gives the profile glow colour, so 0.5
			// lands halfway between them.
			Color glowColor = Color.Lerp(db.color_generic_null, profile.glowColor, percentage);
			glow.color = glowColor;
			foreach (SpriteRenderer additionalGlow in additionalGlows)
			{
				additionalGlow.color = glowColor;
			}
		}

		public void FadeOut()
		{
			glowTimer.SetNewDuration(CreatureTell.fadeOutDuration);
			mode = CreatureTellMode.FadingOut;
			// The Showing stage switches the component off when its timer finishes, so updating
			// must be turned back on for the fade to advance.
			enabled = true;
			Update();
		}

		void Update()
		{
			Color eyeColor;
			float percentage;

			switch (mode)
			{
				case CreatureTellMode.Showing:
					percentage = glowTimer.PercentageDoneSmoothStep;
					eyeColor = profile.eyeColor;
					eyeColor.a = percentage;

					foreach (SpriteRenderer eye in eyes)
					{
						eye.color = eyeColor;
					}

					SetGlowColor(percentage);
					if (glowTimer.IsDone)
					{
						// This leaves the eyes and glow at full strength, with no per-frame work
						// until FadeOut.
						enabled = false;
						break;
					}
					break;

				case CreatureTellMode.FadingOut:
					percentage = glowTimer.PercentageRemainingSmoothStep;
					eyeColor = profile.eyeColor;
					eyeColor.a = percentage;

					foreach (SpriteRenderer eye in eyes)
					{
						eye.color = eyeColor;
					}

					SetGlowColor(percentage);
					if (glowTimer.IsDone)
					{
						mode = CreatureTellMode.Null;
						gameObject.SetInactiveIfNeeded();
					}
					break;
			}
		}
	}
}
