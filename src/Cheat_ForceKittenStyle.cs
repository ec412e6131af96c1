/*
 * Cheat holding one KittenStyle value beside the inherited on/off flag.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_ForceKittenStyle : Cheat
    {
        #region Fields

        public KittenStyle style;

        #endregion
    }
}
