/*
 * Keeps a pool of speech bubbles. CreateSpeechBubble reuses the most recently freed bubble or
 * instantiates a new one with its own background particle system, and SpeechBubble.ReturnToPool
 * moves bubbles back. The canvas is activated on each creation and deactivated when the last
 * active bubble returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class SpeechBubbleCanvas : TallowBehaviour
	{
		[Header("Speech Bubble Stuff")]
		public SpeechBubble bubblePrefab;

		public const float DelayBetweenCharacters = 0.0268f;
		public const float AppearDuration = 0.14f;
		public const float FadeOutDuration = 0.22f;

		public void OnAppStarted()
		{
			// The prefab is an inactive template that serves only for cloning.
			bubblePrefab.gameObject.SetActive( false );
			gameObject.SetActive( false );
		}

		[Header("Assigned @ Runtime")]
		public List<SpeechBubble> currentBubbles = new List<SpeechBubble>();
		public List<SpeechBubble> availableBubbles = new List<SpeechBubble>();

		public SpeechBubble CreateSpeechBubble( SpeechBubbleColorProfile colorProfile )
		{
			SpeechBubble bubble;
			int availCount = availableBubbles.Count;
			if( availCount > 0 )
			{
				// Taking the last free bubble avoids shifting the list.
				int index = availCount - 1;
				bubble = availableBubbles[index];
				availableBubbles.RemoveAt( index );
			}
			else
			{
				var b_transform = bubblePrefab.transform;
				// New bubbles are siblings of the prefab, and their particles are siblings of the
				// particle prefab.
				bubble = Instantiate( bubblePrefab, b_transform.parent );

				var particles = game.speechBubbleParticlesPrefab;
				var p_transform = particles.transform;
				bubble.backgroundParticles = Instantiate( particles, p_transform.parent );
			}

			currentBubbles.Add( bubble );

			bubble.SetColorProfile( colorProfile );

			bubble.SetActiveIfNeeded();
			SetActiveIfNeeded();
			return bubble;
		}

		public void ReturnSpeechBubblesToPool()
		{
			// Each ReturnToPool call removes the last bubble from currentBubbles, so the list
			// shrinks until the loop ends.
			while( currentBubbles.Count > 0 )
			{
				int count = currentBubbles.Count;
				int index = count - 1;
				SpeechBubble bubble = currentBubbles[index];
				bubble.ReturnToPool();
			}
		}
	}
}
