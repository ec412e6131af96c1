/*
 * Computes a merchant discount percentage as the sum of each alterant's discount, capped at 50,
 * and shows it in the localised label. HardRecalculate keeps alterants with a positive discount,
 * and SoftRecalculate totals them. Name gives the plain localised text without a value.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_MerchantDiscount : CoreAttribute
    {
        public byte discount;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.MerchantDiscount;
            }
        }

        public override string Name => GetString("CoreAttribute_MerchantDiscount");

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.MerchantDiscount > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            // Reset first because the loop only adds and may exit early.
            discount = 0;

            foreach (Alterant alterant in alterants)
            {
                discount += alterant.MerchantDiscount;

                // Discounts of 20, 20 and 15 give 20, then 40, then 55, which is clamped to 50.
                // The return skips any remaining alterants.
                if (discount >= 50)
                {
                    discount = 50;
                    return;
                }
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(GetString("CoreAttribute_MerchantDiscount"));

                // A zero discount is a grey "0%". Otherwise the value gets a percent sign and a
                // light-blue wrap, with no plus sign.
                if (discount == 0)
                {
                    stringBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("0%"));
                }
                else
                {
                    StringBuilder stringBuilder2 = new StringBuilder();
                    stringBuilder2.Add(discount).Add("%");

                    stringBuilder.Replace("[x]", stringBuilder2.ToString().WrapAsLightBlueForCoreAttribute());
                }

                return stringBuilder.ToString();
            }
        }
    }
}
