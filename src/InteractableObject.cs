using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Base behaviour for things a creature can interact with; each member returns a neutral
    /// default that subclasses override.
    /// </summary>
    public class InteractableObject : TallowBehaviour
    {
        public virtual string Name
        {
            get
            {
                // Placeholder text that shows up wherever a subclass has not supplied its own
                // name.
                return "<InteractableObject.Name>";
            }
        }

        public virtual string GetInteractableActionStringForCreature(Creature creature)
        {
            return "<InteractableObject.GetInteractableActionStringForCreature>";
        }

        public virtual void OnCreaturePressedActionToInteract(Creature creature)
        {
        }

        /// <summary>
        /// Returns null unless a treasure-chest subclass overrides it, so callers can test for a
        /// chest without casting.
        /// </summary>
        public virtual DungeonRoomObject_TreasureChest ThisTreasureChest
        {
            get { return null; }
        }

        /// <summary>
        /// By default any creature may interact; subclasses narrow this.
        /// </summary>
        public virtual bool CanInteractWith(CreatureStruct creatureStruct)
        {
            return true;
        }

        public virtual void UpdatePopupUI(HUD_Singleplayer hud, Creature creature)
        {
        }

        public virtual Sprite InteractIconSprite
        {
            get
            {
                return db.interactSprite_hand;
            }
        }

        public virtual void ExecuteInteraction()
        {
        }
    }
}
