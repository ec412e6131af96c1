/*
 * Cheat storing a DevCommand_ForceItemRarities reference beside its on/off flag.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_ForceItemRarity : Cheat
    {
        #region Fields

        public DevCommand_ForceItemRarities devCommand;

        #endregion
    }
}
