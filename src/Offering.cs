/*
 * Base behaviour for an offering on a pedestal, with virtual hooks that subtypes override for
 * special sequences, shaking, shattering, per-frame work and text substitution. It builds cutscene
 * sentences from its profile's localised strings and lets subclasses rewrite the post-received
 * lines before they are wrapped. Resonating turns on two sets of particle emitters. While it
 * lasts, Update keeps the world emitters on the offering, and disabling or destroying the object
 * turns emission off again. A smoke explosion emits several particle bursts and shakes the camera.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class Offering : TallowBehaviour
	{
		[Header("Offering")]
		public OfferingProfile profile;
		public GameObject spriteContainer;
		public ParticleSystem[] localResonatingParticles;
		public ParticleSystem[] worldResonatingParticles;

		[Header("Offering - Assigned @ Runtime")]
		public Pedestal pedestal;
		private bool resonate;

		public virtual byte NumberOfRoomsToSkip
		{
			get
			{
				return 0;
			}
		}

		public Sentence[] FlavourSentences
		{
			get
			{
				LanguageString[] langStrs = profile.flavourLanguageStrings;
				int sentenceCount = langStrs.Length;
				Sentence[] sentences = new Sentence[sentenceCount];
				// Produces one sentence per flavour string, with no sound argument.
				for (byte b = 0; b < sentenceCount; b++)
				{
					LanguageString langStr = langStrs[b];
					sentences[b] = new Sentence(langStr.LocalisedString);
				}
				return sentences;
			}
		}

		public Sentence[] PostReceivedSentences
		{
			get
			{
				string[] strings = profile.postReceivedLanguageStrings.ToLocalisedStringArray();
				// Subclasses rewrite placeholders in the array in place before it is wrapped into
				// sentences.
				ReplaceVariablesInPostReceivedStrings(strings);
				int sentenceCount = strings.Length;
				Sentence[] sentences = new Sentence[sentenceCount];
				for (byte b = 0; b < sentenceCount; b++)
				{
					// Only the last sentence gets the happy sound; with three strings, indices 0
					// and 1 get none and index 2 gets happy.
					SentenceSound sentenceSound = b == sentenceCount - 1 ? SentenceSound.Happy : SentenceSound.None;
					sentences[b] = new Sentence(strings[b], sentenceSound);
				}
				return sentences;
			}
		}

		protected virtual void ReplaceVariablesInPostReceivedStrings(string[] postReceivedStrings)
		{
		}

		public virtual void ReplaceVariablesForPopupDescription(StringBuilder sb)
		{
		}

		public void BeginResonating()
		{
			resonate = true;
			localResonatingParticles.EnableEmissions(true);
			worldResonatingParticles.EnableEmissions(true);
			enabled = true;
			// Running Update at once puts the world emitters on the offering in the same frame.
			Update();
		}

		public virtual void BeginSpecialSequence()
		{

		}

		/// <summary>
		/// Defaults to true, so callers waiting on an offering with no special sequence can
		/// continue at once.
		/// </summary>
		public virtual bool HasFinishedDoingSpecialSequence
		{
			get
			{
				return true;
			}
		}

		public virtual void BeginShakingAndExploding()
		{

		}

		/// <summary>
		/// Defaults to true, so offerings that do not override shaking are treated as finished at
		/// once.
		/// </summary>
		public virtual bool HasFinishedShakingAndExploding
		{
			get
			{
				return true;
			}
		}

		// This method might get called MULTIPLE TIMES in super fast succession, if I override something that fires forever.
		public virtual void OnOfferingParticlesFinishedLerpingToPlayerCreatures()
		{

		}

		protected virtual void OnUpdate()
		{

		}

		public virtual void Shatter()
		{

		}

		public void PerformSmokeExplosion(Vector2 position, bool emitCurseDeathStars)
		{
			game.yellowHitSparks.EmitAtPosition(25, position);
			game.familyFriendlyDeathStars.EmitAtPosition(10, position);
			if (emitCurseDeathStars)
			{
				game.offeringCurseDeathStars.EmitAtPosition(15, position);
			}
			game.grenadeSparkParticles.EmitAtPosition(25, position);
			ShakeCamera();
		}

		public static void ShakeCamera()
		{
			bool useLongScreenShake = false;
			bool isHeavy = false;
			bool ignoreScreenshakeAccessibilityOption = false;
			Game game = Game.Global;
			GameCamera gameCamera = game.gameCamera;
			// The dummy target is moved to the camera's current position and set as its target
			// before the shake starts.
			game.dummyGameCameraTarget.position = gameCamera.transform.position;
			gameCamera.SetTarget(game.dummyGameCameraTarget, null);
			gameCamera.Shake(useLongScreenShake, isHeavy, ShakeAmount.StoneOfDiashan_ZoomedInWithCutscene, ignoreScreenshakeAccessibilityOption);
		}

		public void HideForGenericScriptedSequence()
		{
			spriteContainer.SetInactiveIfNeeded();
			StopResonating();
		}

		// -------------------- 'Unity' METHODS --------------------

		private void Update()
		{
			if (resonate)
			{
				foreach (ParticleSystem world in worldResonatingParticles)
				{
					// Each world emitter is moved onto the offering every frame while resonating;
					// the local emitters are not repositioned.
					world.transform.position = transform.position;
				}
			}
			OnUpdate();
		}

		private void OnDisable()
		{
			// Emission stops whenever the object is disabled or destroyed, so resonance does not
			// outlive the offering.
			StopResonating();
		}

		private void OnDestroy()
		{
			StopResonating();
		}

		// -------------------- METHODS --------------------

		protected void StopResonating()
		{
			resonate = false;
			localResonatingParticles.EnableEmissions(false);
			worldResonatingParticles.EnableEmissions(false);
		}

		public virtual void OnCutsceneFinishedFadingToBlack()
		{

		}
	}
}
