/*
 * Base for debug cheats: a serializable on/off flag that subclasses extend with the values each
 * cheat uses.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat
    {
        #region Fields

        public bool isEnabled;

        #endregion
        #region Public Methods

        public void ToggleCheat()
        {
            isEnabled = !isEnabled;
        }

        #endregion
    }
}
