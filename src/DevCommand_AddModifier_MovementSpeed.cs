/*
 * Adds an extra movement speed modifier to the first active human player's creature during a
 * dungeon run. The amount is signed, so it can also slow the creature.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_MovementSpeed : DevCommand
	{
		[Header("DevCommand: AddModifier MovementSpeed")]
		public sbyte amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				// No "+" is prefixed, because the sbyte carries its own sign: -10 shows as "-10%"
				// and 10 shows as "10%".
				name.Replace("[amount]", amount.ToString() + "%");
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ExtraMovementSpeed(amount));
		}
	}
}
