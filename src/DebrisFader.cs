/*
 * Tracks on-screen gibs in the order they became visible and, when their number exceeds the debris
 * limit option, starts the fade on the oldest ones through each gib's DebrisFaderComponent.
 * Visibility callbacks add and drop entries. OnDebrisLimitDecreased applies the limit again to
 * gibs that are already tracked. A gib counts as tracked while its index is in both the dictionary
 * and the ordered list, and every method changes the two together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    // If the debris limit is reached, these classes will handle fading out the least-recently-visible debris.

    public class DebrisFader : TallowBehaviour
    {
        private Dictionary<ushort, Gib> dict = new Dictionary<ushort, Gib>();
        /// <summary>
        /// Tracked indices, oldest first. Position 0 is the next one to fade.
        /// </summary>
        private List<ushort> visibleIndices = new List<ushort>();
        private List<ushort> __visibleIndices_copy = new List<ushort>();
        private ushort index = 0;
        public int previousLimit = -1;



        public void OnGibBecameVisible(Gib gib)
        {
            // An index of zero marks a gib that has not been seen yet, so it takes the next
            // counter value. The gib keeps that index, and when it comes back into view it is
            // appended at the back again.
            if (gib.debrisFaderIndex == 0)
            {
                index++;
                gib.debrisFaderIndex = index;
            }

            ushort __index = gib.debrisFaderIndex;
            if (!dict.ContainsKey(__index))
            {
                dict.Add(__index, gib);
                visibleIndices.Add(__index);
            }

            int limit = game.option_debrisLimit.intAmount;
            // Trims from the front. For example, limit 3 with indices [5,6,7,8] fades gib 5 and
            // leaves [6,7,8]. The Count > 0 check ends the loop once the list is empty, which a
            // negative limit would otherwise never allow.
            while (visibleIndices.Count > 0 && visibleIndices.Count > limit)
            {
                ushort removedIndex = visibleIndices[0];

                if (dict.ContainsKey(removedIndex))
                {
                    Gib removedGib = dict[removedIndex];
                    if (removedGib != null)
                        removedGib.DebrisFaderComponent.BeginFadingOutGib();
                }

                if (visibleIndices.Count > 0)
                    visibleIndices.RemoveAt(0);

                if (dict.ContainsKey(removedIndex))
                    dict.Remove(removedIndex);
            }
        }

        public void OnGibBecameInvisible(Gib gib)
        {
            ushort __index = gib.debrisFaderIndex;
            // A gib that was never tracked, or has already been trimmed, is ignored here.
            if (dict.ContainsKey(__index))
            {
                visibleIndices.Remove(__index);
                dict.Remove(__index);
            }
        }

        public void OnDebrisLimitDecreased()
        {
            if (visibleIndices.Count > 0)
            {
                // The list is copied because each OnGibBecameVisible call can remove entries from
                // visibleIndices while this loop runs. The copy list is reused and cleared instead
                // of being allocated each time.
                __visibleIndices_copy.Clear();
                foreach (ushort visibleIndex in visibleIndices)
                    __visibleIndices_copy.Add(visibleIndex);

                foreach (ushort visibleIndex in __visibleIndices_copy)
                {
                    // Entries trimmed by an earlier iteration are no longer in the dictionary and
                    // are skipped. A tracked gib keeps its place in the list and only triggers the
                    // limit check.
                    if (dict.ContainsKey(visibleIndex))
                    {
                        Gib gib = dict[visibleIndex];
                        OnGibBecameVisible(gib);
                    }
                }
            }
        }
    }
}
