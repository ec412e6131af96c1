/*
 * Sums the fire resistance granted by a creature's alterants and shows it as an unsigned number in
 * the localised label. HardRecalculate keeps the alterants with positive resistance, then
 * SoftRecalculate adds their values into amount.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_FireResist : CoreAttribute
    {
        public ushort amount;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.FireResist;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();

                stringBuilder.Add(GetString("CoreAttribute_FireResist"));

                // Unlike the damage bonuses, no plus sign is added. Zero reads as a grey "0", and
                // resistances of 10 and 15 read as a light-blue "25".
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
                if (alterant.FireResist > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            // amount is reset first so that a repeated call does not stack onto the previous
            // total.
            amount = 0;

            foreach (Alterant alterant in alterants)
                amount += alterant.FireResist;
        }
    }
}
