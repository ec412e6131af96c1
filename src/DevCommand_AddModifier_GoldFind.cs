/*
 * Adds an extra gold find modifier to the first active human player's creature during a dungeon
 * run. The amount is a byte, so it ranges from 0 to 255.
 */
using System.Text;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_GoldFind : DevCommand
	{
		public byte amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				// Amount 10 fills the placeholder with "+10".
				name.Replace("[amount]", "+" + amount);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ExtraGoldFind(amount));
		}
	}
}
