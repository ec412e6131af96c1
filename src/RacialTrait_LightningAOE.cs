/*
 * Racial trait setting the shock-on-hit chance to 15 and putting that value, as an int, in place
 * of [x] in the localized description.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public class RacialTrait_LightningAOE : RacialTrait
    {
        public override RacialTraitID ID { get { return RacialTraitID.LightningAOE; } }


        public override byte ShockOnHitChance { get { return 15; } }


        public override string Description { get {
                return New.StringBuilder(GetString("RacialTrait_LightningAOE_Description")).Replace("[x]", (int)ShockOnHitChance).ToString();
            } }
    }
}
