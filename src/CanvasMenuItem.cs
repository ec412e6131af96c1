/*
 * Renders one pooled row of a canvas menu from the action of its bound category item.
 * UpdateAppearance first hides every optional part, then turns on only what the action asks for:
 * radio button, checkbox, icon, subtitle, saved game or leaderboard entry.
 * TruncateTitleTextIfNeeded shortens the title until its right corner fits before the panel's
 * truncation corner. ReturnToPool unbinds the row and moves it from the panel's current list back
 * to its available list, and LateUpdate toggles a mouse hover glow each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
public class CanvasMenuItem : TallowBehaviour {
	[Header("Canvas Menu Item")]
	public CanvasMenuItemType type;
	public CanvasMenuItemPanel parentPanel;

	[Header("Mouse Hover Glow")]
	public MouseHoverGlowImage mouseHoverGlowImage;

	[Header("Text Title Mask")]
	public Mask textTitleMask;
	public Image textTitleMask_image;

	[Header("Weapon/Heart Icons")]
	public RectTransform swordIcon_rectTransform;
	public RectTransform heartIcon_rectTransform;
	public RectTransform healthPotionPlusCrossIcon_rectTransform;

	[Header("Components")]
	public RectTransform thisRectTransform;
	public CanvasMenuItemSelectedBorder selectedBorder;
	public Text textComponent;
	public RectTransform textRectTransform;
	public GameObject greenGlow;
	public Scaler textScaler;
	public ColorLerper selectedOverlayFlasher;

	[Header("Text Title")]
	public RectTransform textTitleTopRightPoint;

	[Header("Subtitle")]
	public Text subtitle;
	public ComparisonIcon comparisonIcon;
	public Image subtitleCheckmark;

	[Header("Item Tier Containers")]
	public GameObject itemTierContainer_skull;
	public GameObject itemTierContainer_diamond;
	public GameObject itemTierContainer_crown;
	public GameObject itemTierContainer_moon;
	public Image itemTierBackgroundFade;
	public Image itemTierFadeLineBottom;
	public Image itemTierChevron;

	[Header("Leaderboard Entry")]
	public CanvasMenuItemLeaderboardEntryContainer leaderboardEntryContainer;

	[Header("New Game")]
	public CanvasMenuItemNewGameContainer newGameContainer;

	[Header("Load Saved Game")]
	public CanvasMenuItemSavedGameContainer savedGameContainer;
	public RectTransform savedGame_imageContainer;
	public RawImage savedGame_rawImage;

	[Header("Corners")]
	public RectTransform topLeftPoint;
	public RectTransform bottomLeftPoint;
	public RectTransform topRightPoint;

	[Header("Skill Stuff")]
	public GameObject skillSpriteContainer;
	public Image skillSpriteImage;
	public SkillPointGroup skillPointGroup;

	[Header("Inventory Item Icon Object")]
	public Transform inventoryItemIconObjectPoint;
	public InventoryItemIconObject inventoryItemIconObject;

	[Header("Text (Right-Aligned)")]
	public Text textComponent_rightAligned;
	public Scaler textScaler_rightAligned;

	[Header("Sprite (Right-Aligned)")]
	public Image image_rightAligned;

	[Header("Radio Button")]
	public GameObject radioButton;
	public GameObject radioButtonGreenCircle;
	public GameObject radioButtonRedCircle;

	[Header("Checkbox")]
	public GameObject checkbox;
	public GameObject checkmark;
	public Scaler checkmarkScaler;

	[Header("Category Item")]
	public CategoryItem categoryItem;

	[Header("Network Game")]
	public NetworkGameStruct networkGameStruct;

	/// <summary>
	/// The mask and its image are switched together, so title clipping is on or off as one.
	/// </summary>
	void SetMaskEnabled (bool setEnabled) {
		textTitleMask.enabled = setEnabled;
		textTitleMask_image.enabled = setEnabled;
	}

	const byte minTitleLength = 5;
	/// <summary>
	/// An inactive title is left alone. A title that already fits only has its mask set, turned on
	/// when the action uses a subtitle.
	/// </summary>
	public void TruncateTitleTextIfNeeded () {
		if (!textComponent.gameObject.activeInHierarchy)
			return;
		else if (!TitleTextIsTooLong) {
			if (categoryItem && categoryItem.Action != null && categoryItem.Action.UsesSubtitle)
				SetMaskEnabled(true);
			else
				SetMaskEnabled(false);
			return;
		}

		string original = textComponent.text;

		// Titles shorter than five characters are never cut.
		if (original.Length >= minTitleLength) {
			bool hadNewLine;
			if (original.Contains("\n")) {
				hadNewLine = true;
				// Trimming removes the surrounding whitespace, and the line break is added back
				// after truncation.
				original = original.Trim();
			} else
				hadNewLine = false;

			string colorString;
			int index = 0;
			bool hadColorTag = false;
			if (original.Contains("<color=")) {
				// When the text starts with the colour tag, the first 15 characters are set aside
				// and removed along with the last 8. Only the inner text is shortened, and the tag
				// is wrapped back on afterwards.
				if (original.Substring(0, 1) == "<") { // Beginning of text has color
					colorString = original.Substring(0, 15);
					original = original.Substring(15, original.Length-(15+8));
					SetMaskEnabled(false);
				} else {
					// A colour tag further into the text stays inside the string being cut, and
					// the cleanup at the end handles a cut that lands inside it.
					colorString = null;
					SetMaskEnabled(true);
					hadColorTag = true;
				}
			} else
				colorString = null;

			// The first measurement starts four characters shorter.
			original = original.Substring(0, original.Length - 4);
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Each pass removes one more character and appends the language's three dots. It then
			// forces a canvas update, so the corner position reflects the new text before it is
			// tested. For example, a 19-character title is tried at 15 characters plus dots, then
			// 14, and so on. The loop stops at the first fit, below five characters, or after 50
			// passes.
			for (byte spinningCounter = 0; original.Length >= minTitleLength && spinningCounter < 50; original = original.Substring(0, original.Length - 1), spinningCounter++) { // The 50 cap is just an emergency
				sb.Clear();
				sb.Add(original).Add(game.CurrentLanguage.threeDots);
				textComponent.text = sb.ToString();
				Canvas.ForceUpdateCanvases();
				if (!TitleTextIsTooLong)
					break;
			}
			
			// The builder still holds the last text tried, so the saved opening tag and a closing
			// tag are wrapped around it.
			if (Has.Length(colorString)) {
				sb.Insert(index, colorString);
				sb.Add("</color>");
				textComponent.text = sb.ToString();
			}

			if (hadNewLine) {
				sb.AddNewLine();
				textComponent.text = sb.ToString();
			}

			if (hadColorTag) {
				string final = sb.ToString();
				if (final.Contains("<...")) // This line is broken because it ignores the color tag, so strip it out
					textComponent.text = sb.Replace("<...", "...").ToString();
				else if (final.Contains("<c...")) // This line is broken because it ignores the color tag, so strip it out
					textComponent.text = sb.Replace("<c...", "...").ToString();
				else if (final.Contains("<co...")) // This line is broken because it ignores the color tag, so strip it out
					textComponent.text = sb.Replace("<co...", "...").ToString();
			}
		}
	}

	/// <summary>
	/// True when the title's top-right point lies further right in world space than the panel's
	/// truncation corner.
	/// </summary>
	bool TitleTextIsTooLong { get { return textTitleTopRightPoint.position.x > parentPanel.cornerForTextTruncation.position.x; } }

	/// <summary>
	/// Undoes the item binding in both directions, resets the text scale and returns any spawned
	/// icon to its own pool. Only then is the row hidden and listed as available for reuse.
	/// </summary>
	public void ReturnToPool () {
		// Assuming this.activeAndEnabled may have already been set bactive = false
		if (categoryItem) {
			categoryItem.canvasMenuItem = null;
			categoryItem = null;
		}

		textScaler.ResetScale();

		if (inventoryItemIconObject) {
			inventoryItemIconObject.ReturnToPool();
			inventoryItemIconObject = null;
		}

		selectedOverlayFlasher.SetInactiveIfNeeded();
		this.SetInactiveIfNeeded();
		parentPanel.currentMenuItems.Remove(this);
		parentPanel.availableMenuItems.Add(this);
	}

	public void SetHeight (float desiredHeight) {
		// Rows in a new-game category keep their own height.
		if (canvasMenu.CurrentCategory.IsForNewGame)
			return;
		// Writes only when the height actually changes.
		if (thisRectTransform.sizeDelta.y != desiredHeight) {
			Vector2 v = thisRectTransform.sizeDelta;
			v.y = desiredHeight;
			thisRectTransform.sizeDelta = v;
		}
	}

	public void OnBecameSelectedItem () {
		// A new-game row lights its own container and has the category dim the person icons. A
		// saved-game row animates its room number instead.
		if (newGameContainer.gameObject.activeSelf) {
			newGameContainer.OnBecameSelectedItem();
			canvasMenu.CurrentCategory.DimNewGamePersonIcons();
		} else if (savedGameContainer.gameObject.activeSelf)
			savedGameContainer.roomNumberPositionLerper.BeginLerping(0.18f);
		// The screen-bounds canvas shows only while a screen-bounds action is selected, and fades
		// otherwise.
		if (categoryItem.Action is Action_SetScreenBounds)
			game.canvas_screenBounds.ShowIfNeeded();
		else
			game.canvas_screenBounds.FadeOutIfNeeded();
		selectedOverlayFlasher.BeginLerping();
	}
	
	public void UpdateAppearance () {
		// Resets the text offset and hides every optional part first, because pooled rows are
		// reused and would otherwise keep parts from their previous item.
		textRectTransform.anchoredPosition = new Vector2(15f, 1f);
		textComponent.lineSpacing = 0.9f;
		subtitle.SetInactiveIfNeeded();
		subtitleCheckmark.SetInactiveIfNeeded();

		radioButton.SetInactiveIfNeeded();
		radioButtonGreenCircle.SetInactiveIfNeeded();
		radioButtonRedCircle.SetInactiveIfNeeded();
		checkbox.SetInactiveIfNeeded();
		checkmark.SetInactiveIfNeeded();

		swordIcon_rectTransform.SetInactiveIfNeeded();
		heartIcon_rectTransform.SetInactiveIfNeeded();
		healthPotionPlusCrossIcon_rectTransform.SetInactiveIfNeeded();
		itemTierContainer_skull.SetInactiveIfNeeded();
		itemTierContainer_diamond.SetInactiveIfNeeded();
		itemTierContainer_crown.SetInactiveIfNeeded();
		itemTierContainer_moon.SetInactiveIfNeeded();
		itemTierBackgroundFade.SetInactiveIfNeeded();
		itemTierChevron.SetInactiveIfNeeded();
		skillPointGroup.SetInactiveIfNeeded();
		savedGame_imageContainer.SetInactiveIfNeeded();

		if (inventoryItemIconObject) {
			inventoryItemIconObject.ReturnToPool();
			inventoryItemIconObject = null;
		}

		string title = "";
		bool isShowingStandardText = true;
		// Only rows of the CanvasMenuItem type are filled in; any other type falls through with an
		// empty title.
		switch (type) {
			case CanvasMenuItemType.CanvasMenuItem:
				if (categoryItem.ShowOnCanvasMenu) {
					SetActiveIfNeeded();

					Action a = categoryItem.Action;

					if (a.IsForNewGame) {
						newGameContainer.SetPlayerCount(a.NewGamePlayerCount);
						isShowingStandardText = false;
					} else
						newGameContainer.SetInactiveIfNeeded();

					if (!a.ShowSavedGame)
						savedGameContainer.SetInactiveIfNeeded();

					SetHeight(a.MenuItemHeight);

					// The border is drawn on the selected item only when no menu filter is current
					// or the category belongs to a context menu. While a filter has focus, the
					// item's selection stays hidden.
					if (categoryItem == categoryItem.category.SelectedItem) {
						if (!canvasMenu.currentMenuFilter || categoryItem.category.IsForContextMenu) {
							selectedBorder.SetState_Normal();
							OnBecameSelectedItem();
						} else
							selectedBorder.SetState_Hidden();
					} else
						selectedBorder.SetState_Hidden();

					// Radio button, checkbox, inventory icon, skill sprite and saved game exclude
					// each other and are checked in that order. The first four shift the title
					// right (36, 36, 47 or 51 units) to make room.
					if (a.ShowRadioButton) {
						radioButton.SetActive(true);
						textRectTransform.anchoredPosition = new Vector2(36f, 1f);

						if (a.IsSelectedForRadioButton) {
							if (categoryItem.useRedRadioButton)
								radioButtonRedCircle.SetActive(true);
							else
								radioButtonGreenCircle.SetActive(true);
						}
					} else if (a.ShowCheckbox) {
						checkbox.SetActive(true);
						textRectTransform.anchoredPosition = new Vector2(36f, 1f);

						if (a.IsChecked)
							checkmark.SetActive(true);
					} else if (a.ShowInventoryItemIcon) {
						textRectTransform.anchoredPosition = new Vector2(47f, 0f);

						InventoryItemIconObject prefab = null;
						// The icon is copied from the prefab of the element pair's left-panel
						// pool; with no struct or no pool, no icon appears.
						if (a.InventoryItemStruct != null) {
							InventoryItemIconObjectPool pool = a.InventoryItemStruct.ElementPair.leftPanelIconPool;
							if (pool)
								prefab = pool.prefab;
						}

						if (prefab) {
							inventoryItemIconObject = prefab.InstantiateCopy();
							inventoryItemIconObject.transform.SetParent(inventoryItemIconObjectPoint);
							inventoryItemIconObject.transform.localPosition = Vector3.zero;
						}
					} else if (a.ShowSkillSprite)
						textRectTransform.anchoredPosition = new Vector2(51f, 0f);
					else if (a.ShowSavedGame) {
						isShowingStandardText = false;
						savedGameContainer.SetLabelsAndValues(a.GameStruct);
						savedGameContainer.SetActiveIfNeeded();
					}

					// - - - - - - - - - -

					if (a.ShowLeaderboardEntry) {
						isShowingStandardText = false;
						leaderboardEntryContainer.ImportLeaderboardEntry(a.LeaderboardEntry);
					} else
						leaderboardEntryContainer.SetInactiveIfNeeded();

					// - - - - - - - - - -

					if (isShowingStandardText) {
						// Skill rows get a new line appended to the title.
						title = a.Title;

						// An empty title is logged and ends the update here, leaving the parts
						// hidden by the reset.
						if (title.Length == 0) {
							Debug.LogError("ERROR: New name string for CanvasMenuItem is empty. Have enough if checks been written for a newly-added bool?", gameObject);
							title = "??ERROR_NEWNAME??";
							return;
						} else if (a.ShowSkillSprite)
							title = title.StringBuilder().AddNewLine().ToString();
					}

					if (a.UsesSubtitle) {
						SetMaskEnabled(true);
						subtitle.text = a.Subtitle;
						subtitle.SetActiveIfNeeded();

						// Each marker in front of the subtitle prepends spaces to leave room for
						// it: six for the tier container and five each for a mini icon and the
						// checkmark. A tier, a sword and a checkmark together push the text 16
						// spaces in.
						bool shouldShowItemTier = a.EnableItemTierContainer;

						if (shouldShowItemTier) {
							a.InventoryItemStruct.RarityTierCombo.tier.EnableTierContainerForCanvasMenuItem(this);
							subtitle.text = "      ".StringBuilder().Add(subtitle.text).ToString();
						}

						// Only the first matching mini icon is shown.
						if (a.ShowAttackPowerSwordIcon)
							ShowMiniIcon(swordIcon_rectTransform, shouldShowItemTier);
						else if (a.ShowHeartIcon)
							ShowMiniIcon(heartIcon_rectTransform, shouldShowItemTier);
						else if (a.ShowHealthPotionPlusCrossIcon)
							ShowMiniIcon(healthPotionPlusCrossIcon_rectTransform, shouldShowItemTier);

						// Every subtitle row sets its comparison icon, worked out against the
						// current player's creature and the action's inventory intention.
						ComparisonIconType compariconIconType = a.GetComparisonIconType(canvasMenu.CurrentPlayer.creature, a.InventoryActionIntention);
						comparisonIcon.SetComparisonIcon(compariconIconType);

						if (a.ShowSubtitleCheckmark) {
							subtitleCheckmark.SetActiveIfNeeded();
							subtitle.text = "     ".StringBuilder().Add(subtitle.text).ToString();
						} else
							subtitleCheckmark.SetInactiveIfNeeded();
					}

					// - - - - - - - - - -

					if (a.UsesRightAlignedText) {
						textComponent_rightAligned.text = a.RightAlignedText;
						textComponent_rightAligned.SetActiveIfNeeded();
					} else
						textComponent_rightAligned.SetInactiveIfNeeded();

					// - - - - - - - - - -

					if (a.UsesRightAlignedSprite) {
						image_rightAligned.sprite = a.RightAlignedSprite;
						image_rightAligned.SetActiveIfNeeded();
					} else
						image_rightAligned.SetInactiveIfNeeded();

					// - - - - - - - - - -

					if (a.ShowSkillSprite) {
						skillSpriteImage.sprite = a.SkillSprite;
						skillSpriteContainer.SetActiveIfNeeded();

						Skill s = a.Skill;
						// Skill points are drawn only when the action has a skill; the sprite
						// shows either way.
						if (s != null)
							skillPointGroup.ShowSkillPoints(s.pointsInvested, s.MaximumPoints);
					} else
						skillSpriteContainer.SetInactiveIfNeeded();
				} else
					SetInactiveIfNeeded();
			break;
		}

		// The title text is written only when it differs from what is shown.
		if (isShowingStandardText) {
			if (textComponent.text != title)
				textComponent.text = title;
			textComponent.SetActiveIfNeeded();
		} else
			textComponent.SetInactiveIfNeeded();
	}

	void ShowMiniIcon (RectTransform miniIcon, bool showingItemTierIcon) {
		Vector2 v = miniIcon.anchoredPosition;
		// Beside a tier icon, the mini icon moves 18 units right.
		v.x = showingItemTierIcon ? 18f : 0f;
		miniIcon.anchoredPosition = v;
		miniIcon.SetActiveIfNeeded();
		subtitle.text = "     ".StringBuilder().Add(subtitle.text).ToString();
	}
	
	void LateUpdate () {
		Mouse m = device.mouse;
		// The glow shows only while the mouse is visible and over the glow's area.
		bool b = m.IsVisible && mouseHoverGlowImage.PositionIsInsideGlow(m.position);
		mouseHoverGlowImage.SetActiveAsNeeded(b);
	}
}}
