/*
 * Restocks a merchant creature. It removes every item the merchant holds, then creates new ones
 * through the game's LootFactory using the game's item-rolling seed factory and hands each to the
 * merchant. With the stock-everything cheat it makes one item per room number from 1 to 150;
 * otherwise it makes five weapons, three or four shields and a short run of vessel packs scaled to
 * the highest room reached. GiveItemStructToMerchant links each item to the merchant and acquires
 * it without updating the state net hash.
 */
using System;
using InControl;
using UnityEngine;



namespace Tallowmere2 {
    public class MerchantItemGenerator {

        
        // ---------------------------------------------------------------------
        //  GenerateItemsForMerchant
        // ---------------------------------------------------------------------
        
        // ---
        public static void GenerateItemsForMerchant(CreatureStruct merchantStruct, GameStruct gameStruct) {
            // New items go into the merchant's own database.
            NetIDDatabase           iddb          = merchantStruct.parentNetIDDatabase;
            SeedFactory             seedFactory   = gameStruct.seedFactory_itemRolling;


            // ---------
            // first remove all items previously added. 
            bool deleteCreaturesOwnedByRemovedInventories                   = false;
            // Clearing first makes a repeat call replace the stock rather than add to it;
            // creatures owned by the removed inventories are kept.
            merchantStruct.RemoveAllItemStructsFromInventoryAndNetIDDatabase(deleteCreaturesOwnedByRemovedInventories);




            // --
            bool rollWeapons                = true;
            bool rollShields                = true;
            bool rollRunes                  = false;
            bool rollSimpleItems            = false;
            bool rollVessels                = true;
            bool isForMerchant              = true;

            Game game                       = Game.Global;


            // ---------
            // item structs
            if (game.cheat_forceMerchantsToStockEverything.isEnabled) {



                // ---
                byte luckyRoll              = 0;
                // With the cheat, shields are off, so only weapons and vessels are rolled, and a
                // luck of 0 means no luck shift.
                rollShields                 = false;
                ushort highestRoomNumberReached = gameStruct.HighestRoomNumberReached;

                // The byte counter runs 0 to 149, giving room numbers 1 to 150, well under the
                // byte limit of 255.
                for (byte roomNumberCounter = 0; roomNumberCounter < 150; roomNumberCounter++) {
                    ushort roomNumber = (ushort)(roomNumberCounter + 1);

                    // ---
                    RarityTierCombo rarityTierCombo;
                    // The chosen combo is passed on as a forced combo id, and with equal min and
                    // max the item level equals the room number.
                    if (game.cheat_forceItemRarity.isEnabled) {
                        rarityTierCombo = game.cheat_forceItemRarity.devCommand.RarityTierCombo;
                    } else {
                        rarityTierCombo = Spreadsheet.GetDesiredRarityTierComboForRoomNumber(roomNumber);
                    }

                    // ---

                    ushort minRoomNumber = roomNumber;
                    ushort maxRoomNumber = roomNumber;

                    InventoryItemStruct itemStruct = game.lootFactory.CreateAndInsertItemStruct(
                        seedFactory,
                        iddb,
                        rollWeapons,
                        rollShields,
                        rollRunes,
                        rollSimpleItems,
                        rollVessels,
                        null, // forceItemProfile
                        null, // forceElement
                        minRoomNumber,
                        maxRoomNumber,
                        rarityTierCombo.comboID,
                        luckyRoll,
                        isForMerchant,
                        highestRoomNumberReached,
                        VesselExtensionID.Null
                   );
                   GiveItemStructToMerchant(merchantStruct, itemStruct);
                }


            } else {

                // ---
                // are flat items
                byte luckyRoll                                  = gameStruct.AverageLuckForParty;
                ushort highestRoomNumberReached                 = gameStruct.HighestRoomNumberReached;
                if (highestRoomNumberReached < 1) {
                    highestRoomNumberReached                    = 1;
                }
                ushort itemMin                                  = 1;
                
                ushort itemMax;
                // Upper bound of the item range. Example: highest room 2 gives 4, room 4 gives 9,
                // room 12 gives 17.
                if (highestRoomNumberReached <= 2) {
                    itemMax                                     = 4;
                } else if (highestRoomNumberReached <= 4) {
                    itemMax                                     = 9;                
                } else {
                    itemMax                                     = (ushort)(highestRoomNumberReached + 5);
                }

                
                // Taken from the raw value, not the clamped copy above, which is why it gets its
                // own clamp before the vessel section.
                ushort highestRoomCap                           = gameStruct.HighestRoomNumberReached;


                // This loop rolls weapons only, from the whole range itemMin to itemMax.
                rollShields                                     = false;
                rollWeapons                                     = true;
                rollVessels                                     = false;
                isForMerchant                                   = true;
                
                
                // 5 weapons
                // totally random elem
                for (byte loopCounter = 0; loopCounter < 5; loopCounter++) {
                    InventoryItemStruct itemStruct = game.lootFactory.CreateAndInsertItemStruct(
                        seedFactory,
                        iddb,
                        rollWeapons,
                        rollShields,
                        rollRunes,
                        rollSimpleItems,
                        rollVessels,
                        null, // forceItemProfile
                        null, // forceElement
                        itemMin,
                        itemMax,
                        RarityTierComboID.Null,
                        luckyRoll,
                        isForMerchant,
                        highestRoomCap,
                        VesselExtensionID.Null
                    );
                    GiveItemStructToMerchant(merchantStruct, itemStruct);
                }


                // 3 shields
                // 4 Shields if player count is >= 4
                rollShields                                     = true;
                rollWeapons                                     = false;
                rollVessels                                     = false;
                byte totalShieldsToSell;
                // Parties of four or more get a fourth shield.
                if (gameStruct.netIDDatabase.playerStructs.Count < 4) {
                    totalShieldsToSell                          = 3;
                } else {
                    totalShieldsToSell                          = 4;
                }
                for (byte loopCounter = 0; loopCounter < totalShieldsToSell; loopCounter++) {
                    InventoryItemStruct itemStruct = game.lootFactory.CreateAndInsertItemStruct(
                        seedFactory,
                        iddb,
                        rollWeapons,
                        rollShields,
                        rollRunes,
                        rollSimpleItems,
                        rollVessels,
                        null, // forceItemProfile
                        null, // forceElement
                        itemMin,
                        itemMax,
                        RarityTierComboID.Null,
                        luckyRoll,
                        isForMerchant,
                        highestRoomCap,
                        VesselExtensionID.Null
                    );
                    GiveItemStructToMerchant(merchantStruct, itemStruct);
                }


                // ---
                // are packs of vessel stuff. 

                if (highestRoomCap < 1) {
                    highestRoomCap = 1;
                }

                // Despite the names, maxVessel is the low end and minVessel the high end of the
                // intensity range, up to five values wide. Example: intensity 7 gives 3 to 7, five
                // packs; intensity 2 gives -2, floored to 1, so packs at 1 and 2. If the
                // intensity's value is 0, the range is 1 to 0 and the loop does not run.
                int minVessel   = (int)Spreadsheet.GetVesselIntensityForRoomNumber(highestRoomCap);
                int maxVessel   = minVessel - 4;
                if (maxVessel < 1) {
                    maxVessel = 1; 
                }

                for (int currentVesselLoop = maxVessel; currentVesselLoop <= minVessel; currentVesselLoop++) {

                    VesselIntensity vesselIntensity = (VesselIntensity)(byte)currentVesselLoop;
                    VesselStruct    vesselStruct;

                    // The lowest and highest intensities get a VesselStruct built directly with a
                    // second argument of 0; those in between are rolled. When the range holds one
                    // value, only the direct build runs.
                    if (currentVesselLoop == minVessel ||
                        currentVesselLoop == maxVessel) {
                        // add the highest and lowest in a  "main" tier.
                        vesselStruct     = new VesselStruct(vesselIntensity, 0, seedFactory);

                    } else {
                        vesselStruct    = VesselStruct.RollNewVesselStruct(
                            seedFactory,
                            highestRoomCap,
                            vesselIntensity,
                            isForMerchant
                        );
                    }

                    // ---
                    SimpleItemStruct simpleItemStruct    = new SimpleItemStruct(vesselStruct);
                    // Vessels are built here rather than through LootFactory, so the net-id
                    // assignment and insertion it would do are repeated by hand.
                    simpleItemStruct.AssignNewNetID(iddb, NetIDType.Master);
                    iddb.InsertInventoryItemStruct(simpleItemStruct);

                    // ---
                    simpleItemStruct.Quantity = 99;
                    GiveItemStructToMerchant(merchantStruct, simpleItemStruct);
                }


                
            }
        }


        // ____________________________________________________________________
        //  GiveItemStructToMerchant
        // ____________________________________________________________________
        private static void GiveItemStructToMerchant(CreatureStruct merchantStruct, InventoryItemStruct itemStruct) {
            // The item is linked to the merchant as its parent inventory before the merchant
            // acquires it.
            bool doUpdateStateNetHash = false;

            itemStruct.parentInventoryNetID = merchantStruct.netID;
            merchantStruct.AcquireOrEquipInventoryItemStruct(itemStruct, doUpdateStateNetHash, false);
        }
    }
}
