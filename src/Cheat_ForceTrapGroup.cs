/*
 * Cheat holding one TrapGroup, shown under its own inspector header, beside the flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_ForceTrapGroup : Cheat
    {
        #region Fields

        [Header("Cheat_ForceTrapGroup")]
        public TrapGroup trapGroup;

        #endregion
    }
}
