/*
 * Keeps inactive FakeIcons in per-id lists and hands them out again before instantiating new ones
 * from the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
    public class FakeIconPool : TallowClass
    {
        public Dictionary<FakeIconID, List<FakeIcon>> dict_fakeIconIDs_fakeIconLists = new Dictionary<FakeIconID, List<FakeIcon>>();
        public FakeIcon CreateFakeIcon(FakeIcon prefab, Transform iconContainer)
        {
            if (dict_fakeIconIDs_fakeIconLists.ContainsKey(prefab.id))
            {
                var list = dict_fakeIconIDs_fakeIconLists[prefab.id];

                // Takes from the end of the list so RemoveAt shifts nothing. A reused icon comes
                // back exactly as ReturnToPool left it, inactive and under its old parent.
                if (list.Count > 0)
                {
                    int index = list.Count - 1;
                    var fakeIcon = list[index];
                    list.RemoveAt(index);
                    return fakeIcon;
                }
            }

            var newFakeIcon = Object.Instantiate(prefab, iconContainer);
            // Recording the pool lets ReturnToPool file the icon back into this dictionary.
            newFakeIcon.parentPool = this;
            return newFakeIcon;
        }
    }
}
