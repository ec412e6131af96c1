/*
 * Adds a magnetism modifier of the chosen strength to the first active human player's creature
 * while the dungeon-romping game state is on the stack.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_Magnetism : DevCommand
	{
		[Header("DevCommand: AddModifier Magnetism")]
		public MagnetismStrength strength;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				// The name is the AddModifier text, then a colon and space, then the magnetism
				// attribute text with "[x]" replaced by the strength's name. It does not read
				// languageString_name.
				name.Add(GetString("DevCommand_AddModifier")).AddColonAndSpace();
				name.Add(GetString("CoreAttribute_Magnetism"));
				name.Replace("[x]", strength.MagnetismName());
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_Magnetism(strength));
		}
	}
}
