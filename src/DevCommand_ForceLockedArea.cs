/*
 * Sets the locked area cheat to the chosen area ID and enables it.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceLockedArea : DevCommand
	{
		[Header("Force Locked Area")]
		public LockedAreaID lockedAreaID;

		public override string Name
		{
			get
			{
				StringBuilder commandName = new StringBuilder();
				// The area ID is appended as is, so the label shows the ID value rather than a
				// localised name.
				commandName.Add(GetString("DevCommand_ForceLockedArea")).AddColonAndSpace().Add(lockedAreaID);
				return commandName.ToString();
			}
		}

		public override void _OnExecute()
		{
			game.cheat_forceLockedArea.lockedAreaID = lockedAreaID;
			game.cheat_forceLockedArea.isEnabled = true;
		}
	}
}
