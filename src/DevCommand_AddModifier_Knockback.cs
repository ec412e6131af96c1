/*
 * Adds a knockback modifier built from the assigned KnockbackProfile to the first active human
 * player's creature. It returns false outside the dungeon-romping game state.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_Knockback : DevCommand
	{
		[Header("DevCommand: AddModifier Knockback")]
		public KnockbackProfile knockbackProfile;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(languageString_name.LocalisedString);
				// The placeholder takes the profile's item-modifier name instead of a number, so
				// the display name depends on knockbackProfile being set.
				name.Replace("[amount]", knockbackProfile.NameForItemModifier);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_Knockback(knockbackProfile));
		}
	}
}
