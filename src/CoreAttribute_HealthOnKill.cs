/*
 * Totals the health-on-kill of a creature's alterants and shows it, without a sign, in the
 * localised label. HardRecalculate keeps the alterants with a positive value, and SoftRecalculate
 * sums them into amount.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_HealthOnKill : CoreAttribute
    {
        public uint amount;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.HealthOnKill;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = New.StringBuilder(GetString("CoreAttribute_HealthOnKill"));
            
                // A zero total is drawn as a grey "0". Any other total, such as 2 plus 3, is drawn
                // as a light-blue "5".
                if (amount == 0)
                    stringBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("0"));
                else
                    stringBuilder.Replace("[x]", amount.ToString().WrapAsLightBlueForCoreAttribute());

                return stringBuilder.ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.HealthOnKill > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            // Reset before summing so that only the currently cached alterants contribute.
            amount = 0;

            foreach (Alterant alterant in alterants)
                amount += alterant.HealthOnKill;
        }
    }
}
