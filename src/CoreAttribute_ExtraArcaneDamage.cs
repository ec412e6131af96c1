/*
 * Totals the ExtraArcaneDamage of kept alterants as an unsigned bonus and renders it as "+N".
 * HardRecalculate keeps alterants with a positive value, then calls SoftRecalculate, which resets
 * to zero and re-sums only that kept list.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_ExtraArcaneDamage : CoreAttribute
	{
		public uint amount;

		public override CoreAttributeID ID => CoreAttributeID.ExtraArcaneDamage;

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Add(GetString("CoreAttribute_ExtraArcaneDamage"));

				// With no kept alterants the total is 0 and shows as grey "+0"; alterants giving 4
				// and 3 show "+7" in light blue.
				if (amount == 0)
				{
					str.Replace("[x]", CanvasMenu.WrapStringAsGrey("+0"));
				}
				else
				{
					System.Text.StringBuilder amountStr = new System.Text.StringBuilder();
					amountStr.Add("+").Add(amount);
					str.Replace("[x]", amountStr.ToString().WrapAsLightBlueForCoreAttribute());
				}

				return str.ToString();
			}
		}
			
		public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
		{
			alterants.Clear();

			foreach(var alterant in trackerAlterants)
			{
				if (alterant.ExtraArcaneDamage > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			amount = 0;

			foreach (var alterant in alterants)
			{
				amount += alterant.ExtraArcaneDamage;
			}
		}
	}
}
