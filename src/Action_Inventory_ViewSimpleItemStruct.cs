/*
 * Drives one row for a simple item, which may be a potion, in inventory and merchant menus.
 * Potions get a subtitle and one confirm button whose meaning follows the intention: consume when
 * self-managing, purchase when buying, sell when selling. Other simple items get neither.
 * ExecuteAction consumes with a gulp or shows why it cannot, buys after gold checks either through
 * an online transaction or locally, and sells online or straight to the merchant. Intentions
 * outside these three do nothing.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Action_Inventory_ViewSimpleItemStruct : Action
	{
		public SimpleItemStruct simpleItemStruct;

		InventoryActionIntention intention;
		bool isForBuyback;

		public Action_Inventory_ViewSimpleItemStruct(SimpleItemStruct newSimpleItemStruct, InventoryActionIntention newIntention, bool newIsForBuyback)
		{
			simpleItemStruct = newSimpleItemStruct;
			intention = newIntention;
			isForBuyback = newIsForBuyback;
		}

		public override bool ControlsScrollbarExclusively { get => true; }
		public override bool UsesSubtitle { get => simpleItemStruct.IsPotion; }
		public override string Subtitle
		{
			get
			{
				if (simpleItemStruct.IsPotion)
				{
					System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
					// For a player-owned potion of healing value 25 this gives "25  <stars>
					// <quantity>", with the equipped tag added when self-managing or selling.
					// Merchant stock omits the quantity.
					strBuilder.Add(simpleItemStruct.vesselStruct.HealingValue).Add("  ");
					strBuilder.Add(simpleItemStruct.GetStarsString(addColorTags : false));
					if (!simpleItemStruct.BelongsToMerchant) strBuilder.Add("  ").Add(simpleItemStruct.QuantityStringForSubtitle);
					if ((intention == InventoryActionIntention.SelfManaging || intention == InventoryActionIntention.Selling) && simpleItemStruct.IsEquipped)
						strBuilder.Add("  <color=#ffc000>[").Add(GetString("COMMON_Equipped")).Add("]</color>");
					return strBuilder.ToString();
				}
				return null;
			}
		}
		public override bool ShowInventoryItemIcon { get => true; }

		public override bool ShowHealthPotionPlusCrossIcon { get => simpleItemStruct.IsHealthPotion; }

		public override InventoryItemStruct InventoryItemStruct { get => simpleItemStruct; }

		public override SimpleItemStruct SimpleItemStruct { get => simpleItemStruct; }

		public override float MenuItemHeight
		{
			get
			{
				return 46f;
			}
		}
		public override string Title { get => simpleItemStruct.TitleForCategoryItem; }

		public override void PrepRightPanelForMode()
		{
			canvasMenu.PrepRightPanelForMode_InventoryItem(simpleItemStruct, intention, isForBuyback);
		}

		public override byte TotalConfirmButtonsToShow
		{
			get
			{
				if (!simpleItemStruct.IsPotion) return 0; //Don't show a confirm button.
				return 1;
			}
		}

		public override string ConfirmText
		{
			get
			{
				if (intention == InventoryActionIntention.Buying)
				{
					return GetString("Merchant_Purchase");
				}
				else if (intention == InventoryActionIntention.Selling)
				{
					// A quantity of 2 or more picks the sell-one label; a single item uses the
					// plain sell label.
					if (simpleItemStruct.Quantity > 1) return GetString("Merchant_SellOne");
					return GetString("Merchant_Sell");
				}
				else
				{
					if (simpleItemStruct.IsPotion)
					{
						return GetString("COMMON_Consume");
					}
				}
				// Reached only for self-managed non-potions, which show no confirm button because
				// TotalConfirmButtonsToShow is 0.
				return "<SimpleItemStruct.ConfirmText>";
			}
		}

		public override bool DimConfirmButton
		{
			get
			{
				// Potions dim only when selling an unsellable one; non-potions dim only when being
				// bought and the player cannot afford them.
				if (simpleItemStruct.IsPotion)
				{
					if (intention == InventoryActionIntention.Buying) return false;
					else if (intention == InventoryActionIntention.Selling) return !simpleItemStruct.CanBeSoldByPlayer;
					else return false;
				}
				else
				{
					return intention == InventoryActionIntention.Buying && !canvasMenu.CurrentPlayer.creature.creatureStruct.PlayerCanPurchase(simpleItemStruct, isForBuyback);
				}
			}
		}

		private bool CreatureHasEnoughGoldToPurchase
		{
			get
			{
				return intention == InventoryActionIntention.Buying && canvasMenu.CurrentPlayer.creature.creatureStruct.PlayerCanPurchase(simpleItemStruct, isForBuyback);
			}
		}

		public override bool UpdateCanvasMenuAppearanceAfterExecuting
		{
			get
			{
				switch (intention)
				{
					case InventoryActionIntention.SelfManaging:
						ConsumptionAvailability isAvailable;
						// With showErrorIfHealingIsNotAllowed true, reading this property also shows the
						// no-healing warning, not just the result.
						return simpleItemStruct.CanBeConsumedRightNow(showErrorIfHealingIsNotAllowed: true, out isAvailable);
					// When buying, the menu refreshes only if the item is affordable; selling and
					// other intentions always refresh.
					case InventoryActionIntention.Buying: return CreatureHasEnoughGoldToPurchase;
				}
				return true;
			}
		}

		public override void ExecuteAction()
		{
			switch (intention)
			{
				case InventoryActionIntention.SelfManaging:
					ConsumptionAvailability isAvailable;
					// On failure the returned availability supplies the message shown on the
					// confirm button, with the drink-error sound.
					if (simpleItemStruct.CanBeConsumedRightNow(showErrorIfHealingIsNotAllowed: true, out isAvailable))
					{
						simpleItemStruct.ConsumeVessel();

						CreatureState_DrinkingPotion.PlayGulpSound();
					}
					else
					{
						canvasMenu.confirmButton.popUpMessage.DisplayMessage(isAvailable.Message());
						db.potionSound_drinkError.PlaySoundEffect();
					}
					break;
				case InventoryActionIntention.Buying:
					// A non-potion the player cannot afford is dimmed, so it exits here silently.
					// Potions are never dimmed when buying, so they reach the insufficient-gold
					// message instead.
					if (DimConfirmButton) break;
					if (!CreatureHasEnoughGoldToPurchase)
					{
						canvasMenu.confirmButton.popUpMessage.DisplayMessage(GetString("Merchant_InsufficientGold"));
						break;
					}
					CreatureStruct creatureStruct = canvasMenu.CurrentPlayer.creature.creatureStruct;
					// Online, only item and buyer IDs go into the transaction; offline, the price
					// uses the buyer's merchant discount.
					if (device.IsOnline)
					{
						db2.gameState_purchasingItemFromMerchantOnline.BeginTransaction(itemNetID: simpleItemStruct.netID, creatureNetID: creatureStruct.netID);
					}
					else
					{
						uint value = simpleItemStruct.GetGoldValue(intention, this.isForBuyback, creatureStruct.MerchantDiscount);
						bool isForBuyback = false;
						creatureStruct.PurchaseItemIfPossible(simpleItemStruct, value, isForBuyback);
					}
					break;
				case InventoryActionIntention.Selling:
					if (simpleItemStruct.CanBeSoldByPlayer)
					{
						if (device.IsOnline)
						{
							CreatureStruct parentCreature = canvasMenu.CurrentPlayer.creature.creatureStruct;
							// The online sale also names the merchant creature by ID, taken from
							// the merchant category.
							NetID merchantCreatureNetID = game.category_merchant.merchant.creatureStruct.netID;
							db2.gameState_sellingItemToMerchantOnline.BeginTransaction(creatureNetID: parentCreature.netID, itemNetID: simpleItemStruct.netID, merchantCreatureNetID: merchantCreatureNetID);
						}
						else
						{
							simpleItemStruct.SellToMerchant(game.category_merchant.merchant.creatureStruct);
						}
					}
					break;
			}
		}

		public override bool PlayConfirmSound
		{
			get
			{
				// No confirm sound when dimmed or buying, nor when self-managing a potion, since
				// ExecuteAction then plays the gulp or the drink-error sound itself.
				if (DimConfirmButton || intention == InventoryActionIntention.Buying) return false;
				if (intention == InventoryActionIntention.SelfManaging && simpleItemStruct.IsPotion) return false;
				else return true;
			}
		}
	}
}
