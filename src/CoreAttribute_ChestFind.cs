/*
 * Sums the ChestFind values of the alterants it keeps and renders that total into a display
 * string. HardRecalculate rebuilds the kept list from the tracker's alterants and then calls
 * SoftRecalculate, which re-sums only the kept list.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_ChestFind : CoreAttribute
	{
		public ushort amount;

		public override CoreAttributeID ID => CoreAttributeID.ChestFind;

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Add(GetString("CoreAttribute_ChestFind"));

				System.Text.StringBuilder amountStr = new System.Text.StringBuilder();

				// A zero total is shown as grey "+0"; any other total gets a plus sign and the
				// light blue colour, for example alterants giving 2 and 1 show "+3".
				if (amount == 0)
				{
					str.Replace("[x]", CanvasMenu.WrapStringAsGrey("+0"));
				}
				else
				{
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
				if (alterant.ChestFind > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			amount = 0;

			foreach (var alterant in alterants)
			{
				amount += alterant.ChestFind;
			}
		}
	}
}
