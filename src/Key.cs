/*
 * Lets a creature pick up a key gib by pressing the action button, and decides which held key
 * opens which door type. On an online client the request goes to the server as the creature's and
 * the gib's net IDs. Otherwise the pickup runs locally: any held temporary item is dropped, then
 * the key replaces it.
 */
namespace Tallowmere2
{
    using UnityEngine;


    public class Key : InteractableObject
    {
        [Header("Key - Gib Prefab")]
        public Gib_Treasure gib;

        /// <summary>
        /// Returns true only for a matching pair: a Regular door with a held Key, or a Special door
        /// with a held Key_White. No held item, or any other pairing such as Key_White on a Regular
        /// door, gives false.
        /// </summary>
        public static bool CanOpenDoor(Creature creature, DungeonRoomObject_Door door)
        {
            if (!creature.instantiatedTemporaryItem) { return false; }

            TemporaryItemID itemID = creature.instantiatedTemporaryItem.id;
            DoorType doorType = door.doorStruct.doorType;

            if (doorType == DoorType.Regular && itemID == TemporaryItemID.Key) { return true; }
            if (doorType == DoorType.Special && itemID == TemporaryItemID.Key_White) { return true; }

            return false;
        }


        public override string Name => GetString("COMMON_Key");

        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            return GetString("Interactable_HoldKey");
        }

        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            // client
            if (device.IsOnline)
            {
                // Only the device's own creature sends the request; for other creatures the method
                // just returns.
                if (creature.IsControlledByDevice)
                {
                    var info = new NetworkStruct_NetID_NetID(creature.creatureStruct.netID, gib.gibStruct.netID);
                    network.message_pickUpTemporaryItem.SendToServer(info);
                }

                return;
            }



            // server

            game.importantGibPoller.OnGibCollected(gib.gibStruct);

            var creatureStruct = creature.creatureStruct;

            var heldInstantiatedTemporaryItem = creature.instantiatedTemporaryItem;
            // A held item is first thrown out as a gib and then unassigned, so the key takes its
            // place.
            if (heldInstantiatedTemporaryItem)
            {
                heldInstantiatedTemporaryItem.CreateGibAndThrowGib_OfflineOnly(creature.body, TemporaryItemThrowEvent.FullThrow);
                bool assignToGib = true;
                creatureStruct.UnassignTemporaryItem(assignToGib);
            }

            // Yellow key gibs give a Key and every other gib id gives Key_White; the id is read
            // here, before the gib goes back to the pool below.
            var itemID = (gib.id == GibID.Key_Yellow) ? TemporaryItemID.Key : TemporaryItemID.Key_White;
            var itemPrefabForKey = db.GetTemporaryItem(itemID);
            creature.creatureStruct.currentTemporaryItemPrefab = itemPrefabForKey;

            gib.RemoveFromNetIDDatabaseAndReturnToPool();

            creature.HoldTemporaryItemIfNeeded();

            var player = creature.player;
            if (player) { player.AddVibration_GenericInteraction(); }
        }
    }
}
