/*
 * Sets the kitten style cheat to the chosen style and enables it.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceKittenStyle : DevCommand
	{
		[Header("Force Kitten Style")]
		public KittenStyle style;

		/// <summary>
		/// The style value itself is appended after the colon.
		/// </summary>
		public override string Name => New.StringBuilder(GetString("DevCommand_ForceKittenStyle"))
			.AddColonAndSpace()
			.Add(style)
			.ToString();

		public override void _OnExecute()
		{
			game.cheat_forceKittenStyle.style = style;
			game.cheat_forceKittenStyle.isEnabled = true;
		}
	}
}
