/*
 * Cheat holding one LockedAreaID beside the inherited on/off flag.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_ForceLockedArea : Cheat
    {
        #region Fields

        public LockedAreaID lockedAreaID;

        #endregion
    }
}
