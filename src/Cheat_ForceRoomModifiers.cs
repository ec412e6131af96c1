/*
 * Cheat holding a total modifier count and a list of specific room modifiers kept free of
 * duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class Cheat_ForceRoomModifiers : Cheat
    {
        #region Fields

        [Header("Cheat_ForceRoomModifiers")]
        public byte totalModifiers;
        List<RoomModifier> specificModifiers = new List<RoomModifier>();

        #endregion
        #region Public Methods

        public void AddRoomModifier(RoomModifier mod) {
            // Adding a modifier already in the list does nothing; SpecificModifiers hands out this
            // same list, so edits made through it skip this check.
            if (specificModifiers.Contains(mod)) return;
            specificModifiers.Add(mod);
        }

        #endregion
        #region Properties

        public int TotalSpecificModifiers { get { return specificModifiers.Count; } }
        public List<RoomModifier> SpecificModifiers { get { return specificModifiers; } }

        #endregion
    }
}
