/*
 * Turns the movement-speed adjustments of a creature's alterants into a multiplier and shows it as
 * a percentage in the localised label. The multiplier starts at 1.0 and is capped at 1.8.
 * HardRecalculate keeps alterants that either adjust speed or force the maximum, and
 * SoftRecalculate applies them in list order.
 */
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_MovementSpeed : CoreAttribute
    {
        public float movementSpeedAdjustment = DefaultAdjustment;

        public const float DefaultAdjustment = 1.0f;
        public const float MaximumMovementSpeedAdjustment = 1.8f;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.MovementSpeed;
            }
        }

        public override string Name => GetString("CoreAttribute_MovementSpeed");

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if ((alterant.MovementSpeedAdjustment != 0) || (alterant.ForceMaximumMovementSpeed))
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            movementSpeedAdjustment = DefaultAdjustment;

            foreach (Alterant alterant in alterants)
            {
                // Any forcing alterant sets 1.8 and returns at once, discarding adjustments
                // already added.
                if (alterant.ForceMaximumMovementSpeed)
                {
                    movementSpeedAdjustment = MaximumMovementSpeedAdjustment;
                    return;
                }

                // Adjustments are whole percentages. For example, 30 and 60 give 1.0 + 0.3 + 0.6 =
                // 1.9, which the check below brings down to 1.8.
                movementSpeedAdjustment += (float)((float)alterant.MovementSpeedAdjustment / 100.0f);
            }

            // Only the upper bound is applied; no lower bound is checked here.
            if (movementSpeedAdjustment > MaximumMovementSpeedAdjustment)
                movementSpeedAdjustment = MaximumMovementSpeedAdjustment;
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(GetString("CoreAttribute_MovementSpeed"));

                // The multiplier is shown times 100, so 1.8 reads "180%" and the default 1.0 reads
                // "100%" in fake gold.
                float percentage = movementSpeedAdjustment * 100.0f;
                StringBuilder valueString = new StringBuilder();
                valueString.Add(percentage).Add("%");

                if (movementSpeedAdjustment == DefaultAdjustment)
                    return stringBuilder.Replace("[x]", valueString.ToString().WrapAsFakeGoldColorForCoreAttribute()).ToString();
                else
                    return stringBuilder.Replace("[x]", valueString.ToString().WrapAsLightBlueForCoreAttribute()).ToString();
            }
        }
    }
}
