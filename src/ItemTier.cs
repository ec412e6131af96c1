/*
 * Holds designer-set naming data for items and the per-tier data used to decorate item UI.
 * ItemNameElementPair stores a default localised name and description for one item and, for each
 * of five tiers, a flavour string and seven rarity arrays of candidate names; it picks among them
 * by a combined rarity-and-tier ID or by a tier ID. ItemTier wraps one ItemTierID with display
 * colours and a sprite, derives a gold value and an item level from the ID's numeric value, and
 * switches on the skull, diamond, crown or moon container in the canvas menu, a menu item or a
 * modifier div.
 */
using InControl;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Serializable so Unity can store this plain class as nested data on an owning component and
    /// edit it in the inspector. Tiers and rarities are held as thirty-five separate arrays, so
    /// GetLanguageStringArray is the one place that maps an ID onto a field; adding a tier or
    /// rarity means adding fields and cases there.
    /// </summary>
    [Serializable]
    public class ItemNameElementPair
    {
        public string                        name;
        public Element                       element;
        public LanguageString                languageString;
        public LanguageString                languageString_description;
        public InventoryItemIconObjectPool   leftPanelIconPool;
        public FakeIcon                      rightPanelFakeIcon;
        public SpeechTrack                   speechTrack;
        public TreasureChestFakeObject       treasureChestFakeObjectPrefab;
        public Projectile                    projectilePrefab;
        /// <summary>
        /// Reads LocalisedString on each access, so the text follows whatever language is current
        /// when called; nothing is cached in this class.
        /// </summary>
        public string DefaultName
        {
            get
            {
                return languageString.LocalisedString;
            }
        }
        public string DefaultDescription
        {
            get
            {
                return languageString_description.LocalisedString;
            }
        }

        /// <summary>
        /// Each tier block holds one flavour line and seven name arrays, rarity 1 to 7; the Header
        /// attributes only group them in the inspector.
        /// </summary>
        [Header("Names: Tier 1")]
        public LanguageString  flavour_tier1;
        public LanguageString[]  names_tier1_rarity1;
        public LanguageString[]  names_tier1_rarity2;
        public LanguageString[]  names_tier1_rarity3;
        public LanguageString[]  names_tier1_rarity4;
        public LanguageString[]  names_tier1_rarity5;
        public LanguageString[]  names_tier1_rarity6;
        public LanguageString[]  names_tier1_rarity7;

        [Header("Names: Tier 2")]
        public LanguageString  flavour_tier2;
        public LanguageString[]  names_tier2_rarity1;
        public LanguageString[]  names_tier2_rarity2;
        public LanguageString[]  names_tier2_rarity3;
        public LanguageString[]  names_tier2_rarity4;
        public LanguageString[]  names_tier2_rarity5;
        public LanguageString[]  names_tier2_rarity6;
        public LanguageString[]  names_tier2_rarity7;

        [Header("Names: Tier 3")]
        public LanguageString  flavour_tier3;
        public LanguageString[]  names_tier3_rarity1;
        public LanguageString[]  names_tier3_rarity2;
        public LanguageString[]  names_tier3_rarity3;
        public LanguageString[]  names_tier3_rarity4;
        public LanguageString[]  names_tier3_rarity5;
        public LanguageString[]  names_tier3_rarity6;
        public LanguageString[]  names_tier3_rarity7;

        [Header("Names: Tier 4")]
        public LanguageString  flavour_tier4;
        public LanguageString[]  names_tier4_rarity1;
        public LanguageString[]  names_tier4_rarity2;
        public LanguageString[]  names_tier4_rarity3;
        public LanguageString[]  names_tier4_rarity4;
        public LanguageString[]  names_tier4_rarity5;
        public LanguageString[]  names_tier4_rarity6;
        public LanguageString[]  names_tier4_rarity7;

        [Header("Names: Tier 5")]
        public LanguageString  flavour_tier5;
        public LanguageString[]  names_tier5_rarity1;
        public LanguageString[]  names_tier5_rarity2;
        public LanguageString[]  names_tier5_rarity3;
        public LanguageString[]  names_tier5_rarity4;
        public LanguageString[]  names_tier5_rarity5;
        public LanguageString[]  names_tier5_rarity6;
        public LanguageString[]  names_tier5_rarity7;
        /// <summary>
        /// Maps the combined ID to its array with one case per field, so Tier3_Rarity5 returns
        /// names_tier3_rarity5. An empty array for that combination falls back to
        /// names_tier1_rarity1, so a combination with no names still yields the tier 1, rarity 1
        /// list.
        /// </summary>
        public LanguageString[] GetLanguageStringArray(RarityTierComboID comboID)
        {
            LanguageString[] returnVal = null;
            switch (comboID)
            {
                case RarityTierComboID.Tier1_Rarity1: { returnVal = names_tier1_rarity1; break; }
                case RarityTierComboID.Tier1_Rarity2: { returnVal = names_tier1_rarity2; break; }
                case RarityTierComboID.Tier1_Rarity3: { returnVal = names_tier1_rarity3; break; }
                case RarityTierComboID.Tier1_Rarity4: { returnVal = names_tier1_rarity4; break; }
                case RarityTierComboID.Tier1_Rarity5: { returnVal = names_tier1_rarity5; break; }
                case RarityTierComboID.Tier1_Rarity6: { returnVal = names_tier1_rarity6; break; }
                case RarityTierComboID.Tier1_Rarity7: { returnVal = names_tier1_rarity7; break; }

                case RarityTierComboID.Tier2_Rarity1: { returnVal = names_tier2_rarity1; break; }
                case RarityTierComboID.Tier2_Rarity2: { returnVal = names_tier2_rarity2; break; }
                case RarityTierComboID.Tier2_Rarity3: { returnVal = names_tier2_rarity3; break; }
                case RarityTierComboID.Tier2_Rarity4: { returnVal = names_tier2_rarity4; break; }
                case RarityTierComboID.Tier2_Rarity5: { returnVal = names_tier2_rarity5; break; }
                case RarityTierComboID.Tier2_Rarity6: { returnVal = names_tier2_rarity6; break; }
                case RarityTierComboID.Tier2_Rarity7: { returnVal = names_tier2_rarity7; break; }
                    
                case RarityTierComboID.Tier3_Rarity1: { returnVal = names_tier3_rarity1; break; }
                case RarityTierComboID.Tier3_Rarity2: { returnVal = names_tier3_rarity2; break; }
                case RarityTierComboID.Tier3_Rarity3: { returnVal = names_tier3_rarity3; break; }
                case RarityTierComboID.Tier3_Rarity4: { returnVal = names_tier3_rarity4; break; }
                case RarityTierComboID.Tier3_Rarity5: { returnVal = names_tier3_rarity5; break; }
                case RarityTierComboID.Tier3_Rarity6: { returnVal = names_tier3_rarity6; break; }
                case RarityTierComboID.Tier3_Rarity7: { returnVal = names_tier3_rarity7; break; }

                case RarityTierComboID.Tier4_Rarity1: { returnVal = names_tier4_rarity1; break; }
                case RarityTierComboID.Tier4_Rarity2: { returnVal = names_tier4_rarity2; break; }
                case RarityTierComboID.Tier4_Rarity3: { returnVal = names_tier4_rarity3; break; }
                case RarityTierComboID.Tier4_Rarity4: { returnVal = names_tier4_rarity4; break; }
                case RarityTierComboID.Tier4_Rarity5: { returnVal = names_tier4_rarity5; break; }
                case RarityTierComboID.Tier4_Rarity6: { returnVal = names_tier4_rarity6; break; }
                case RarityTierComboID.Tier4_Rarity7: { returnVal = names_tier4_rarity7; break; }

                case RarityTierComboID.Tier5_Rarity1: { returnVal = names_tier5_rarity1; break; }
                case RarityTierComboID.Tier5_Rarity2: { returnVal = names_tier5_rarity2; break; }
                case RarityTierComboID.Tier5_Rarity3: { returnVal = names_tier5_rarity3; break; }
                case RarityTierComboID.Tier5_Rarity4: { returnVal = names_tier5_rarity4; break; }
                case RarityTierComboID.Tier5_Rarity5: { returnVal = names_tier5_rarity5; break; }
                case RarityTierComboID.Tier5_Rarity6: { returnVal = names_tier5_rarity6; break; }
                case RarityTierComboID.Tier5_Rarity7: { returnVal = names_tier5_rarity7; break; }
            }
            // The fallback is tested only by Length and is not checked again, so callers still
            // receive an empty array when names_tier1_rarity1 is itself empty.
            if (returnVal.Length == 0)
            {
                returnVal = names_tier1_rarity1;
            }
            return returnVal;
        }
        /// <summary>
        /// Skulls, Diamonds, Crowns and Moons map to tiers 2 to 5; every other ID, including Null
        /// and Stars, lands in the default and uses tier 1's flavour.
        /// </summary>
        public string GetFlavour(ItemTierID tierID)
        {
            LanguageString languageString;
            switch (tierID)
            {
                case ItemTierID.Skulls:     {  languageString = flavour_tier2; break; }
                case ItemTierID.Diamonds:   {  languageString = flavour_tier3; break; }
                case ItemTierID.Crowns:     {  languageString = flavour_tier4; break; }
                case ItemTierID.Moons:      {  languageString = flavour_tier5; break; }
                
                default:                    {  languageString = flavour_tier1; break; }
            }

            // LanguageString is tested as a bool here, so an unassigned flavour for tiers 2 to 5
            // falls back to tier 1's flavour.
            if (!languageString)
            {
                languageString = flavour_tier1;
            }

            // When tier 1 is missing as well, a fixed marker string naming this method is returned
            // instead of localised text, which makes the gap visible in game text.
            if (!languageString)
            {
                return "<ItemNameElementPair.GetFlavour>";
            }
            return languageString.LocalisedString;
        }
    }

    // ------------------------
    public class ItemTier : TallowBehaviour
    {
        /// <summary>
        /// One configured tier; the numeric value of id drives Number, GoldValue and _ItemLevel,
        /// and the enum member picks which UI containers are switched on.
        /// </summary>
        [Header("Item Tier")]
        public ItemTierID           id;
        public LanguageString       languageString_name;
        public ModifierColorProfile modifierColorProfile;
        public uint                 extraDamage;
        public uint                 extraHealth;
        public byte                 totalItemModifiersToRoll;
        public Color                canvasMenuItemBackgroundFadeColor;
        public Color                canvasMenuItemFadeLineColor;
        public Sprite               chevronSprite;
        public Color                rightPanelTopInnerFadeColor;

        public uint GoldValue
        {
            get
            {
                // Each tier above the first adds 1000 gold: Number 1 gives 0, 3 gives 2000, 5
                // gives 4000. Number 0 is caught first because 0 - 1u on a uint would wrap around
                // to 4294967295 before the multiply.
                return Number == 0 ? 0u : (Number - 1u) * 1000u;
            }
        }
        public string Name
        {
            get
            {
                return languageString_name.LocalisedString;
            }
        }
        /// <summary>
        /// GoldValue relies on this raw byte value and _ItemLevel casts id the same way, so
        /// renumbering ItemTierID members changes both.
        /// </summary>
        public byte Number
        {
            get
            {
                return (byte) id;
            }
        }
        public ushort _ItemLevel
        {
            get
            {
                // Values 0 and 1 pass through unchanged; larger values are multiplied by 10, so 2
                // gives 20 and 5 gives 50. The widening to ushort leaves room for the product,
                // since 255 * 10 is 2550.
                ushort returnVal = (byte)id;
                if (returnVal > 1)
                {
                    returnVal *= 10;
                }
                return returnVal;
            }
        }
        /// <summary>
        /// Only the four fancy tiers have a right-panel container; other IDs skip the switch. The
        /// chevron is shown only when a sprite is assigned, while the top inner fade is always
        /// recoloured and shown. Nothing here turns off another tier's container or the chevron, so
        /// objects switched on for an earlier tier stay as they were.
        /// </summary>
        public void EnableCanvasMenuRightPanelContainerIfNeeded()
        {
            switch (id)
            {
                case ItemTierID.Skulls:     {  canvasMenu.rightPanelFancyTierContainer_skull.SetActiveIfNeeded();  break; }
                case ItemTierID.Diamonds:   {  canvasMenu.rightPanelFancyTierContainer_diamond.SetActiveIfNeeded();  break; }
                case ItemTierID.Crowns:     {  canvasMenu.rightPanelFancyTierContainer_crown.SetActiveIfNeeded();  break; }
                case ItemTierID.Moons:      {  canvasMenu.rightPanelFancyTierContainer_moon.SetActiveIfNeeded();  break; }
            }

            if (chevronSprite)
            {
                canvasMenu.rightPanelChevron.sprite = chevronSprite;
                canvasMenu.rightPanelChevron.gameObject.SetActive(true);
            }
            canvasMenu.rightPanelItemTierTopInnerFade.color = rightPanelTopInnerFadeColor;
            canvasMenu.rightPanelItemTierTopInnerFade.gameObject.SetActive(true);
        }
        public bool HasAnIcon
        {
            get
            {
                // Null and Stars are the only tiers drawn without a tier icon.
                if (id == ItemTierID.Null || id == ItemTierID.Stars)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Same ID-to-container mapping as the right panel, applied to one menu item; IDs without a
        /// container leave the item untouched.
        /// </summary>
        public void EnableTierContainerForCanvasMenuItem(CanvasMenuItem menuItem)
        {
            switch (this.id)
            {
                case ItemTierID.Skulls:     {  menuItem.itemTierContainer_skull.SetActiveIfNeeded();  break; }
                case ItemTierID.Diamonds:   {  menuItem.itemTierContainer_diamond.SetActiveIfNeeded();  break; }
                case ItemTierID.Crowns:     {  menuItem.itemTierContainer_crown.SetActiveIfNeeded();  break; }
                case ItemTierID.Moons:      {  menuItem.itemTierContainer_moon.SetActiveIfNeeded();  break; }
            }
        }
        /// <summary>
        /// Modifier div counterpart; keep the four cases in step with the two methods above when a
        /// tier is added.
        /// </summary>
        public void EnableTierContainerForModifierUIItemDiv(ModifierUIItemDiv div)
        {
            switch (this.id)
            {
                case ItemTierID.Skulls:     {  div.itemTierContainer_skull.SetActiveIfNeeded();  break; }
                case ItemTierID.Diamonds:   {  div.itemTierContainer_diamond.SetActiveIfNeeded();  break; }
                case ItemTierID.Crowns:     {  div.itemTierContainer_crown.SetActiveIfNeeded();  break; }
                case ItemTierID.Moons:      {  div.itemTierContainer_moon.SetActiveIfNeeded();  break; }
            }
        }
    }
}
