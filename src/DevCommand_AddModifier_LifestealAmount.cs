/*
 * Adds a lifesteal amount modifier of the set byte amount to the first active human player's
 * creature while the dungeon-romping game state is on the stack.
 */
using System.Text;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_LifestealAmount : DevCommand
	{
		public byte amount;

		public override string Name
		{
			get
			{
				StringBuilder fs = new StringBuilder();
				fs.Add(languageString_name.LocalisedString);
				StringBuilder amountString = new StringBuilder();
				amountString.Add("+").Add(amount);
				// The amount text is built in its own builder and then swapped in for "[x]", so
				// amount 3 gives "+3".
				fs.Replace("[x]", amountString);
				return fs.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_LifestealAmount(amount));
		}
	}
}
