/*
 * Adds an extra health regen per tick modifier to the first active human player's creature while
 * the dungeon-romping game state is on the stack.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_HealthRegen : DevCommand
	{
		[Header("DevCommand: AddModifier HealthRegen")]
		public uint amountPerTick;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				// The amount is appended rather than swapped into a placeholder, so a localised
				// name "Regen" with amountPerTick 3 reads "Regen +3".
				name.Add(" +").Add(amountPerTick);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ExtraHealthRegenPerTick(amountPerTick));
		}
	}
}
