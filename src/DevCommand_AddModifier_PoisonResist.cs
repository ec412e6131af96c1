/*
 * Adds a poison resist modifier of the set amount to the first active human player's creature. It
 * returns false and does nothing unless the dungeon-romping game state is on the stack.
 */
using System.Text;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_PoisonResist : DevCommand
	{
		public ushort amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				name.Replace("[amount]", "+" + amount);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_PoisonResist(amount));
		}
	}
}
