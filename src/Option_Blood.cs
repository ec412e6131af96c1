/*
 * On-by-default toggle that tells the title screen whenever it changes.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_Blood : Option
{
	protected override bool DefaultEnabledState => true;
	protected override void _OnChanged()
	{
		game.titleScreen.OnBloodOptionChanged();
	}
}
}
