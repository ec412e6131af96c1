/*
 * Cheat holding one DungeonRoomSkin beside the inherited on/off flag.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Cheat_ForceRoomSkin : Cheat
    {
        #region Fields

        [Header("Cheat_ForceRoomSkin")]
        public DungeonRoomSkin roomSkin;

        #endregion
    }
}
