/*
 * A room modifier that forces monster density to 30, between the medium room's 20 and the
 * ginormous room's 50. It registers its clashes through the monster-density helper used by all
 * four room-size modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_LargeRoom : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.LargeRoom;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_LargeRoom");
            }
        }

        public override int ForceMonsterDensity
        {
            get
            {
                return 30;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_MonsterDensity(otherMods);
        }
    }
}
