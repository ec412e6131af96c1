using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Logs a placeholder error to the Unity console and does nothing else.
	/// </summary>
	public class DevCommand_SpawnCat : DevCommand
	{
		public override void _OnExecute()
		{
			Debug.LogError("TODO: Rewrite this.");
		}
	}
}
