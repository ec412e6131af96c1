/*
 * Base component for potion effects. OnConsumePotion holds the shared consumption flow, and
 * subclasses supply hooks for the effect, the HUD refresh, consumption checks, skill details and
 * the heal fraction. OnConsumePotion runs the effect hook first, then uses up one unit of a
 * quantity item, removing it from the inventory and the open potions menu when none remain. It
 * then refreshes the HUD and starts the drinking animation. When the device is online and controls
 * the creature, it also sends matching messages to other devices. The base hooks do nothing, allow
 * any consumption and report no details.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
    public class PotionBehaviour : TallowBehaviour
    {
        [Header ("Potion Behaviour")]

        public float potionDuration;

        public virtual SkillDetail[] SkillDetails
        {
            get
            {
                // Reports no details by default. Subclasses build localized lines instead.
                return new SkillDetail[0];
            }
        }

        public virtual bool PotionCanBeConsumedByCreatureStruct(CreatureStruct creatureStruct, out ConsumptionAvailability consumptionAvailability)
        {
            // Any creature is allowed by default. Subclasses add checks and set the reason.
            consumptionAvailability = ConsumptionAvailability.AbleToConsume;
            return true;
        }

        public void OnConsumePotion(SimpleItemStruct itemStruct)
        {
            bool usesQuantity = itemStruct.UsesQuantity;

            //  Should never happen
            if (usesQuantity && itemStruct.Quantity == 0)
            {
                // Returning here skips the effect, the HUD refresh, the animation and every
                // network message.
                return;
            }

            CreatureStruct consumerCreatureStruct = itemStruct.ParentCreatureStruct;

            // The effect is applied before the quantity changes, so the unit is still counted
            // while the hook runs.
            _OnConsumePotion(itemStruct, consumerCreatureStruct);

                // The player is null for creatures without one. This value decides the menu
                // handling and whether the animation plays.
                Player player = consumerCreatureStruct.creature.player;

            if (usesQuantity)
            {
                //  Reduce quantity by 1

                itemStruct.Quantity -= 1;

                if (itemStruct.Quantity == 0)
                {
                    //  Remove from inventory


                    if (player)
                    {
                        //  Once CanvasMenu is open AND current player is local player AND CurrentCategory is inventory_potions then do remove the ci, else just set category for dirty

                        if (canvasMenu.IsActive)
                        {
                            //  same player as current?
                            if (canvasMenu.CurrentPlayer == player)
                            {
                                // A row is removed only when the menu is open for this same player
                                // on the potions category. When the menu is closed, the category
                                // is marked dirty instead. When it is open for another player or
                                // category, nothing changes.
                                if (canvasMenu.CurrentCategory == game.category_inventory_potions)
                                {
                                    //  is this item the category item?

                                    foreach (CategoryItem ci in game.category_inventory_potions.Items)
                                    {
                                        // Rows match by reference to the consumed item struct. The
                                        // loop stops at the first match, so the collection is not
                                        // enumerated after the removal.
                                        if (ci.Action.SimpleItemStruct == itemStruct)
                                        {
                                            game.category_inventory_potions.RemoveSingleCategoryItem(ci);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            game.category_inventory_potions.isDirty = true;
                        }
                    }

                    bool silently = true;
                    bool force = true;

                    consumerCreatureStruct.inventoryStruct.RemoveItemNetID(itemStruct.netID, consumerCreatureStruct, silently, force);

                    // Only an online device that controls the consumer sends the removal to the
                    // others.
                    if (device.IsOnline && consumerCreatureStruct.creature.IsControlledByDevice)
                    {
                        var struct_packageToNetDataWriter = new NetworkStruct_NetID_NetID(consumerCreatureStruct.netID, itemStruct.netID);
                        network.message_removeItemFromInventory.SendToOthers(struct_packageToNetDataWriter);
                    }
                }
                else
                {
                    //  Sync the SimpleItemStruct

                    if (device.IsOnline && consumerCreatureStruct.creature.IsControlledByDevice)
                    {
                        // When units remain, the new quantity is sent instead of a removal.
                        var struct_packageToNetDataWriter = new NetworkStruct_NetID_UShort(itemStruct.netID, itemStruct.Quantity);
                        network.message_setSimpleItemQuantity.SendToOthers(struct_packageToNetDataWriter);
                    }
                }

            }

            //  Set the HUD inventory display
            _UpdatePlayerHud(consumerCreatureStruct);

            //  Apply visual effect

            if (!player || !canvasMenu.IsActive)
            {
                // This runs only when there is no player or the menu is closed, so drinking from
                // the open menu shows no animation here.
                InventoryItemProfile iip = itemStruct.InventoryItemProfile;

                // The prefab is written into the shared database state just before AffectCreature,
                // so each call sets the prefab for this potion.
                db.creatureState_drinkingPotion.potionObjectPrefab = iip.potionObjectPrefab;

                CreatureState.AffectCreature(db.creatureState_drinkingPotion, consumerCreatureStruct.creature, CreatureState_DrinkingPotion.Duration);
            }

            if (device.IsOnline && consumerCreatureStruct.creature.IsControlledByDevice)
            {
                // The message carries the consumer's net ID and the item ID cast to ushort.
                var struct_packageToNetDataWriter = new NetworkStruct_NetID_UShort(consumerCreatureStruct.netID, (ushort)itemStruct.itemID);
                network.message_makeCreatureDrinkPotion.SendToOthers(struct_packageToNetDataWriter);
            }
        }

        public void OnSoldToMerchant(CreatureStruct parentPlayerCreatureStruct)
        {
            // Selling only refreshes the HUD. No quantity change or network message happens here.
            _UpdatePlayerHud(parentPlayerCreatureStruct);
        }

        protected virtual void _OnConsumePotion(SimpleItemStruct itemStruct, CreatureStruct parentCreatureStruct)
        {
        }

        protected virtual void _UpdatePlayerHud(CreatureStruct parentCreatureStruct)
        {
        }

        public virtual float HealthPotionPercentageToRecover        //  One of various hooks for BehaviourTree Heal_AbstractBaseClass
        {
            get
            {
                return 0;
            }
        }
    }
}
