/*
 * Sums the DeathstrikeChance of kept alterants into a percentage capped at 100 and formats it for
 * display. HardRecalculate keeps alterants with a positive value and then calls SoftRecalculate,
 * which re-sums only that kept list.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_DeathstrikeChance : CoreAttribute
	{
		public byte amount;

		public override CoreAttributeID ID => CoreAttributeID.DeathstrikeChance;
		public override string Name => GetString("CoreAttribute_DeathstrikeChance");
		
		public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
		{
			alterants.Clear();

			foreach(var alterant in trackerAlterants)
			{
				if (alterant.DeathstrikeChance > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			amount = 0;

			foreach (var alterant in alterants)
			{
				amount += alterant.DeathstrikeChance;

				// The cap ends the loop early: 60 then 50 reaches 110, becomes 100, and any later
				// alterants are not added.
				if (amount >= 100)
				{
					amount = 100;
					break;
				}
			}
		}

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Add(GetString("CoreAttribute_DeathstrikeChance"));

				// Zero shows as grey "0%".
				if (amount == 0)
				{
					str.Replace("[x]", CanvasMenu.WrapStringAsGrey("0%"));
				}
				else
				{
					System.Text.StringBuilder amountStr = new System.Text.StringBuilder();
					amountStr.Add(amount).Add("%");
					str.Replace("[x]", amountStr.ToString().WrapAsLightBlueForCoreAttribute());
				}

				return str.ToString();
			}
		}
	}
}
