/*
 * A weapon rack that any creature can interact with, showing localized name and action strings.
 * Pressing the action opens the quasi-modal canvas for the creature's player, but once the dungeon
 * has begun a mini warning appears instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class WeaponRack : DungeonRoomObject
	{
		[Header("Weapon Rack")]
		public SpriteRenderer mainSpriteRenderer;
		
		// overrides
		public override string Name { get { return GetString("Interactable_WeaponRack"); } }
		public override bool CanInteractWith(CreatureStruct creatureStruct) { return true; }
		public override string GetInteractableActionStringForCreature(Creature creature) { return GetString("DungeonRoom_UseWeaponRack"); }
		public override void OnCreaturePressedActionToInteract(Creature creature)
		{
			// After the dungeon begins the rack refuses to open and only shows the warning.
			if(game.currentGameStruct.DungeonHasBegun)
			{
				game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("DungeonRoom_CantUseWeaponRackDungeonHasBegun"));
				return;
			}

			game.quasiModalCanvas.BeginShowingForPlayer(creature.player, null, null, this, null);
		}
	}
}
