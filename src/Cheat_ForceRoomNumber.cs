/*
 * Cheat holding a room number from 0 to 65535 beside its flag.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_ForceRoomNumber : Cheat
    {
        #region Fields

        public ushort roomNumber;

        #endregion
    }
}
