/*
 * Plays speech tracks one after another. Each track waits 0.4 s, then plays its clip for the
 * current language. When the audio stops, the next queued track is started in first-in, first-out
 * order, or the player goes idle and disables its Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class SpeechPlayer : TallowBehaviour
	{
		[Header("Speech Player")]
		public AudioSource audioSource;

		[Header("Assigned @ Runtime")]
		public SpeechPlayerState state;
		public SpeechTrack currentSpeechTrack;
		public Timer timer = new Timer();
		public List<SpeechTrack> queuedTracks = new List<SpeechTrack>();
		
		public void QueueSpeechTrack( SpeechTrack track )
		{
			// With no track playing, the new track starts right away and Update is enabled;
			// otherwise it waits in the queue.
			if( !currentSpeechTrack )
			{
				SetCurrentTrack( track );
				enabled = true;
			}
			else
			{
				queuedTracks.Add( track );
			}
		}

		void Update()
		{
			switch( state )
			{
				case SpeechPlayerState.DelayBetweenTracks:

					if( timer.IsDone )
					{
						var clip = currentSpeechTrack.GetAudioClipForLanguage( game.CurrentLanguage.id );
						audioSource.clip = clip;
						audioSource.Play();
						state = SpeechPlayerState.Playing;
					}
					break;

				case SpeechPlayerState.Playing:

					// Once the clip ends, the oldest queued track starts next.
					if( !audioSource.isPlaying )
					{
						if( queuedTracks.Count > 0 )
						{
							SetCurrentTrack( queuedTracks[0] );
							queuedTracks.RemoveAt( 0 );
						}
						else
						{
							currentSpeechTrack = null;
							state = SpeechPlayerState.Null;
							enabled = false;
						}
					}

					break;
			}
		}

		void SetCurrentTrack( SpeechTrack track )
		{
			currentSpeechTrack = track;

			// Every track, including the first, waits 0.4 s before its clip plays.
			timer.SetNewDuration( 0.4f );
			state = SpeechPlayerState.DelayBetweenTracks;
		}
	}
}
