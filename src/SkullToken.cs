/*
 * Lets a creature collect a golden skull gib by pressing the action button; the gib decides
 * eligibility and performs the collection.
 */
namespace Tallowmere2
{
    using UnityEngine;

    public class SkullToken : InteractableObject
    {
        [Header("Skull Token")]
        public Gib_Treasure gib;

        public override string Name => GetString("COMMON_GoldenSkull");

        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            return GetString("Interactable_CollectSkullToken");
        }

        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            // When the gib refuses this creature nothing happens, including no vibration.
            if (gib.CanBeCollectedByCreature(creature, CreatureCollectionMethod.PressActionToInteract))
            {
                gib.OnCollectedByCreature(creature);

                var player = creature.player;
                if (player) { player.AddVibration_GenericInteraction(); }
            }
        }
    }
}
