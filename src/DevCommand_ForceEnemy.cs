/*
 * Points the force-enemy cheat at the chosen creature prefab, enables it and always returns true.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceEnemy : DevCommand
	{
		[Header("Dev Command: Force Enemy")]
		public CreaturePrefab creaturePrefab;

		/// <summary>
		/// The label comes from the prefab's Name, so the prefab must be assigned for the name to
		/// build.
		/// </summary>
		public override string Name => New.StringBuilder(GetString("DevCommand_ForceEnemy"))
			.AddColonAndSpace()
			.Add(creaturePrefab.Name)
			.ToString();

		public override bool _ExecuteCommand()
		{
			Cheat_ForceEnemy cheat = game.cheat_forceEnemy;
			cheat.creaturePrefab = creaturePrefab;
			cheat.isEnabled = true;
			return true;
		}
	}
}
