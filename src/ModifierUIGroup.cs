/*
 * Builds one stacked info panel for a skill, a task, a simple item or an inventory item. Rows come
 * from two pools: divPool_generic for text rows and divPool_horizontalLines for separators. Each
 * row's SetFor call also appends its text to one shared StringBuilder, which is written to
 * hiddenText at the end. The id field picks the variant: CornerHUD adds an item header and a
 * scale-in animation, and CanvasMenuPanel is reshaped once at instantiation and adds flavour text.
 * The Process methods only add rows, so HardResetModifierUIGroup must run between uses or rows
 * pile up.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class ModifierUIGroup : TallowBehaviour
	{
		// ■■■■■■■■■■ Components ///////////////////////////////////
		[Header("Modifier UI Group")]
			public ModifierUIGroupID id;
			/// <summary>
			/// Destroyed and set to null by the canvas-menu variant, so code that needs the panel's
			/// size goes through panel_rectTransform behind a null check.
			/// </summary>
			public GameObject panel;
			/// <summary>
			/// Tested with Unity's implicit bool in HardResetModifierUIGroup, so an unassigned or
			/// destroyed reference skips the height reset.
			/// </summary>
			public RectTransform panel_rectTransform;
			/// <summary>
			/// Receives the text of every row in order. Each Process method writes it last, after
			/// all rows exist.
			/// </summary>
			public Text hiddenText;
			/// <summary>
			/// Header row filled only when id is CornerHUD; its currentFakeIcon is the icon Update
			/// scales.
			/// </summary>
			public ModifierUIItemDiv itemDiv;
			/// <summary>
			/// This div and the next are deactivated in Awake and are not reactivated anywhere in
			/// this class.
			/// </summary>
			public ModifierUIDiv modifierDiv_attackPower;
			public ModifierUIDiv modifierDiv_maxHealth;
			/// <summary>
			/// Cached in Awake and moved by PositionOntoCanvasMenuForComparison.
			/// </summary>
			public RectTransform thisRectTransform;
			public UIObstructor uiObstructor;
		[Header("CanvasMenu Right Panel Item/Weapon Info")]
			public RectTransform canvasMenuRightPanel_topPoint;
			public RectTransform canvasMenuRightPanel_bottomPoint;
		[Header("Points For Height Calculation")]
			public Transform topPoint;

		[Header("Comparison")]
			public Text comparisonText_top_currentItem_hidden;
			public Text comparisonText_top_currentItem_visible;
		
		[Header("Div Container")]
			public VerticalLayoutGroup divContainer_verticalLayoutGroup;
			public ContentSizeFitter divContainer_contentSizeFitter;
			public RectTransform divContainer_rectTransform;
		
		// ■■■■■■■■■■ Animation bools ///////////////////////////////////
		[Header("Animate")]
			public bool animate = true;
			/// <summary>
			/// Panel scale runs over 0.15 s and icon scale over 0.25 s. Update stops only when the
			/// icon timer is done, so the longer timer decides when the animation ends.
			/// </summary>
			public Timer timer_panelAnimation = new Timer();
			public Timer timer_iconAnimation = new Timer();

		// ■■■■■■■■■■ Runtime Variables ///////////////////////////////////
		[Header("Assigned @ Runtime")]
			public ModifierUIDivPool divPool_generic;
			/// <summary>
			/// In the canvas-menu variant this pool's prefab loses its image and gets a 7-unit
			/// LayoutElement, so its separators become blank gaps.
			/// </summary>
			public ModifierUIDivPool divPool_horizontalLines;
		
		
		// ■■■■■■■■■■ Methods ///////////////////////////////////
		void Awake()
		{
			// This text is optional and checked for null. The two stat divs below are not checked,
			// so they must be assigned.
			if(comparisonText_top_currentItem_hidden)
			{
				comparisonText_top_currentItem_hidden.SetInactiveIfNeeded();
			}
			modifierDiv_attackPower.SetInactiveIfNeeded();
			modifierDiv_maxHealth.SetInactiveIfNeeded();
			this.thisRectTransform = base.GetComponent<RectTransform>();
		}
		
		/// <summary>
		/// One-time conversion of a new instance into the canvas menu's panel. It edits the pools'
		/// divPrefab objects as well as this object's layout.
		/// </summary>
		public void OnInstantiatedForCanvasMenuPanel()
		{
			// Reset first so any leftover rows go back to the pools and the object starts
			// inactive.
			this.HardResetModifierUIGroup();
			this.id = ModifierUIGroupID.CanvasMenuPanel;

			Destroy(this.panel);
			this.panel = null;

			var rectTransform = base.GetComponent<RectTransform>();
			// Stretch anchors with a top-left pivot. Position (103, -93) with sizeDelta (-103,
			// -93) moves the left and top edges in by 103 and 93, while the right and bottom edges
			// stay on the parent's.
			rectTransform.anchorMin = new Vector2(0.0f, 0.0f);
			rectTransform.anchorMax = new Vector2(1.0f, 1.0f);
			float left_padding = 103.0f;
			float top_padding = 93.0f;
			rectTransform.anchoredPosition = new Vector2(left_padding, -top_padding);
			rectTransform.sizeDelta = new Vector2(-left_padding, -top_padding);
			rectTransform.pivot = new Vector2(0.0f, 1.0f);
			this.hiddenText.color = db.color_generic_null;
			this.hiddenText.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

			// The separator prefab keeps no line image, only a preferred height of 7.
			Destroy(this.divPool_horizontalLines.divPrefab.image.gameObject);
			this.divPool_horizontalLines.divPrefab.image = null;
			this.divPool_horizontalLines.divPrefab.gameObject.AddComponent<LayoutElement>().preferredHeight = 7.0f;

			this.divContainer_rectTransform.anchoredPosition = Vector2.zero;
			this.divContainer_rectTransform.anchorMax = new Vector2(1.0f, 1.0f);
			this.divContainer_rectTransform.sizeDelta = new Vector2(0.0f, 36.0f);
			// With childControlHeight on, the layout group sizes each row from its LayoutElement,
			// such as 7 for a separator, with 3 units between rows.
			this.divContainer_verticalLayoutGroup.childControlHeight = true;
			this.divContainer_verticalLayoutGroup.spacing = 3.0f;
			this.divContainer_contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

			// The generic row prefab applies its own canvas-menu changes before its name text is
			// re-anchored here with a height of 38.
			divPool_generic.divPrefab.OnInstantiatedForCanvasMenuPanel();

			var rt = this.divPool_generic.divPrefab.text_name.GetComponent<RectTransform>();
			rt.anchoredPosition = Vector2.zero;
			rt.sizeDelta = new Vector2(0.0f, 38.0f);
		}

		/// <summary>
		/// With animate false, Update keeps both scales at 1.0 and an Inherit request in
		/// ProcessInventoryItemStruct never enables animation.
		/// </summary>
		public void OnInstantiatedForCanvasMenuBottomRightComparison()
		{
			this.HardResetModifierUIGroup();
			this.animate = false;
		}

		/// <summary>
		/// Labels the comparison by the equipped item's type, then moves this group beside the menu
		/// using the container's measured size.
		/// </summary>
		public void PositionOntoCanvasMenuForComparison(InventoryItemStruct equippedItemStruct)
		{
			// A null equippedItemStruct fails both type tests and takes the else branch, which
			// hides the label.
			if(equippedItemStruct is WeaponStruct)
			{
				var stringBuilder = New.StringBuilder(GetString("Merchant_YourBestWeapon")).AddColonAndSpace();
				this.SetTopCurrentItemText(stringBuilder.ToString());
			}
			else if(equippedItemStruct is ShieldStruct)
			{
				var stringBuilder = New.StringBuilder(GetString("Merchant_CurrentShield")).AddColonAndSpace();
				this.SetTopCurrentItemText(stringBuilder.ToString());
			}
			else
			{
				this.comparisonText_top_currentItem_hidden.SetInactiveIfNeeded();
			}

			// FakeIcon animations
			this.itemDiv.currentFakeIcon.InitForCanvasMenu();

			// Final positioning
			UnityEngine.Canvas.ForceUpdateCanvases();
			// ForceUpdateCanvases runs first so the container's sizeDelta reflects its content
			// before being read. For a 200×150 container the group lands at (-213, 218), since x =
			// -200 - 10 - 3 and y = 150 + 58 + 10.
			float verticalPadding = 10.0f;
			float bottom_panel_sizeDeltaY = 58.0f;
			Vector2 divSizeDelta = this.divContainer_rectTransform.sizeDelta;
			Vector2 newPosition = new Vector2(-divSizeDelta.x - verticalPadding - 3.0f, divSizeDelta.y + bottom_panel_sizeDeltaY + verticalPadding);
			this.thisRectTransform.anchoredPosition = newPosition;
		}
	
		private void SetTopCurrentItemText(string newString)
		{
			this.comparisonText_top_currentItem_hidden.text = newString;
			this.comparisonText_top_currentItem_visible.text = newString;
			this.comparisonText_top_currentItem_hidden.SetActiveIfNeeded();
		}
		
		/// <summary>
		/// Returns every row from both pools, restores the panel height to 59 where a panel exists,
		/// and deactivates the object.
		/// </summary>
		public void HardResetModifierUIGroup()
		{
			this.divPool_generic.DisablePrefabsAndReturnDivsToPool();
			this.divPool_horizontalLines.DisablePrefabsAndReturnDivsToPool();
			
			if(this.panel_rectTransform)
			{
				this.panel_rectTransform.sizeDelta = new Vector2(0.0f, 59.0f);
			}

			this.gameObject.SetInactiveIfNeeded();
		}
		
		/// <summary>
		/// Lays out the description, a separator, then one row per detail, each drawn at the
		/// skill's invested points.
		/// </summary>
		public void ProcessSkill(Skill skill)
		{
			var stringBuilder = new StringBuilder();
			divPool_generic.CreateDiv().SetForWhiteText(skill.Description, stringBuilder);
			divPool_horizontalLines.CreateDiv();
			foreach(var detail in skill.Details)
			{
				divPool_generic.CreateDiv().SetForSkillDetail(detail, skill.pointsInvested, stringBuilder);
			}
			hiddenText.text = stringBuilder.ToString();
			this.SetActiveIfNeeded();
		}
		
		/// <summary>
		/// Each of the two text rows is followed by a separator, so the list ends on a separator.
		/// </summary>
		public void ProcessTask(Task task)
		{
			var stringBuilder = new StringBuilder();
			divPool_generic.CreateDiv().SetForWhiteText(task.AppropriateEarnedSentence, stringBuilder);
			divPool_horizontalLines.CreateDiv();
			divPool_generic.CreateDiv().SetForWhiteText(task.AppropriateDescription, stringBuilder);
			divPool_horizontalLines.CreateDiv();
			hiddenText.text = stringBuilder.ToString();
			this.SetActiveIfNeeded();
		}
		
		/// <summary>
		/// Full view shows the description, a separator and skill details at level 1, then optional
		/// sections. Quantity appears for Selling or SelfManaging, and gold for Buying or Selling.
		/// So Selling shows both, Buying only gold and SelfManaging only quantity. Any other view
		/// gets a single inspect-for-details row.
		/// </summary>
		public void ProcessSimpleItemStruct(SimpleItemStruct itemStruct, InventoryActionIntention intention, bool isForBuyback, ModifierUIView view)
		{
			var stringBuilder = new StringBuilder();
			if(view == ModifierUIView.Full)
			{
				divPool_generic.CreateDiv().SetForWhiteText(itemStruct.Description, stringBuilder);
				divPool_horizontalLines.CreateDiv();
				foreach(var detail in itemStruct.SkillDetails)
				{
					divPool_generic.CreateDiv().SetForSkillDetail(detail, 1, stringBuilder);
				}
				
				// True only when selling; it is reused below as the Selling half of the gold test.
				bool doesContainQuantity = intention == InventoryActionIntention.Selling;
				if(doesContainQuantity || intention == InventoryActionIntention.SelfManaging)
				{
					divPool_horizontalLines.CreateDiv();
					var div = divPool_generic.CreateDiv();
					bool includeMaxQuantity = false;
					div.SetForQuantity(itemStruct.GetLongQuantityString(includeMaxQuantity), stringBuilder);
				}
				if(intention == InventoryActionIntention.Buying || doesContainQuantity)
				{
					divPool_horizontalLines.CreateDiv();
					var div = divPool_generic.CreateDiv();
					// The sale price is shown only when selling a stack larger than one, for
					// example a quantity of 3.
					bool showSalePrice = (intention == InventoryActionIntention.Selling) && (itemStruct.Quantity > 1);
					// The discount comes from the canvas menu's current player and applies only
					// when buying with that menu active; otherwise it is 0.
					byte merchantDiscount = intention == InventoryActionIntention.Buying && this.canvasMenu.IsActive ? this.canvasMenu.CurrentPlayer.creature.creatureStruct.MerchantDiscount : (byte)0;
					div.SetForGoldValue(itemStruct.GetGoldValue(intention, isForBuyback, merchantDiscount), stringBuilder, intention, showSalePrice);
				}
				if(id == ModifierUIGroupID.CanvasMenuPanel)
				{
					divPool_horizontalLines.CreateDiv();
					divPool_generic.CreateDiv().SetForFlavour(itemStruct.FlavourString, stringBuilder);
				}
			}
			else
			{
				divPool_generic.CreateDiv().SetForInspectForDetails(stringBuilder);
			}
			hiddenText.text = stringBuilder.ToString();
			this.SetActiveIfNeeded();
		}
		
		public void ProcessInventoryItemStruct(InventoryItemStruct itemStruct, InventoryItemStruct equippedItemStruct, InventoryActionIntention intention, ForceBool forceAnimate, bool isForBuyback, Creature creatureViewingChest, ModifierUIView view)
		{
			var stringBuilder = new StringBuilder();
			// The CornerHUD header fills itemDiv and copies the item name, plus trailing spaces
			// and a newline, into the shared text.
			if(id == ModifierUIGroupID.CornerHUD)
			{
				this.itemDiv.SetInventoryItemStruct(itemStruct, creatureViewingChest);
				stringBuilder.Add(this.itemDiv.text_itemName.text).Add("               ").AddNewLine();
			}
			// tier can be missing; the && uses Unity's implicit bool, so a null tier counts as
			// having no icon.
			var tier = itemStruct.RarityTierCombo.tier;
			bool itemTierHasIcon = tier && tier.HasAnIcon;
			bool hasModifiers = itemStruct.itemModifiers.Count > 0;

			bool includeExtraDetails = view == ModifierUIView.Full;
			if(view == ModifierUIView.Full)
			{
				// The attack row wins whenever base damage is above 0. The shield health row is
				// tried only when damage is 0.
				var baseDamage = itemStruct.BaseDamageAsPlayerWeapon;
				if(baseDamage > 0)
				{
					if(id == ModifierUIGroupID.CanvasMenuPanel)
					{
						// The canvas-menu container moves down 1 unit only when an attack row is
						// shown.
						this.divContainer_rectTransform.anchoredPosition = new Vector2(0.0f, -1.0f);
					}
					var div = divPool_generic.CreateDiv();
					// The comparison stays 0 with no equipped item or equal damage. Equipped 12
					// against shown 12 gives 0, while equipped 10 against 12 gives 10.
					uint comparisonValue = 0;
					if(equippedItemStruct != null)
					{
						uint comparisonBaseDamage = equippedItemStruct.BaseDamageAsPlayerWeapon;
						if(comparisonBaseDamage != itemStruct.BaseDamageAsPlayerWeapon)
						{
							comparisonValue = comparisonBaseDamage;
						}
					}
					div.SetForAttackPower(baseDamage, stringBuilder, comparisonValue, intention);
					stringBuilder.Add(div.text_name.text).Add("           ").AddNewLine();
				}
				else
				{
					var baseHealth = itemStruct.BaseHealthAsPlayerShield;
					if(baseHealth > 0)
					{
						var div = divPool_generic.CreateDiv();
						// Unlike damage, the shield comparison passes the equipped value even when
						// the two are equal.
						uint comparisonValue = equippedItemStruct == null ? 0 : equippedItemStruct.BaseHealthAsPlayerShield;
						div.SetForHealth(baseHealth, stringBuilder, comparisonValue, intention);
						stringBuilder.Add(div.text_name.text).Add("           ");
					
						// The newline is added only if a tier or modifier row follows in the text.
						if(itemTierHasIcon || hasModifiers)
						{
							stringBuilder.AddNewLine();
						}
					}
				}
			}
			
			// didProcessDiv records that a section exists, so each later section is preceded by a
			// separator. The second flag stops the tier row adding a separator right after the
			// element's separator.
			bool didProcessDiv = false;
			bool didProcessHorizontalLineDiv = false;
			if(includeExtraDetails)
			{
				if(itemStruct is WeaponStruct)
				{
					didProcessDiv = true;
					// The canvas menu shows the element row with no separator above it.
					if(id != ModifierUIGroupID.CanvasMenuPanel)
					{
						divPool_horizontalLines.CreateDiv();
						didProcessHorizontalLineDiv = true;
					}
					var weaponStruct = (WeaponStruct)itemStruct;
					divPool_generic.CreateDiv().SetForElement(weaponStruct.element, stringBuilder);
				}
				
				if(itemTierHasIcon)
				{
					didProcessDiv = true;
					if(id != ModifierUIGroupID.CanvasMenuPanel && !didProcessHorizontalLineDiv)
					{
						divPool_horizontalLines.CreateDiv();
					}
					divPool_generic.CreateDiv().SetForItemTier(tier, stringBuilder);
				}
				
				// Potion info appears only on the CornerHUD variant.
				if(id == ModifierUIGroupID.CornerHUD)
				{
					if(itemStruct.IsPotion)
					{
						divPool_generic.CreateDiv().SetForPotionInfo(itemStruct.ThisSimpleItemStruct.DescriptionForTreasureChestUI, stringBuilder);
					}
				}
				
				if(hasModifiers)
				{
					if(didProcessDiv)
					{
						divPool_horizontalLines.CreateDiv();
					}
					didProcessDiv = true;
					foreach(var kvp in itemStruct.itemModifiers)
					{
						var itemModifier = kvp.Value;
						divPool_generic.CreateDiv().SetForItemModifier(itemModifier, stringBuilder);
					}
				}

				// Gold appears only when buying or selling, and the per-unit sale price is never
				// shown for inventory items.
				bool includeGoldValue = intention == InventoryActionIntention.Buying || intention == InventoryActionIntention.Selling;
				if(includeGoldValue)
				{
					if(didProcessDiv)
					{
						divPool_horizontalLines.CreateDiv();
					}
					didProcessDiv = true;
					var div = divPool_generic.CreateDiv();
					bool showSalePrice = false;
					byte merchantDiscount = intention == InventoryActionIntention.Buying && this.canvasMenu.IsActive ? this.canvasMenu.CurrentPlayer.creature.creatureStruct.MerchantDiscount : (byte)0;
					div.SetForGoldValue(itemStruct.GetGoldValue(intention, isForBuyback, merchantDiscount), stringBuilder, intention, showSalePrice);
				}

				// Flavour text is always the last section of the canvas-menu panel.
				if(id == ModifierUIGroupID.CanvasMenuPanel)
				{
					if(didProcessDiv)
					{
						divPool_horizontalLines.CreateDiv();
					}
					divPool_generic.CreateDiv().SetForFlavour(itemStruct.FlavourString, stringBuilder);
				}
			}
			else
			{
				divPool_generic.CreateDiv().SetForInspectForDetails(stringBuilder);
			}

			
			// Reservation
			var reservedForID = itemStruct.reservedForPlayerNetID;
			// Reservation is handled outside the view check, so it shows in compact view too. It
			// appears for any nonzero net ID or when the cheat forces it.
			var shouldShowReservation = reservedForID.ushortValue > 0;
			var forceReservation = this.game.cheat_forcePlayerReservation.isEnabled;
			if(forceReservation)
			{
				shouldShowReservation = true;
			}

			if(shouldShowReservation)
			{
				// CornerHUD potions with a vessel extension get five separators with hidden lines
				// (5 / 1 = 5) as blank space before the reservation row.
				if(itemStruct.IsPotion && id == ModifierUIGroupID.CornerHUD)
				{
					if(itemStruct.ThisSimpleItemStruct.vesselStruct.HasVesselExtension)
					{
						const int lineCount = 5;
						const int linesPerDiv = 1;
						const int divCount = lineCount / linesPerDiv;
						for(int j = 0; j < divCount; j++)
						{
							divPool_horizontalLines.CreateDiv().HideLineImage();
						}
					}
				}
				divPool_horizontalLines.CreateDiv();
				PlayerStruct reservationPlayerStruct;
				if(forceReservation)
				{
					// Under the cheat, the reservation is attributed to the first active human
					// player.
					reservationPlayerStruct = this.game.activeHumanPlayers[0].playerStruct;
				}
				else
				{
					var netIDDatabase = this.game.currentGameStruct.netIDDatabase;
					reservationPlayerStruct = netIDDatabase.GetPlayerStruct(reservedForID);
				}
				var div = divPool_generic.CreateDiv();
				string string_reservedForPlayerX = New.StringBuilder(GetString("DungeonRoomObject_ReservedForPlayerX_Plain")).Replace("[player_name]", reservationPlayerStruct.Name).ToString();
				// Online, the text is green when reserved for activeHumanPlayers[0] and red
				// otherwise. Offline it stays plain.
				if(this.device.IsOnline)
				{
					if(reservationPlayerStruct == this.game.activeHumanPlayers[0].playerStruct)
					{
						string_reservedForPlayerX = string_reservedForPlayerX.WrapAsGreen();
					}
					else
					{
						string_reservedForPlayerX = string_reservedForPlayerX.WrapAsRed();
					}
				}
				div.SetForPlayerReservation(string_reservedForPlayerX, stringBuilder);
			}

			
			// Finalized string stuff
			hiddenText.text = stringBuilder.ToString();


			
			// ForceTrue always animates, Inherit follows animate, and any other value never does.
			bool animateShouldBeTrue = forceAnimate == Tallowmere2.ForceBool.ForceTrue || (forceAnimate == Tallowmere2.ForceBool.Inherit && this.animate);
			if(animateShouldBeTrue)
			{
				this.timer_panelAnimation.SetNewDuration(0.15f);
				this.timer_iconAnimation.SetNewDuration(0.25f);
				this.EnableBehaviourIfNeeded();
			}
			this.SetActiveIfNeeded();
			// Calling Update directly applies the starting scales at once, even if the behaviour
			// stays disabled.
			Update();
		}
		
		private void Update()
		{
			// Only CornerHUD animates. The panel shrinks from 1.075 to 1 and the icon from 1.2 to
			// 1 along the smoothstepped timers, or both hold at 1 when animate is false.
			if(id == ModifierUIGroupID.CornerHUD)
			{
				float panel_scale = animate ? Mathf.Lerp(1.075f, 1.0f, timer_panelAnimation.PercentageDoneSmoothStep) : 1.0f;
				this.transform.localScale = new Vector3(panel_scale, panel_scale, panel_scale);

				float icon_scale = animate ? Mathf.Lerp(1.2f, 1.0f, timer_iconAnimation.PercentageDoneSmoothStep) : 1.0f;
				FakeIcon fakeIcon;
				
				fakeIcon = itemDiv.currentFakeIcon;
				if(fakeIcon)
				{
					fakeIcon.transform.localScale = new Vector3(icon_scale, icon_scale, icon_scale);
				}

				// Done, shut off Update() for performance
				if(timer_iconAnimation.IsDone)
				{
					// Disabling here stops Update until ProcessInventoryItemStruct re-enables it
					// for the next animation.
					this.enabled = false;
				}
			}
		}
	}
}
