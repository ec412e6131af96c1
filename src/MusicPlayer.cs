/*
 * Plays one music or ambience AudioSource, with volume scaled by the user's option for that type.
 * In music mode, asking for a different track while one plays queues it and fades out over 3 s.
 * Update lowers the volume, and when the timer ends it switches to the queued track, plays it at
 * full level and disables itself. It does the same when the source stops on its own. In ambience
 * mode requests play at once, and whenever the source is silent Update picks a random track,
 * avoiding the current one if more than one exists.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class MusicPlayer : TallowBehaviour {
		
		[Header("Music Player")]
		public MusicPlayerType type;
		public AudioSource audioSource;
		public AudioSourceFader audioSourceFader;
		
		[Header("Ambience Stuff")]
		public MusicTrack[] randomTracks;
		
		[Header("Assigned @ Runtime")]
		public bool fadingOut;
		public MusicTrack currentMusicTrack;
		public MusicTrack nextMusicTrack;
		
		public Timer timer = new Timer();


		public void PlayMusicTrack(MusicTrack track) {
			// Ambience replaces the clip at once, with no fade.
			if (type == MusicPlayerType.Ambience) {
				currentMusicTrack = track;
				audioSource.clip = currentMusicTrack.AudioClip;
				PlayAudioSource();
			}
			else if (!currentMusicTrack) {
				currentMusicTrack = track;
				if (currentMusicTrack) {
					audioSource.clip = currentMusicTrack.AudioClip;
					PlayAudioSource();
				}
				else {
					StopImmediately();
				}
			}
			else {
				// A request for the track already playing is ignored.
				if (currentMusicTrack != track) {
					nextMusicTrack = track;
					FadeOutMusic(3f);
				}
			}
		}
		
		public void FadeOutMusic(float duration) {
			// The player wakes even when nothing is playing, so Update moves on to the queued
			// track; only a playing track fades.
			enabled = true;
			if (audioSource.isPlaying) {
				fadingOut = true;
				timer.SetNewDuration(duration);
			}
		}
		
		public void StopImmediately() {
			audioSource.Stop();
			
			currentMusicTrack = null;
			nextMusicTrack = null;
			
			enabled = false;
		}

		void Update() {
			if (type == MusicPlayerType.Music) {
				// Play
				
				if (audioSource.isPlaying) {
					// Fade out
					if (fadingOut) {
						SetVolume(Mathf.Lerp(1f, 0f, timer.PercentageDoneSmoothStep));
						
						if (timer.IsDone) {
							fadingOut = false;
							
							SwitchToNextMusicTrack();
							PlayAudioSource();
								
							enabled = false;
						}
					}
					// Just playing normally
					else {
						
					}
				}
				else {
					// Finished, so queue the next or disable player
					
					SwitchToNextMusicTrack();
					// With nothing queued the clip becomes null, and PlayAudioSource stops the
					// source.
					PlayAudioSource();
					enabled = false;
				}	
			}
			else {
				// Ambience
				
				if (!audioSource.isPlaying) {
					MusicTrack newMusicTrack;
					int index;
					do {
						index = game.seedFactory_generic.GetRandomInt(0, randomTracks.Length);
						newMusicTrack = randomTracks[index];
					}
					while (newMusicTrack == currentMusicTrack && randomTracks.Length > 1);
					PlayMusicTrack(newMusicTrack);
				}
			}
		}
		
		private void SwitchToNextMusicTrack() {
			currentMusicTrack = nextMusicTrack;
			nextMusicTrack = null;
			audioSource.clip = currentMusicTrack ? currentMusicTrack.AudioClip : null;
		}

		private void PlayAudioSource() {
			if (audioSource.clip) {
				SetVolume(1f);
				audioSource.Play();
			}
			else {
				audioSource.Stop();
			}
		}
		
		void SetVolume(float level) {
			// For example, level 0.5 with the option at 0.8 gives a volume of 0.4.
			float userPutVolume = type == MusicPlayerType.Music ? game.option_musicVolume.Volume : game.option_ambienceVolume.Volume;
			audioSource.volume = level * userPutVolume;
		}
	}
}
