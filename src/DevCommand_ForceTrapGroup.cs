/*
 * Enables the trap group cheat and points it at the chosen trap group. It always returns true.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceTrapGroup : DevCommand
	{
		[Header("Force Trap Group")]
		public TrapGroup trapGroup;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(GetString("DevCommand_ForceTrapGroup")).AddColonAndSpace();
				// The label uses the trap group's GameObject name, not a localised string.
				name.Add(trapGroup.gameObject.name);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			game.cheat_forceTrapGroup.isEnabled = true;
			game.cheat_forceTrapGroup.trapGroup = trapGroup;
			return true;
		}
	}
}
