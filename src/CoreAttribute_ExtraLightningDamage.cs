/*
 * Sums the ExtraLightningDamage of kept alterants and renders it as a "+N" bonus. HardRecalculate
 * keeps alterants with a positive value and then calls SoftRecalculate, which re-adds only the
 * kept values starting from zero.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_ExtraLightningDamage : CoreAttribute
	{
		public uint amount;

		public override CoreAttributeID ID => CoreAttributeID.ExtraLightningDamage;

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Add(GetString("CoreAttribute_ExtraLightningDamage"));

				// A zero sum shows as grey "+0"; a sum such as 3 plus 6 shows "+9" in light blue.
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
				if (alterant.ExtraLightningDamage > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			// Only the kept list is read, so a change to which alterants the tracker holds needs
			// HardRecalculate first.
			amount = 0;

			foreach (var alterant in alterants)
			{
				amount += alterant.ExtraLightningDamage;
			}
		}
	}
}
