/*
 * Adds a stun immunity modifier, which takes no amount, to the first active human player's
 * creature, but only during a dungeon run.
 */
namespace Tallowmere2
{
	public class DevCommand_AddModifier_StunImmunity : DevCommand
	{
		public override string Name => languageString_name.LocalisedString;

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_StunImmunity());
		}
	}
}
