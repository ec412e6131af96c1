/*
 * Adds an extra luck modifier to the first active human player's creature during a dungeon run. It
 * returns false when the dungeon-romping game state is not on the stack.
 */
using System.Text;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_Luck : DevCommand
	{
		public byte amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				// Amount 7 gives "+7%".
				name.Replace("[amount]", "+" + amount.ToString() + "%");
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ExtraLuck(amount));
		}
	}
}
