/*
 * Computes dodge chance as a base of 5 plus the DodgeChance of each alterant HardRecalculate
 * keeps, and exposes it in BasicDescriptionValue as a percentage; alterants giving 4 and 6 produce
 * 15%.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttribute_DodgeChance : CoreAttribute
	{
		public byte amount;
		
		public override string Name => GetString("CoreAttribute_DodgeChance");

		public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
		{
			alterants.Clear();

			foreach(var alterant in trackerAlterants)
			{
				if (alterant.DodgeChance > 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			amount = 5;

			foreach (var alterant in alterants)
			{
				amount += alterant.DodgeChance;
			}
		}

		public override string BasicDescriptionValue => $"Dodge_Chance: {amount}%";
	}
}
