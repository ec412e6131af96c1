/*
 * Drives one weapon row in inventory and merchant menus; the stored intention decides its labels,
 * dimming, confirm sound and confirm behaviour. Self-managing equips the weapon on its parent
 * creature through Action_Inventory_EquipItemStruct. Buying checks gold and starts either an
 * online purchase transaction or a local purchase. Selling starts either an online sale
 * transaction or a direct sale to the merchant. The secondary button toggles a comparison against
 * the strongest weapon in the current player's inventory, and selecting the row while buying
 * rebinds the two small confirm buttons.
 */
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class Action_Inventory_ViewWeaponStruct : Action
    {
        public WeaponStruct weaponStruct;
        private InventoryActionIntention intention;
        private bool isForBuyback;

        public Action_Inventory_ViewWeaponStruct(WeaponStruct newWeaponStruct, InventoryActionIntention newIntention, bool newIsForBuyback)
        {
            weaponStruct = newWeaponStruct;
            intention = newIntention;
            isForBuyback = newIsForBuyback;
        }

        public override bool ControlsScrollbarExclusively { get => true; }
        public override InventoryActionIntention InventoryActionIntention { get => intention; }
        /// <summary>
        /// Buying shows purchase and compare buttons; all other intentions show a single confirm
        /// button.
        /// </summary>
        public override byte TotalConfirmButtonsToShow { get => intention == InventoryActionIntention.Buying ? (byte)2 : (byte)1; }
        public override bool AnimateSelectedBorder { get => false; }
        public override bool ShowInventoryItemIcon { get => true; }

        public override InventoryItemStruct InventoryItemStruct { get => weaponStruct; }

        public override bool EnableItemTierContainer { get => weaponStruct.RarityTierCombo.tier.HasAnIcon; }
        public override float MenuItemHeight
        {
            get
            {
                return 46f;
            }
        }
        public override string Title { get => weaponStruct.RarityTierCombo.rarity.color.ToColorTag().Add(weaponStruct.Name).AddClosingColorTag().AddNewLine().ToString(); }
        public override bool UsesSubtitle { get => true; }
        public override bool ShowAttackPowerSwordIcon { get => true; }
        public override string Subtitle
        {
            get
            {
                // Base damage, two spaces, then the stars without colour tags. For example, damage
                // 12 on an equipped, self-managed weapon yields "12  <stars>  [Equipped]" with the
                // tag in orange; buying never adds the tag.
                System.Text.StringBuilder strBuilder = New.StringBuilder(weaponStruct.BaseDamageAsPlayerWeapon).Add("  ").Add(weaponStruct.GetStarsString(addColorTags: false));
                if ((intention == InventoryActionIntention.SelfManaging || intention == InventoryActionIntention.Selling) && weaponStruct.IsEquipped)
                        strBuilder.Add("  <color=#ffc000>[").Add(GetString("COMMON_Equipped")).Add("]</color>");
                return strBuilder.ToString();
            }
        }
        public override bool UsesCompareIcon { get => true; }
        public override ComparisonIconType GetComparisonIconType(Creature creature, InventoryActionIntention intention)
        {
            return weaponStruct.GetComparisonIconType(creature, intention);
        }

        public override void PrepRightPanelForMode()
        {
            canvasMenu.PrepRightPanelForMode_InventoryItem(weaponStruct, intention, isForBuyback);
        }

        public override string ConfirmText
        {
            get
            {
                if (intention == InventoryActionIntention.Buying)
                {
                    // A nonzero previous-owner ID for buyback switches the label to buyback; zero
                    // means an ordinary purchase.
                    if (weaponStruct.previousOwnerCreatureNetIDForBuyback.ushortValue > 0) return GetString("Merchant_Buyback");
                    return GetString("Merchant_Purchase");
                }
                else if (intention == InventoryActionIntention.Selling)
                {
                    return GetString("Merchant_Sell");
                }
                else
                {
                    return GetString("COMMON_Equip");
                }
            }
        }
        public override string ConfirmText_Secondary { get => GetString("COMMON_Compare"); }

        public override bool DimConfirmButton
        {
            get
            {
                // When buying, the button is never dimmed, so affordability is checked in
                // ExecuteAction instead. Selling dims unsellable weapons, and self-managing dims
                // the weapon that is already equipped.
                if (intention == InventoryActionIntention.Buying) return false;
                else if (intention == InventoryActionIntention.Selling) return !weaponStruct.CanBeSoldByPlayer;
                else return weaponStruct.IsEquipped;
            }
        }

        private bool CreatureHasEnoughGoldToPurchase
        {
            get
            {
                // Asks the current player's creature whether it can pay for this weapon, passing
                // the buyback flag through.
                return intention == InventoryActionIntention.Buying && canvasMenu.CurrentPlayer.creature.creatureStruct.PlayerCanPurchase(weaponStruct, isForBuyback);
            }
        }

        public override bool UpdateCanvasMenuAppearanceAfterExecuting
        {
            get
            {
                switch (intention)
                {
                    // The menu is refreshed after buying only when the player could afford the
                    // weapon; every other intention refreshes.
                    case InventoryActionIntention.Buying: return CreatureHasEnoughGoldToPurchase;
                }
                return true;
            }
        }

        public override void ExecuteAction()
        {
            switch (intention)
            {
                default:
                    break;
                case InventoryActionIntention.SelfManaging:
                    // The equip goes to the weapon's own parent creature, not to the menu's
                    // current player.
                    new Action_Inventory_EquipItemStruct(weaponStruct, weaponStruct.ParentCreatureStruct).ExecuteAction();
                    break;
                case InventoryActionIntention.Buying:
                    if (DimConfirmButton) break;
                    if (!CreatureHasEnoughGoldToPurchase)
                    {
                        // Insufficient gold is reported on small button A, the one bound to this
                        // action while buying.
                        canvasMenu.confirmButton_smallA.popUpMessage.DisplayMessage(GetString("Merchant_InsufficientGold"));
                        break;
                    }
                    CreatureStruct creatureStruct = canvasMenu.CurrentPlayer.creature.creatureStruct;
                    // Online, the transaction carries only item and buyer IDs and no price.
                    // Offline, GetGoldValue applies the buyer's merchant discount before the local
                    // purchase.
                    if (device.IsOnline)
                    {
                        db2.gameState_purchasingItemFromMerchantOnline.BeginTransaction(itemNetID: weaponStruct.netID, creatureNetID: creatureStruct.netID);
                    }
                    else
                    {
                        uint value = weaponStruct.GetGoldValue(intention, this.isForBuyback, creatureStruct.MerchantDiscount);
                        bool isForBuyback = false;
                        creatureStruct.PurchaseItemIfPossible(weaponStruct, value, isForBuyback);
                    }
                    break;
                case InventoryActionIntention.Selling:
                    if (weaponStruct.CanBeSoldByPlayer)
                    {
                        if (device.IsOnline)
                        {
                            CreatureStruct parentCreature = canvasMenu.CurrentPlayer.creature.creatureStruct;
                            // The online sale needs the merchant creature's ID as well as the
                            // seller and the item.
                            NetID merchantCreatureNetID = game.category_merchant.merchant.creatureStruct.netID;
                            db2.gameState_sellingItemToMerchantOnline.BeginTransaction(creatureNetID: parentCreature.netID, itemNetID: weaponStruct.netID, merchantCreatureNetID: merchantCreatureNetID);
                        }
                        else
                        {
                            // Offline, the weapon is sold directly to the merchant category's
                            // merchant creature.
                            weaponStruct.SellToMerchant(game.category_merchant.merchant.creatureStruct);
                        }
                    }
                    break;
            }
        }

        public override void ExecuteAction_Secondary()
        {
            // Works as a toggle: if a comparison is showing it is given null, otherwise the
            // strongest owned weapon.
            if (canvasMenu.comparison_show)
            {
                canvasMenu.ShowItemComparison(null);
            }
            else
            {
                ShowComparison();
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile_Secondary { get => db.glyphProfile_touchscreenInspect; }

        protected override void _OnBecameSelectedAction()
        {
            if (intention == InventoryActionIntention.Buying)
            {
                Player currentPlayer = canvasMenu.CurrentPlayer;
                // Button A runs this action with the purchase or buyback label, and button B gets
                // the compare label and no action. Both then shrink to 0.6 size.
                canvasMenu.confirmButton_smallA.UpdateButton(currentPlayer, currentPlayer.menus_npc_confirmMain, ConfirmText, this);
                canvasMenu.confirmButton_smallB.UpdateButton(currentPlayer, currentPlayer.menus_npc_confirmSecondary, ConfirmText_Secondary, null);
                canvasMenu.SetSmallConfirmButtonSize(0.6f);

                // A comparison left open is redrawn against the newly selected weapon.
                if (canvasMenu.comparison_show)
                {
                    ShowComparison();
                }
            }
        }

        void ShowComparison()
        {
            // Compared against the most powerful weapon in the player's inventory, looked up in
            // this weapon's net ID database, rather than the equipped one.
            WeaponStruct mostPowerfulWeaponStruct = canvasMenu.CurrentPlayer.creature.creatureStruct.inventoryStruct.GetMostPowerfulWeaponStruct(weaponStruct.parentNetIDDatabase);
            canvasMenu.ShowItemComparison(mostPowerfulWeaponStruct);
        }

        public override bool PlayConfirmSound
        {
            get
            {
                // Plays the confirm sound exactly when the button is not dimmed, so buying always
                // plays it.
                if (!DimConfirmButton) return true;
                else return false;
            }
        }
    }
}
