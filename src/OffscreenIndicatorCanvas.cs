/*
 * Spawns one offscreen indicator per creature from an inactive template, and shows the canvas only
 * while online.
 */
using UnityEngine;

namespace Tallowmere2 {
    public class OffscreenIndicatorCanvas : TallowBehaviour {
        [Header("OffscreenIndicatorCanvas")]
        public OffscreenIndicator offscreenIndicatorPrefab;

        public void OnAppAwake() {
            offscreenIndicatorPrefab.SetInactiveIfNeeded();
            SetInactiveIfNeeded();
        }
        public void OnDeviceBecameOnline() {
            SetActiveIfNeeded();
        }
        public void OnDeviceBecameOffline() {
            SetInactiveIfNeeded();
        }

        public void CreateIndicatorForCreature(Creature creature) {
            var tr = offscreenIndicatorPrefab.transform;
            // Clones go under the template's parent; since the template is inactive, each clone
            // starts inactive until OnOffscreenIndicatorInstantiated activates it.
            Instantiate(offscreenIndicatorPrefab, tr.parent).
                OnOffscreenIndicatorInstantiated(creature);
        }
    }
}
