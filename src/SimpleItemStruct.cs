/*
 * Models stackable non-weapon inventory entries: potions held as vessels, runes, and counted items
 * such as skull tokens. It supplies their names, subtitles, colours, skill rows and consumption
 * rules. Most answers branch on IsRune and IsPotion, and IsRune reads the item profile, which
 * InventoryItemProfile fetches lazily from the database and caches in itemProfile. Potion data
 * comes from vesselStruct: its intensity drives item level and rarity combo, and its extension
 * drives flavour, merchant stocking and on-consume effects. RebuildSimpleItemStructsForDatabase
 * builds one template per known ID and sorts them into database lists, and network sync writes
 * tagged fields closed by byte 255.
 */
using UnityEngine;
using LiteNetLib.Utils;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{

    [System.Serializable]
    public class SimpleItemStruct : InventoryItemStruct
    {

        #region Net Support

        /// <summary>
        /// Tag bytes written before each optional field in the network section; the reader skips 0
        /// and stops at 255, so neither value may be reused as a tag here.
        /// </summary>
        private const byte HeaderByte_Quantity = 1;
        private const byte HeaderByte_VesselStruct = 2;

        /// <summary>
        /// Stack count; assign it through Quantity so the account-based item marks its category
        /// dirty, since writing the field directly (as the reader does) skips that flag.
        /// </summary>
        [Header("Simple Item Struct")]
        [SerializeField] private ushort quantity;

        [Header("Vessel Struct (aka VialOrFlask)")]
        public VesselStruct vesselStruct;

        /// <summary>
        /// itemProfile is a cache filled on the first read of InventoryItemProfile; runeEffect is
        /// created only by the ID constructor and only for runes.
        /// </summary>
        [Header("Assigned @ Runtime")]
        protected InventoryItemProfile itemProfile;
        public RuneEffect runeEffect;

        /// <summary>
        /// Only the skull token counts as account-based, so only changes to its count flag the
        /// other-items inventory category for refresh.
        /// </summary>
        public ushort Quantity { get { return quantity; } set { quantity = value; if ( IsAccountBased ) { game.category_inventory_otherItems.isDirty = true; } } }


        /// <summary>
        /// The IsRune check dereferences the looked-up profile, so the database's simple-item
        /// profile dictionary must already hold this ID; otherwise the lookup logs an error and
        /// returns null before isRune is read.
        /// </summary>
        public SimpleItemStruct ( InventoryItemID newItemID )
        {
            itemID = newItemID;

            if ( IsRune )
            {
                runeEffect = new RuneEffect(this);
            }
        }


        /// <summary>
        /// Wraps a vessel as a potion entry under the fixed Vessel ID; no rune effect is created on
        /// this path.
        /// </summary>
        public SimpleItemStruct ( VesselStruct newVesselStruct )
        {
            itemID = InventoryItemID.Vessel;
            vesselStruct = newVesselStruct;
        }


        /// <summary>
        /// Clears and refills the database's ID list, template dictionary and its runes, potions
        /// and simpleItems lists, creating one template per ID. Runes are tested before potions, so
        /// an item whose profile reports both lands only in runes, and anything that is neither
        /// goes to simpleItems. The ID list must stay free of duplicates because Dictionary.Add
        /// throws on a repeated key.
        /// </summary>
        public static void RebuildSimpleItemStructsForDatabase ( Database db )
        {
            List < InventoryItemID > _iids = db.simpleItemIDs;
            _iids.Clear();
            db.runes.Clear();
            db.potions.Clear();
            db.simpleItems.Clear();

            _iids.Add(InventoryItemID.SimpleItem_HealthPotion);
            _iids.Add(InventoryItemID.SimpleItem_ManaPotion);
            _iids.Add(InventoryItemID.SimpleItem_Potion);
            _iids.Add(InventoryItemID.SimpleItem_SkullToken);
            _iids.Add(InventoryItemID.Vessel);
            _iids.Add(InventoryItemID.Rune_FlashOfLight);
            _iids.Add(InventoryItemID.Rune_BerserkerSkull);
            _iids.Add(InventoryItemID.Rune_GiantToe);
            _iids.Add(InventoryItemID.Rune_Thorns);

            Dictionary < InventoryItemID, SimpleItemStruct > simpleItemStructsDict = db.dict_inventoryItemIDs_simpleItemStructs;
            simpleItemStructsDict.Clear();
            foreach ( InventoryItemID currentIID in _iids )
            {
                SimpleItemStruct newSimpleItemStruct = new SimpleItemStruct(currentIID);
                simpleItemStructsDict.Add(currentIID, newSimpleItemStruct);
                if ( newSimpleItemStruct.IsRune )
                {
                    db.runes.Add(newSimpleItemStruct);
                }
                else if ( newSimpleItemStruct.IsPotion )
                {
                    db.potions.Add(newSimpleItemStruct);
                }
                else
                {
                    db.simpleItems.Add(newSimpleItemStruct);
                }
            }
        }

        #endregion

        #region Properties: General

        public override bool AllowsTruncatedModifierUIView
        {
            get
            {
                return true;
            }
        }


        public override bool CanBeStockedByMerchant
        {
            get
            {
                // A null vessel, or a vessel without an extension, counts as stockable; otherwise
                // the extension's own flag decides.
                VesselExtension vesselExtension = vesselStruct?.VesselExtension;
                if ( vesselExtension == null ) // simple vessel
                {
                    return true;
                }
                return ( vesselExtension.canBeStockedByMerchant );
            }
        }

        public override RarityTierCombo RarityTierCombo
        {
            get
            {
                // Any item with a vessel takes its combo from the vessel intensity's profile,
                // whose comboID indexes db.rarityTierCombos; other items fall back to the stored
                // rarityTierCombo.
                if (vesselStruct != null)
                {
                    return db.rarityTierCombos[vesselStruct.intensity.Profile().comboID];
                }
                return rarityTierCombo;
            }
        }


        public override bool ShouldBeRemovedFromCanvasMenuAfterBeingSoldToMerchant
        {
            get
            {
                // A sold entry leaves the merchant menu once its count reaches zero or below.
                return ( Quantity <= 0 );
            }
        }

        #endregion

        #region Categories

        /// <summary>
        /// Only the potion and rune categories are flagged here; an item that is neither logs an
        /// error and marks nothing.
        /// </summary>
        protected override void DirtyInventoryCategory()
        {
            if ( IsPotion )
            {
                game.category_inventory_potions.isDirty = true;
            }
            else if ( IsRune )
            {
                game.category_inventory_runes.isDirty = true;
            }
            else
            {
                Debug.LogError("ERROR: SimpleItemStruct.DirtyInventoryCategory does not have a case for this item");
            }
        }

        #endregion

        #region Accessors: Strings

        public override string FlavourString
        {
            get
            {
                // Potions build flavour from the vessel: a plain vessel joins its regular
                // health-potion flavour, a space and the generic potion line, while an extended
                // vessel prefixes the extension's flavour only when that text is non-empty.
                if ( IsPotion )
                {
                    StringBuilder strBuilder = new StringBuilder();
                    if ( vesselStruct.extensionID == VesselExtensionID.Null )
                    {
                        strBuilder.Add(vesselStruct.RegularHealthPotionFlavour).Add(game.CurrentLanguage.singleSpace).Add(GetString("Potion_PotionFlavour"));
                    }
                    else
                    {
                        string vesselExtensionFlavour = vesselStruct.VesselExtension.Flavour;
                        if (Has.Length(vesselExtensionFlavour))
                        {
                            strBuilder.Add(vesselExtensionFlavour).Add(game.CurrentLanguage.singleSpace);
                        }
                        strBuilder.Add(GetString("Potion_PotionFlavour"));
                    }
                    return strBuilder.ToString();
                }

                // Non-potions use the tier-1 flavour of the profile's first name pair, and a
                // placeholder string when that entry is unset.
                LanguageString itemFlavour = InventoryItemProfile.itemNameElementPairs[0].flavour_tier1;
                if ( itemFlavour )
                {
                    return itemFlavour.LocalisedString;
                }
                return "<SimpleItemStruct.FlavourString>";
            }
        }

        #endregion

        #region Accessors: Gameplay

        /// <summary>
        /// Reacts only for player-controlled creatures and only while the dungeon-romping state is
        /// on the stack: a health potion refreshes the HUD potion count, and a rune queues the
        /// creature's alterants for rebuilding with the empty filter.
        /// </summary>
        public override void OnAcquiredByCreatureStruct ( CreatureStruct creatureStruct )
        {
            if ( creatureStruct == null || !creatureStruct.creature || !creatureStruct.creature.player )
            {
                return;
            }

            if ( db.gameState_rompingThroughDungeon.IsOnStack )
            {
                if ( IsHealthPotion )
                {
                    creatureStruct.HUD.SetHealthPotions(creatureStruct.creature, true);
                }
                else if ( IsRune )
                {
                    creatureStruct.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
                }
            }
        }

        public override SimpleItemStruct ThisSimpleItemStruct
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets consumptionAvailability: not a
        /// potion, then a room that forbids healing (optionally showing a warning), then the potion
        /// behaviour's own test against the owning creature.
        /// </summary>
        public bool CanBeConsumedRightNow ( bool showErrorIfHealingIsNotAllowed, out ConsumptionAvailability consumptionAvailability )
        {
            if ( !IsPotion)
            {
                consumptionAvailability = ConsumptionAvailability.NotAPotion;
                return false;
            }

            if ( !game.currentGameStruct.CurrentDungeonRoomStruct.HealingIsAllowed )
            {
                if ( showErrorIfHealingIsNotAllowed )
                {
                    game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("HUD_NoHealingAllowed"));
                }
                consumptionAvailability = ConsumptionAvailability.RoomDoesNotAllowHealing;
                return false;
            }

            return InventoryItemProfile.potionBehaviour.PotionCanBeConsumedByCreatureStruct(ParentCreatureStruct, out consumptionAvailability);
        }


        /// <summary>
        /// Passes true so a blocked attempt shows the no-healing warning. Effects apply in order:
        /// the potion behaviour, a journal entry with the current room number when the creature
        /// keeps a journal, then the vessel extension's hook with the vessel's intensity and seed.
        /// </summary>
        public void ConsumeVessel ()
        {
            ConsumptionAvailability consumptionAvailability;
            if ( CanBeConsumedRightNow(true, out consumptionAvailability) )
            {
                InventoryItemProfile.potionBehaviour.OnConsumePotion(this);
                CreatureStruct creatureStruct = ParentCreatureStruct;
                if (creatureStruct.HasJournal)
                {
                    ushort roomNumber = game.currentGameStruct.CurrentDungeonRoomStruct.RoomNumber;
                    creatureStruct.Journal.RecordEvent_ConsumedPotion(roomNumber);
                }
                VesselExtension vesselExtension = vesselStruct.VesselExtension;
                if (vesselExtension != null)
                {
                    vesselExtension.OnConsumedByCreatureStruct(creatureStruct, vesselStruct.intensity, vesselStruct.mysteryMixtureSeedInt);
                }
            }
        }

        public override bool CanBeSoldByPlayer
        {
            get
            {
                return true;
            }
        }

        public bool IsHealthPotion
        {
            get
            {
                return InventoryItemProfile.IsHealthPotion;
            }
        }

        public override Sprite NotificationSprite
        {
            get
            {
                if ( !IsHealthPotion )
                {
                    return null;
                }
                return game.notificationSystem.icon_potion;
            }
        }

        public float HealthPotionPercentageToRecover
        {
            get
            {
                PotionBehaviour potion = InventoryItemProfile.potionBehaviour;
                // A missing potion behaviour yields 0 instead of failing.
                return ( potion ? potion.HealthPotionPercentageToRecover : 0f );
            }
        }

        public override bool IsEquipped
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Accessors: Inventory UI

        public string TitleForCategoryItem
        {
            get
            {
                // Colours the name with ItemNameColor; potions add only a line break, counted
                // items add a smaller subtitle-coloured line with the formatted quantity, and
                // runes add nothing after the name.
                StringBuilder titleString = New.StringBuilder(ItemNameColor.ToColorTag()).Add(Name).Add("</color>");

                if ( IsPotion )
                {
                    titleString.AddNewLine();
                }
                else if ( UsesQuantity )
                {
                    titleString.AddNewLine().Add("<size=13>").Add(db.color_canvasMenuItemSubtitle.ToColorTag());

                    // x X / Y
                    titleString.Add(NumberFormatter.FormatNumber(quantity)).Add(" / ??");

                    titleString.Add("</color>").Add("</size>");
                }

                return titleString.ToString();
            }
        }

        public string Description
        {
            get
            {
                if ( IsPotion )
                {
                    // Potions read the vessel's right-panel text with true, while the
                    // treasure-chest variant below passes false; runes read the cached profile's
                    // rune description directly.
                    return vesselStruct.GetRightPanelDescription(true);
                }
                else if ( IsRune )
                {
                    return itemProfile.runeDescription.LocalisedString;
                }
                else
                {
                    return "<SimpleItemStruct.Description>";
                }
            }
        }


        public string DescriptionForTreasureChestUI
        {
            get
            {
                return vesselStruct.GetRightPanelDescription(false);
            }
        }

        public string QuantityStringForSubtitle
        {
            get
            {
                string colorTag = db.modifierColorProfile_quantity.mainTextColor.ToColorTag();
                // Merchant stock shows an infinity sign instead of a count; for example a
                // player-held quantity of 3 renders as × 3 inside the quantity colour tag.
                string quantityString = ( BelongsToMerchant ? "∞" : Quantity.ToString() );
                return New.StringBuilder(colorTag).Add("×").Add(game.CurrentLanguage.singleSpace).Add(quantityString).Add("</color>").ToString();
            }
        }


        /// <summary>
        /// Builds the localised quantity label, a colon and space, then the count, optionally
        /// wrapped in the subtitle colour tag.
        /// </summary>
        public string GetLongQuantityString ( bool wrapWithSubtitleColor )
        {
            StringBuilder strBuilder = new StringBuilder();

            if ( wrapWithSubtitleColor )
            {
                strBuilder.Add(db.color_canvasMenuItemSubtitle.ToColorTag());
            }

            strBuilder.Add(GetString("COMMON_Quantity")).AddColonAndSpace().Add(Quantity);

            if ( wrapWithSubtitleColor )
            {
                strBuilder.Add("</color>");
            }

            return strBuilder.ToString();
        }

        #endregion

        #region Accessors: Menu Right Panel

        public override ushort ItemLevel
        {
            get
            {
                // For potions the level is the vessel intensity's numeric value narrowed to a
                // byte; other items use the base level.
                return ( IsPotion ? (byte)vesselStruct.intensity : _ItemLevel );
            }
        }

        public override string FancySubtitle
        {
            get
            {
                if ( IsPotion)
                {
                    // Level 15 • Masterful Potion
                    // Level 15 • Even Potion
                    StringBuilder strBuilder = New.StringBuilder(GetString("COMMON_LevelX")).Replace("[number]", (int)(ItemLevel)).Add(" • ");
                    // Tiers with an icon use the tier-aware template and fill [tier]; [rarity] is
                    // filled last for either template.
                    if (RarityTierCombo.tier.HasAnIcon)
                    {
                        strBuilder.Add(GetString("Inventory_Subtitle_RarityTierPotion")).Replace("[tier]", RarityTierCombo.tier.Name);
                    }
                    else
                    {
                        strBuilder.Add(GetString("Inventory_Subtitle_RarityPotion"));
                    }
                    return strBuilder.Replace("[rarity]", RarityTierCombo.rarity.Name).ToString();
                }
                else if ( IsRune )
                {
                    return GetString("Rune_Rune");
                }
                else
                {
                    return "<InventoryItemStruct.FancySubtitle>";
                }
            }
        }

        #endregion

        #region Skills

        public SkillDetail[] SkillDetails
        {
            get
            {
                if ( IsPotion )
                {
                    return game.DummyEmptySkillDetails;
                }
                // Potions share one dummy array; runes get hard-coded rows per ID, and any other
                // ID, Rune_Thorns included, returns this empty array.
                SkillDetail[] skillDetails = new SkillDetail[0];
                switch ( itemID )
                {
                    case InventoryItemID.Rune_FlashOfLight:

                        string[] initialArray1Contents = new string[] { New.StringBuilder(10f).Add("%").ToString() }; // 10%

                        skillDetails = new SkillDetail[]
                        {
                            // Radius: 5m
                            new SkillDetail(db.GetLanguageString("COMMON_Radius"), new string[] { 5f.ToString() }),

                            // Damage Dealt: 10%
                            new SkillDetail(db.GetLanguageString("COMMON_DamageDealt"), initialArray1Contents)
                        };
                        break;

                    case InventoryItemID.Rune_BerserkerSkull:

                        string[] initialArray2Contents = new string[] { New.StringBuilder("+").Add(100f).Add("%").ToString() }; // +100%

                        skillDetails = new SkillDetail[]
                        {
                            // Maximum Damage Increase: +100%
                            new SkillDetail(db.GetLanguageString("COMMON_MaximumDamageIncrease"), initialArray2Contents)
                        };
                        break;

                    case InventoryItemID.Rune_GiantToe:

                        skillDetails = new SkillDetail[]
                        {
                            // Radius: 5m
                            new SkillDetail(db.GetLanguageString("COMMON_Radius"), new string[] { 5f.ToString() }),

                            // Stun Duration: 1s
                            new SkillDetail(db.GetLanguageString("COMMON_StunDuration"), new string[] { 1f.ToString() })
                        };
                        break;
                }
                return skillDetails;
            }
        }

        #endregion

        #region Type Questions

        public bool IsRune
        {
            get
            {
                // Goes through the profile lookup, so the ID must be present in the profile
                // dictionary before this is read.
                return InventoryItemProfile.isRune;
            }
        }


        public bool IsAccountBased
        {
            get
            {
                return ( itemID == InventoryItemID.SimpleItem_SkullToken );
            }
        }

        #endregion

        #region Accessors: Databasey Things

        public override InventoryItemProfile InventoryItemProfile
        {
            get
            {
                // Uses Unity object truthiness, so a destroyed profile also counts as absent. A
                // missing key logs an error and returns null without caching, so every later call
                // repeats the lookup.
                if (itemProfile)
                {
                    return itemProfile;
                }

                Database db = this.db;

                if (db.dict_simpleItemProfiles.ContainsKey(itemID))
                {
                    itemProfile = db.dict_simpleItemProfiles[itemID]; // e.g. "Tallowmere2.SimpleItemProfile_HealthPotion"
                    return itemProfile;
                }
                else
                {
                    Debug.LogError( new StringBuilder("ERROR: _db.dict_simpleItemProfiles does not contain key for ").Add(itemID) );
                }
                return null;
            }
        }

        #endregion

        #region Enum-Type Things

        public override InventoryItemType ItemType
        {
            get
            {
                return InventoryItemType.SimpleItem;
            }
        }

        #endregion

        #region Rarities

        public override bool UsesRarities
        {
            get
            {
                if ( IsPotion )
                {
                    return true;
                }

                return false;
            }
        }

        public override Color ItemNameColor
        {
            get
            {
                if ( IsPotion )
                {
                    return this.RarityTierCombo.rarity.color;
                }

                // Non-potions use the fixed colour from their profile rather than a rarity colour.
                return InventoryItemProfile.simpleItemNameColor;
            }
        }

        public override string StarsString
        {
            get
            {
                if ( IsPotion )
                {
                    return GetStarsString(false);
                }

                return "";
            }
        }

        #endregion

        #region Modifiers / Alterants

        public override bool IsEquippable
        {
            get
            {
                return false;
            }
        }


        #endregion

        #region Accessors: Names

        public override string Name
        {
            get
            {
                // Any item holding a vessel takes the vessel's name; otherwise the profile's
                // generic name is used.
                if ( vesselStruct != null )
                {
                    return vesselStruct.Name;
                }

                return InventoryItemProfile.GetGenericName(null);
            }
        }


        public override string Name_Plural
        {
            get
            {
                return InventoryItemProfile.simpleItem_name_plural.LocalisedString;
            }
        }

        #endregion

        #region Accessors: Bools

        public bool UsesQuantity
        {
            get
            {
                // Runes are the only simple items shown without a count.
                return ( !IsRune );
            }
        }

        #endregion

        #region Net Support

        /// <summary>
        /// Reads tagged fields until the 255 terminator or the end of data; tag 0 is skipped, and
        /// unknown tags are logged and skipped, so their payload bytes are then read as further
        /// tags. Fields whose tag never appears keep their current value.
        /// </summary>
        protected override void _ImportValuesFromReader ( NetDataReader reader )
        {
            while ( reader.AvailableBytes > 0 )
            {
                byte b = reader.GetByte();
                switch ( b )
                {
                    case HeaderByte_Quantity:
                        this.quantity = reader.GetUShort();
                        break;

                    case HeaderByte_VesselStruct:
                        this.vesselStruct = new VesselStruct(reader);
                        break;

                    case 255:
                        return;

                    case 0:
                        break;

                    default:
                        Debug.LogError( new StringBuilder("ERROR: SimpleItemStruct does not have case for byte ").Add(b));
                        break;
                }
            }
        }

        protected override void _AddBytesToWriter ( NetDataWriter writer )
        {
            // A zero quantity is left out, so the reader keeps its previous count rather than
            // receiving 0. The vessel is written for every potion, and 255 always closes the
            // section.
            if ( quantity > 0 )
            {
                writer.Put(HeaderByte_Quantity);
                writer.Put(quantity);
            }
            if ( IsPotion )
            {
                writer.Put(HeaderByte_VesselStruct);
                vesselStruct.AddBytesToWriter(writer);
            }
            writer.Put((byte)255);
        }

        #endregion

    }

}
