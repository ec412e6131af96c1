/*
 * A group label that shows its inspector-set year number as text rather than a localised string.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class CategoryItemGroup_Year : CategoryItemGroup
    {
        [Header("Year")]
        [SerializeField] ushort year;

        public override string LocalisedString
        {
            get
            {
                return year.ToString();
            }
        }
    }
}
