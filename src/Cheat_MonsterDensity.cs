/*
 * Cheat holding a byte density value, 0 to 255, beside its flag.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_MonsterDensity : Cheat
    {
        #region Fields

        public byte density;

        #endregion
    }
}
