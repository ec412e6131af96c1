/*
 * Adds a projectile size modifier for the chosen size to the first active human player's creature
 * while the dungeon-romping game state is on the stack.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddModifier_ProjectileSize : DevCommand
	{
		[Header("DevCommand: AddModifier ProjectileSize")]
		public ProjectileSize size;

		public override string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				name.Add(GetString("DevCommand_AddModifier")).AddColonAndSpace();
				// The size's own inventory-item language string supplies the label after the
				// colon, so no placeholder is replaced.
				name.Add(size.languageStringForInventoryItem.LocalisedString);
				return name.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack)
				return false;

			return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ModifyProjectileSize(size));
		}
	}
}
