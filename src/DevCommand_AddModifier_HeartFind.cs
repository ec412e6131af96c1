/*
 * Adds a heart find modifier of the set byte amount to the first active human player's creature
 * while the dungeon-romping game state is on the stack.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_HeartFind : DevCommand
	{
		[Header("DevCommand: AddModifier HeartFind")]
		public byte amount;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				// The name uses the shared CoreAttribute_HeartFind string and its "[x]"
				// placeholder, not languageString_name.
				name.Add(GetString("CoreAttribute_HeartFind"));
				name.Replace("[x]", "+" + amount);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_HeartFind(amount));
		}
	}
}
