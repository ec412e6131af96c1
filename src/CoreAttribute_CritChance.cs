/*
 * Computes crit chance as a base of 5 plus each kept alterant's CritChance and formats it as a
 * percentage. HardRecalculate keeps the alterants with a positive value and then calls
 * SoftRecalculate, which restarts from the base and re-adds only that kept list.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_CritChance : CoreAttribute
	{
		private const byte DefaultAmount = 5;
			
		public byte amount;
			
		public override CoreAttributeID ID => CoreAttributeID.CritChance;
		
		public override string Name => GetString("CoreAttribute_CritChance");

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Add(GetString("CoreAttribute_CritChance"));

				System.Text.StringBuilder amountPlusPercent = new System.Text.StringBuilder().Add(amount).Add("%");

				// Gold marks the unmodified base, so with no kept alterants the text reads 5% in
				// gold; alterants giving 3 and 2 make 10% in light blue.
				if (amount == DefaultAmount)
				{
					str.Replace("[x]", amountPlusPercent.ToString().WrapAsFakeGoldColorForCoreAttribute());
				}
				else
				{
					str.Replace("[x]", amountPlusPercent.ToString().WrapAsLightBlueForCoreAttribute());
				}

				return str.ToString();
			}
		}
			
		public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
		{
			alterants.Clear();

			foreach(var alterant in trackerAlterants)
			{
				if (alterant.CritChance > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			amount = DefaultAmount;

			foreach (var alterant in alterants)
			{
				amount += alterant.CritChance;
			}
		}
	}
}
