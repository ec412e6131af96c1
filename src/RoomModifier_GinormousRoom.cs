/*
 * A room modifier that forces monster density to 50, the highest of the four room-size values (10,
 * 20, 30, 50). It registers its clashes through the monster-density helper that all four room-size
 * modifiers share.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_GinormousRoom : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.GinormousRoom;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_GinormousRoom");
            }
        }

        public override int ForceMonsterDensity
        {
            get
            {
                return 50;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_MonsterDensity(otherMods);
        }
    }
}
