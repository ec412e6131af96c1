/*
 * Threshold byte, default 75, read as a fraction so 75 gives 0.75; the description swaps [x] for
 * the amount plus a percent sign, shown in blue.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_QuickHeal_ShowButton_HealthPercentageThreshold : Option
{
	protected override byte DefaultByteAmount => 75;
	public float AsPercentage => ByteAmount/100f;
	public override string Title => GetString("Touchscreen_HealButtonThreshold");
	public override string Description => New.StringBuilder(GetString("Touchscreen_HealButtonThreshold_Description")).Replace("[x]", New.StringBuilder(ByteAmount.ToString()).Add("%").ToString().WrapAsBlue()).ToString();
}
}
