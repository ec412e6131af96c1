/*
 * Sums the extra gold find of a creature's alterants into amount and renders it as a signed value
 * in the localised label. HardRecalculate picks the alterants whose ExtraGoldFind is positive,
 * then SoftRecalculate totals them, and the label reads that total.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_GoldFind : CoreAttribute
    {
        public ushort amount;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.GoldFind;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(GetString("CoreAttribute_GoldFind"));
                StringBuilder stringBuilder2 = new StringBuilder();

                // Zero shows as a grey "+0". Otherwise stringBuilder2 supplies the signed text, so
                // 20 becomes a light-blue "+20".
                if (amount == 0)
                {
                    stringBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("+0"));
                }
                else
                {
                    stringBuilder2.Add("+").Add(amount);
                    stringBuilder.Replace("[x]", stringBuilder2.ToString().WrapAsLightBlueForCoreAttribute());
                }
                
                return stringBuilder.ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            // The alterants' ExtraGoldFind value is read both when filtering here and when summing
            // in SoftRecalculate.
            foreach (Alterant alterant in trackerAlterants)
                if (alterant.ExtraGoldFind > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            amount = 0;

            foreach (Alterant alterant in alterants)
                amount += alterant.ExtraGoldFind;
        }
    }
}
