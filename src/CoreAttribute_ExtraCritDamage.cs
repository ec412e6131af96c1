/*
 * Sums the ExtraCritDamage of kept alterants and shows the plain number, with no plus sign.
 * HardRecalculate keeps alterants with a positive value and then calls SoftRecalculate, which
 * re-sums that kept list from zero.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_ExtraCritDamage : CoreAttribute
	{
		public uint amount;

		public override CoreAttributeID ID => CoreAttributeID.ExtraCritDamage;

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Add(GetString("CoreAttribute_ExtraCritDamage"));

				if (amount == 0)
				{
					// Here amount is 0, so the cast prints grey "0"; a total of 12 prints "12" in
					// light blue.
					str.Replace("[x]", CanvasMenu.WrapStringAsGrey($"{(int)amount}"));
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
				if (alterant.ExtraCritDamage > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			amount = 0;

			foreach (var alterant in alterants)
			{
				amount += alterant.ExtraCritDamage;
			}
		}
	}
}
