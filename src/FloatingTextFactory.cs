/*
 * Spawns floating texts from a pool. CreateFloatingText reuses the most recently returned text or
 * clones the prefab pair, then sets its string, style, size and launch velocity and starts it in
 * the enlarging state. currentFloatingTexts holds the texts on screen and availableFloatingTexts
 * the idle ones; FloatingText.ReturnToFactory moves entries from the first list to the second.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
    public class FloatingTextFactory : TallowBehaviour
    {
        [Header("Floating Text Factory")]
        public FloatingText floatingTextPrefab;
        public Rigidbody2D floatingRigidbodyPrefab;
        public Vector2 defaultVelocity;

        public List<FloatingText> currentFloatingTexts = new List<FloatingText>();
        public List<FloatingText> availableFloatingTexts = new List<FloatingText>();

        void Awake()
        {
            // The prefabs act as inactive templates, so clones start inactive and are switched on
            // only after they are set up.
            floatingTextPrefab.SetInactiveIfNeeded();
            floatingRigidbodyPrefab.SetInactiveIfNeeded();
        }

        public void CreateFloatingText(Vector2 worldPoint, FloatingTextProfile profile, string newString)
        {
            if (!game.option_showFloatingText.IsEnabled || game.cutscene.IsActive) return;

            FloatingText newText;
            int count = availableFloatingTexts.Count;

            if (count > 0)
            {
                int index = count - 1;
                newText = availableFloatingTexts[index];
                availableFloatingTexts.RemoveAt(index);
                // Moving a reused text last among its siblings draws it above the older texts.
                newText.transform.SetAsLastSibling();
            }
            else
            {
                newText = Instantiate(floatingTextPrefab, floatingTextPrefab.transform.parent);
                newText.gameObject.name = "FloatingText";

                newText.floatingRigidbody = Instantiate(floatingRigidbodyPrefab, floatingRigidbodyPrefab.transform.parent);
                newText.floatingRigidbody.gameObject.name = "FloatingTextRigidbody";
            }

            currentFloatingTexts.Add(newText);
            newText.uiText.text = newString;
            newText.profile = profile;

            // Scales the profile size by the UI scale option read as a percentage; for example,
            // size 16 at 150 gives 24.
            int fontSize = Mathf.RoundToInt(profile.fontSize * game.option_uiScale.ByteAmount / 100f);
            newText.uiText.fontSize = fontSize;

            newText.uiText.color = profile.color;

            newText.floatingRigidbody.SetActiveIfNeeded();
            newText.floatingRigidbody.transform.position = worldPoint;
            float strength = profile.strengthMultiplier;
            float randomX = defaultVelocity.x;
            float upwardsForce = defaultVelocity.y * profile.heightMultiplier;
            // Sideways speed is random within plus or minus defaultVelocity.x, times strength.
            // Upward speed is defaultVelocity.y times heightMultiplier.
            float randomForce = game.seedFactory_generic.GetRandomFloat(-randomX, randomX) * strength;

            newText.floatingRigidbody.velocity = new Vector2(randomForce, upwardsForce);

            newText.canvasGroup.alpha = 1;
            newText.transform.localScale = Vector3.one;
            newText.state = FloatingTextState.Enlarging;
            newText.enabled = true;
            newText.timer.SetNewDuration(profile.enlargeDuration * strength);

            newText.SetActiveIfNeeded();
            // Running LateUpdate now positions the text before it is first drawn.
            newText.LateUpdate();
        }

        public void ReturnAllFloatingTexts()
        {
            while (currentFloatingTexts.Count > 0)
            {
                int index = currentFloatingTexts.Count - 1;
                // ReturnToFactory removes the entry from currentFloatingTexts, which is what ends
                // this loop.
                currentFloatingTexts[index].ReturnToFactory();
            }
        }
    }
}
