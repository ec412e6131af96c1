/*
 * Sums the ElementalResist of kept alterants and shows the total with no plus sign or percent.
 * HardRecalculate keeps alterants with a positive value and calls SoftRecalculate, which re-sums
 * only the kept list, so an alterant new to the tracker counts only after the next
 * HardRecalculate.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_ElementalResist : CoreAttribute
	{
		public ushort amount;

		public override CoreAttributeID ID => CoreAttributeID.ElementalResist;

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Add(GetString("CoreAttribute_ElementalResist"));

				// Zero appears as grey "0".
				if (amount == 0)
				{
					str.Replace("[x]", CanvasMenu.WrapStringAsGrey("0"));
				}
				else
				{
					str.Replace("[x]", amount.ToString().WrapAsLightBlueForCoreAttribute());
				}

				return str.ToString();
			}
		}
			
		public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
		{
			alterants.Clear();

			foreach(var alterant in trackerAlterants)
			{
				if (alterant.ElementalResist > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			amount = 0;

			foreach (var alterant in alterants)
			{
				amount += alterant.ElementalResist;
			}
		}
	}
}
