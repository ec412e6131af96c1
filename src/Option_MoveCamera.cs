/*
 * On-by-default toggle, kept out of the options file, that enables or disables the game camera
 * component.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
public class Option_MoveCamera : Option
{
	protected override bool DefaultEnabledState => true;
	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		Game.Global.gameCamera.enabled = IsEnabled;
	}
}
}
