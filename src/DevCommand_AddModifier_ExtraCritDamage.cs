/*
 * Adds an extra crit damage modifier of the set amount to the first active human player's
 * creature, but only while the dungeon-romping game state is on the stack.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_ExtraCritDamage : DevCommand
	{
		[Header("DevCommand: AddModifier ExtraCritDamage")]
		public uint amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				// No percent sign is added here, so amount 20 shows as "+20".
				name.Replace("[amount]", "+" + amount);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ExtraCritDamage(amount));
		}
	}
}
