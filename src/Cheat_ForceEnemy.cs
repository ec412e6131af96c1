/*
 * Cheat holding one CreaturePrefab in the inspector alongside its flag.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Cheat_ForceEnemy : Cheat
    {
        #region Fields

        [Header("Cheat_ForceEnemy")]
        public CreaturePrefab creaturePrefab;

        #endregion
    }
}
