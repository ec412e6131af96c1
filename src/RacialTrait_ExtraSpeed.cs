/*
 * Racial trait that adds 10 to the movement speed adjustment; the description casts that signed
 * byte to int and puts it in place of [x].
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public class RacialTrait_ExtraSpeed : RacialTrait
    {
        public override RacialTraitID ID { get { return RacialTraitID.ExtraSpeed; } }
        public override sbyte MovementSpeedAdjustment { get {  return (sbyte)(10); } }


        public override string Description { get {
                return New.StringBuilder(GetString("RacialTrait_ExtraSpeed_Description")).Replace("[x]", (int)MovementSpeedAdjustment).ToString();
            } }
    }
}
