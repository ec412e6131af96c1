/*
 * Plays a burst of looping chirps chosen at random from a given set, switching to a new random
 * sound every 0.13 seconds until the total duration ends. Pitch rises from 0.9 to 1.1 with the
 * whole-duration timer's progress. BeginChirping sets both timers, chirps once at once, enables
 * the behaviour and runs one Update. StopChirping, or the end of the whole duration, stops the
 * audio and disables the behaviour.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class SoundEffectChirper : TallowBehaviour
    {
        [Header("Sound Effect Chirper")]
        public AudioSource      audioSource;

        [Header("Assigned @ Runtime")]
        private SoundEffectProfile[]      sounds;
        /// <summary>
        /// Fixed at 0.9 and 1.1 by each BeginChirping call.
        /// </summary>
        private float           minPitch;
        private float           maxPitch;
        private Timer           timer_wholeDuration         = new Timer();
        private Timer           timer_miniChirps            = new Timer();

        public void BeginChirping(SoundEffectProfile[] newSounds, float totalDuration)
        {
            float unitDurationPerChirp = 0.13f;

            minPitch            = 0.90f;
            maxPitch            = 1.10f;
            sounds              = newSounds;
            timer_wholeDuration.SetNewDuration(totalDuration);
            timer_miniChirps.SetNewDuration(unitDurationPerChirp);

            Chirp();
            this.EnableBehaviourIfNeeded();
            // Calling Update here stops at once when the total duration is already over.
            Update();
        }
        public void StopChirping()
        {
            audioSource.Stop();
            this.DisableBehaviourIfNeeded();
        }
        private void Update()
        {
            if (timer_wholeDuration.IsDone)
            {
                audioSource.Stop();
                this.DisableBehaviourIfNeeded();
                return;
            }
            if (timer_miniChirps.IsDone)
            {
                Chirp();
            }
        }
        private void Chirp()
        {
            audioSource.Stop();
            int randomIndex = game.seedFactory_generic.GetRandomInt(0, sounds.Length);
            var sfxProfile = sounds[randomIndex];
            bool loop = true;
            // For example, halfway through a 1.2-second burst the pitch is 1.0.
            float newPitch = Mathf.Lerp(minPitch, maxPitch, timer_wholeDuration.PercentageDone);
            audioSource.ImportSoundEffectProfile(sfxProfile, loop, newPitch);
            audioSource.Play();
            // Restarts the chirp timer with its current duration, 0.13 seconds.
            timer_miniChirps.SetNewDuration(timer_miniChirps.Duration);
        }
    }
}
