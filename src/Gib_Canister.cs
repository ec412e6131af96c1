/*
 * A rotatable gib whose name and interaction prompt come from localized strings, with the prompt
 * offering to pick it up.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Gib_Canister : Gib
    {
        public override bool CanRotate => true;
        public override string Name => GetString("Gib_Canister");

        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            return GetString("COMMON_PickUp");
        }

        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            Debug.LogWarning("TODO: Make creature hold canister");
        }
    }
}
