/*
 * Draws the yellow strip that marks recently lost health on the healthbar, measured in the same
 * units as hud.healthbarMaxWidth. Each hit flashes the overlay, widens the strip and restarts the
 * waiting timer. When the wait ends, the strip shrinks at shrinkSpeed per second until its width
 * reaches zero, and then the component disables itself and hides the strip. Healing trims the
 * strip so that health plus strip never extends past the full bar. Reaching full health hides the
 * strip.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2 {
    public class DamageBar : TallowBehaviour {
        [Header("Damage Bar")]
        public HUD hud;
        public DamageBarState state;
        public RectTransform yellowBar;
        public CanvasGroup canvasGroup;
        public float waitingDuration;
        public float fadeOutDuration;
        public float shrinkSpeed;

        [Header("Raw Image")]
        public RawImage rawImage;

        [Header("Yellow Overlay")]
        public bool doFlash;
        public Image yellowOverlayImage;
        public Color yellowOverlayColor_default;
        public Color yellowOverlayColor_bright;
        public float flashDuration;

        public Timer timer = new Timer();
        public Timer flashTimer = new Timer();

        private void Awake() {
            // The strip starts at zero width, so the first hit grows it from nothing.
            yellowBar.sizeDelta = new Vector2(0, yellowBar.sizeDelta.y);
        }
        public void OnDamageReceived(float percentageTaken, float creatureCurrentHealthPercentageMissing) {
            flashTimer.SetNewDuration(flashDuration);
            doFlash = true;
            canvasGroup.alpha = 1f;

            // Increment the bar
            float newWidth = yellowBar.sizeDelta.x + hud.healthbarMaxWidth * percentageTaken;
            // Caps the strip at the missing share of health. Example: max width 200, strip 30, and
            // a hit taking 0.25 gives 80; if only 0.3 is missing, the cap is 60 and the width
            // becomes 60.
            float maxWidth = hud.healthbarMaxWidth * creatureCurrentHealthPercentageMissing;
            if (newWidth > maxWidth) {
                // Don't overflow
                newWidth = maxWidth;
            }
            Vector2 curSizeDelta = yellowBar.sizeDelta;
            curSizeDelta.x = newWidth;
            yellowBar.sizeDelta = curSizeDelta;

            state = DamageBarState.Waiting;
            timer.SetNewDuration(waitingDuration);
            enabled = true;
            // Re-activates the strip in case shrinking or full healing hid it earlier.
            EnableCanvasObject();
            Update();
        }
        public void OnHealingReceived(float currentCreatureHealthPercentage) {
            if (enabled) {
                // Only the strip object is hidden here; state and enabled keep their values, so
                // Update goes on running.
                if (currentCreatureHealthPercentage == 1) {
                    // Done, we're back to full health
                    DisableCanvasObject();
                    return;
                }
                // Example: max width 200 and health 0.7 cover 140 pixels; with a strip of 80 the
                // total is 220, which is over 200, so the strip is cut to 60.
                int newHealthbarCoveredPixels = Mathf.RoundToInt(hud.healthbarMaxWidth * currentCreatureHealthPercentage);
                int height = Mathf.RoundToInt(yellowBar.sizeDelta.x);
                int totalCoveredPixels = newHealthbarCoveredPixels + height;
                if (totalCoveredPixels > hud.healthbarMaxWidth) {
                    // Don't shrinkFromLeft off the right side
                    Vector2 curSizeDelta = yellowBar.sizeDelta;
                    curSizeDelta.x = hud.healthbarMaxWidth - newHealthbarCoveredPixels;
                    yellowBar.sizeDelta = curSizeDelta;
                }
            }
        }
        public void DisableCanvasObject() {
            yellowBar.SetInactiveIfNeeded();
        }
        public void EnableCanvasObject() {
            yellowBar.SetActiveIfNeeded();
        }
        private void Update() {
            // Flash overlay...
            if (doFlash) {
                // The overlay eases from the bright colour back to the default over flashDuration.
                yellowOverlayImage.color = Color.Lerp(yellowOverlayColor_bright, yellowOverlayColor_default, flashTimer.PercentageDoneSmoothStep);
                if (flashTimer.IsDone) {
                    doFlash = false;
                }
            }
            switch (state) {
            case DamageBarState.Waiting: {
                if (timer.IsDone) {
                    state = DamageBarState.Shrinking;
                    // This timer is restarted, but the Shrinking step below ends on width alone
                    // and never reads it.
                    timer.SetNewDuration(fadeOutDuration);
                }
                break;
            }
            case DamageBarState.Shrinking: {
                Vector2 curSizeDelta = yellowBar.sizeDelta;
                // Width drops by shrinkSpeed units per second, scaled by the frame's delta time.
                curSizeDelta.x -= shrinkSpeed * time.deltaTime;
                yellowBar.sizeDelta = curSizeDelta;
                if (curSizeDelta.x <= 0) {
                    state = DamageBarState.Null;
                    enabled = false;
                    DisableCanvasObject();
                }
                break;
            }
            }
        }
    }
}
