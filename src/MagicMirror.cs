/*
 * Mirror that any creature may interact with. Until the dungeon has begun, a press opens the
 * quasi-modal canvas for the pressing player, passing this mirror as the last argument; once the
 * dungeon has begun, a press only shows a warning.
 */
namespace Tallowmere2
{
    public class MagicMirror : DungeonRoomObject
    {
        public override string Name => GetString("Interactable_MagicMirror");
        public override bool CanInteractWith(CreatureStruct creatureStruct)
        {
            return true;
        }
        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            return GetString("DungeonRoom_UseMagicMirror");
        }
        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            if (game.currentGameStruct.DungeonHasBegun)
            {
                game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("DungeonRoom_CantUseMagicMirrorDungeonHasBegun"));
                return;
            }
            game.quasiModalCanvas.BeginShowingForPlayer(creature.player, null, null, null, this);
        }
    }
}
