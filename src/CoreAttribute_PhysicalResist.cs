/*
 * Totals the physical resistance of the alterants that have any, as a ushort, and writes it into
 * the localized name's [x] placeholder, grey for zero and light blue otherwise. HardRecalculate
 * filters the tracker's alterants into the cached list, then calls SoftRecalculate, which re-sums
 * only that cached list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
	public class CoreAttribute_PhysicalResist : CoreAttribute
	{
		public ushort amount = 0;

		public override CoreAttributeID ID => CoreAttributeID.PhysicalResist;

		public override string NameWithDynamicValue
		{
			get
			{
				StringBuilder sBuilder = new StringBuilder();
				sBuilder.Add(GetString("CoreAttribute_PhysicalResist"));
				if (amount == 0)
				{
					sBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("0"));
				}
				else
				{
					sBuilder.Replace("[x]", amount.ToString().WrapAsLightBlueForCoreAttribute());
				}
				return sBuilder.ToString();
			}
		}
		public override void HardRecalculate( List<Alterant> trackerAlterants, IAlterantUser alterantUser )
		{
			alterants.Clear();
			foreach( Alterant alt in trackerAlterants )
			{
				if( alt.PhysicalResist > 0 )
					alterants.Add( alt );
			}

			SoftRecalculate( alterantUser );
		}
		public override void SoftRecalculate( IAlterantUser alterantUser )
		{
			amount = 0;
			foreach( Alterant alt in alterants )
			{
				// Unlike the percentage attributes there is no cap at 100; alterants of 5 and 12
				// give 17.
				amount += alt.PhysicalResist;
			}
		}
	}
}
