/*
 * A room modifier that sets SquishyMonsters and a localized name. It shares the health-changer
 * incompatibility helper with TankyMonsters, so both monster-health modifiers go through one rule.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_SquishyMonsters : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.SquishyMonsters;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_SquishyMonsters");
            }
        }

        public override bool SquishyMonsters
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
