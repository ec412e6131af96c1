/*
 * Anti-aliasing amount is kept in local settings, defaults to the platform's value, and is written
 * to QualitySettings.antiAliasing on change.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_AntiAliasing : Option
{
	protected override byte DefaultByteAmount => platform.DefaultAntiAliasingAmount;
	public override string LocalSettingsKey => "AntiAliasing";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		QualitySettings.antiAliasing = ByteAmount;
	}
}
}
