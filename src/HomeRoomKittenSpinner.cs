/*
 * Plays a scripted flight for one kitten in the home-room intro. BeginSpinning records the
 * positions, then Update moves through a fixed series of steps, each set by the shared timer: rise
 * 0.4 units over 0.75 s, pause 0.75 s, shake and chirp 1.5 s, spin in place 1.5 s, then spin while
 * flying to the waypoint over 0.75 s. That is 5.25 s in all. At the end it creates the waypoint
 * flare through the sequence, hides the kitten, puts it back at its start position, sets the Done
 * state that IsDone reports, and disables itself.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class HomeRoomKittenSpinner : TallowBehaviour
    {
        private HomeRoomKittenSpinnerState state;
        public CreatureBody creatureBody;

        public Kitten Kitten { get { return creatureBody.kitten; } }

        private Vector2 shelfPosition;
        private Vector2 upPosition;
        private Vector2 waypointPosition;

        private Vector2 originalPosition;
        private ScriptedSequence_HomeRoomIntro_v2 scriptedSequence;

        private Timer timer = new Timer();

        private const float upDuration = 0.75f;
        private const float pauseDuration = 0.75f;
        private const float shakingDuration = 1.5f;
        private const float spinningInPlaceDuration = 1.5f;
        private const float downDuration = 0.75f;
        private const float spinSpeed = -1000f;

        #region State
        public void BeginSpinning
        (
            ScriptedSequence_HomeRoomIntro_v2 newScriptedSequence,
            Vector2 newWaypointPosition
        )
        {
            // originalPosition is restored after the kitten is hidden, so the object can be used
            // again from its shelf.
            originalPosition = transform.position;
            scriptedSequence = newScriptedSequence;
            shelfPosition = transform.position;
            upPosition = shelfPosition.Plus(0, 0.4f);
            waypointPosition = newWaypointPosition;
            state = HomeRoomKittenSpinnerState.GoingUp;
            timer.SetNewDuration(upDuration);
            // Update only runs once the behaviour is enabled here. It disables itself again at
            // Done.
            this.EnableBehaviourIfNeeded();
        }

        public bool IsDone { get { return state == HomeRoomKittenSpinnerState.Done; } }

        private void Update()
        {
            // With time paused, the steps stop advancing and the kitten stays where it is.
            if (Time.timeScale <= 0)
            {
                return;
            }

            switch (state)
            {
                // Any other state, Done included, does nothing.
                default: { return; }
                case HomeRoomKittenSpinnerState.GoingUp:
                    {
                        transform.position = Vector2.Lerp(shelfPosition, upPosition, timer.PercentageDoneSmoothStep);

                        if (timer.IsDone)
                        {
                            state = HomeRoomKittenSpinnerState.MidPause;
                            timer.SetNewDuration(pauseDuration);
                        }
                        break;
                    }
                case HomeRoomKittenSpinnerState.MidPause:
                    {
                        if (timer.IsDone)
                        {
                            state = HomeRoomKittenSpinnerState.Shaking;
                            timer.SetNewDuration(shakingDuration);

                            // The shake keeps going through the spin and the flight; only the
                            // chirping is stopped when this step ends.
                            creatureBody.shaker.Shake(3);
                            creatureBody.throat.chirper.BeginChirping(db.kittenSounds_loud, shakingDuration);
                        }
                        break;
                    }
                case HomeRoomKittenSpinnerState.Shaking:
                    {
                        if (timer.IsDone)
                        {
                            // Stop the chirping... but not the shaking.
                            creatureBody.throat.chirper.StopChirping();

                            state = HomeRoomKittenSpinnerState.SpinningInPlace;
                            timer.SetNewDuration(spinningInPlaceDuration);
                        }
                        break;
                    }
                case HomeRoomKittenSpinnerState.SpinningInPlace:
                    {
                        Spin();

                        if (timer.IsDone)
                        {
                            state = HomeRoomKittenSpinnerState.GoingToWaypoint;

                            scriptedSequence.sound_09_singleKittenSpirallingStart.PlaySoundEffect();
                            scriptedSequence.PlayRandomKittenLaunchWhooshSound();

                            timer.SetNewDuration(downDuration);
                        }
                        break;
                    }
                case HomeRoomKittenSpinnerState.GoingToWaypoint:
                    {
                        Spin();

                        transform.position = Vector2.Lerp(upPosition, waypointPosition, timer.PercentageDoneSmoothStep);

                        if (timer.IsDone)
                        {
                            scriptedSequence.CreatePurpleWaypointFlare();

                            gameObject.SetActive(false);
                            // Hidden first, then moved back, so the jump to the start position is
                            // never seen.
                            transform.position = originalPosition;

                            state = HomeRoomKittenSpinnerState.Done;
                            enabled = false;
                        }
                        break;
                    }
            }
        }
        #endregion

        private void Spin()
        {
            var eulerZRotation = transform.localEulerAngles.z;

            float spinSpeed;
            if (state == HomeRoomKittenSpinnerState.SpinningInPlace)
            {
                // The speed ramps from 0 to full over the first half of this step, because Lerp
                // clamps at 1. Example: at 25% done the progress value is 0.5, giving -500 degrees
                // per second.
                spinSpeed = Mathf.Lerp(0, HomeRoomKittenSpinner.spinSpeed, timer.PercentageDone * 2f);
            }
            else
            {
                spinSpeed = HomeRoomKittenSpinner.spinSpeed;
            }

            // The angle changes by degrees per second times the frame's delta time. It is written
            // back through localEulerAngles, leaving the x and y angles as they were.
            eulerZRotation += time.deltaTime * spinSpeed;

            var rotation = transform.localEulerAngles;
            rotation.z = eulerZRotation;
            transform.localEulerAngles = rotation;
        }
    }
}
