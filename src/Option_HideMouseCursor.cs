/*
 * On-by-default toggle stored in local settings under HideMouseCursor, not in the options file.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_HideMouseCursor : Option
{
	protected override bool DefaultEnabledState => true;
	public override string LocalSettingsKey => "HideMouseCursor";

	public override bool UsesOptionsFile => false;

	public override bool WorksOnCurrentPlatform => true;
}
}
