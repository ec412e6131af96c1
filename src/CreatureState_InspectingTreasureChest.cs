/*
 * When applied, marks the creature's HUD, if any, as interactable for this creature with an
 * outline. It has no Update of its own, so its timer does not end it.
 */
namespace Tallowmere2
{
	public class CreatureState_InspectingTreasureChest : CreatureState
	{
		public override void OnCreatureBecameAffected()
		{
			HUD hud = creature.HUD;
			if( hud )
			{
				bool outline = true;
				hud.SetInteractable( creature, outline );
			}
		}
	}
}
