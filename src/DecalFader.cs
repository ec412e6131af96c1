/*
 * Keeps on-screen decals in the order they became visible. Once their number exceeds the decal
 * limit option, it starts the fade on the oldest through each decal's DecalFaderComponent. The
 * bookkeeping is a ushort index stored on each decal, a dictionary from index to decal, and a list
 * of indices kept oldest first.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class DecalFader : TallowBehaviour
    {
        private Dictionary<ushort, Decal> dict = new Dictionary<ushort, Decal>();
        private List<ushort> visibleIndices = new List<ushort>();
        private List<ushort> __visibleIndices_copy = new List<ushort>();
        public int previousLimit = -1;

        private ushort index = 0;



        public void OnDecalBecameVisible(Decal decal)
        {
            // Index 0 means no index has been assigned yet. The first sighting takes the next
            // counter value, and the decal keeps it for later sightings.
            if (decal.decalFaderIndex == 0)
            {
                index++;
                decal.decalFaderIndex = index;
            }

            ushort __index = decal.decalFaderIndex;
            if (!dict.ContainsKey(__index))
            {
                dict.Add(__index, decal);
                visibleIndices.Add(__index);
            }

            // Example: limit 2 with indices [4,9,12] fades decal 4 and leaves [9,12]. The trimmed
            // decal is also removed from the dictionary.
            while (visibleIndices.Count > game.option_decalLimit.intAmount)
            {
                ushort removedIndex = visibleIndices[0];

                Decal removedDecal = dict[removedIndex];
                removedDecal.DecalFaderComponent.BeginFadingOutDecal();

                visibleIndices.RemoveAt(0);
                dict.Remove(removedIndex);
            }
        }

        public void OnDecalBecameInvisible(Decal decal)
        {
            ushort __index = decal.decalFaderIndex;
            if (dict.ContainsKey(__index))
            {
                visibleIndices.Remove(__index);
                dict.Remove(__index);
            }
        }

        public void OnDecalLimitDecreased()
        {
            if (visibleIndices.Count > 0)
            {
                // Copy first, because OnDecalBecameVisible removes entries from visibleIndices
                // while the loop below runs.
                __visibleIndices_copy.Clear();
                foreach (ushort visibleIndex in visibleIndices)
                    __visibleIndices_copy.Add(visibleIndex);

                foreach (ushort visibleIndex in __visibleIndices_copy)
                {
                    if (dict.ContainsKey(visibleIndex))
                    {
                        Decal decal = dict[visibleIndex];
                        OnDecalBecameVisible(decal);
                    }
                }
            }
        }
    }
}
