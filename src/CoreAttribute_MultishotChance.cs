/*
 * Turns the multishot chance of the alterants that carry one into a byte percentage capped at 100.
 * That value becomes either a yes/no roll for extra projectiles or a display string.
 * HardRecalculate rebuilds the cached alterant list from the tracker's list and then calls
 * SoftRecalculate. SoftRecalculate re-sums only that cached list, so it sees only alterants kept
 * by the last hard pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
	public class CoreAttribute_MultishotChance : CoreAttribute
	{
		public byte chance = 0;

		public override CoreAttributeID ID => CoreAttributeID.MultishotChance;
		public override string Name => GetString( "CoreAttribute_MultishotChance" );

		/// <summary>
		/// A chance of 0 gives false and 100 or more gives true without rolling. Anything between,
		/// such as 30, calls LuckyRoll(30) once per read, so two reads can differ.
		/// </summary>
		public bool LaunchExtraProjectiles
		{
			get
			{
				if (chance == 0)
					return false;

				if (chance >= 100)
					return true;

				return game.seedFactory_generic.LuckyRoll(chance);
			}
		}

		public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
		{
			alterants.Clear();
			foreach (Alterant alt in trackerAlterants)
			{
				if (alt.MultishotChance > 0)
					alterants.Add(alt);
			}

			SoftRecalculate(alterantUser);
		}
		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			chance = 0;
			foreach (Alterant alt in alterants)
			{
				chance += alt.MultishotChance;
				// Stops at the first alterant that brings the total to 100 or more and ignores the
				// rest. For example, 40 then 70 gives 110, which is stored as 100.
				if (chance >= 100)
				{
					chance = 100;
					return;
				}
			}
		}
		public override string NameWithDynamicValue
		{
			get
			{
				StringBuilder sBuilder = new StringBuilder();
				// The localized text carries an [x] placeholder: zero is shown as grey "0%", and
				// any other value in light blue, such as "35%".
				sBuilder.Add(GetString("CoreAttribute_MultishotChance"));
				if (chance == 0)
				{
					sBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("0%"));
				}
				else
				{
					StringBuilder sBuilder2 = new StringBuilder();
					sBuilder2.Add(chance).Add("%");
					sBuilder.Replace("[x]", sBuilder2.ToString().WrapAsLightBlueForCoreAttribute());
				}
				return sBuilder.ToString();
			}
		}
	}
}
