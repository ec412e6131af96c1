/*
 * Adds an extra dodge chance modifier of the set amount to the first active human player's
 * creature. It returns false and adds nothing unless the dungeon-romping game state is on the
 * stack.
 */
using System.Text;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_DodgeChance : DevCommand
	{
		public byte amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				// With amount 5, the "[amount]" placeholder becomes "+5%".
				name.Replace("[amount]", "+" + amount.ToString() + "%");
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ExtraDodgeChance(amount));
		}
	}
}
