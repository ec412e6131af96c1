/*
 * Pairs one ItemTier with one Rarity under a combo id and derives gold value, item level, base
 * weapon damage, base shield health and modifier count by adding the tier's and the rarity's
 * parts. RebuildForDatabase clears the database's combo dictionary and id list and refills both
 * with all 35 pairings of five tiers and seven rarities through AddComboToDatabase. LootFactory
 * looks combos up by id in that dictionary.
 */
using System;


namespace Tallowmere2 {
    [Serializable]
    public struct RarityTierCombo {


        public RarityTierComboID comboID;
        public ItemTier tier;
        public Rarity rarity;


        // ____________________________________________________________________
        //  Constructor
        // ____________________________________________________________________
        public RarityTierCombo (RarityTierComboID newComboID, ItemTier newTier, Rarity newRarity) {
            comboID                  = newComboID;
            tier                     = newTier;
            rarity                   = newRarity;
        }
        


        public uint GoldValue {
            get {
                uint goldValue;

                // Besides the tier's and rarity's gold, an id whose byte value is n of 2 or more
                // adds (n - 1) * 30 - 20. Example: n = 2 adds 10 and n = 3 adds 40, while n of 0
                // or 1 adds nothing.
                goldValue = tier.GoldValue + rarity.GoldValue;

                uint comboIDValue = (byte)comboID;
                if (comboIDValue > 0) {
                    comboIDValue -= 1;
                    if (comboIDValue > 0) {
                        goldValue += (comboIDValue * 30);
                        // Because at least 30 has just been added, subtracting 20 cannot underflow
                        // the uint.
                        goldValue -= 20;
                    }
                }

                return goldValue;
            }
        }




        public byte TotalIconsToShow {
            get {
                // The icon count follows the rarity level only; the tier does not affect it.
                return rarity.level;
            }
        }


        public ushort ItemLevel {
            get {
                // The two parts are summed and truncated to ushort.
                ushort itemLevel = (ushort)(tier._ItemLevel + rarity._ItemLevel);

                // ---
                return itemLevel;
            }
        }

        

        // ____________________________________________________________________
        //  Get Base Damage For Weapon ItemLevel
        // ____________________________________________________________________        
        public uint GetBaseDamageForPlayerWeaponItemLevel(ushort itemLevel) {
            uint damage;

            // A positive tier extraDamage counts one less, and 0 stays 0, so the uint never goes
            // negative. Example: extraDamage 3 with rarity level 4 gives 2 + 3 = 5.
            damage = tier.extraDamage;
            if (tier.extraDamage > 0) {
                damage -= 1;
            }

            damage += rarity.GetBaseDamageForWeaponItemLevel(itemLevel);

            // ---
            return damage;
        }


        // ____________________________________________________________________
        //  Get Base Heath For Shield ItemLevel
        // ____________________________________________________________________        
        public uint GetBaseHealthForPlayerShieldItemLevel(ushort itemLevel) {
            uint health;

            // Unlike damage, the tier's extraHealth counts in full. Example: extraHealth 5 with
            // rarity level 3 gives 5 + 4 = 9.
            health = tier.extraHealth;
            health += rarity.GetBaseHealthForShieldItemLevel(itemLevel);
        
            // ---
            return health;
        }






        // ____________________________________________________________________
        //  ToString
        // ____________________________________________________________________
        public override string ToString() {
            // Gives the enum member's name.
            return comboID.ToString();
        }


        // ____________________________________________________________________
        //  ByteValue
        // ____________________________________________________________________
        public byte ByteValue {
            get {
                return (byte)comboID;
            }
        }


        // ____________________________________________________________________
        //  Total Item Modifiers To Roll
        // ____________________________________________________________________
        public byte TotalItemModifiersToRoll {
            get {
                // The sum is cast to byte, so totals above 255 would wrap.
                return (byte)(tier.totalItemModifiersToRoll + rarity.totalItemModifiersToRoll);
            }
        }







        // ____________________________________________________________________
        //  Rebuild For Database
        // ____________________________________________________________________
        public static void RebuildForDatabase(Database db) {
            // Both rarityTierCombos and rarityTierComboIDs are cleared here. Keys are added with Add, so a rebuild
            // without this clear would hit keys already present.
            db.rarityTierCombos.Clear();
            db.rarityTierComboIDs.Clear();


            // ---------
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier1_Rarity1, db.itemTier_1, db.rarity1)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier1_Rarity2, db.itemTier_1, db.rarity2)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier1_Rarity3, db.itemTier_1, db.rarity3)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier1_Rarity4, db.itemTier_1, db.rarity4)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier1_Rarity5, db.itemTier_1, db.rarity5)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier1_Rarity6, db.itemTier_1, db.rarity6)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier1_Rarity7, db.itemTier_1, db.rarity7)); 

            // ---------
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier2_Rarity1, db.itemTier_2, db.rarity1)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier2_Rarity2, db.itemTier_2, db.rarity2)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier2_Rarity3, db.itemTier_2, db.rarity3)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier2_Rarity4, db.itemTier_2, db.rarity4)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier2_Rarity5, db.itemTier_2, db.rarity5)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier2_Rarity6, db.itemTier_2, db.rarity6)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier2_Rarity7, db.itemTier_2, db.rarity7)); 
            
            // ---------
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier3_Rarity1, db.itemTier_3, db.rarity1)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier3_Rarity2, db.itemTier_3, db.rarity2)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier3_Rarity3, db.itemTier_3, db.rarity3)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier3_Rarity4, db.itemTier_3, db.rarity4)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier3_Rarity5, db.itemTier_3, db.rarity5)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier3_Rarity6, db.itemTier_3, db.rarity6)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier3_Rarity7, db.itemTier_3, db.rarity7)); 
            
            // ---------
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier4_Rarity1, db.itemTier_4, db.rarity1)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier4_Rarity2, db.itemTier_4, db.rarity2)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier4_Rarity3, db.itemTier_4, db.rarity3)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier4_Rarity4, db.itemTier_4, db.rarity4)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier4_Rarity5, db.itemTier_4, db.rarity5)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier4_Rarity6, db.itemTier_4, db.rarity6)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier4_Rarity7, db.itemTier_4, db.rarity7)); 
            
            // ---------
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier5_Rarity1, db.itemTier_5, db.rarity1)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier5_Rarity2, db.itemTier_5, db.rarity2)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier5_Rarity3, db.itemTier_5, db.rarity3)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier5_Rarity4, db.itemTier_5, db.rarity4)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier5_Rarity5, db.itemTier_5, db.rarity5)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier5_Rarity6, db.itemTier_5, db.rarity6)); 
            AddComboToDatabase(db, new RarityTierCombo(RarityTierComboID.Tier5_Rarity7, db.itemTier_5, db.rarity7)); 
        }



        // ____________________________________________________________________
        //  Add Combo To Database
        // ____________________________________________________________________
        public static void AddComboToDatabase(Database db, RarityTierCombo combo) {
            // The dictionary is added to first, so if its Add throws on an existing id, the id
            // list is not appended and the two collections stay in step.
            db.rarityTierCombos.Add(combo.comboID, combo);
            db.rarityTierComboIDs.Add(combo.comboID);
        }
    }
}
