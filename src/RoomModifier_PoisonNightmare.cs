/*
 * A room modifier whose RequireElement is the database's poison element, returned as the shared db
 * object on each read. Its incompatibility list is built by the require-element helper, and its
 * name comes from a localized string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_PoisonNightmare : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.PoisonNightmare;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_PoisonNightmare");
            }
        }

        public override Element RequireElement
        {
            get
            {
                return db.element_poison;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_RequireElement(otherMods);
        }
    }
}
