/*
 * Racial trait giving a fixed stun-on-hit chance of 5, which the description shows by replacing
 * [x] in its localized text with that value.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public class RacialTrait_ExtraStunChance : RacialTrait
    {
        public override RacialTraitID ID { get { return RacialTraitID.ExtraStunChance; } }


        public override byte StunOnHitChance { get { return 5; } }


        public override string Description { get {
                return New.StringBuilder(GetString("RacialTrait_ExtraStunChance_Description")).Replace("[x]", (int)StunOnHitChance).ToString();
            } }
    }
}
