/*
 * A room modifier that sets TankyMonsters and a localized name. It calls the same health-changer
 * incompatibility helper as SquishyMonsters, so both monster-health modifiers fall under one rule.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_TankyMonsters : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.TankyMonsters;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_TankyMonsters");
            }
        }

        public override bool TankyMonsters
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_HealthChanger(otherMods);
        }
    }
}
