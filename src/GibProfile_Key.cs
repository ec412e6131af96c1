/*
 * Key profile that picks a temporary item prefab by key colour.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class GibProfile_Key : GibProfile
    {
        [Header("Gib Profile - Key")]
        [SerializeField]
        private TemporaryItem tempItemPrefab_key;
        [SerializeField]
        private TemporaryItem tempItemPrefab_key_white;

        /// <summary>
        /// Key_Yellow gets tempItemPrefab_key; every other GibID falls back to the white key
        /// prefab, and the base prefab field is never returned.
        /// </summary>
        public override TemporaryItem GetTemporaryItemPrefab(GibID gibID)
        {
            switch (gibID)
            {
                case GibID.Key_Yellow:
                    {
                        return tempItemPrefab_key;
                    }
            }
            return tempItemPrefab_key_white;
        }
    }
}
