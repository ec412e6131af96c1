/*
 * Gives the set amount of gold to every active human player that has a creature; players without
 * one are skipped.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_GiveGold : DevCommand
	{
		[Header("Give Gold")]
		public uint amount;

		/// <summary>
		/// Amount 500 gives the command text, a colon and space, then 500.
		/// </summary>
		public override string Name => New.StringBuilder(GetString("DevCommand_GiveGold"))
			.AddColonAndSpace()
			.Add(amount)
			.ToString();

		public override void _OnExecute()
		{
			foreach (Player player in game.activeHumanPlayers)
			{
				if(player.creature)
					player.creature.creatureStruct.IncreaseGold(amount);
			}
		}
	}
}
