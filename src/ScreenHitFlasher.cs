/*
 * Flashes a full-screen image in a chosen colour that fades to nullColor over 0.75 seconds. When
 * the fade ends, the image is hidden and the behaviour disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class ScreenHitFlasher : MonoBehaviour
    {
        [Header("Screen Hit Flasher")]
        public Image redImage;
        public Color redColor, greenColor, purpleCurseColor, blueOfferingReceivedColor, nullColor;

        [Header("Assigned @ Runtime")]
        public Color colorToUse;
        public Timer timer = new Timer();

        private const float Duration = 0.75f;

        private void Awake()
        {
            redImage.SetInactiveIfNeeded();
        }

        public void Flash(ElementID elementID)
        {
            // Poison hits flash green; every other element flashes red.
            Color newColor = elementID == ElementID.Poison ? greenColor : redColor;

            _Flash(newColor);
        }

        public void FlashPurpleForCurse()
        {
            _Flash(purpleCurseColor);
        }

        public void FlashBlueForOfferingReceived()
        {
            _Flash(blueOfferingReceivedColor);
        }

        private void _Flash(Color newColor)
        {
            colorToUse = newColor;
            redImage.SetActiveIfNeeded();
            // A new flash restarts the timer, so a hit during a fade starts the full 0.75 seconds
            // again in the new colour.
            timer.SetNewDuration(Duration);
            this.EnableBehaviourIfNeeded();
            // Calling Update here paints the start colour in this same frame instead of waiting
            // for the next one.
            Update();
        }

        /// <summary>
        /// Hides the flash at once without waiting for the fade to finish.
        /// </summary>
        public void HardReset()
        {
            redImage.SetInactiveIfNeeded();
            enabled = false;
        }

        private void Update()
        {
            // Smooth-step progress eases the image from colorToUse at 0 to nullColor at 1.
            redImage.color = Color.Lerp(colorToUse, nullColor, timer.PercentageDoneSmoothStep);

            if (timer.IsDone)
            {
                redImage.gameObject.SetActive(false);
                enabled = false;
            }
        }
    }
}
