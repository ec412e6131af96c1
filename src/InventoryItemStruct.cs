/*
 * Defines the networked data for inventory items and a shield subtype: identity, rarity,
 * modifiers, ownership links, merchant pricing and byte serialization. AddBytesToWriter writes an
 * item type byte and item ID, then optional fields each behind a header byte, then a 255
 * terminator, then data from the two subclass hooks. NewFromReader reads the type and ID back,
 * builds the matching subclass and hands the rest to ImportValuesFromReader, which must consume
 * fields in the same order. CreateCopy round-trips through these two methods. Pricing, selling and
 * equip comparisons resolve the owning creature through parentInventoryNetID.
 */
using System.Collections.Generic;
using System.Text;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
    /// <summary>
    /// Base class for weapon, shield and simple-item data. Many members here are virtual defaults
    /// that return null, false, placeholder text or log an error, and subclasses override them.
    /// ThisWeaponStruct, ThisShieldStruct and ThisSimpleItemStruct act as typed casts that return
    /// null unless overridden.
    /// </summary>
    [System.Serializable]
    public class InventoryItemStruct : NetworkedTallowClass {

        /// <summary>
        /// HeaderByteUnused = 0,
        /// HeaderByte_InventoryItemID = 1,         // ushort. InventoryItemID
        /// HeaderByteUnused = 2,
        /// HeaderByte_Level = 3,                // ushort, ignored.
        /// HeaderByte_RarityTier = 4,           // byte. RarityTierComboID
        /// HeaderByte_ItemModifiers = 5,        // byte. numberOfItemModifiers (1 per) + itemModifier.AddBytesToWriter(writer) per mod
        /// HeaderByte_NetID = 6,                // ushort. NetID
        /// HeaderByte_ParentInventoryNetID = 7, // ushort. NetID
        /// HeaderByte_NameIndex = 8,            // byte.
        /// HeaderByte_DroppedFromRoomNumber = 9,// ushort. 
        /// HeaderByte_PreviousOwnerCreatureNetIDForBuyback = 10,   // ushort. NetID for the Creature that this item belonged to.
        /// HeaderByte_ReservedForPlayerNetID = 11, // ushort. A Merchant starting sale of this will make it exclusively available to one chosen player.
        /// </summary>
        const byte HeaderByte_InventoryItemID = 1;
        /// <summary>
        /// The header values are shared by AddBytesToWriter and ImportValuesFromReader, so changing
        /// one breaks data that was already written. Level is never written; the reader only skips
        /// its ushort. 0 is skipped by the reader and 255 ends the header section, so neither is
        /// free for a new field.
        /// </summary>
        const byte HeaderByte_Level = 3;
        const byte HeaderByte_RarityTierCombo = 4;
        const byte HeaderByte_ItemModifiers = 5;
        const byte HeaderByte_NetID = 6;
        const byte HeaderByte_ParentInventoryNetID = 7;
        const byte HeaderByte_NameIndex = 8;
        const byte HeaderByte_DroppedFromRoomNumber = 9;
        const byte HeaderByte_PreviousOwnerCreatureNetIDForBuyback = 10;
        const byte HeaderByte_ReservedForPlayerNetID = 11;

        /// <summary>
        /// Values of zero are left out when serialized, so a reader that never sees their header
        /// keeps the default.
        /// </summary>
        [Header("InventoryItem Struct")]
        public InventoryItemID itemID;
        /// <summary>
        /// Read directly by gold value, modifier rolling, flavour and serialization, bypassing the
        /// virtual RarityTierCombo property.
        /// </summary>
        protected RarityTierCombo rarityTierCombo;
        /// <summary>
        /// Keyed by modifier ID, so an item holds at most one modifier of each kind;
        /// AddOrReplaceItemModifier keeps that rule.
        /// </summary>
        public Dictionary<ItemModifierID, ItemModifier> itemModifiers = new Dictionary<ItemModifierID, ItemModifier>();
        /// <summary>
        /// Drives ItemLevel through the spreadsheet lookup, and through it gold value and shield
        /// health.
        /// </summary>
        public ushort droppedFromRoomNumber;
        /// <summary>
        /// Resolved through parentNetIDDatabase to find the owning creature; a ushortValue of 0
        /// means no owner and is not serialized.
        /// </summary>
        public NetID parentInventoryNetID;
        /// <summary>
        /// Index into the localized name array for the item's rarity combo, as ShieldStruct.Name
        /// uses it.
        /// </summary>
        public byte nameIndex;
        /// <summary>
        /// Set only in SellToMerchant, when an offline sale fully removes the item from the seller.
        /// </summary>
        public NetID previousOwnerCreatureNetIDForBuyback;
        /// <summary>
        /// A ushortValue of 0 means anyone may buy it; see IsReservedForSomeoneElse.
        /// </summary>
        public NetID reservedForPlayerNetID;

        /// <summary>
        /// The room number is clamped to at least 1, so 0 becomes 1. That keeps ItemLevel on a real
        /// room and makes AddBytesToWriter always emit the room field for items set up here.
        /// </summary>
        public void SetInventoryItemValues(InventoryItemID newItemID, byte newNameIndex, RarityTierCombo newRarityTierCombo, ushort newDroppedFromRoomNumber) {
            itemID = newItemID;
            nameIndex = newNameIndex;
            rarityTierCombo = newRarityTierCombo;
            droppedFromRoomNumber = newDroppedFromRoomNumber;
            if (droppedFromRoomNumber < 1) {
                droppedFromRoomNumber = 1;
            }
        }

        public virtual bool AllowsTruncatedModifierUIView {
            get {
                return false;
            }
        }

        /// <summary>
        /// Potions stay in the menu after a purchase, since the menu can keep showing the stack;
        /// every other item is removed.
        /// </summary>
        public bool ShouldBeRemovedFromCanvasMenuAfterBeingPurchasedFromMerchant {
            get {
                if (IsPotion) {
                    return false;
                } else {
                    return true;
                }
            }
        }

        public virtual bool ShouldBeRemovedFromCanvasMenuAfterBeingSoldToMerchant {
            get {
                return true;
            }
        }

        public virtual bool CanBeStockedByMerchant {
            get {
                return true;
            }
        }

        /// <summary>
        /// Mirrors the purchase rule: a potion stays in the merchant's stock after a sale and other
        /// items leave it.
        /// </summary>
        public bool ShouldBeRemovedFromMerchantInventoryAfterBeingSoldToPlayer {
            get {
                if (IsPotion) {
                    return false;
                } else {
                    return true;
                }
            }
        }

        /// <summary>
        /// The copy is built by serializing and parsing again, so subclass data from the hooks and
        /// the modifiers come back as new objects. netID is always written, so the copy carries the
        /// same netID as the original.
        /// </summary>
        public InventoryItemStruct CreateCopy() {
            NetDataWriter writer = new NetDataWriter();
            AddBytesToWriter(writer);
            return NewFromReader(new NetDataReader(writer.Data));
        }

        public virtual ComparisonIconType GetComparisonIconType(Creature creature, InventoryActionIntention intention) {
            return ComparisonIconType.Null;
        }

        public virtual Sprite NotificationSprite {
            get {
                return null;
            }
        }

        public virtual RarityTierCombo RarityTierCombo {
            get {
                return rarityTierCombo;
            }
        }

        /// <summary>
        /// True only when a reservation exists and names a different player. With
        /// reservedForPlayerNetID 0 the result is always false; with 12 it is false for player 12
        /// and true for anyone else.
        /// </summary>
        public bool IsReservedForSomeoneElse(PlayerStruct attempter) {
            return reservedForPlayerNetID.ushortValue > 0 && reservedForPlayerNetID != attempter.netID;
        }

        /// <summary>
        /// Weapons take the chest prefab from their element pair, so it can vary by element; every
        /// other item uses the profile's prefab.
        /// </summary>
        public TreasureChestFakeObject TreasureChestFakeObjectPrefab {
            get {
                if (this is WeaponStruct) {
                    return ThisWeaponStruct.ElementPair.treasureChestFakeObjectPrefab;
                }
                return InventoryItemProfile.treasureChestFakeObjectPrefab;
            }
        }

        /// <summary>
        /// False when no creature owns this item, such as when parentInventoryNetID is 0 or not
        /// found.
        /// </summary>
        public bool BelongsToMerchant {
            get {
                CreatureStruct pcs = ParentCreatureStruct;
                if (pcs == null) {
                    return false;
                }
                return pcs.IsMerchant;
            }
        }

        /// <summary>
        /// Compares this item against the best item of the same kind the creature has equipped. If
        /// nothing is equipped it is always worth equipping. Items that are neither weapon nor
        /// shield never are.
        /// </summary>
        public bool IsWorthEquippingFor(CreatureStruct creatureStruct) {
            if (this is WeaponStruct weaponStruct) {
                InventoryItemStruct currentRightHeldItemStruct = creatureStruct.GetBestEquippedItemStructForComparisonAgainst(weaponStruct);
                if (currentRightHeldItemStruct == null) {
                    return true;
                }
                WeaponStruct currentHeldWeaponStruct = currentRightHeldItemStruct.ThisWeaponStruct;
                return weaponStruct.ThisWeaponStruct.IsBetterThan(currentHeldWeaponStruct);
            }
            if (this is ShieldStruct shieldStruct) {
                ShieldStruct currentShieldStruct = creatureStruct.GetBestEquippedItemStructForComparisonAgainst(shieldStruct)?.ThisShieldStruct;
                if (currentShieldStruct == null) {
                    return true;
                }
                return shieldStruct.ThisShieldStruct.IsBetterThan(currentShieldStruct);
            }
            return false;
        }

        public virtual bool CanBeSoldByPlayer {
            get {
                return true;
            }
        }

        /// <summary>
        /// Pays the seller, reduces or removes the item, hands it to the merchant and updates the
        /// UI. It returns false, with nothing changed, when the item has no owner or no merchant is
        /// given.
        /// </summary>
        public bool SellToMerchant(CreatureStruct merchantStruct) {
            CreatureStruct pcs = ParentCreatureStruct;
            if (pcs == null) {
                Debug.LogWarning("WARNING: InventoryItemStruct.SellToMerchant: parentCreatureStruct is null. Item NetID: " + netID);
                return false;
            }
            if (merchantStruct == null) {
                Debug.LogWarning("WARNING: InventoryItemStruct.SellToMerchant: merchantStruct is null. Item NetID: " + netID + ". parentCreatureStruct.netID: " + pcs.netID);
                return false;
            }

            // A sale is never a buyback and never discounted; the Selling intention halves the
            // price in GetGoldValue.
            bool isForBuyback = false;
            byte discount = 0;
            uint oldGold = pcs.gold;
            pcs.IncreaseGold(GetGoldValue(InventoryActionIntention.Selling, isForBuyback, discount));
            uint newGold = pcs.gold;
            // The gold counter animates from the old to the new total only while its container is
            // visible and the menu is showing the seller.
            if (canvasMenu.yourGold_container.activeInHierarchy && canvasMenu.CurrentPlayer == pcs.Player) {
                canvasMenu.yourGold_textLerper.LerpText((int)oldGold, (int)newGold);
            }

            bool fullyRemoveFromPlayerInventory = true;
            // For a stack, one unit is sold at a time. Quantity 3 drops to 2 and the item stays
            // with the seller; quantity 1 drops to 0 and the item is removed. A stack already at 0
            // is removed without decrementing or calling the potion hook.
            SimpleItemStruct simpleItemStruct = ThisSimpleItemStruct;
            if (simpleItemStruct != null) {
                if (simpleItemStruct.Quantity > 0) {
                    simpleItemStruct.Quantity--;
                    simpleItemStruct.InventoryItemProfile.potionBehaviour.OnSoldToMerchant(pcs);
                    if (simpleItemStruct.Quantity > 0) {
                        fullyRemoveFromPlayerInventory = false;
                    }
                }
            }
            if (fullyRemoveFromPlayerInventory) {
                bool logWarningIfNotFound = true;
                bool hideRemoval = false;
                pcs.inventoryStruct.RemoveItemNetID(netID, pcs, logWarningIfNotFound, hideRemoval);
            }

            bool useLogs = false;
            bool enableAttackAnimationIfEquipping = true;
            // A potion reaches the merchant as a one-unit copy (the third argument marks the
            // transfer), so the seller keeps the rest of the stack.
            merchantStruct.AcquireOrEquipInventoryItemStruct(this, useLogs, enableAttackAnimationIfEquipping);
            
            // The seller is remembered for buyback only when the whole item left their inventory
            // and the game is offline.
            if (fullyRemoveFromPlayerInventory && device.IsOffline) {
                previousOwnerCreatureNetIDForBuyback = pcs.netID;
            }

            canvasMenu.OnCreatureSoldSomething(pcs.creature, this);
            // Only player sellers refresh the buyback list and their own inventory category and
            // get a notification.
            if (pcs.creature.player) {
                game.category_merchant_buybackFromMerchant.isDirty = true;
                DirtyInventoryCategory();
                NotificationSystem notificationSystem = game.notificationSystem;
                NotificationSystem.CreateNotification(NotificationSprite, GetString("Merchant_ItemSold"), Name, notificationSystem.colorProfile_gold, 5f);
            }

            return true;
        }

        /// <summary>
        /// Subclasses mark their own inventory category as needing a refresh, as ShieldStruct does
        /// for shields.
        /// </summary>
        protected virtual void DirtyInventoryCategory() {
            // Do nothing, should be overridden.
        }

        /// <summary>
        /// Depends on InventoryItemProfile, so a subclass needs a profile override before this can
        /// be used.
        /// </summary>
        public bool IsPotion {
            get {
                return InventoryItemProfile.IsPotion;
            }
        }

        /// <summary>
        /// Builds a base price by item kind, scales it by the profile's goldValueFactor, then
        /// halves it for selling, self-managing or buyback, or applies a percent discount when
        /// buying. Non-rarity simple items that are not health potions are worth 0.
        /// </summary>
        public uint GetGoldValue(InventoryActionIntention intention, bool isForBuyback, byte discount) {
            uint returnAmount = 0;

            if (this is WeaponStruct || this is ShieldStruct || IsPotion) {
                // Potion worked example: HealingValue 2 gives 40 + 20 = 60; with an extension at
                // intensity 1 add 50 for 110; minus 10 gives 100.
                if (IsPotion) {
                    VesselStruct vs = ThisSimpleItemStruct.vesselStruct;
                    returnAmount = 40;
                    returnAmount += vs.HealingValue * 10u;
                    if (vs.extensionID != VesselExtensionID.Null) {
                        returnAmount += 50u * (byte) vs.intensity;
                    }
                    returnAmount -= 10;
                } else {
                    // Weapon or shield: item level 3 gives 80 + 60 = 140. Rarity, each modifier's
                    // value and, for weapons, the element value are then added.
                    returnAmount = 80;
                    returnAmount += (uint)ItemLevel * 20;
                    returnAmount += rarityTierCombo.GoldValue;
                }
                foreach (KeyValuePair<ItemModifierID, ItemModifier> kvp in itemModifiers) {
                    ItemModifier im = kvp.Value;
                    returnAmount += im.GoldValue;
                }
                if (this is WeaponStruct weaponStruct) {
                    returnAmount += weaponStruct.element.goldValue;
                }
            } else if (this is SimpleItemStruct simpleItem) {
                if (simpleItem.IsHealthPotion) {
                    returnAmount = 50;
                }
            } else {
                returnAmount = 10;
            }

            float goldValueFactor = InventoryItemProfile.goldValueFactor;
            // Rounding happens here and again in the intention step, so each step rounds
            // separately.
            if (goldValueFactor != 1f) {
                returnAmount = (uint)Mathf.RoundToInt(returnAmount * goldValueFactor);
            }

            // Halving rounds up: a base of 145 sells for 73. Any buyback is halved whatever the
            // intention.
            if ((intention == InventoryActionIntention.Selling || intention == InventoryActionIntention.SelfManaging) || isForBuyback) {
                returnAmount = (uint)Mathf.CeilToInt(returnAmount * 0.5f);
            } else if (intention == InventoryActionIntention.Buying) {
                // discount is a percent. A base of 200 with discount 15 gives a factor of 0.85 and
                // a price of 170; discount 0 leaves the price unchanged.
                if (discount > 0) {
                    float discountFactor = 1f - ((float)discount / 100f);
                    returnAmount = (uint)Mathf.CeilToInt(returnAmount * discountFactor);
                }
            }

            return returnAmount;
        }

        public virtual ushort ItemLevel {
            get {
                return _ItemLevel;
            }
        }
        /// <summary>
        /// Derived fresh on each read from droppedFromRoomNumber, so changing the room changes
        /// level, price and shield health.
        /// </summary>
        protected ushort _ItemLevel {
            get {
                return Spreadsheet.GetItemLevelFromRoomNumber(droppedFromRoomNumber);
            }
        }

        public virtual WeaponStruct ThisWeaponStruct {
            get {
                return null;
            }
        }

        public virtual ShieldStruct ThisShieldStruct {
            get {
                return null;
            }
        }

        public virtual SimpleItemStruct ThisSimpleItemStruct {
            get {
                return null;
            }
        }

        /// <summary>
        /// Passing null asks the profile for its blank element pair; weapons override this to use
        /// their element.
        /// </summary>
        public virtual ItemNameElementPair ElementPair {
            get {
                // Returning blank name element.
                return InventoryItemProfile.GetElementPair(null);
            }
        }

        public FakeIcon RightPanelIcon {
            get {
                return ElementPair.rightPanelFakeIcon;
            }
        }

        /// <summary>
        /// Acts as a callback, so you can to add your extra code after a Player Character or NPC has acquired this item.
        /// </summary>
        /// <param name="creatureStruct"></param>
        public virtual void OnAcquiredByCreatureStruct(CreatureStruct creatureStruct) {

        }


        /// <summary>
        /// Draws modifiers without replacement from every modifier in the database until the rarity
        /// combo's count is reached or the pool runs out. A candidate is removed whether or not it
        /// fits, so each one is tried at most once. Example: a target of 2 from 5 candidates where
        /// the first pick fails CanBeAddedTo still leaves 4 picks to reach 2. A result may be fewer
        /// than the target.
        /// </summary>
        public void RollItemModifiers(SeedFactory seedFactory) {
            byte totalModifiersToRoll = rarityTierCombo.TotalItemModifiersToRoll;
            if (totalModifiersToRoll == 0) {
                return;
            }
            List<ItemModifier> rollableItemModifiers = new List<ItemModifier>();
            foreach (KeyValuePair<ItemModifierID, ItemModifier> kvp in db.dict_itemModifiers) {
                ItemModifier im = kvp.Value;
                rollableItemModifiers.Add(im);
            }
            byte modifiersWeHaveRolled = 0;
            while (modifiersWeHaveRolled < totalModifiersToRoll && rollableItemModifiers.Count > 0) {
                int rolledIndex = seedFactory.GetRandomInt(0, rollableItemModifiers.Count);
                ItemModifier potentialModifier = rollableItemModifiers[rolledIndex];
                if (potentialModifier.CanBeAddedTo(this)) {
                    ItemModifier newItemModifier = potentialModifier.NewFromRolling(rarityTierCombo, seedFactory);
                    AddOrReplaceItemModifier(newItemModifier);
                    modifiersWeHaveRolled++;
                }
                rollableItemModifiers.RemoveAt(rolledIndex);
            }
        }

        /// <summary>
        /// Keyed by ItemModifierID, so a second modifier of the same kind overwrites the first
        /// instead of stacking.
        /// </summary>
        public void AddOrReplaceItemModifier(ItemModifier newModifier) {
            if (itemModifiers.ContainsKey(newModifier.ItemModifierID)) {
                itemModifiers[newModifier.ItemModifierID] = newModifier;
            } else {
                itemModifiers.Add(newModifier.ItemModifierID, newModifier);
            }
        }

        /// <summary>
        /// Returns the live scene object only when this weapon or shield is the one the owner
        /// currently has in the matching slot; otherwise, or for other item kinds, it returns null.
        /// </summary>
        public InventoryItem InstantiatedInventoryItem {
            get {
                CreatureStruct parentCreatureStruct;
                if (this is WeaponStruct) {
                    parentCreatureStruct = ParentCreatureStruct;
                    if (parentCreatureStruct.inventoryStruct.currentMainItemNetID == netID) {
                        return parentCreatureStruct.creature?.instantiatedMainInventoryItem;
                    }
                } else if (this is ShieldStruct) {
                    parentCreatureStruct = ParentCreatureStruct;
                    if (parentCreatureStruct.inventoryStruct.currentShieldNetID == netID) {
                        return parentCreatureStruct.creature?.instantiatedShield;
                    }
                }
                return null;
            }
        }

        public virtual string GetDescription(InventoryItemDescriptionProfile descriptionProfile) {
            return "<InventoryItemStruct.GetDescription>";
        }

        public virtual string Name {
            get {
                return "<InventoryItemStruct.Name>";
            }
        }

        /// <summary>
        /// Colors the name with ItemNameColor, which by default is the rarity color.
        /// </summary>
        public string NameWithColorTag {
            get {
                return Name.WrapWithColor(ItemNameColor);
            }
        }

        public virtual string Name_Plural {
            get {
                return Name;
            }
        }

        public virtual Color ItemNameColor {
            get {
                return RarityTierCombo.rarity.color;
            }
        }

        /// <summary>
        /// Looks at the weapon component on the profile's prefab; the IsForWeapon check comes first
        /// so non-weapon profiles never reach ThisWeapon.
        /// </summary>
        public bool IsMeleeWeapon {
            get {
                InventoryItemProfile iip = InventoryItemProfile;
                return iip.IsForWeapon && iip.prefab.ThisWeapon.IsMeleeWeapon;
            }
        }

        public bool IsRangedWeapon {
            get {
                InventoryItemProfile iip = InventoryItemProfile;
                return iip.IsForWeapon && iip.prefab.ThisWeapon.IsRangedWeapon;
            }
        }
        public bool IsShieldOrArmour {
            get {
                return this is ShieldStruct;
            }
        }
        public virtual bool IsEquippable {
            get {
                return true;
            }
        }
        public virtual CategoryItemGroup CategoryItemGroup_Manage {
            get {
                return null;
            }
        }

        public virtual string FancySubtitle {
            get {
                return "<InventoryItemStruct.FancySubtitle>";
            }
        }

        public virtual string FlavourString {
            get {
                return BaseFlavourString;
            }
        }
        protected string BaseFlavourString {
            get {
                return ElementPair.GetFlavour(rarityTierCombo.tier.id);
            }
        }

        /// <summary>
        /// Logs an error and returns null unless a subclass overrides it; ShieldStruct looks its
        /// prefab up by itemID.
        /// </summary>
        public virtual InventoryItem InventoryItemPrefab {
            get {
                Debug.LogError("ERROR: InventoryItemStruct.InventoryItemPrefab has not been overriden for this class");
                return null;
            }
        }

        /// <summary>
        /// Many members dereference this, such as IsPotion, GetGoldValue and
        /// TreasureChestFakeObjectPrefab, so a subclass needs to override it.
        /// </summary>
        public virtual InventoryItemProfile InventoryItemProfile {
            get {
                Debug.LogError("ERROR: InventoryItemStruct.InventoryItemProfile has not been overridden for this class");
                return null;
            }
        }

        public virtual uint BaseDamageAsPlayerWeapon {
            get {
                return 0;   // Overridden in WeaponStruct
            }
        }

        public virtual uint BaseHealthAsPlayerShield {
            get {
                return 0;
            }
        }

        public virtual string StarsString {
            get {
                return RarityTierCombo.rarity.starsString;
            }
        }

        /// <summary>
        /// With rarities in use, one star is written per rarity level, so level 3 gives "★★★";
        /// otherwise the StarsString text is used. Color tags wrap either form when requested.
        /// </summary>
        public string GetStarsString(bool addColorTags) {
            StringBuilder sb = new StringBuilder();
            if (addColorTags) {
                sb.Add("<color=#f6d600>");
            }
            if (UsesRarities) {
                for (byte starIndex = 0; starIndex < RarityTierCombo.rarity.level; starIndex++) {
                    sb.Add("★");
                }
            } else {
                sb.Add(StarsString);
            }
            if (addColorTags) {
                sb.Add("</color>");
            }
            return sb.ToString();
        }

        public virtual bool IsEquipped {
            get {
                Debug.LogError("ERROR: InventoryItemStruct.IsEquipped has not been overridden for this extended class.");
                return false;
            }
        }

        /// <summary>
        /// Looked up each time from parentInventoryNetID, so it follows ownership changes and can
        /// be null.
        /// </summary>
        public CreatureStruct ParentCreatureStruct {
            get {
                return parentNetIDDatabase.GetCreatureStruct(parentInventoryNetID);
            }
        }

        /// <summary>
        /// Reads the two leading values AddBytesToWriter writes, the type byte then the item ID,
        /// and builds the matching subclass before parsing the header section. It logs and returns
        /// null for an unknown type or a weapon ID with no prefab.
        /// </summary>
        public static InventoryItemStruct NewFromReader(NetDataReader reader) {
            InventoryItemType itemType = (InventoryItemType)reader.GetByte();
            InventoryItemID itemID = (InventoryItemID)reader.GetUShort();
            InventoryItemStruct returnStruct = null;
            switch (itemType) {
                case InventoryItemType.Weapon:
                    var weaponPrefab = Database.Global.GetWeaponPrefab(itemID);
                    if (weaponPrefab == null) {
                        Debug.LogError("ERROR: InventoryItemStruct.New could not find a weapon prefab for InventoryItemID " + itemID);
                        return null;
                    }
                    returnStruct = weaponPrefab.NewWeaponStruct();
                    break;
                case InventoryItemType.Shield:
                    returnStruct = new ShieldStruct();
                    break;
                case InventoryItemType.SimpleItem:
                    returnStruct = new SimpleItemStruct(itemID);
                    break;
                default:
                    Debug.LogError("ERROR: InventoryItemStruct.New does not have a case for InventoryItemType " + itemType);
                    return null;
            }
            // itemID is set here because the header section carries no item ID field.
            returnStruct.itemID = itemID;
            returnStruct.ImportValuesFromReader(reader);
            return returnStruct;
        }

        public virtual InventoryItemType ItemType {
            get {
                Debug.LogError("ERROR: InventoryItemType.ItemType has not been overridden for " + GetType().Name);
                return InventoryItemType.Null;
            }
        }

        public bool IsVessel_nope {
            get {
                return itemID == InventoryItemID.Vessel;
            }
        }

        public virtual bool UsesRarities {
            get {
                return true;
            }
        }

        /// <summary>
        /// Layout: type byte, item ID ushort, then optional tagged fields, the 255 terminator, then
        /// the two subclass hooks in order. Fields at zero, and a rarity combo ID of 0 or an item
        /// without rarities, are skipped, so readers keep their defaults for them.
        /// </summary>
        public void AddBytesToWriter(NetDataWriter writer) {
            writer.Put((byte)ItemType);
            writer.Put((ushort)itemID);
            if (UsesRarities && (byte)rarityTierCombo.comboID != 0) {
                writer.Put(HeaderByte_RarityTierCombo);
                writer.Put((byte)rarityTierCombo.comboID);
            }
            if (itemModifiers.Count > 0) {
                writer.Put(HeaderByte_ItemModifiers);
                // The count is stored in one byte, so it wraps above 255 modifiers.
                writer.Put((byte)itemModifiers.Count);
                foreach (KeyValuePair<ItemModifierID, ItemModifier> kvp in itemModifiers) {
                    ItemModifier im = kvp.Value;
                    im.AddBytesToWriter(writer);
                }
            }
            // The netID is written unconditionally, unlike the other optional fields.
            writer.Put(HeaderByte_NetID);
            netID.AddBytesToWriter(writer);
            if (parentInventoryNetID.ushortValue > 0) {
                writer.Put(HeaderByte_ParentInventoryNetID);
                parentInventoryNetID.AddBytesToWriter(writer);
            }
            if (nameIndex > 0) {
                writer.Put(HeaderByte_NameIndex);
                writer.Put(nameIndex);
            }
            if (droppedFromRoomNumber > 0) {
                writer.Put(HeaderByte_DroppedFromRoomNumber);
                writer.Put(droppedFromRoomNumber);
            }
            if (previousOwnerCreatureNetIDForBuyback.ushortValue > 0) {
                writer.Put(HeaderByte_PreviousOwnerCreatureNetIDForBuyback);
                previousOwnerCreatureNetIDForBuyback.AddBytesToWriter(writer);
            }
            if (reservedForPlayerNetID.ushortValue > 0) {
                writer.Put(HeaderByte_ReservedForPlayerNetID);
                reservedForPlayerNetID.AddBytesToWriter(writer);
            }
            // Marks the end of tagged fields so the reader knows the subclass payload follows.
            writer.Put((byte)255);

            _AddBytesToWriter(writer);

            __AddBytesToWriter(writer);
        }

        protected virtual void _AddBytesToWriter(NetDataWriter writer) {
            // Override and add child data.
        }

        protected virtual void __AddBytesToWriter(NetDataWriter writer) {
            // Override and add child data.
        }

        /// <summary>
        /// Applies tagged fields until the 255 terminator or the end of data, then runs the
        /// subclass hooks in the same order AddBytesToWriter wrote them. An unknown header byte or
        /// an unknown rarity combo ID logs an error and returns at once, so the subclass hooks do
        /// not run.
        /// </summary>
        public void ImportValuesFromReader(NetDataReader reader) {
            bool breakNow = false;
            while (reader.AvailableBytes > 0 && !breakNow) {
                byte headerByte = reader.GetByte();
                switch (headerByte) {
                    case 0:
                        break;
                    case HeaderByte_Level:
                        reader.GetUShort(); // ignore.
                        break;
                    case HeaderByte_RarityTierCombo:
                        RarityTierComboID rarityTierComboID = (RarityTierComboID)reader.GetByte();
                        if (!db.rarityTierCombos.TryGetValue(rarityTierComboID, out RarityTierCombo readRarityTierCombo)) {
                            Debug.LogError("ERROR: ItemStruct does not have RarityTierCombo for ID " + rarityTierComboID);
                            return;
                        }
                        rarityTierCombo = readRarityTierCombo;
                        break;
                    case HeaderByte_ItemModifiers:
                        byte totalItemModifiers = reader.GetByte();
                        // Each modifier parses its own bytes and goes through
                        // AddOrReplaceItemModifier, so a repeated ID keeps the last one read.
                        for (byte imIndex = 0; imIndex < totalItemModifiers; imIndex++) {
                            ItemModifier newItemModifier = ItemModifier.NewFromReader(reader);
                            AddOrReplaceItemModifier(newItemModifier);
                        }
                        break;
                    case HeaderByte_NetID:
                        netID = new NetID(reader);
                        break;
                    case HeaderByte_ParentInventoryNetID:
                        parentInventoryNetID = new NetID(reader);
                        break;
                    case HeaderByte_NameIndex:
                        nameIndex = reader.GetByte();
                        break;
                    case HeaderByte_DroppedFromRoomNumber:
                        droppedFromRoomNumber = reader.GetUShort();
                        break;
                    case HeaderByte_PreviousOwnerCreatureNetIDForBuyback:
                        previousOwnerCreatureNetIDForBuyback = new NetID(reader);
                        break;
                    case HeaderByte_ReservedForPlayerNetID:
                        reservedForPlayerNetID = new NetID(reader);
                        break;
                    case 255:
                        breakNow = true;
                        break;
                    default:
                        Debug.LogError("ERROR: ItemStruct does not have case for byte " + headerByte);
                        return;
                }
            }

            _ImportValuesFromReader(reader);
            __ImportValuesFromReader(reader);
        }

        protected virtual void _ImportValuesFromReader(NetDataReader reader) {
            // Override and add child data.
        }

        protected virtual void __ImportValuesFromReader(NetDataReader reader) {
            // Override and add child data.
        }
    }

    /// <summary>
    /// Shield item data. Its stats come from the room number and rarity combo, it compares shields
    /// by base health, and it tracks equip state through the owner's current shield slot.
    /// </summary>
    [System.Serializable]
    public class ShieldStruct : InventoryItemStruct {
        /// <summary>
        /// Used by NewFromReader, which fills the fields from the byte stream afterwards.
        /// </summary>
        public ShieldStruct() {

        }

        public ShieldStruct(InventoryItemID newItemID, byte newNameIndex, RarityTierCombo newRarityTierCombo, ushort newDroppedFromRoomNumber) {
            SetInventoryItemValues(newItemID, newNameIndex, newRarityTierCombo, newDroppedFromRoomNumber);
        }

        public override ShieldStruct ThisShieldStruct {
            get {
                return this;
            }
        }

        protected override void DirtyInventoryCategory() {
            game.category_inventory_shields.isDirty = true;
        }

        public override bool AllowsTruncatedModifierUIView {
            get {
                return true;
            }
        }

        /// <summary>
        /// Compares against the creature's current shield. When buying with no shield equipped the
        /// item is marked New. When selling, the equipped shield itself and anything better show no
        /// icon, a worse one shows Worse, and an equal one shows Neutral.
        /// </summary>
        public override ComparisonIconType GetComparisonIconType(Creature creature, InventoryActionIntention intention) {
            ShieldStruct otherShieldStruct = creature.creatureStruct.CurrentShieldStruct;
            if (otherShieldStruct == null) {
                return intention == InventoryActionIntention.Buying ? ComparisonIconType.New : ComparisonIconType.Null;
            }
            switch (intention) {
                case InventoryActionIntention.Buying:
                    if (IsBetterThan(otherShieldStruct)) {
                        return ComparisonIconType.Better;
                    } else if (IsWorseThan(otherShieldStruct)) {
                        return ComparisonIconType.Worse;
                    } else {
                        return ComparisonIconType.Null;
                    }
                case InventoryActionIntention.Selling:
                    if (otherShieldStruct == this) {
                        return ComparisonIconType.Null;
                    } else if (IsBetterThan(otherShieldStruct)) {
                        return ComparisonIconType.Null;
                    } else if (IsWorseThan(otherShieldStruct)) {
                        return ComparisonIconType.Worse;
                    } else {
                        return ComparisonIconType.Neutral;
                    }
                default:
                    return ComparisonIconType.Null;
            }
        }

        public override bool CanBeSoldByPlayer {
            get {
                // By default, let's only let a player sell a shield that is not their last one.
                return ParentCreatureStruct.inventoryStruct.GetTotalShieldStructs(parentNetIDDatabase) != 1;
            }
        }

        /// <summary>
        /// Strict comparison, so two shields of equal base health are neither better nor worse.
        /// </summary>
        public bool IsBetterThan(ShieldStruct otherShieldStruct) {
            return BaseHealthAsPlayerShield > otherShieldStruct.BaseHealthAsPlayerShield;
        }

        public bool IsWorseThan(ShieldStruct otherShieldStruct) {
            return BaseHealthAsPlayerShield < otherShieldStruct.BaseHealthAsPlayerShield;
        }

        public override CategoryItemGroup CategoryItemGroup_Manage {
            get {
                return db.categoryItemGroup_shield;
            }
        }
        public override Sprite NotificationSprite {
            get {
                return game.notificationSystem.icon_shield;
            }
        }
        /// <summary>
        /// Picks the localized name by nameIndex from the array for this rarity combo, so nameIndex
        /// must be within that array's length.
        /// </summary>
        public override string Name {
            get {
                return ElementPair.GetLanguageStringArray(RarityTierCombo.comboID)[nameIndex].LocalisedString;
            }
        }

        public override string FancySubtitle {
            get {
                // Builds "Level N • " and then a rarity line, which includes the tier only when
                // the tier has an icon. [rarity] is replaced last, so it applies to either branch.
                StringBuilder sb = New.StringBuilder(GetString("COMMON_LevelX")).Replace("[number]", ItemLevel).Add(" • ");
                if (RarityTierCombo.tier.HasAnIcon) {
                    sb.Add(GetString("Inventory_Subtitle_RarityTierShield")).Replace("[tier]", RarityTierCombo.tier.Name);
                } else {
                    sb.Add(GetString("Inventory_Subtitle_RarityShield"));
                }
                return sb.Replace("[rarity]", RarityTierCombo.rarity.Name).ToString();
            }
        }

        public override string FlavourString {
            get {
                return New.StringBuilder(BaseFlavourString).Add(game.CurrentLanguage.singleSpace).Add(GetString("Menus_KeepShieldRaisedFlavourTip")).ToString();
            }
        }

        public override InventoryItem InventoryItemPrefab {
            get {
                return db.GetShieldByID(itemID);
            }
        }

        public override InventoryItemProfile InventoryItemProfile {
            get {
                return InventoryItemPrefab.profile;
            }
        }

        /// <summary>
        /// Room-based base health plus the rarity combo's bonus at this item level, both keyed off
        /// droppedFromRoomNumber.
        /// </summary>
        public override uint BaseHealthAsPlayerShield {
            get {
                return Spreadsheet.GetPlayerShieldBaseHealthExcludingRarityTierCombo(droppedFromRoomNumber) + RarityTierCombo.GetBaseHealthForPlayerShieldItemLevel(ItemLevel);
            }
        }

        /// <summary>
        /// Equipped means the owner exists and its current shield slot holds this netID.
        /// </summary>
        public override bool IsEquipped {
            get {
                CreatureStruct parentCreatureStruct = ParentCreatureStruct;
                if (parentCreatureStruct != null && parentCreatureStruct.inventoryStruct.currentShieldNetID == netID) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        public override InventoryItemType ItemType {
            get {
                return InventoryItemType.Shield;
            }
        }
    }
}
