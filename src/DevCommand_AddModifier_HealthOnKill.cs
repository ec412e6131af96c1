/*
 * Adds a health-on-kill modifier of the set amount to the first active human player's creature
 * while the dungeon-romping game state is on the stack.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_HealthOnKill : DevCommand
	{
		[Header("DevCommand: AddModifier HealthOnKill")]
		public uint amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				// The name comes from the shared CoreAttribute_HealthOnKill string, not from this
				// command's own language string, so its placeholder is "[x]" rather than
				// "[amount]".
				name.Add(GetString("CoreAttribute_HealthOnKill"));
				name.Replace("[x]", "+" + amount);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_HealthOnKill(amount));
		}
	}
}
