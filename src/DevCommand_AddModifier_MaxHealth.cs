/*
 * Adds an extra max health modifier of the set amount to the first active human player's creature
 * while the dungeon-romping game state is on the stack.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_MaxHealth : DevCommand
	{
		[Header("DevCommand: AddModifier MaxHealth")]
		public uint amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				// Amount 50 shows as "+50", with no percent sign.
				name.Replace("[amount]", "+" + amount);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ExtraMaxHealth(amount));
		}
	}
}
