/*
 * Derives a damage limit fraction that starts at 0.25 from alterants that override or adjust it.
 * HardRecalculate keeps alterants with a positive override or a non-zero adjustment, then calls
 * SoftRecalculate. NameWithDynamicValue shows the tracker's IncomingDamageLimit and uses this
 * limit only to pick the colour, while Description shows this limit itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class CoreAttribute_DamageLimit : CoreAttribute
	{
		private const float DefaultLimit = 0.25f;
		private const float MinLimit = 0.10f;

		public float limit;
		
		private AlterantTracker alterantTracker;
		
		public CoreAttribute_DamageLimit(AlterantTracker newTracker)
		{
			this.alterantTracker = newTracker;
		}
		
		public override CoreAttributeID ID => CoreAttributeID.DamageLimit;

		public override string NameWithDynamicValue
		{
			get
			{
				System.Text.StringBuilder str = New.StringBuilder(GetString("CoreAttribute_DamageLimit"));
				var limitPercentageString = alterantTracker.IncomingDamageLimit.ToString();
				
				if (limit == DefaultLimit)
				{
					str.Replace("[x]", limitPercentageString.WrapAsFakeGoldColorForCoreAttribute());
				}
				else
				{
					str.Replace("[x]", limitPercentageString.WrapAsLightBlueForCoreAttribute());
				}

				return str.ToString();
			}
		}

		public override string Description
		{
			get
			{
				System.Text.StringBuilder str = New.StringBuilder(Profile.languageString_description.LocalisedString);

				// Rounds up to a whole percent: 0.25 shows 25%, and 0.105 shows 11%.
				System.Text.StringBuilder limitInt = New.StringBuilder(Mathf.CeilToInt(limit * 100f)).Add("%");

				if (limit == DefaultLimit)
				{
					str.Replace("[x]", limitInt.ToString().WrapAsFakeGoldColorForCoreAttribute());
				}
				else
				{
					str.Replace("[x]", limitInt.ToString().WrapAsLightBlueForCoreAttribute());
				}

				return str.ToString();
			}
		}
		
		public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
		{
			alterants.Clear();

			foreach(var alterant in trackerAlterants)
			{
				if (alterant.PainLimitOverride > 0 || alterant.PainLimitPercentageAdjustment != 0)
					alterants.Add(alterant);
			}

			SoftRecalculate(alterantUser);
		}

		public override void SoftRecalculate(IAlterantUser alterantUser)
		{
			limit = DefaultLimit;
			bool overridden = false;

			foreach (var alterant in alterants)
			{
				float overrideValue = alterant.PainLimitOverride;
				// Only overrides below the current limit count, so the smallest one under 0.25
				// wins: overrides of 0.2 and 0.15 give 0.15. Any applied override skips every
				// adjustment.
				if (overrideValue > 0 && overrideValue < limit)
				{
					overridden = true;
					limit = overrideValue;
				}
			}

			if (overridden)
				return;

			foreach (var alterant in alterants)
			{
				// Adjustments are whole percents added in list order, and reaching 0.10 or less
				// clamps and stops: -20 then +30 ends at 0.10, while +30 then -20 ends at 0.35.
				var adjustment = (alterant.PainLimitPercentageAdjustment / 100.0f);
				limit += adjustment;

				if (limit <= MinLimit)
				{
					limit = MinLimit;
					break;
				}
			}
		}
	}
}
