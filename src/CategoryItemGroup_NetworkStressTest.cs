/*
 * A group label that always returns a fixed English string instead of localised text.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class CategoryItemGroup_NetworkStressTest : CategoryItemGroup
    {
        public override string LocalisedString
        {
            get
            {
                return "Network Stress Tester";
            }
        }
    }
}
