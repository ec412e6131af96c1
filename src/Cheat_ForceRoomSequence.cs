/*
 * Cheat holding one DungeonRoomSequence in the inspector beside its on/off flag.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Cheat_ForceRoomSequence : Cheat
    {
        #region Fields

        [Header("Cheat_ForceRoomSequence")]
        public DungeonRoomSequence sequence;

        #endregion
    }
}
