/*
 * Adds up the ExtraGrenadeDamage of kept alterants and formats the sum as a "+N" bonus.
 * HardRecalculate keeps alterants with a positive value, then calls SoftRecalculate, which totals
 * the kept values from zero.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_ExtraGrenadeDamage : CoreAttribute
	{
		public uint amount;

		public override CoreAttributeID ID => CoreAttributeID.ExtraGrenadeDamage;

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Add(GetString("CoreAttribute_ExtraGrenadeDamage"));

				// Zero shows as grey "+0"; kept values 5 and 1 show "+6" in light blue.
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
				// Skipping zero values keeps the list to alterants that change this total.
				if (alterant.ExtraGrenadeDamage > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			amount = 0;

			foreach (var alterant in alterants)
			{
				amount += alterant.ExtraGrenadeDamage;
			}
		}
	}
}
