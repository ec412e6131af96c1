/*
 * On-by-default toggle saved in the options file, with no change handler.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_MouseWheel_Menus : Option
{
	public override bool WorksOnCurrentPlatform => true;

	protected override bool DefaultEnabledState => true;
}
}
