/*
 * Racial trait that raises maximum health by a fixed 15 and puts that number in place of [x] in
 * its localized description.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public class RacialTrait_ExtraHealth : RacialTrait
    {
        public override RacialTraitID ID { get { return RacialTraitID.ExtraHealth; } }


        public override uint MaxHealthIncrease { get { return 15; } }


        public override string Description { get { return New.StringBuilder(GetString("RacialTrait_ExtraHealth_Description")).Replace("[x]", MaxHealthIncrease).ToString();  } }

    }
}
