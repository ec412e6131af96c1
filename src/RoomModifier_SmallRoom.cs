/*
 * A room modifier that forces monster density to 10, the lowest value among the room-size
 * modifiers. It lists its clashes through the same monster-density helper as the medium, large and
 * ginormous room modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_SmallRoom : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.SmallRoom;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_SmallRoom");
            }
        }

        public override int ForceMonsterDensity
        {
            get
            {
                return 10;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_MonsterDensity(otherMods);
        }
    }
}
