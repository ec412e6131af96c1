/*
 * A room modifier that forces monster density to 20, twice the small room's 10, and shows a
 * localized name. Like the other room-size modifiers, it builds its incompatibility list through
 * the monster-density helper.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_MediumRoom : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.MediumRoom;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_MediumRoom");
            }
        }

        public override int ForceMonsterDensity
        {
            get
            {
                return 20;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_MonsterDensity(otherMods);
        }
    }
}
