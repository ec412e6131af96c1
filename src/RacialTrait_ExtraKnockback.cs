/*
 * Racial trait that swaps in the database's strong knockback profile, while its description is the
 * plain localized string with nothing substituted.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RacialTrait_ExtraKnockback : RacialTrait
    {
		
        public override RacialTraitID ID { get { return RacialTraitID.ExtraKnockback; } }


        public override KnockbackProfile KnockbackProfile {get {return db.GetKnockbackProfile(KnockbackProfileID.Strong); } }


        public override string Description { get { return GetString("RacialTrait_ExtraKnockback_Description");  } }
		
    }
}
