using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Asks the dev creature-info canvas to create labels for creatures, then returns true.
	/// </summary>
	public class DevCommand_ShowCreatureInfo : DevCommand
	{
		public override bool _ExecuteCommand()
		{
			game.devCreatureInfoCanvas.CreateLabelsForCreatures();
			return true;
		}
	}
}
