/*
 * Racial trait granting a fixed luck of 7, which is cast to int before replacing [x] in the
 * localized description.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public class RacialTrait_ExtraLuck : RacialTrait
    {
        public override RacialTraitID ID { get { return RacialTraitID.ExtraLuck; } }


        public override byte Luck { get { return 7; } }
		
		
        public override string Description { get { return New.StringBuilder(GetString("RacialTrait_ExtraLuck_Description")).Replace("[x]", (int)Luck).ToString();  } }

    }
}
