/*
 * Runs the slide-up menu canvas. It pools tabs, group dividers and filter widgets, paginates the
 * chosen category's items so that only the page holding the selected item is built, and puts the
 * right-hand detail panel into one of several layout modes. SlideUp pushes a game state and starts
 * the slide in, and Update animates the slide. Once the menu is Showing, Update turns the public
 * per-frame input flags into navigation and action calls, and LateUpdate clears those flags.
 * Appearance refreshes are deferred: NeedsToUpdateAppearance only sets a flag, and LateUpdate acts
 * on it once per frame. While the context-menu game state is active, input and buttons act on the
 * context menu's category and panel instead of the left panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.EventSystems;

namespace Tallowmere2{public class CanvasMenu : TallowBehaviour{
#pragma warning disable 0108, 0109
	/// <summary>
	/// Filters currently shown, in creation order. Each filter after the first is parented under
	/// the one before it, and this list's order is what left/right filter navigation in Update
	/// wraps around.
	/// </summary>
	public List<CanvasMenuFilter> currentMenuFilters = new List<CanvasMenuFilter>();
	/// <summary>
	/// Hidden filter widgets kept for reuse. CreateMenuFilter takes from the end of this list and
	/// ReturnMenuFiltersToPool adds back to it.
	/// </summary>
	public List<CanvasMenuFilter> availableMenuFilters = new List<CanvasMenuFilter>();

	public const string ColorTag_Gold = "<color=#FFD300>";

	[Header("Canvas Menu")]
	public Canvas canvas;
	public CanvasMenuRightPanelMode rightPanelMode;
	/// <summary>
	/// The player whose input device, glyphs, gold and equipment feed this menu. It is set through
	/// SlideUp or SetPlayer and may still be null before the first open, which
	/// UpdateTabNavigationGlyphs checks for.
	/// </summary>
	[SerializeField] Player currentPlayer;
	/// <summary>
	/// Slide lifecycle: Null (hidden), SlidingIn, Showing, SlidingOut. Update animates the two
	/// sliding states and only reads navigation input while Showing.
	/// </summary>
	public CanvasMenuState state;
	/// <summary>
	/// Filled in OnAppAwake from the children of fakeBlessingIconContainer, keyed by each icon's
	/// blessingID. Two children with the same blessingID would make Dictionary.Add throw there.
	/// </summary>
	public Dictionary<BlessingID, FakeBlessingIcon> dict_fakeBlessingIcons = new ();

	public RectTransform thisRectTransform;
	
	/// <summary>
	/// Default top inset for both panels. ResetRightPanel applies it as a negative sizeDelta.y.
	/// </summary>
	const float TOP_PADDING = 64;
	/// <summary>
	/// Used instead of the default when any filter exists, and it takes precedence over the
	/// cloud-sync inset in EnforcePaddingForFiltersAndCloudSyncInfo.
	/// </summary>
	const float TOP_PADDING_IF_FILTERS_ARE_SHOWING = 105;
	const float TOP_PADDING_IF_CLOUD_SYNC_INFO_IS_SHOWING = 80;

	/// <summary>
	/// Lets many callers in one frame ask for a refresh while LateUpdate runs UpdateAppearance only
	/// once and then clears the flag.
	/// </summary>
	bool _needToUpdateAppearance;
	   public void NeedsToUpdateAppearance(){_needToUpdateAppearance = true;}

	public bool IsShowingAndNotSliding{get{return state == CanvasMenuState.Showing;}}
	public bool IsSlidingIn{get{return state == CanvasMenuState.SlidingIn;}}

	public RectTransform container;
	public CanvasMenuItemGroupDiv groupDivPrefab;
	[Header("Canvas Menu Item Group Divs")]
	public List<CanvasMenuItemGroupDiv> currentGroupDivs = new ();
	public List<CanvasMenuItemGroupDiv> availableGroupDivs = new ();
	public Button refreshButton;
	
	[Header("Cloud Sync Info")]
	public RectTransform cloudSyncInfo;
	public Text cloudSyncInfo_text;
	public Image cloudSyncInfo_image;
	public Color cloudSyncInfo_textColor_enabled;
	public Color cloudSyncInfo_textColor_disabled;

	[Header("Objects To Toggle For Touchscreen")]
	[SerializeField] GameObject[] objectsToToggleForTouchscreen;

	[Header("Touch Arrows")]
	public GameObject touchArrowContainer_master;
	public RectTransform touchArrowContainer;
	public Transform touchArrowContainer_master_parent_root;
	public Transform touchArrowContainer_master_parent_leftColumn;

	[Header("Compare Colors")]
	public Color compareColor_green;
	public Color compareColor_blue;

	[Header("Filters")]
	public RectTransform filterContainer;
	public CanvasMenuFilter filterPrefab;
	[SerializeField] GameObject filterLoadingIndicator;
	public CanvasGroup menuItemsCanvasGroup;
	
	/// <summary>
	/// The filter holding keyboard or controller focus, or null when focus is on the menu items.
	/// Change it only through SetCurrentMenuFilter so the old filter gets its stop callback.
	/// </summary>
	public CanvasMenuFilter currentMenuFilter;

	[Header("Logo After Right Description")]
	public Image logoAfterRightDescription;

	[Header("Achievement Progress Bar")]
	public ProgressBar achievementProgressBar;
	public GameObject onlineInfoContainer_master;

	[Header("Square Icon Panel")]
	public RectTransform squareIconPanel;
	
	[Header("Core Attribute Stuff")]
	public CoreAttributeContainer coreAttributeContainer;
	
	[Header("Blessing Stuff")]
	public CoreAttributeContainer blessingContainer;
	public GameObject fakeBlessingIconContainer;
	
	[Header("Journal Stuff")]
	public JournalContainer journalContainer;
	
	[Header("Tab Stuff")]
	public Tab tabPrefab;
	public Color tabTextColor_active;
	public Color tabTextColor_inactive;
	public Color tabImageColor_active;
	public Color tabImageColor_inactive;
	public SoundEffectProfile tabSelectSound;
	public Text tabGroupTitle;
	
	[Header("Tab Navigation Glyphs")]
	public Image tabGlyph_previousTab;
	public Image tabGlyph_nextTab;
	public Text tabGlyphNavigation_text;
	public RectTransform tabGlyphNavigation_text_rectTransform;
	public AnchoredPositionLerper tabGlyph_leftBumper_positionLerper;
	public AnchoredPositionLerper tabGlyph_rightBumper_positionLerper;
	
	[Header("Tab Group - Assigned @ Runtime")]
	public TabGroup currentTabGroup;
	/// <summary>
	/// Tabs built for currentTabGroup, in profile order. availableTabs holds hidden ones, reused
	/// last-in-first-out.
	/// </summary>
	public List<Tab> currentTabs = new ();
	public List<Tab> availableTabs = new ();

	[Header("Top-right Online Game Info")]
	public GameObject onlineInfoContainer;
	public Text onlineInfo_text_gameName;
	public Text onlineInfo_text_playerCount;
	public Text onlineInfo_text_ping;

	[Header("Left Panel")]
	public CanvasMenuItemPanel leftPanel;
	public RectTransform leftPanelRectTransform;
	public RectTransform menuItemContainerRectTransform;
	public RectTransform leftPanelBottomLeftPoint;
	public RectTransform leftPanelTopRightPoint;

	[Header("Right Panel")]
	public RectTransform rightPanelScreenshotContainer;
	public RawImage rightPanelScreenshotRawImage;

	[Header("Left Panel - InventoryItemObjectIcons")]
	public Transform inventoryItemObjectIconContainer;

	[Header("Width Enforcer")]
	public CanvasMenuWidthEnforcer widthEnforcer;

	[Header("Game State")]
	[SerializeField] GameState gameStateToRemoveOnClose;

	[Header("Sliding Container")]
	public RectTransform slidingContainer;
	public float slidingDuration;
	/// <summary>
	/// Restarted with slidingDuration on unscaled time at each slide start. Its smoothstep progress
	/// drives both position and blur in Update.
	/// </summary>
	public Timer slidingTimer = new ();
	
	[Header("Game Logo")]
	public float gameLogoVisibleOffset;
	
	[Header("Sound Effect Profiles")]
	public SoundEffectProfile changeSelectionSoundProfile;
	public SoundEffectProfile confirmSoundProfile;
	public SoundEffectProfile backSoundProfile;
	public SoundEffectProfile appearSoundProfile;
	public SoundEffectProfile hideSoundProfile;
	public SoundEffectProfile decreaseSoundProfile;
	public SoundEffectProfile increaseSoundProfile;
	public SoundEffectProfile purchaseErrorSoundProfile;
	public SoundEffectProfile mechantOpenSoundProfile;
	public SoundEffectProfile purchaseItemSoundProfile;

	[Header("Buttons")]
	public Button backButton;
	public Button confirmButton;
	public Button confirmButton_smallA;
	public Button confirmButton_smallB;

	[Header("Black Overlay")]
	public Image blackOverlay;

	[Header("Red Background Glow")]
	public GameObject redBackgroundGlow;

	[Header("Bools")]
	public bool hasBeenToggledThisFrame;
	
	[Header("Category")]
	[SerializeField] Category currentCategory;
	   public Category CurrentCategory => currentCategory;

	[Header("Right Panel - Empty Message Container")]
   public GameObject rightPanelEmptyMessageContainer;
	public Text rightPanelEmptyMessageText_visible;
	public Text rightPanelEmptyMessageText_hidden;
	public GameObject rightPanelEmptyMessageDiamondContainer;
	
	[Header("About Containter")]
	public RectTransform aboutContainerBottomPoint;
	
	[Header("Right Panel - About")]
	public Image rightPanel_about_logo;

	[Header("Right Panel")]
	public ParticleSystemGroup rightPanelLoadingSoulParticleGroup;
	public GameObject rightPanelLoadingSoul;
	public RectTransform rightPanelRectTransform;
   public Image rightPanelBlackOverlay;
   public GameObject rightPanelContainer;
   public RectTransform rightPanelPaddingRectTransform;
   public Text rightPanelTitleText;
   public Text rightPanelDescriptionText;
   public RectTransform rightPanelDescriptionRectTransform;
   public int rightPanelDefaultFontSize;
	public int rightPanelInventoryItemFontSize;
	public GameObject rightPanelIconContainer;
	public GameObject rightPanelFancyContainer;
   public GameObject rightPanelAboutContainer;
   public Text rightPanelAboutText;
	public Image rightPanelIconGlowImage;
	public Image rightPanelGlowImage;
	public Color defaultRightPanelGlowColor;
   public Image rightPanelFancyBackground;// Background for the 'fancy' column in the Canvas Menu on the right.
	public Image rightPanelFancyTopLine;
	public FakeIcon currentRightPanelIconObject;
   public Text rightPanelFancyTitle;
   public Text rightPanelFancyStars;// Used for item's upgrade levels.
   public Text rightPanelFancySubtitle;
	public ProgressBar rightPanelProgressBar;

	public GameObject rightPanelFakeIconContainer;
	public Image rightPanelIcon;
	public RectTransform rightPanelFakeIconRectTransform;
	
	public SkillPointGroup rightPanelFancySkillPointGroup;
	public SkillPointGroup rightPanelFancySkillPointGroup_itemTier;

	[Header("Right Panel - SquareIconPanel Stuff")]
	public RectTransform staticTransformForSquareIconPanel;
	public RectTransform rightPanelFancyTopRectTransform;

	[Header("Right Panel - Scrollbar Stuff")]
	public Scrollbar rightPanelScrollbar;
	public RectTransform rightPanel_scrollableContent_topPoint;
	public RectTransform rightPanel_scrollableContent_bottomPoint;
	public RectTransform rightPanel_viewportMask_topPoint;
	public RectTransform rightPanel_viewportMask_bottomPoint;
	public RectTransform rightPanel_scrollableContentContainer;

	[Header("Right Panel - Your Gold")]
	public GameObject yourGold_container;
	public Text yourGold_textHidden_fullSentence;
	public Text yourGold_textHidden_justYourGold;
	public Text yourGold_textVisible;
	public Color yourGold_textColor_good;
	public Color yourGold_glowColor_good;
	public Color yourGold_textColor_bad;
	public Color yourGold_glowColor_bad;
	public Image yourGold_glowImage;
	public TextLerper yourGold_textLerper;

	[Header("Right Panel - Item Tier Icon Containers")]
	public GameObject rightPanelFancyTierContainer_skull;
	public GameObject rightPanelFancyTierContainer_diamond;
	public GameObject rightPanelFancyTierContainer_crown;
	public GameObject rightPanelFancyTierContainer_moon;
	public Image rightPanelChevron;
	public Image rightPanelItemTierTopInnerFade;
	
	[Header("Right Panel - Comparison Modifier UI Group (Assigned @ Runtime)")]
	public Transform comparison_modifierUIGroupContainer;
	public ModifierUIGroup comparison_modifierUIGroup;
   public bool comparison_show;

	[Header("Pagination Stuff")]
	public Transform leftColumn_topLeftPoint;
	public Transform leftColumn_bottomLeftPoint;
	public Transform groupDiv_topLeftPoint;
	public Transform groupDiv_bottomLeftPoint;
	public VerticalLayoutGroup itemLayoutGroup;
	public Text paginationText;
	/// <summary>
	/// One entry per page, rebuilt each time pagination text is produced.
	/// </summary>
	List<string> paginationDots = new ();
	/// <summary>
	/// Reused builders for the Generic description and its default-info line, cleared before each
	/// use instead of allocating new ones.
	/// </summary>
	StringBuilder sb_description = new ();
	StringBuilder sb_default = new ();

	[Header("Bools")]
	public bool tabNext;
	public bool tabPrevious;
	public bool moveUp;
	public bool moveDown;
	public bool goBack;
	public bool goForward;
	public bool confirmSmallA;
	public bool confirmSmallB;
   public bool refresh;
	public bool filters_navigateLeft;
	public bool filters_navigateRight;

	public const string GreenColorTag = "<color=#04b800>";
	public const string RedColorTag = "<color=#b80000>";
	public const string GreyColorTag = "<color=#777777>";
	public const string OrangeColorTag = "<color=#ff6600>";
	public const string YellowColorTag = "<color=#ffcc5e>";
	public const string GreenColorTagForHealingPotionAmount = "<color=#05e500>";
	public const string LightBlueColorTagForTimeDuration = "<color=#00d8e6>";

	[Header("ModifierUIGroup Prefab")]
	   public ModifierUIGroup modifierUIGroupPrefab;
      public Transform modifierUIGroupContainer;

	[Header("Assigned @ Runtime")]
	   public ModifierUIGroup modifierUIGroup;
		/// <summary>
		/// NetID of the equipped item last drawn in the comparison group. A request whose
		/// ushortValue matches skips the rebuild; NetID.zero means nothing is remembered.
		/// </summary>
		NetID lastItemNetIDShownForComparison;
		/// <summary>
		/// While true, LateUpdate hides the comparison container every frame.
		/// DisableRightPanelComponents and a null comparison request set it, and only
		/// ShowItemComparison with a real item clears it.
		/// </summary>
		bool needToDisableModifierUIGroupContainer;

   /// <summary>
   /// Filled in Awake with keys 1 to 9, so array index i selects tab profile i. Tabs past the ninth
   /// have no number key.
   /// </summary>
   public KeyCode[] numberKeyCodesForTabs;

	/// <summary>
	/// Re-applies every language-dependent text: the about text, tab labels, group title, glyph
	/// caption, journal, refresh button width and group dividers. It also requests a deferred full
	/// refresh.
	/// </summary>
	public void OnLanguageChanged(){
		NeedsToUpdateAppearance();
		rightPanelAboutText.text = Action_ViewAboutGame.RightPanelAboutText;
		foreach(var tab in currentTabs) tab.UpdateTabText();
		UpdateTabGroupTitle();
		UpdateTabNavigationGlyphs();
		journalContainer.OnLanguageChanged();
		refreshButton.SetWidth(game.CurrentLanguage.CanvasMenu_RefreshButtonWidth);
		foreach(var groupDiv in currentGroupDivs) groupDiv.OnLanguageChanged();
	}
	/// <summary>
	/// On screens 800 pixels or taller, the container gets anchoredPosition.y of -6 and sizeDelta.y
	/// of -12 (twice -6). On shorter screens both are 0, so the container fills its anchors
	/// exactly.
	/// </summary>
	public void ResizeContainer(){
		float anchoredPositionY, sizeDeltaY;
		if(Screen.height >= 800){
			anchoredPositionY = -6;
			sizeDeltaY = anchoredPositionY * 2;
		}
		else{
			anchoredPositionY = 0;
			sizeDeltaY = 0;
		}
		Vector2 anchoredPosition = container.anchoredPosition;
		anchoredPosition.y = anchoredPositionY;
		container.anchoredPosition = anchoredPosition;
		Vector2 sizeDelta = container.sizeDelta;
		sizeDelta.y = sizeDeltaY;
		container.sizeDelta = sizeDelta;
	}
	void HideCloudSyncInfo(){
		cloudSyncInfo.SetInactiveIfNeeded();
	}
	public GameObject FilterLoadingSoul{
		get{return filterLoadingIndicator;}
	}

	/// <summary>
	/// Takes the last pooled filter or clones the prefab. If filters already exist, the new one is
	/// parented under the previous filter with worldPositionStays false, forming a chain. It is
	/// then configured for the group and category, shown and recorded, and the filter container is
	/// shown.
	/// </summary>
	public CanvasMenuFilter CreateMenuFilter(FilterGroup filterGroup, Category forCategory){
		CanvasMenuFilter menuFilter;
		if(availableMenuFilters.Count > 0){
			int index = availableMenuFilters.Count - 1;
			menuFilter = availableMenuFilters[index];
			availableMenuFilters.RemoveAt(index);
		}
		else{
			menuFilter = Instantiate(filterPrefab, filterContainer);
		}
		if(currentMenuFilters.Count > 0){
			CanvasMenuFilter previousMenuFilter = currentMenuFilters[currentMenuFilters.Count - 1];
			menuFilter.transform.SetParent(previousMenuFilter.transform, false);
		}
		menuFilter.SetFilterGroup(filterGroup, forCategory);
		menuFilter.SetActiveIfNeeded();
		currentMenuFilters.Add(menuFilter);
		menuFilter.OnCreated();
		filterContainer.SetActiveIfNeeded();
		return menuFilter;
	}
	/// <summary>
	/// Chooses an inset: 105 when filters exist, otherwise 80 when the category shows cloud-sync
	/// info. With neither, the panels are left as they are. Both panels get sizeDelta.y = -inset
	/// and anchoredPosition.y = -inset/2, for example -105 and -52.5. With a centred pivot this
	/// keeps the bottom edge and moves the top edge down by the inset.
	/// </summary>
	void EnforcePaddingForFiltersAndCloudSyncInfo(){
		bool hasMenuFilters = HasMenuFilters;
		bool showsCloudSyncInfo = currentCategory && currentCategory.ShowsCloudSyncInfo;
		if(hasMenuFilters | showsCloudSyncInfo){
			float newSizeDeltaY = hasMenuFilters ? -TOP_PADDING_IF_FILTERS_ARE_SHOWING : -TOP_PADDING_IF_CLOUD_SYNC_INFO_IS_SHOWING;
			// Only the left panel's height is compared, because both panels are always written
			// together here.
			if(leftPanelRectTransform.sizeDelta.y != newSizeDeltaY){
				Vector2 sizeDelta = leftPanelRectTransform.sizeDelta;
				sizeDelta.y = newSizeDeltaY;
				leftPanelRectTransform.sizeDelta = sizeDelta;
				Vector2 anchoredPosition = leftPanelRectTransform.anchoredPosition;
				anchoredPosition.y = newSizeDeltaY * 0.5f;
				leftPanelRectTransform.anchoredPosition = anchoredPosition;

				sizeDelta = rightPanelRectTransform.sizeDelta;
				sizeDelta.y = newSizeDeltaY;
				rightPanelRectTransform.sizeDelta = sizeDelta;
				anchoredPosition = rightPanelRectTransform.anchoredPosition;
				anchoredPosition.y = newSizeDeltaY * 0.5f;
				rightPanelRectTransform.anchoredPosition = anchoredPosition;
			}
		}
		// Runs on every call, so the cloud-sync block follows the current category even when no
		// padding change was needed.
		cloudSyncInfo.SetActiveAsNeeded(showsCloudSyncInfo);
	}
	public bool HasMenuFilters{
		get{return currentMenuFilters.Count > 0;}
	}
	/// <summary>
	/// Requesting the group already shown keeps the existing filter chain and focus. Any other
	/// group pools all current filters. Only the first filter's group is checked.
	/// </summary>
	public void PrepForMenuFilterGroup(FilterGroup newFilterGroup){
		if(HasMenuFilters && currentMenuFilters[0].filterGroup != newFilterGroup) ReturnMenuFiltersToPool();
	}
	/// <summary>
	/// Focus is cleared first. Each filter is then reparented back to the container, undoing the
	/// chain, before it is hidden and pooled.
	/// </summary>
	void ReturnMenuFiltersToPool(){
		currentMenuFilter = null;
		foreach(var menuFilter in currentMenuFilters){
			menuFilter.transform.SetParent(filterContainer, false);
			menuFilter.SetInactiveIfNeeded();
			availableMenuFilters.Add(menuFilter);
		}
		currentMenuFilters.Clear();
		filterContainer.SetInactiveIfNeeded();
	}

	/// <summary>
	/// The "Navigate:" caption appears only when the player's device uses glyphs and at least one
	/// tab exists. It is reparented to the last tab at offset (28, 53) so it sits relative to the
	/// end of the tab row; otherwise it is hidden.
	/// </summary>
	public void UpdateTabNavigationGlyphs(){
		if(!currentPlayer) return;
		InputDevice inputDevice = currentPlayer.InputDevice;
		if(inputDevice && inputDevice.usesGlyphs && currentTabs.Count > 0){
			Language language = game.CurrentLanguage;
			string padding = language.tabNavigationPadding;
			// The caption is language padding, the localized label, the language's colon, then
			// padding again.
			tabGlyphNavigation_text.text = New.StringBuilder(padding).Add(GetString("COMMON_Navigate")).Add(language.colon).Add(padding).ToString();
			UpdateTabGlyph(tabGlyph_previousTab, currentPlayer.tabPrevious);
			UpdateTabGlyph(tabGlyph_nextTab, currentPlayer.tabNext);
			Tab lastTab = currentTabs[currentTabs.Count - 1];
			tabGlyphNavigation_text_rectTransform.SetParent(lastTab.transform, false);
			tabGlyphNavigation_text_rectTransform.anchoredPosition = new Vector2(28, 53);
			tabGlyphNavigation_text_rectTransform.SetActiveIfNeeded();
			return;
		}
		tabGlyphNavigation_text_rectTransform.SetInactiveIfNeeded();
	}
	void UpdateTabGlyph(Image image, InputAction inputAction){
		image.sprite = inputAction.ControllerButtonGlyph;
	}

	/// <summary>
	/// Forces the menu closed at once with no slide, pops the main-menu game state and hard-resets
	/// every category.
	/// </summary>
	public void HardReset(){
		lastItemNetIDShownForComparison = NetID.zero;
		// Setting Null directly bypasses the SlidingOut branch of Update, including its pop of
		// gameStateToRemoveOnClose.
		state = CanvasMenuState.Null;
		currentTabGroup = null;
		container.SetInactiveIfNeeded();
		blackOverlay.SetInactiveIfNeeded();
		db.gameState_usingMainMenu.RemoveFromStack();
		if(blessingContainer) blessingContainer.isDirty = true;
		foreach(var category in game.dict_categories.Values) category.HardReset();
		// Disabling the behaviour stops Update and LateUpdate until BeginSlidingUp enables it
		// again.
		enabled = false;
	}
	/// <summary>
	/// Splits one row between the two small buttons at a fraction. A's anchorMax.x and B's
	/// anchorMin.x both become it; for example, 0.5 gives each button half. Nothing is written when
	/// A already ends at that fraction.
	/// </summary>
	public void SetSmallConfirmButtonSize(float buttonAPercentage){
		Vector2 anchorMax = confirmButton_smallA.rectTransform.anchorMax;
		if(anchorMax.x != buttonAPercentage){
			anchorMax.x = buttonAPercentage;
			confirmButton_smallA.rectTransform.anchorMax = anchorMax;
			Vector2 anchorMin = confirmButton_smallB.rectTransform.anchorMin;
			anchorMin.x = buttonAPercentage;
			confirmButton_smallB.rectTransform.anchorMin = anchorMin;
		}
	}

	/// <summary>
	/// Builds the number-key table and the two modifier groups (detail panel and bottom-right
	/// comparison), then hides the filter container and the filter prefab.
	/// </summary>
	void Awake(){
      numberKeyCodesForTabs = new KeyCode[] {
         KeyCode.Alpha1,
         KeyCode.Alpha2,
         KeyCode.Alpha3,
         KeyCode.Alpha4,
         KeyCode.Alpha5,
         KeyCode.Alpha6,
         KeyCode.Alpha7,
         KeyCode.Alpha8,
         KeyCode.Alpha9
      };

      modifierUIGroup = Instantiate(modifierUIGroupPrefab, modifierUIGroupContainer);
      modifierUIGroup.OnInstantiatedForCanvasMenuPanel();

      comparison_modifierUIGroup = Instantiate(modifierUIGroupPrefab, comparison_modifierUIGroupContainer);
      comparison_modifierUIGroup.OnInstantiatedForCanvasMenuBottomRightComparison();

		rightPanelIcon.EnableBehaviourIfNeeded();

		filterContainer.SetInactiveIfNeeded();
		filterPrefab.SetInactiveIfNeeded();

		// ResetRightPanel, called from here, resets modifierUIGroup, so the group must be
		// instantiated above before this call.
		PrepRightPanelForMode_Generic();

		bool worldPositionStays = false;
		// Reparented without keeping world position and made last sibling, so it draws after its
		// new siblings at a fixed offset of (25, -17).
		squareIconPanel.transform.SetParent(staticTransformForSquareIconPanel, worldPositionStays);
		squareIconPanel.SetAsLastSibling();
		squareIconPanel.anchoredPosition = new Vector2(25, -17);
	}

	/// <summary>
	/// Returns the right panel to a hidden baseline. The left panel spans 0 to 0.333 of the width
	/// and the right panel 0.333 to 1, both inset by TOP_PADDING. Every PrepRightPanelForMode_*
	/// that rebuilds starts here, so elements from the previous mode do not carry over.
	/// </summary>
	void ResetRightPanel(){
		logoAfterRightDescription.SetInactiveIfNeeded();

		rightPanelEmptyMessageContainer.SetInactiveIfNeeded();

		float newRightPanelXPosition = 0.333f;
		rightPanelRectTransform.anchorMin = new Vector2(newRightPanelXPosition, 0);
		rightPanelRectTransform.anchoredPosition = new Vector2(29, -32);
		rightPanelRectTransform.sizeDelta = new Vector2(-29, -TOP_PADDING);
		rightPanelPaddingRectTransform.sizeDelta = new Vector2(-44, -44);

		rightPanelContainer.SetActiveIfNeeded();
		EnableRightPanelFancyElements(false);

		modifierUIGroup.HardResetModifierUIGroup();
		rightPanelTitleText.SetInactiveIfNeeded();
		rightPanelDescriptionText.SetInactiveIfNeeded();
		rightPanelAboutContainer.SetInactiveIfNeeded();
		
		rightPanelGlowImage.color = defaultRightPanelGlowColor;

		rightPanelProgressBar.SetInactiveIfNeeded();
		rightPanelFakeIconContainer.SetInactiveIfNeeded();
		rightPanelIcon.SetInactiveIfNeeded();

		rightPanelFancySkillPointGroup.SetInactiveIfNeeded();
		rightPanelFancySkillPointGroup_itemTier.SetInactiveIfNeeded();
		
		yourGold_container.SetInactiveIfNeeded();
      
      coreAttributeContainer.SetInactiveIfNeeded();
      blessingContainer.SetInactiveIfNeeded();
      journalContainer.SetInactiveIfNeeded();

		ResetItemTierContainers();
		
		rightPanelScreenshotContainer.SetInactiveIfNeeded();
		
		rightPanelScrollbar.SetInactiveIfNeeded();
		// Scrollable content goes back to its origin with no horizontal inset, undoing the
		// scrollbar room that Generic or InventoryItem modes may have added.
		rightPanel_scrollableContentContainer.anchoredPosition = Vector2.zero;
		rightPanel_scrollableContentContainer.sizeDelta = new Vector2(0, 10);

		leftPanelRectTransform.anchorMax = new Vector2(newRightPanelXPosition, 1);
		leftPanelRectTransform.anchoredPosition = new Vector2(0, -32);
		leftPanelRectTransform.sizeDelta = new Vector2(14, -TOP_PADDING);
		leftPanelRectTransform.SetActiveIfNeeded();
		menuItemContainerRectTransform.anchorMin = new Vector2(0, 0);
		menuItemContainerRectTransform.anchorMax = new Vector2(1, 1);

		ResetRightPanelFancyTopRectTransform();
	}
	void ResetRightPanelFancyTopRectTransform(){
		rightPanelFancyTopRectTransform.anchoredPosition = new Vector2(0, 5);
		rightPanelFancyTopRectTransform.sizeDelta = new Vector2(16, 83);
	}
	void ResetItemTierContainers(){
		rightPanelFancyTierContainer_skull.SetInactiveIfNeeded();
		rightPanelFancyTierContainer_diamond.SetInactiveIfNeeded();
		rightPanelFancyTierContainer_crown.SetInactiveIfNeeded();
		rightPanelFancyTierContainer_moon.SetInactiveIfNeeded();
		rightPanelChevron.SetInactiveIfNeeded();
		rightPanelItemTierTopInnerFade.SetInactiveIfNeeded();
	}

	   /// <summary>
	   /// Reads through CurrentPlayer, so a player must be set before any gold display.
	   /// </summary>
	   public uint CurrentPlayerGold{
	      get{return CurrentPlayer.creature.creatureStruct.gold;}
	   }
	   /// <summary>
	   /// Builds three texts from one builder. First comes the hidden "Your Gold: " label. The
	   /// visible line then adds four spaces and the amount wrapped in the gold profile's colour
	   /// tag. Finally the builder is cleared and rebuilt uncoloured with language padding for the
	   /// hidden full sentence.
	   /// </summary>
	   public void ShowYourGold(bool isGood, uint amount){
	      StringBuilder sb = New.StringBuilder(GetString("Merchant_YourGold")).AddColonAndSpace();
         yourGold_textHidden_justYourGold.text = sb.ToString();
	      ModifierColorProfile goldModColorProfile = db.modifierColorProfile_goldValue;

	      string goldValue = NumberFormatter.FormatNumber(amount);

	      string fourSpaces = "    ";
         sb.Add(fourSpaces).Add(goldModColorProfile.extraTextColor.ToColorTag()).Add(goldValue).AddClosingColorTag();
         yourGold_textVisible.text = sb.ToString();

	      sb.Clear().Add(GetString("Merchant_YourGold")).AddColonAndSpace().Add(fourSpaces).Add(goldValue).Add(game.CurrentLanguage.yourGoldPadding);// "Your Gold:    <goldValue><padding required to align width of this string to the full sentence above>"
	      string result = sb.ToString();
         yourGold_textHidden_fullSentence.text = result;

         yourGold_textVisible.color = yourGold_textColor_good;
         yourGold_glowImage.color = yourGold_glowColor_good;

         yourGold_container.SetActiveIfNeeded();
	   }

	/// <summary>
	/// The title, stars, subtitle, icon container and fancy container are switched together, so a
	/// mode that shows any of them shows all of them.
	/// </summary>
	void EnableRightPanelFancyElements(bool doEnable){
      rightPanelFancyTitle.SetActiveAsNeeded(doEnable);
		rightPanelFancyStars.SetActiveAsNeeded(doEnable);
      rightPanelFancySubtitle.SetActiveAsNeeded(doEnable);
		rightPanelIconContainer.SetActiveAsNeeded(doEnable);
		rightPanelFancyContainer.SetActiveAsNeeded(doEnable);
	}
	/// <summary>
	/// Copies five colours from the rarity onto the fancy header parts.
	/// </summary>
	void SetRightPanelColors(Rarity rarity){
		if(!rarity) rarity = db.rarity1;// Using the base rarity if not provided which makes it so that you don't have to pass a rarity for 'fancy' elements on the right panel to appear.
		rightPanelFancyTopLine.color = rarity.fancyBackgroundTopLineColor;
		rightPanelFancyBackground.color = rarity.fancyBackgroundColor;
		rightPanelIconGlowImage.color = rarity.iconGlowColor;
		rightPanelFancyTitle.color = rarity.color;
		rightPanelFancySubtitle.color = rarity.subtitleColor;
	}

	/// <summary>
	/// Always resets first. It then fills the title and description from the selected item's
	/// action, appending a blank line and a grey "Default: value" line when the action has default
	/// info. The optional logo, scrollbar room and the buyback gold line are also added here; with
	/// no current category only the empty title and description are shown.
	/// </summary>
	public void PrepRightPanelForMode_Generic(){
		ResetRightPanel();
		rightPanelMode = CanvasMenuRightPanelMode.Generic;
		
		rightPanelDescriptionText.fontSize = rightPanelDefaultFontSize;
		
		rightPanelPaddingRectTransform.sizeDelta = new Vector2(-48, -44);// Has 2px more padding on each side than most panels
		rightPanelDescriptionRectTransform.sizeDelta = new Vector2(-3, -56);
		rightPanelDescriptionRectTransform.anchoredPosition = new Vector2(0, -54);

		rightPanelTitleText.SetActiveIfNeeded();
		rightPanelDescriptionText.SetActiveIfNeeded();

		if(currentCategory){
			CategoryItem slcItem = currentCategory.SelectedItem;
			if(slcItem){
				Action action = slcItem.Action;
				rightPanelTitleText.text = action.RightPanelTitle;
				sb_description.Clear().Add(action.Description);
				string defaultInfo = action.DefaultInfo;
				if(Has.Length(defaultInfo)){
					sb_description.AddDoubleNewLine();
					sb_description.Add(sb_default.Clear().Add(GetString("COMMON_Default")).AddColonAndSpace().Add(defaultInfo).ToString().WrapAsGrey());
				}
				rightPanelDescriptionText.text = sb_description.ToString();
				Sprite spriteForLogo = action.SpriteForLogoAfterRightDescription;
				if(spriteForLogo){
					logoAfterRightDescription.sprite = spriteForLogo;
					logoAfterRightDescription.SetActiveIfNeeded();
				}

				// The content shrinks by 17 and shifts by -8.5. With a centred pivot, the left
				// edge stays put and the right edge moves in by 17, making room for the scrollbar.
				if(action.ShowScrollbarIfNeeded){
					rightPanel_scrollableContentContainer.anchoredPosition = new Vector2(-8.5f, 0);
					rightPanel_scrollableContentContainer.sizeDelta = new Vector2(-17, 10);
				}
			}

			ShowYourGoldForCurrentCategoryIfNeeded();
		}
	}
	void ShowYourGoldForCurrentCategoryIfNeeded(){
      if(currentCategory == game.category_merchant_buybackFromMerchant){
         ShowYourGold(isGood: true, CurrentPlayerGold);
      }
	}
	/// <summary>
	/// Reads activeSelf, so this reflects only the left panel's own flag, not its parents.
	/// </summary>
	public bool LeftPanelIsVisible{
		get{
			return leftPanelRectTransform.gameObject.activeSelf;
		}
	}
	/// <summary>
	/// Stretches the right panel across the full width by setting anchorMin to zero and zeroing its
	/// x offset and width delta. It then hides the left panel and the Generic title and
	/// description.
	/// </summary>
	void _DisableLeftPanel(){
		rightPanelRectTransform.anchorMin = Vector2.zero;
		Vector2 anchoredPosition = rightPanelRectTransform.anchoredPosition;
		anchoredPosition.x = 0;
		rightPanelRectTransform.anchoredPosition = anchoredPosition;
		Vector2 sizeDelta = rightPanelRectTransform.sizeDelta;
		sizeDelta.x = 0;
		rightPanelRectTransform.sizeDelta = sizeDelta;
		leftPanelRectTransform.SetInactiveIfNeeded();

		rightPanelTitleText.SetInactiveIfNeeded();
		rightPanelDescriptionText.SetInactiveIfNeeded();
	}
	/// <summary>
	/// The layout is rebuilt only when entering Empty mode. The message, loading soul and gold line
	/// are refreshed on every call. Without a category, the fixed string is shown and the loading
	/// soul is hidden.
	/// </summary>
	public void PrepRightPanelForMode_Empty(){
		if(rightPanelMode != CanvasMenuRightPanelMode.Empty){
			ResetRightPanel();
			rightPanelMode = CanvasMenuRightPanelMode.Empty;
			_DisableLeftPanel();
		}
		if(currentCategory){
			SetRightPanelEmptyMessageText(currentCategory.EmptyCategoryMessage);

			if(currentCategory.ShowLoadingSoul){
				// Particles are cleared before the soul is shown again, so no particles from an
				// earlier showing remain.
				rightPanelLoadingSoulParticleGroup.ClearAllParticles();
				rightPanelLoadingSoul.SetActiveIfNeeded();
			}
			else rightPanelLoadingSoul.SetInactiveIfNeeded();

			ShowYourGoldForCurrentCategoryIfNeeded();
		}
		else{
			SetRightPanelEmptyMessageText("Menus_Sentence_ThisCategoryIsEmpty");
			rightPanelLoadingSoul.SetInactiveIfNeeded();
		}

		rightPanelEmptyMessageContainer.SetActiveIfNeeded();
	}
   /// <summary>
   /// Core attributes, journal and blessings share one pattern: on entering, reset and go full
   /// width; on every call, refresh the container's contents.
   /// </summary>
   void PrepRightPanelForMode_CoreAttributes(){
      if(rightPanelMode != CanvasMenuRightPanelMode.CoreAttributes){
			ResetRightPanel();
			rightPanelMode = CanvasMenuRightPanelMode.CoreAttributes;
			_DisableLeftPanel();
		}

      coreAttributeContainer.UpdateAndShowCoreAttributes();
   }
   void PrepRightPanelForMode_Journal(){
      if(rightPanelMode != CanvasMenuRightPanelMode.Journal){
			ResetRightPanel();
			rightPanelMode = CanvasMenuRightPanelMode.Journal;
			_DisableLeftPanel();
		}

      journalContainer.UpdateAndShowJournalEntries();
   }
   void PrepRightPanelForMode_Blessings(){
      if(rightPanelMode != CanvasMenuRightPanelMode.Blessings){
			ResetRightPanel();
			rightPanelMode = CanvasMenuRightPanelMode.Blessings;
			_DisableLeftPanel();
		}

      blessingContainer.UpdateAndShowBlessings();
   }
	void SetRightPanelEmptyMessageText(string newString){
		rightPanelEmptyMessageText_visible.text = newString;
		rightPanelEmptyMessageText_hidden.text = newString;
	}

	/// <summary>
	/// Always resets. The description is built only when a pending relay server exists: intro text,
	/// an optional dev-server warning, then server name with ping, game name and password. Each of
	/// those three lines has an indented coloured label.
	/// </summary>
	public void PrepRightPanelForMode_OnlineDungeonSetup(){
		ResetRightPanel();
		rightPanelMode = CanvasMenuRightPanelMode.OnlineDungeonSetup;

		rightPanelTitleText.SetActiveIfNeeded();
		rightPanelDescriptionText.SetActiveIfNeeded();
		rightPanelTitleText.text = GetString("Play_OnlineCoop");

		StringBuilder sb = new ();

		   RelayServerStruct relayServerStruct = network.PendingServerStruct_RelayServer;
			if(relayServerStruct != null){
				try{
		         string serverColor = YellowColorTag;
		         string spaces4 = "    ";
		         sb.Add(GetString("Play_OnlineCoop_NewGameDescription"));
					if(app.localSettings.useDevCommandServers){
						string warningString = "WARNING: UseDevCommandServers is active. Only dev-command servers will appear in the server list.";
		            sb.AddDoubleNewLine().Add(warningString.WrapAsOrangeWarning());
					}
		         sb.AddDoubleNewLine().AddNewLine().Add(serverColor).Add(spaces4).Add(GetString("Network_Server")).AddColonAndSpace().Add("</color>").Add(relayServerStruct.ServerName).Add("   ").Add(relayServerStruct.Ping.time.ToString_XMilliseconds(true))
		           .AddDoubleNewLine().Add(serverColor).Add(spaces4).Add(GetString("Network_GameName")).AddColonAndSpace().Add("</color>").Add(network.customString_gameName.CosmeticStringToDisplay)
		           .AddDoubleNewLine().Add(serverColor).Add(spaces4).Add(GetString("Network_Password")).AddColonAndSpace().Add("</color>").Add(network.customString_createGame_password.CosmeticStringToDisplay);
				}
				catch(Exception e){
					Debug.LogWarning("CanvasMenu.PrepRightPanelForMode_OnlineDungeonSetup: Invalid relayServerStruct. " + e);
				}
			}

		rightPanelDescriptionText.text = sb.ToString();
	}
	/// <summary>
	/// NewGame, LoadSavedGame and ViewLeaderboardEntry hide the right panel and stretch the left
	/// panel to full width. Their menu items are confined to the middle 80 percent (0.1 to 0.9).
	/// Only NewGame also asks the left panel to resize for its items.
	/// </summary>
	public void PrepRightPanelForMode_NewGame(){
		if(rightPanelMode != CanvasMenuRightPanelMode.NewGame){
			ResetRightPanel();
			rightPanelMode = CanvasMenuRightPanelMode.NewGame;
			DisableRightPanelContainer();
			
			leftPanelRectTransform.anchorMax = new Vector2(1, 1);
			leftPanelRectTransform.sizeDelta = new Vector2(0, -64);
			menuItemContainerRectTransform.anchorMin = new Vector2(0.1f, 0);
			menuItemContainerRectTransform.anchorMax = new Vector2(0.9f, 1);
			leftPanel.ResizeContainerForNewGameItems();
		}
	}
	public void PrepRightPanelForMode_LoadSavedGame(){
		if(rightPanelMode != CanvasMenuRightPanelMode.LoadSavedGame){
			ResetRightPanel();
			rightPanelMode = CanvasMenuRightPanelMode.LoadSavedGame;
			DisableRightPanelContainer();
			
			leftPanelRectTransform.anchorMax = new Vector2(1, 1);
			leftPanelRectTransform.sizeDelta = new Vector2(0, -64);
			menuItemContainerRectTransform.anchorMin = new Vector2(0.1f, 0);
			menuItemContainerRectTransform.anchorMax = new Vector2(0.9f, 1);
		}
	}
	public void PrepRightPanelForMode_ViewLeaderboardEntry(){
		if(rightPanelMode != CanvasMenuRightPanelMode.ViewLeaderboardEntry){
			ResetRightPanel();
			rightPanelMode = CanvasMenuRightPanelMode.ViewLeaderboardEntry;
			DisableRightPanelContainer();
			
			leftPanelRectTransform.anchorMax = new Vector2(1, 1);
			leftPanelRectTransform.sizeDelta = new Vector2(0, -64);
			menuItemContainerRectTransform.anchorMin = new Vector2(0.1f, 0);
			menuItemContainerRectTransform.anchorMax = new Vector2(0.9f, 1);
		}
	}
	void DisableRightPanelContainer(){
		rightPanelContainer.SetInactiveIfNeeded();
	}
	   /// <summary>
	   /// On entering Skill mode, the description loses 89 width and 94 height and is shifted by
	   /// half of each (44.5, -47). With a centred pivot, its left edge moves in by 89 and its top
	   /// down by 94 while the other edges stay.
	   /// </summary>
	   public void PrepRightPanelForMode_Skill(Skill skill){
	      if(rightPanelMode != CanvasMenuRightPanelMode.Skill){
	         ResetRightPanel();
	         rightPanelMode = CanvasMenuRightPanelMode.Skill;
	         rightPanelDescriptionRectTransform.sizeDelta = new Vector2(-89, -94);
	         rightPanelDescriptionRectTransform.anchoredPosition = new Vector2(44.5f, -47);
	         SetRightPanelColors(db.rarity1);
	         EnableRightPanelFancyElements(true);
	         // Height evaluates to 70.
	         rightPanelFakeIconRectTransform.sizeDelta = new Vector2(70, 72 -2);
	      }

	      rightPanelFancyTitle.text = skill.Name;
	      // Skills never show stars, so any left over from an inventory item are blanked.
	      rightPanelFancyStars.text = "";
	      rightPanelFancySubtitle.text = skill.Subtitle;
         rightPanelIcon.sprite = skill.Profile.icon;
         rightPanelIcon.SetActiveIfNeeded();

	      // Shows invested against maximum points.
	      rightPanelFancySkillPointGroup.ShowSkillPoints(skill.pointsInvested, skill.MaximumPoints);
	
	      modifierUIGroup.HardResetModifierUIGroup();
	      modifierUIGroup.ProcessSkill(skill);
	   }
	   /// <summary>
	   /// Rebuilds on every call, not just on entry. The progress bar is placed relative to the
	   /// modifier group's div container. Padding is enforced again because ResetRightPanel
	   /// restored the default top inset.
	   /// </summary>
	   public void PrepRightPanelForMode_Task(Task task){
	         ResetRightPanel();
	         rightPanelMode = CanvasMenuRightPanelMode.Task;
	         rightPanelDescriptionRectTransform.sizeDelta = new Vector2(-89, -94);
	         rightPanelDescriptionRectTransform.anchoredPosition = new Vector2(44.5f, -47);
	         SetRightPanelColors(db.rarity1);
	         EnableRightPanelFancyElements(true);
	         rightPanelFakeIconRectTransform.sizeDelta = new Vector2(70, 72 -2);
	
	      rightPanelFancyTitle.text = task.Name;
	      rightPanelFancyStars.text = "";
	      rightPanelFancySubtitle.text = task.RightPanelSubtitle;
         rightPanelIcon.sprite = task.AppropriateSprite;
         rightPanelIcon.SetActiveIfNeeded();
	
	      modifierUIGroup.HardResetModifierUIGroup();
	      modifierUIGroup.ProcessTask(task);
	      if(task.UsesProgressBar) rightPanelProgressBar.ShowAndSetProgress(task, modifierUIGroup.divContainer_rectTransform);

	      EnforcePaddingForFiltersAndCloudSyncInfo();       
	   }
	
	   /// <summary>
	   /// On entering, the description is inset 87 from the left and grows 1 at the top, and the
	   /// fake icon container is shown. On later calls only the tier containers are cleared, so the
	   /// previous item's tier icon does not linger.
	   /// </summary>
	   public void PrepRightPanelForMode_InventoryItem(InventoryItemStruct itemStruct, InventoryActionIntention intention, bool isForBuyback){
         if(rightPanelMode != CanvasMenuRightPanelMode.InventoryItem){
            ResetRightPanel();
            rightPanelMode = CanvasMenuRightPanelMode.InventoryItem;
            
            rightPanelDescriptionRectTransform.sizeDelta = new Vector2(-87, 1);
            rightPanelDescriptionRectTransform.anchoredPosition = new Vector2(43.5f, 0.5f);
            
            EnableRightPanelFancyElements(true);
            
            rightPanelFakeIconContainer.SetActiveIfNeeded();
            rightPanelFakeIconRectTransform.sizeDelta = new Vector2(70, 89);
         }
         else{
            ResetItemTierContainers();
         }
			
         rightPanelFancyTitle.text = itemStruct.Name;
         rightPanelFancyStars.text = itemStruct.GetStarsString(false);
			rightPanelFancySubtitle.text = itemStruct.FancySubtitle;
			// Tier is optional; when present, it enables its own container in this panel.
			if(itemStruct.RarityTierCombo.tier) itemStruct.RarityTierCombo.tier.EnableCanvasMenuRightPanelContainerIfNeeded();

	      SetRightPanelColors(itemStruct.RarityTierCombo.rarity);
			// The previous item's fake icon and the plain icon image are hidden before the new
			// fake icon is shown, so only one icon is visible.
			if(currentRightPanelIconObject) currentRightPanelIconObject.SetInactiveIfNeeded();
         rightPanelIcon.SetInactiveIfNeeded();
         FakeIcon newFakeIcon = itemStruct.RightPanelIcon;
         if(newFakeIcon){
            if(currentRightPanelIconObject && currentRightPanelIconObject != rightPanelIcon) currentRightPanelIconObject.SetInactiveIfNeeded();
				currentRightPanelIconObject = newFakeIcon;
            currentRightPanelIconObject.SetActiveIfNeeded();
         }
			
			modifierUIGroup.HardResetModifierUIGroup();
			// Simple items get the full view without a comparison. Other items are compared
			// against the best item the player's creature has equipped for them.
			if(itemStruct is SimpleItemStruct){
            ModifierUIView modifierUIView = ModifierUIView.Full;
            modifierUIGroup.ProcessSimpleItemStruct(itemStruct.ThisSimpleItemStruct, intention, isForBuyback, modifierUIView);
			}
			else{
				var equippedStruct = CurrentPlayer.creature.creatureStruct.GetBestEquippedItemStructForComparisonAgainst(itemStruct);
				Creature creature = null;
				modifierUIGroup.ProcessInventoryItemStruct(itemStruct, equippedStruct, intention, ForceBool.Inherit, isForBuyback, creature, ModifierUIView.Full);
			}

			// When buying, the gold colour depends on whether the player can afford the item. When
			// selling, it is always the good colour. Other intentions show no gold line.
			if(intention == InventoryActionIntention.Buying){
				var playerCanPurchaseItem = CurrentPlayer.creature.creatureStruct.PlayerCanPurchase(itemStruct, isForBuyback);
            ShowYourGold(isGood: playerCanPurchaseItem, CurrentPlayerGold);
			}
         else if(intention == InventoryActionIntention.Selling){
            ShowYourGold(isGood: true, CurrentPlayerGold);
         }

			// Makes sure that we know the modifierUIGroup.canvasMenuRightPanel_bottomPoint's position before trying to access it...
			Canvas.ForceUpdateCanvases();
			
			// Compares world-space y values: if the modifier group's bottom lies below the
			// viewport mask's bottom, the content overflows. The scrollbar is then shown and the
			// header is shifted 9 left and narrowed to leave it room.
			if(modifierUIGroup.canvasMenuRightPanel_bottomPoint.position.y < canvasMenu.rightPanel_viewportMask_bottomPoint.position.y){
				ShowScrollbar(modifierUIGroup.canvasMenuRightPanel_bottomPoint);
				
				rightPanelFancyTopRectTransform.anchoredPosition = new Vector2(-9, 5);
				rightPanelFancyTopRectTransform.sizeDelta = new Vector2(-2, 83);
			}
			else{
				// In the non-overflow case the scrollbar is still configured against the content
				// before being hidden and reset to the top.
				ShowScrollbar(modifierUIGroup.canvasMenuRightPanel_bottomPoint);
				HideScrollbar();
				
				rightPanelScrollbar.ResetToTop();
				ResetRightPanelFancyTopRectTransform();
			}
	   }
		/// <summary>
		/// All setup, including the description text, happens only on entering About mode. Repeat
		/// calls while already in About change nothing, and the selected item must have an action.
		/// </summary>
		public void PrepRightPanelForMode_About(){
			if(rightPanelMode != CanvasMenuRightPanelMode.About){
	         ResetRightPanel();
	         rightPanelMode = CanvasMenuRightPanelMode.About;
	         rightPanelDescriptionRectTransform.sizeDelta = new Vector2(-3, 1);
	         rightPanelDescriptionRectTransform.anchoredPosition = new Vector2(0, 0.5f);
            rightPanelAboutContainer.SetActiveIfNeeded();

	         rightPanelDescriptionText.text = currentCategory.SelectedItem.Action.Description;
			}
		}

      /// <summary>
      /// These wrap text in rich-text size and colour tags; the closing tags are added in reverse
      /// order of the opening ones so they nest.
      /// </summary>
      public static string WrapStringAsLarge(string theString){return New.StringBuilder("<size=24>").Add(theString).Add("</size>").ToString();}
      public static string WrapStringAsLargeAndGreen(string theString){return New.StringBuilder("<size=24>").Add(GreenColorTag).Add(theString).Add("</color></size>").ToString();}
      public static string WrapStringAsLargeAndYellow(string theString){return New.StringBuilder("<size=24>").Add(YellowColorTag).Add(theString).Add("</color></size>").ToString();}
      public static string WrapStringAsLargeAndRed(string theString){return New.StringBuilder("<size=24>").Add(RedColorTag).Add(theString).Add("</color></size>").ToString();}
      public static string WrapStringAsLargeAndGrey(string theString){return New.StringBuilder("<size=24>").Add(GreyColorTag).Add(theString).Add("</color></size>").ToString();}
	
      public static string WrapStringAsGrey(string theString){return New.StringBuilder(GreyColorTag).Add(theString).Add("</color>").ToString();}
      public static string WrapStringAsYellow(string theString){return New.StringBuilder(YellowColorTag).Add(theString).Add("</color>").ToString();}
      public static string WrapStringAsRed(string theString){return New.StringBuilder(RedColorTag).Add(theString).Add("</color>").ToString();}
      public static string WrapStringAsGreen(string theString){return New.StringBuilder(GreenColorTag).Add(theString).Add("</color>").ToString();}
      public static string WrapAsBrownDescription(string theString){return New.StringBuilder("<color=#a37700>").Add(theString).Add("</color>").ToString();}

	public void NullifyCurrentCategory(){currentCategory = null;}

	/// <summary>
	/// Clones coreAttributeContainer as blessingContainer under the same parent and indexes the
	/// fake blessing icons before hiding their container. It then warms the menu-item pool and
	/// starts with the right-panel description and the comparison group hidden.
	/// </summary>
	public void OnAppAwake(){
		HideCloudSyncInfo();
		tabPrefab.SetInactiveIfNeeded();
		onlineInfoContainer.SetInactiveIfNeeded();

		blessingContainer = Instantiate(coreAttributeContainer, coreAttributeContainer.transform.parent);

		dict_fakeBlessingIcons.Clear();
		foreach(Transform transform in fakeBlessingIconContainer.transform){
			var fakeBlessingIcon = transform.GetComponent<FakeBlessingIcon>();
			dict_fakeBlessingIcons.Add(fakeBlessingIcon.blessingID, fakeBlessingIcon);
		}
		fakeBlessingIconContainer.SetInactiveIfNeeded();

		// Fifteen default items are created and pooled at once, so early categories reuse them
		// instead of instantiating.
		for(byte i = 0; i < 15; i++) leftPanel.CreateMenuItem(CanvasMenuItemContainer.Default);
		leftPanel.ReturnCanvasMenuItemsToPool();

		DisableRightPanelComponents();
		_DisableComparisonModifierUIGroupContainer();
	}
	/// <summary>
	/// Pops from the end so each removal is cheap. Every tab is hidden and pooled.
	/// </summary>
	public void ReturnTabsToPool(){
		while(currentTabs.Count > 0){
			int index = currentTabs.Count - 1;
			Tab tab = currentTabs[index];
			currentTabs.RemoveAt(index);
			availableTabs.Add(tab);
			tab.SetInactiveIfNeeded();
		}
	}
	/// <summary>
	/// Reuses the last pooled tab or clones the prefab beside it. SetAsLastSibling keeps on-screen
	/// order equal to the order of calls, which follows the profile order.
	/// </summary>
	void InstantiateTab(TabProfile profile, TabGroup tabGroup){
		Tab tab;
		if(availableTabs.Count > 0){
			int index = availableTabs.Count - 1;
			tab = availableTabs[index];
			availableTabs.RemoveAt(index);
		}
		else{
			tab = Instantiate(tabPrefab, tabPrefab.transform.parent);
		}

		tab.profile = profile;
		tab.image.sprite = profile.sprite;
		tab.UpdateTabText();
      tab.SetWidth(tabGroup);
		tab.transform.SetAsLastSibling();
		tab.SetActiveIfNeeded();

		currentTabs.Add(tab);
	}
	void PlayTabSelectSound(){
		tabSelectSound.PlaySoundEffect();
	}

	/// <summary>
	/// Needs currentCategory to be set, and currentPlayer as well when the refresh button is shown.
	/// </summary>
	void ShowRefreshButtonIfNeeded(){
		if(currentCategory.ShowRefreshButton){
			var refreshButtonAction = currentCategory.RefreshButtonAction;
			refreshButton.UpdateButton(currentPlayer, currentPlayer.menus_refresh, refreshButtonAction.ConfirmText, refreshButtonAction);
			refreshButton.action = refreshButtonAction;
			refreshButton.SetActiveIfNeeded();
		}
		else{
			refreshButton.SetInactiveIfNeeded();
		}
	}
	void UpdateTabGroupTitle(){
		if(currentTabGroup){
			tabGroupTitle.text = currentTabGroup.TabGroupName;
			tabGroupTitle.SetActiveIfNeeded();
		}
	}
	/// <summary>
	/// Switches the displayed category. For left-panel categories it rebuilds tabs when the tab
	/// group changes, colours them and records the last opened category per section. Menu items are
	/// rebuilt on a change, when forced, or always for context-menu categories: items are
	/// paginated, the selected item's page is built, and pagination dots are shown. Left-panel
	/// categories end with a deferred refresh.
	/// </summary>
	public void SetCategoryAndUpdateAppearance(Category newCategory, bool forceRebuildMenuItems){
		bool isSameCategoryBeingShown = currentCategory == newCategory;
		bool newCategoryIsForContextMenu = newCategory.IsForContextMenu;
		bool newCategoryIsForLeftPanel = !newCategoryIsForContextMenu;// For readability
		if(newCategoryIsForLeftPanel){
			leftPanel.text_leaderboard_entriesInfo.SetInactiveIfNeeded();

			TabGroup tabGroupFromNewCategory = newCategory.ParentTabGroup;
			bool tabGroupHasChanged = tabGroupFromNewCategory != currentTabGroup;
			if(tabGroupHasChanged){
				ReturnTabsToPool();
				currentTabGroup = tabGroupFromNewCategory;
				// A null tab group leaves no tabs and hides the group title.
				if(tabGroupFromNewCategory){
					foreach(var tabProfile in tabGroupFromNewCategory.tabProfiles){
						// Tabs are built only for profiles allowed on this platform and allowed
						// now, so tab positions can differ from profile indexes.
						if(tabProfile.IsAllowedOnCurrentPlatform && tabProfile.IsAllowed) InstantiateTab(tabProfile, tabGroupFromNewCategory);
					}
				}
				else tabGroupTitle.SetInactiveIfNeeded();
			}
			UpdateTabGroupTitle();
			UpdateTabNavigationGlyphs();

			// Tab colours animate only on a real change of category, not when the same one is
			// shown again.
			bool colorTheTab = !isSameCategoryBeingShown;
			foreach(var tab in currentTabs) tab.SetColors(newCategory.ParentTabID, colorTheTab);

			// Only the first matching flag in this chain is recorded, with inventory checked
			// first.
			if(newCategory.IsForPlayerInventory) CurrentPlayer.lastInventoryCategoryOpened = newCategory;
			else if(newCategory.IsAMainOptionCategory) game.lastOptionCategoryOpened = newCategory;
			else if(newCategory.IsAMainPlayCategory) game.lastPlayCategoryOpened = newCategory;
			else if(newCategory.IsAMainProgressCategory) game.lastProgressCategoryOpened = newCategory;
			else if(newCategory.IsAMainNotesCategory) game.lastNotesCategoryOpened = newCategory;
		}

		if(!isSameCategoryBeingShown | forceRebuildMenuItems | newCategoryIsForContextMenu){
			if(!isSameCategoryBeingShown | newCategoryIsForContextMenu){
				confirmButton.popUpMessage.HideMessageImmediately();
				confirmButton_smallA.popUpMessage.HideMessageImmediately();
			}
			// Categories that do not use the menu-item canvas group have its behaviour disabled
			// here.
			if(!newCategoryIsForContextMenu && !newCategory.UsesMenuItemCanvasGroup) menuItemsCanvasGroup.DisableBehaviourIfNeeded();
			newCategory.OnAboutToShowMenuItems();
			var panel = newCategoryIsForContextMenu ? game.contextMenu : leftPanel;
			panel.ReturnCanvasMenuItemsToPool();
			
			if(newCategoryIsForLeftPanel){
				while(currentGroupDivs.Count > 0){
					int index = currentGroupDivs.Count - 1;
					var groupDiv = currentGroupDivs[index];
					groupDiv.SetInactiveIfNeeded();
					currentGroupDivs.RemoveAt(index);
					availableGroupDivs.Add(groupDiv);
				}
			}

			if(newCategoryIsForLeftPanel){
				if(!isSameCategoryBeingShown | forceRebuildMenuItems){
					// Filters are pooled only when the category changes, so a forced rebuild of
					// the same category keeps the filter chain and its focus.
					if(!isSameCategoryBeingShown) ReturnMenuFiltersToPool();
					// OnBecameActiveCategory fires only when the category actually changes, not on
					// a forced rebuild.
					if(currentCategory != newCategory){
						currentCategory = newCategory;
						currentCategory.OnBecameActiveCategory();
					}

					ShowRefreshButtonIfNeeded();

					if(newCategory.ShowAchievementProgressBar){
						onlineInfoContainer_master.SetInactiveIfNeeded();
						achievementProgressBar.ShowForAchievements();
					}
					else{
						// Merchant doesn't show the online info which is just game mode, # of players, and ping.
						var onlineInfoShouldBeActive = currentTabGroup && currentTabGroup == db2.tabGroup_merchant ? false : true;
						onlineInfoContainer_master.SetActiveAsNeeded(onlineInfoShouldBeActive);
						achievementProgressBar.HideProgressBar();
					}
				}
			}
			else if(newCategoryIsForContextMenu){
				newCategory.OnBecameActiveCategory();
			}

			Camera camera = Game.Global.hudCamera;
			float containerPixelHeight;
			// Height budget per page: twice the screen height for new-game categories, the screen
			// height for context menus, and otherwise the measured screen-space height of the left
			// column.
			if(newCategory.IsForNewGame)             containerPixelHeight = Screen.height * 2f;
			else if(newCategoryIsForContextMenu)     containerPixelHeight = Screen.height;
			else{
				// Padding is applied before measuring, so the column height already includes any
				// filter or cloud-sync inset.
				EnforcePaddingForFiltersAndCloudSyncInfo();
				Vector3 leftColumn_topLeftPoint_onScreen     = camera.WorldToScreenPoint(this.leftColumn_topLeftPoint.position);
				Vector3 leftColumn_bottomLeftPoint_onScreen  = camera.WorldToScreenPoint(this.leftColumn_bottomLeftPoint.position);
				containerPixelHeight = leftColumn_topLeftPoint_onScreen.y - leftColumn_bottomLeftPoint_onScreen.y;
			}

			// The prefab is first sized to the first item's menu-item height, then its corner
			// points are measured, so the measurement matches this category's items.
			CanvasMenuItem anyPrefab = panel.menuItemPrefab;
			var itemsInCurrentCategory = newCategory.Items;
			if(itemsInCurrentCategory.Count > 0){
				var aAction = itemsInCurrentCategory[0].Action;
				if(aAction != null){
					anyPrefab.SetHeight(aAction.MenuItemHeight);
				}
			}

			Vector3 menuItem_topLeftPoint_onScreen     = camera.WorldToScreenPoint(anyPrefab.topLeftPoint.position);
			Vector3 menuItem_bottomLeftPoint_onScreen  = camera.WorldToScreenPoint(anyPrefab.bottomLeftPoint.position);
			// Item height is the top-to-bottom screen distance plus layout spacing. For example,
			// points at y 500 and 460 with spacing 4 give 44.
			float pixelHeight_menuItem = menuItem_topLeftPoint_onScreen.y - menuItem_bottomLeftPoint_onScreen.y + itemLayoutGroup.spacing;

			Vector3 groupDiv_topLeftPoint_onScreen     = camera.WorldToScreenPoint(this.groupDiv_topLeftPoint.position);
			Vector3 groupDiv_bottomLeftPoint_onScreen  = camera.WorldToScreenPoint(this.groupDiv_bottomLeftPoint.position);
			float pixelHeight_groupDiv = groupDiv_topLeftPoint_onScreen.y - groupDiv_bottomLeftPoint_onScreen.y + itemLayoutGroup.spacing;// "pixelHeight" here isn't truly pixel height since the UI scale will affect the actual value, but it's roughly proportional.
	
			if(itemsInCurrentCategory.Count > 0){
				var aAction = itemsInCurrentCategory[0].Action;
				// Saved-game entries get 30 extra per item, so fewer fit on a page.
				if(aAction != null && aAction.ShowSavedGame){
					pixelHeight_menuItem += 30;
				}
			}

			// Each item shown on the menu is added in order. When it belongs to a group, the group
			// is added right before it every time.
			var pseudoBook = new PseudoBook(containerPixelHeight, pixelHeight_menuItem, pixelHeight_groupDiv);
			foreach(var item in itemsInCurrentCategory){
				if(item.ShowOnCanvasMenu){
					var itemGroup = item.itemGroup;
					if(itemGroup){
						pseudoBook.AddItem(itemGroup);
					}
					pseudoBook.AddItem(item);
				}
			}
			
			// Picks the first page holding the selected item. If none does, nothing is built below
			// and no pagination dot is highlighted.
			PseudoPage pageForSelectedItem = null;
			foreach(var page in pseudoBook.pages){
				if(page.monoBehaviours.Contains(newCategory.SelectedItem)){
					pageForSelectedItem = page;
					break;
				}
			}

			if(pageForSelectedItem != null){
				// Walks the chosen page in order. Groups become pooled or new dividers, on the
				// left panel only; leaderboards use a special divider setup. Items get a menu item
				// from the panel, linked in both directions.
				foreach(var monoBehaviour in pageForSelectedItem.monoBehaviours){
					if(monoBehaviour is CategoryItemGroup){
						if(newCategoryIsForLeftPanel){
							CanvasMenuItemGroupDiv newGroupDiv;
							if(availableGroupDivs.Count > 0){
								int index = availableGroupDivs.Count - 1;
								newGroupDiv = availableGroupDivs[index];
								availableGroupDivs.RemoveAt(index);
							}
							else{
								newGroupDiv = Instantiate(groupDivPrefab, groupDivPrefab.transform.parent);
							}
							currentGroupDivs.Add(newGroupDiv);
							newGroupDiv.transform.SetAsLastSibling();

							if(newCategory is Category_Leaderboards){
								newGroupDiv.SetForLeaderboards();
							}
							else{
								var categoryItemGroup = (CategoryItemGroup)monoBehaviour;
								newGroupDiv.SetCategoryItemGroup(categoryItemGroup);
							}
							newGroupDiv.SetActiveIfNeeded();
						}
					}
					else if(monoBehaviour is CategoryItem){
						var canvasMenuItemContainer = newCategory.CanvasMenuItemContainer;
						var newCanvasMenuItem = panel.CreateMenuItem(canvasMenuItemContainer);
						var categoryItem = (CategoryItem)monoBehaviour;
						newCanvasMenuItem.categoryItem = categoryItem;
						categoryItem.canvasMenuItem = newCanvasMenuItem;
					}
				}
			}

			if(newCategoryIsForLeftPanel){
				// One page or fewer shows no pagination.
				if(pseudoBook == null || pseudoBook.pages.Count <= 1){
					paginationText.SetInactiveIfNeeded();
				}
				else{
					paginationDots.Clear();
					foreach(var page in pseudoBook.pages){
						// One dot per page: the selected page's dot is plain and the others use
						// the tinted tag. For three pages with the second selected, that is
						// tinted, plain, tinted, joined by spaces.
						paginationDots.Add(pageForSelectedItem == page ? "•" : "<color=#ffffff41>•</color>");
					}
					paginationText.text = string.Join(" ", paginationDots.ToArray());// Turns list into string with characters between the elements.
					paginationText.SetActiveIfNeeded();
				}
			}

			if(newCategoryIsForContextMenu){
				// The book's context-menu height is scaled by the UI downscale percentage, then 22
				// is added when a filter has focus and 20 is taken away otherwise.
				float heightForContextMenu = pseudoBook.HeightForContextMenu * game.option_uiScale.DownscalePercentage + (canvasMenu.currentMenuFilter ? 22 : -20);
            game.contextMenu.ShowContextMenu(heightForContextMenu, newCategory);
			}
		}

		if(newCategoryIsForLeftPanel){
			NeedsToUpdateAppearance();
		}
	}
	/// <summary>
	/// In the context-menu state only the right panel and buttons are refreshed. Otherwise the left
	/// items and the padding are also refreshed.
	/// </summary>
	void UpdateAppearance(){
		
		if(game.GameState == db2.gameState_usingContextMenu){
			UpdateRightPanelAndButtons();
		}
		else{
			leftPanel.UpdateMenuItemAppearances();
			UpdateRightPanelAndButtons();
			EnforcePaddingForFiltersAndCloudSyncInfo();
		}
	}
	public void OnScreenBoundsChanged(){
		if(IsActive) game.UpdateCanvasUI();
	}
	/// <summary>
	/// A null state logs and aborts. The player is set even when the menu is already open or was
	/// toggled this frame, and then the method returns early. Otherwise it pushes the state,
	/// remembers it for closing, starts the slide, and shows the container and overlay.
	/// </summary>
	public void SlideUp(bool showBlackOverlay, Player player, GameState gameStateToAddToStack, bool playSound = true){
		if(!gameStateToAddToStack){Debug.LogError("ERROR: when calling CanvasMenu.SlideUp, gameStateToAddToStack can't be null."); return;}

		_SetCurrentPlayer(player);

		if(hasBeenToggledThisFrame || IsActive) return;

		yourGold_container.SetInactiveIfNeeded();
		hasBeenToggledThisFrame = true;
		thisRectTransform.anchoredPosition = Vector2.zero;
		thisRectTransform.sizeDelta = Vector2.zero;

		// Outside play mode no game state is pushed and no slide starts; only the visual parts
		// below run.
		if(Application.isPlaying){
			game.AddGameStateToStack(gameStateToAddToStack);
			gameStateToRemoveOnClose = gameStateToAddToStack;// We will need to remove this when we're done
			NeedsToUpdateAppearance();
			game.gameCamera.postProcessingProfile.SetDepthOfFieldEnabled(true);
			game.bigRoomName.HideImmediately();
			BeginSlidingUp(playSound);

			if(game.PlayerIsRompingThroughDungeon) game.versionInfoOverlay.OnCanvasMenuBeganSlidingUp();
		}

		container.SetActiveIfNeeded();
		blackOverlay.SetActiveAsNeeded(showBlackOverlay);
		Update();// Can't Update before making this visible else this won't update (and cause a slight delay).
		confirmButton.ResetToDefaultAppearance();
	}
	/// <summary>
	/// Starts only while active (SlidingIn or Showing). Update finishes the close when the timer is
	/// done.
	/// </summary>
	public void SlideDown(bool playSoundEffect){
		if(IsActive && Application.isPlaying){
			BeginSlidingDown(playSoundEffect);

			if(game.PlayerIsRompingThroughDungeon) game.versionInfoOverlay.OnCanvasMenuBeganSlidingDown();
		}
	}
	/// <summary>
	/// Pixel-perfect rendering is switched off during motion, and Update turns it back on when the
	/// timer completes.
	/// </summary>
	void BeginSlidingUp(bool playSound){
		canvas.pixelPerfect = false;

		if(playSound) appearSoundProfile.PlaySoundEffect();
		state = CanvasMenuState.SlidingIn;
		slidingTimer.useUnscaledTime = true;
		slidingTimer.SetNewDuration(slidingDuration);
		enabled = true;
		Update();// Can't Update before making this visible else this won't update (and cause a slight delay).
		var makeInvisible = false;
		game.cornerUIToggler.ToggleCornerElements(makeInvisible);
		game.chatPanel.HideKeyCodeChatText();
	}
	/// <summary>
	/// Logs the close, switches to SlidingOut, restarts the timer on unscaled time and brings the
	/// corner UI back.
	/// </summary>
	void BeginSlidingDown(bool playSoundEffect){
		session.LogAction(SessionActionID.ClosedCanvasMenu);
		canvas.pixelPerfect = false;
		state = CanvasMenuState.SlidingOut;
		if(playSoundEffect) hideSoundProfile.PlaySoundEffect();
		slidingTimer.useUnscaledTime = true;
		slidingTimer.SetNewDuration(slidingDuration);
		var makeVisible = true;
		game.cornerUIToggler.ToggleCornerElements(makeVisible);
		game.canvas_screenBounds.FadeOutIfNeeded();
	}

	// The category that is used to select "menus_goBack" from the Merchant would be the actual merchant tab group child category (discounting context menu category), so check for the context menu state first and use that one for the rest of the input elements if it is in the context menu state!
	//									======		SO, FOR THE 'gameState_usingContextMenu' STATE, WE SHOULD PERFORM DIFFERENT LOGIC! =====
	   Category _Category => game.GameState == db2.gameState_usingContextMenu ? game.contextMenu.contextMenuCategory : currentCategory;
	   /// <summary>
	   /// Must match _Category: the context menu's panel in the context-menu state, the left panel
	   /// otherwise.
	   /// </summary>
	   CanvasMenuItemPanel _Panel => game.GameState == db2.gameState_usingContextMenu ? game.contextMenu : leftPanel;

	/// <summary>
	/// Hides the border and resets the text scale of the selected item's widget. This expects the
	/// selected item to have a built widget.
	/// </summary>
	void MakeCurrentMenuItemFadeOut(){
		CategoryItem selectedItem = _Category.SelectedItem;
		if(selectedItem != null){

			// ======		MAKE THE LAST SELECTED MENU ITEM FADE OUT AND CHANGE COLOR		=======
			CanvasMenuItem lastMenuItem = selectedItem.canvasMenuItem;
			lastMenuItem.selectedBorder.FadeOut();
			lastMenuItem.textScaler.ResetScale();
		}
	}
	/// <summary>
	/// If the selected item has no built widget, for example because it sits on another page, the
	/// category is rebuilt so its page exists. The border then zooms in when forced, when the item
	/// has no action, or when its action wants animation.
	/// </summary>
	public void MakeCurrentMenuItemShowSelectedBorder(bool forceAnimatedBorder){
		var category = _Category;
		CategoryItem selectedItem = category.SelectedItem;
		if(selectedItem == null) return;

		if(selectedItem.canvasMenuItem == null){
			SetCategoryAndUpdateAppearance(category, true);
		}

		if(selectedItem != null){
			CanvasMenuItem selectedMenuItem = selectedItem.canvasMenuItem;
			if(selectedMenuItem){
				if(forceAnimatedBorder || selectedItem.Action == null || selectedItem.Action.AnimateSelectedBorder){
					selectedMenuItem.selectedBorder.ZoomIn();
					selectedMenuItem.textScaler.BeginScaling();
					selectedMenuItem.OnBecameSelectedItem();
				}
			}
		}
		else{
			Debug.LogError("ERROR: selectedItem is null!");
			return;
		}
	}

	/// <summary>
	/// Searches the group's profiles, not the built tabs, so profiles hidden by platform or
	/// permission still count toward the index. Returns -1 with no group or no match.
	/// </summary>
	int CurrentTabIndex{
		get{
			if(!currentTabGroup) return -1;
			List<TabProfile> tabProfiles = currentTabGroup.tabProfiles;
			for(int i = 0; i < tabProfiles.Count; i++){
				if(tabProfiles[i].tabID == CurrentCategory.ParentTabID) return i;
			}
			return -1;
		}
	}

	/// <summary>
	/// The old filter is told it lost focus before the new one gains it. With a filter set,
	/// __UpdateButtons is called with false, so the main confirm button follows that filter's
	/// action.
	/// </summary>
	public	void SetCurrentMenuFilter(CanvasMenuFilter newMenuFilter){
		if(currentMenuFilter) currentMenuFilter.OnStoppedBeingCurrentMenuFilter();
		currentMenuFilter = newMenuFilter;
		if(currentMenuFilter){
			currentMenuFilter.OnBecameCurrentMenuFilter();
			bool updateRightPanelToo = false;
			__UpdateButtons(updateRightPanelToo);
		}
	}

	/// <summary>
	/// Animates any slide first. Then, only while Showing in a state that allows menu navigation,
	/// and with no input blocker, alert box or console showing, it handles one kind of input per
	/// frame in this priority: number keys, tab switching, up/down, back/forward, small A/B,
	/// refresh, filter left/right, then mouse or touch.
	/// </summary>
	void Update(){
		switch(state){
			case CanvasMenuState.SlidingIn:{
            // Blocks other input every frame of the slide-in.
            game.inputPreventer.PreventInput();

				// Moves from one screen height below to zero with smoothstep progress, and blur
				// runs from 0 to 2. At progress 0.5, y is -Screen.height/2 and blur is 1.
				Vector2 below = new Vector2(0, -Screen.height);
				Vector2 aboveOnY = Vector2.zero;
				float percentageTotal = slidingTimer.PercentageDoneSmoothStep;
				slidingContainer.anchoredPosition = Vector2.Lerp(below, aboveOnY, percentageTotal);
            game.gameCamera.postProcessingProfile.SetBlur(percentageTotal * 2);

				if(slidingTimer.IsDone){
					canvas.pixelPerfect = true;
					state = CanvasMenuState.Showing;
				}
			}break;

			case CanvasMenuState.SlidingOut:{
				Vector2 below = new Vector2(0, -Screen.height);
				Vector2 aboveOnY = Vector2.zero;
				// Same path in reverse using the remaining fraction, so progress goes 1 to 0 and
				// blur falls from 2 to 0.
				float percentageTotal = slidingTimer.PercentageRemainingSmoothStep;
				slidingContainer.anchoredPosition = Vector2.Lerp(below, aboveOnY, percentageTotal);

				var postProcessProfile = game.gameCamera.postProcessingProfile;
				postProcessProfile.SetBlur(percentageTotal * 2);

				// Finishes closing: restores pixel-perfect, turns off depth of field, hides the
				// container, overlay and glow, pops the stored state once, and disables this
				// behaviour.
				if(slidingTimer.IsDone){
					canvas.pixelPerfect = true;
					state = CanvasMenuState.Null;
					postProcessProfile.SetDepthOfFieldEnabled(false);
					container.SetInactiveIfNeeded();
					blackOverlay.SetInactiveIfNeeded();
					redBackgroundGlow.SetInactiveIfNeeded();
					if(gameStateToRemoveOnClose){
						gameStateToRemoveOnClose.RemoveFromStack();
						gameStateToRemoveOnClose = null;
					}
					game.chatPanel.ShowKeyCodeChatTextIfNeeded();
					enabled = false;
				}
			}break;
		}



		GameState currentGameState = game.GameState;
		bool intendsToRedirectInput = state == CanvasMenuState.Showing && currentGameState.allowMenuNavigation;
		if(intendsToRedirectInput){
			if(game.inputPreventer.enabled || alertBox.IsVisibleAtAll || game.devConsole.IsVisibleAtAll) return;

			bool usingContextMenu = currentGameState == db2.gameState_usingContextMenu;

			// The category that is used to select "menus_goBack" from the Merchant would be the actual merchant tab group child category (discounting context menu category), so check for the context menu state first and use that one for the rest of the input elements if it is in the context menu state!
			//									======		SO, FOR THE 'gameState_usingContextMenu' STATE, WE SHOULD PERFORM DIFFERENT LOGIC! =====
			Category category = _Category;
			CategoryItem selectedItem = category.SelectedItem;

			// ======		NUMBER KEYS (HOTKEYS) FOR QUICK TAB NAVIGATION IF OPTION IS ENABLED		======
			if(game.option_keyboard_numbersNavigateTabs.IsEnabled && !usingContextMenu && currentTabGroup){
				int countOfTabs = currentTabGroup.tabProfiles.Count;
				// Only the first nine tabs can be reached by number: 12 profiles use 9 keys, 4
				// profiles use 4.
				int maxValue = countOfTabs > numberKeyCodesForTabs.Length ? numberKeyCodesForTabs.Length : countOfTabs;
				for(byte i = 0; i < maxValue; i++){
					if(numberKeyCodesForTabs[i].IsDown()){
						// Pressing the current tab's key changes nothing but still ends input
						// handling for this frame.
						if(CurrentTabIndex != i){
							SetCategoryAndUpdateAppearance(currentTabGroup.tabProfiles[i].childCategory, false);
							PlayTabSelectSound();
						}
						return;
					}
				}
			}



			// ======      NAVIGATE TABS LEFT/RIGHT WITH LB/RB ON CONTROLLER       ======
			if(		tabPrevious && currentTabGroup && !usingContextMenu){
				// Wraps to the last profile. Because CurrentTabIndex can be -1, that case also
				// wraps, since -2 is below zero.
				int index = CurrentTabIndex;
				index--;
				if(index < 0) index = currentTabGroup.tabProfiles.Count - 1;
				SetCategoryAndUpdateAppearance(currentTabGroup.tabProfiles[index].childCategory, false);
				PlayTabSelectSound();
				if(tabGlyph_leftBumper_positionLerper.gameObject.activeInHierarchy) tabGlyph_leftBumper_positionLerper.BeginLerping(0.125f);
				return;
			}
			else if(tabNext && currentTabGroup && !usingContextMenu){
				// Wraps to the first profile; -1 becomes 0.
				int index = CurrentTabIndex;
				index++;
				if(index > currentTabGroup.tabProfiles.Count - 1) index = 0;
				SetCategoryAndUpdateAppearance(currentTabGroup.tabProfiles[index].childCategory, false);
				PlayTabSelectSound();
				if(tabGlyph_rightBumper_positionLerper.gameObject.activeInHierarchy) tabGlyph_rightBumper_positionLerper.BeginLerping(0.125f);
				return;
			}
			// ======      NAVIGATED TABS LEFT/RIGHT WITH LB/RB ON CONTROLLER       ======



			// ======      MENU ITEM NAVIGATION DOWN/UP WITH THE MENU BUTTONS ON CONTROLLER AND ARROW KEYS ON KEYBOARD       ======
			bool leftPanelIsVisible = leftPanelRectTransform.gameObject.activeInHierarchy;// To protect against the updating of this left/right input; the function that sets the Player.currentCategory seems to update this function before CanvasMenu has the chance to and results in undesired input.
			// True only when the left panel is hidden, the context menu is not in use and filters
			// exist. In that case up or down moves focus onto a filter instead of items.
			var filtersShouldntNavigateWithUpDown = leftPanelIsVisible || usingContextMenu ? false : HasMenuFilters;
			bool shouldPerformNavigation = leftPanelIsVisible | usingContextMenu | filtersShouldntNavigateWithUpDown;
			if(shouldPerformNavigation){
				if(moveDown){
					if(!usingContextMenu){
						if(filtersShouldntNavigateWithUpDown){
							// The category's lastMenuFilterIndex must be a valid index into
							// currentMenuFilters.
							SetCurrentMenuFilter(currentMenuFilters[category.lastMenuFilterIndex]);
							return;// We're done here; leaving need to update appearances and buttons since this function handles it
						}
						if(currentMenuFilter){// When you hit "down" while focused on a MenuFilter, it stops being the currentMenuFilter and focus moves to the MenuItems section.
							SetCurrentMenuFilter(null);
							MakeCurrentMenuItemShowSelectedBorder(true);
							changeSelectionSoundProfile.PlaySoundEffect();
							__UpdateButtons(usingContextMenu);
							return;// We're done here; leaving need to update appearances and buttons since this function handles it
						}
					}
					bool actionWasChanged;
               // New-game items form a two-by-two grid. Vertical moves swap rows: 0 and 2 trade
               // places, and so do 1 and 3; other indexes stay.
               if(category.IsForNewGame){// Hard-coding value here to switch the navigator x horizontal position since that's all that's needed.
                  MakeCurrentMenuItemFadeOut();
                  int index = category.CurrentSelectedItemIndex;
                  int aIndex = index;
                  switch(index){
                     case 0: aIndex = 2; break;
                     case 1: aIndex = 3; break;
                     case 2: aIndex = 0; break;
                     case 3: aIndex = 1; break;
                  }
                  category.SetSelectedItem(category.Items[aIndex]);
                  actionWasChanged = true;
                  UpdateAppearance();
               }
					else{
                  MakeCurrentMenuItemFadeOut();
                  // Reports whether the selection actually moved; if not, no border or sound
                  // follows.
                  category.SelectNextItem(out actionWasChanged);
					}
					if(actionWasChanged){
						MakeCurrentMenuItemShowSelectedBorder(true);
						changeSelectionSoundProfile.PlaySoundEffect();
						if(usingContextMenu) __UpdateButtons(true);// This is needed because the UpdateAppearances() will update the buttons according to the category rather than the category item which is why we need to do it now after selecting the next item
					}
					return;
				}
				else if(moveUp){
					if(!usingContextMenu){
						// Up while a filter has focus only animates that filter, so focus stays
						// there.
						if(currentMenuFilter){
							currentMenuFilter.AnimateMenuFilter();
							return;
						}
						if(filtersShouldntNavigateWithUpDown){
							SetCurrentMenuFilter(currentMenuFilters[category.lastMenuFilterIndex]);
							return;// We're done here; leaving need to update appearances and buttons since this function handles it
						}
						if(currentMenuFilters.Count > 0){
							MakeCurrentMenuItemFadeOut();
							int index = category.CurrentSelectedItemIndex;
							// Up from the first item jumps focus to a filter when filters exist.
							if(index == 0){
								SetCurrentMenuFilter(currentMenuFilters[category.lastMenuFilterIndex]);
								return;// We're done here; leaving need to update appearances and buttons since this function handles it
							}
						}
					}
					bool actionWasChanged;
               if(category.IsForNewGame){// Hard-coding value here to switch the navigator x horizontal position since that's all that's needed.
                  MakeCurrentMenuItemFadeOut();
                  int index = category.CurrentSelectedItemIndex;
                  int aIndex = index;
                  switch(index){
                     case 0: aIndex = 2; break;
                     case 1: aIndex = 3; break;
                     case 2: aIndex = 0; break;
                     case 3: aIndex = 1; break;
                  }
                  category.SetSelectedItem(category.Items[aIndex]);
                  actionWasChanged = true;
                  UpdateAppearance();
               }
					else{
                  MakeCurrentMenuItemFadeOut();
                  category.SelectPreviousItem(out actionWasChanged);
					}
					if(actionWasChanged){
						MakeCurrentMenuItemShowSelectedBorder(true);
						changeSelectionSoundProfile.PlaySoundEffect();
						if(usingContextMenu) __UpdateButtons(true);// This is needed because the UpdateAppearances() will update the buttons according to the category rather than the category item which is why we need to do it now after selecting the next item
					}
					return;
				}
			}
			// ======      MENU ITEM NAVIGATION DOWN/UP WITH THE MENU BUTTONS ON CONTROLLER AND ARROW KEYS ON KEYBOARD       ======



			// ======      BACK/FORWARD WITH THE MENU BUTTONS ON CONTROLLER       ======
			if(goBack){
				if(usingContextMenu){
					game.contextMenu.HideContextMenu();
					backSoundProfile.PlaySoundEffect();
				}
				else{
					// With no category or no parent, the menu closes with sound. Otherwise it
					// steps back to the parent category.
					if(!category || category.ParentCategory == null){
						SlideDown(true);
					}
					else{
						SetCategoryAndUpdateAppearance(category.ParentCategory, false);
						backSoundProfile.PlaySoundEffect();
					}
				}
				return;
			}
			else if(goForward){
				// The action comes from the focused filter outside the context menu, otherwise
				// from the selected item, otherwise from the category's EmptyAction.
				var aAction = currentMenuFilter && !usingContextMenu ? currentMenuFilter.action : selectedItem ? selectedItem.Action : category.EmptyAction;
				if(aAction != null && aAction.TotalConfirmButtonsToShow == 1 && aAction.ConfirmButtonACanBePressed){// The second check is to make sure we don't read this as being an action with two buttons, one of which being the "A" button. If we checked if it "is 2" then we would still "goForward" if the item had 2 confirm buttons and we only pressed "goForward" which wasn't the intended behaviour.
					if(aAction.PlayConfirmSound) confirmSoundProfile.PlaySoundEffect();
					bool updateCanvasMenuAppearance = aAction.UpdateCanvasMenuAppearanceAfterExecuting;
					if(updateCanvasMenuAppearance && selectedItem && !currentMenuFilter) MakeCurrentMenuItemShowSelectedBorder(false);
					aAction.ExecuteAction();
					if(updateCanvasMenuAppearance) {
						UpdateAppearance();
						if(selectedItem && !currentMenuFilter && aAction.IsChecked) selectedItem.canvasMenuItem.checkmarkScaler.BeginScaling();
					}
				}
            // Returns for single-button actions and for no action. Two-button actions fall
            // through, so the same frame can still handle small A or B.
            if(aAction == null || aAction.TotalConfirmButtonsToShow == 1) return;
			}
			// ======      BACK/FORWARD WITH THE MENU BUTTONS ON CONTROLLER        ======



			// ======      DECREASE/INCREASE WITH THE SMALL A/B CONFIRM BUTTONS ON CONTROLLER       ======
			if(confirmSmallA && !currentMenuFilter){
            if(category.IsForNewGame){// Hard-coding value here to switch the navigator x horizontal position since that's all that's needed.
               MakeCurrentMenuItemFadeOut();
               int index = category.CurrentSelectedItemIndex;
               int aIndex = index;
               switch(index){
                  // Small A steps backward around the two-by-two grid with wrap: 0 to 3, 1 to 0, 2
                  // to 1, 3 to 2.
                  case 0: aIndex = 3; break;
                  case 1: aIndex = 0; break;
                  case 2: aIndex = 1; break;
                  case 3: aIndex = 2; break;
               }
               category.SetSelectedItem(category.Items[aIndex]);
               MakeCurrentMenuItemShowSelectedBorder(true);
               changeSelectionSoundProfile.PlaySoundEffect();
               UpdateAppearance();
            }
            else if(selectedItem){
					var aAction = selectedItem.Action;
					// Small A runs the primary action, and only for actions with two confirm
					// buttons.
					if(aAction.TotalConfirmButtonsToShow == 2 && aAction.ConfirmButtonACanBePressed){
						decreaseSoundProfile.PlaySoundEffect();
						bool updateCanvasMenuAppearance = aAction.UpdateCanvasMenuAppearanceAfterExecuting;
						aAction.ExecuteAction();
						if(updateCanvasMenuAppearance)  UpdateAppearance();
					}
				}
				return;
			}
			else if(confirmSmallB && !currentMenuFilter){
            if(category.IsForNewGame){// Hard-coding value here to switch the navigator x horizontal position since that's all that's needed.
               MakeCurrentMenuItemFadeOut();
               int index = category.CurrentSelectedItemIndex;
               int aIndex = index;
               switch(index){
                  // Small B steps forward with wrap: 0 to 1, 1 to 2, 2 to 3, 3 to 0.
                  case 0: aIndex = 1; break;
                  case 1: aIndex = 2; break;
                  case 2: aIndex = 3; break;
                  case 3: aIndex = 0; break;
               }
               category.SetSelectedItem(category.Items[aIndex]);
               MakeCurrentMenuItemShowSelectedBorder(true);
               changeSelectionSoundProfile.PlaySoundEffect();
               UpdateAppearance();
            }
            else if(selectedItem){
					var aAction = selectedItem.Action;
					if(aAction.TotalConfirmButtonsToShow == 2 && aAction.ConfirmButtonBCanBePressed){
						increaseSoundProfile.PlaySoundEffect();
						aAction.ExecuteAction_Secondary();
						UpdateAppearance();// Called here regardless of "UpdateCanvasMenuAppearanceAfterExecuting" being true because both A and B actions update canvas menu info
					}
				}
				return;
			}
			// ======      DECREASE/INCREASE WITH THE SMALL A/B CONFIRM BUTTONS ON CONTROLLER       ======



			// ======      REFRESH BUTTON       ======
			else if(refresh){
				// Runs whichever action was last assigned to the refresh button by
				// ShowRefreshButtonIfNeeded or __UpdateButtons.
				refreshButton.action.ExecuteAction();
				return;
			}
			// ======      REFRESH BUTTON       ======
			
			// ======      NAVIGATE FILTERS VIA SHOULDER BUTTONS       ======
			else if(currentMenuFilter){
				// Left from the first filter wraps to the last, and right past the last wraps to
				// the first.
				int index = currentMenuFilters.IndexOf(currentMenuFilter);
				if(filters_navigateLeft){
					index--;
					if(index < 0) index = currentMenuFilters.Count - 1;
					SetCurrentMenuFilter(currentMenuFilters[index]);
					return;
				}
				else if(filters_navigateRight){
					index++;
					if(index >= currentMenuFilters.Count) index = 0;
					SetCurrentMenuFilter(currentMenuFilters[index]);
					return;
				}
			}
			// ======      NAVIGATE FILTERS VIA SHOULDER BUTTONS       ======



			// ======		CLICK ON MENU ITEMS AND FILTERS WITH THE MOUSE		=======
			bool mouseGesture = false;
			bool mouseMoveGesture = false;
			Mouse mouse = device.mouse;
			// Nothing below runs while the mouse is hidden, and that includes touch handling.
			if(!mouse.IsVisible) return;
			
         InputDevice inputDevice = CurrentPlayer.InputDevice;
			MouseButton leftMouseButton = mouse.leftButton;
			mouseGesture = leftMouseButton.isDown;
			Vector2 position;
			bool wereDealingWithANormalMouseClick;
			// Three sources in order: a left click, a mouse move, then the first touch. Click and
			// move count as normal mouse input; touch does not. With none of them, the method
			// returns.
			if(mouseGesture){
				position = mouse.position;
				wereDealingWithANormalMouseClick = true;
			}
			else if(mouse.IsVisible && mouse.hasMovedThisFrame){
				position = mouse.position;
				wereDealingWithANormalMouseClick = true;
				mouseMoveGesture = true;
			}
			else{
				mouseGesture = inputDevice && inputDevice.AnyTouchIsDown;// Touch screen support
				if(mouseGesture){
					position = inputDevice.GetFirstTouchPosition();
				}
				else{
					return;// Don't need to do anything because mouse or touch controls are what this section is for
				}
				wereDealingWithANormalMouseClick = false;
			}

			// In the context menu, hovering without clicking is also hit-tested, so selection can
			// follow the pointer.
			if(mouseGesture | usingContextMenu){
				selectedItem = category.SelectedItem;

            CanvasMenuItemPanel panel = _Panel;
				var inputIsInsideMenuItem = false;
				Camera camera = game.hudCamera;
				// Hit tests are done in screen space against each widget's corner points projected
				// through the HUD camera.
				foreach(CanvasMenuItem canvasMenuItem in panel.currentMenuItems){
					Vector3 bottomLeftPoint_onScreen  = camera.WorldToScreenPoint(canvasMenuItem.bottomLeftPoint.position);
					Vector3 topRightPoint_onScreen    = camera.WorldToScreenPoint(canvasMenuItem.topRightPoint.position);

					if(position.IsInsideVectors(bottomLeftPoint_onScreen, topRightPoint_onScreen)){
						inputIsInsideMenuItem = true;

						// If this is a mouseMoveGesture and the item we're hovering over isn't the currently selected item
						if(mouseMoveGesture && canvasMenuItem.categoryItem != selectedItem){
							category.SetSelectedItem(canvasMenuItem.categoryItem);
                     selectedItem = category.SelectedItem;

							if(usingContextMenu){
								game.contextMenu.UpdateMenuItemAppearances();
							}
							MakeCurrentMenuItemShowSelectedBorder(true);
							changeSelectionSoundProfile.PlaySoundEffect();
						}

						// Execution happens for a click or touch in the context menu. Outside it,
						// execution needs a normal-mouse double-click on the already-selected item
						// whose action has one confirm button. && binds tighter than ||, so these
						// are the two alternatives. A dimmed confirm button blocks execution.
						if(usingContextMenu && mouseGesture || wereDealingWithANormalMouseClick && !usingContextMenu && leftMouseButton.isDoubleClick && canvasMenuItem.categoryItem == selectedItem && selectedItem.Action.TotalConfirmButtonsToShow == 1){
							if(!selectedItem.Action.DimConfirmButton){
								confirmSoundProfile.PlaySoundEffect();
								MakeCurrentMenuItemShowSelectedBorder(false);
								selectedItem.Action.ExecuteAction();
								UpdateAppearance();
								
							}
						}
						else{
							// Otherwise, a click on a different item, or on any item while a
							// filter has focus, selects it and clears filter focus.
							bool shouldResetCurrentMenuFilterToNull = !usingContextMenu && currentMenuFilter;
							if(canvasMenuItem.categoryItem != selectedItem | shouldResetCurrentMenuFilterToNull){
								if(shouldResetCurrentMenuFilterToNull) SetCurrentMenuFilter(null);
								MakeCurrentMenuItemFadeOut();
								category.SetSelectedItem(canvasMenuItem.categoryItem);
								UpdateRightPanelAndButtons();
								MakeCurrentMenuItemShowSelectedBorder(true);
								changeSelectionSoundProfile.PlaySoundEffect();
							}
						}
						return;
					}
				}

				// ======		IF WAS NOT HOVERING OVER ANY CATEGORY ITEMS, CHECK IF IT WAS TABS/FILTERS		=======
				if(!inputIsInsideMenuItem){
					if(!usingContextMenu && currentTabGroup){
						foreach(var tab in currentTabs){
							Vector3 bottomLeftPoint_onScreen  = camera.WorldToScreenPoint(tab.bottomLeftPoint.position);
							Vector3 topRightPoint_onScreen    = camera.WorldToScreenPoint(tab.topRightPoint.position);
		
							if(position.IsInsideVectors(bottomLeftPoint_onScreen, topRightPoint_onScreen)){
								// Clicking the active tab only pulses it and plays the sound, then
								// leaves the tab loop and goes on to the filter check. Clicking
								// another tab switches category.
								if(tab.ActiveContainerIsActive){
									tab.scaler.BeginScaling();
									PlayTabSelectSound();
									break;
								}
								else{
									SetCategoryAndUpdateAppearance(tab.profile.childCategory, false);
									PlayTabSelectSound();
								}
								return;
							}
						}
					}

					foreach(var menuFilter in currentMenuFilters){
						if(menuFilter.InputIsInsideMenuFilter(position)){
							// Clicking the focused filter while the context menu is open only
							// closes the menu, and only on a click.
							if(menuFilter == currentMenuFilter && usingContextMenu){
								if(mouseGesture) game.contextMenu.HideContextMenu();
								return;
							}

							if(usingContextMenu){
								game.contextMenu.HideContextMenu();
							}
							else{
								// On the left panel, the selected item's border is hidden at once
								// because focus moves to the filter.
								selectedItem?.canvasMenuItem.selectedBorder.SetState_Hidden();
							}
							SetCurrentMenuFilter(menuFilter);
							menuFilter.action.ExecuteAction();
							__UpdateButtons(true);
							return;
						}
					}
				}

				// If touch/normal mouse gesture was outside of the bounds of any menuItems for the context menu...
				if(usingContextMenu && mouseGesture && !backButton.IsHovered && !confirmButton.IsHovered){
					game.contextMenu.HideContextMenu();
				}
			}
		}
	}

	/// <summary>
	/// Does nothing while fully hidden. Outside the context menu it chooses the right-panel mode:
	/// the selected action's own mode first, then the core-attributes, blessings or journal
	/// categories, else Empty. Buttons are always updated, and OnBecameSelectedAction runs only
	/// when a selected action exists.
	/// </summary>
	public void UpdateRightPanelAndButtons(){
		if(!IsVisibleAtAll) return;

		bool usingContextMenu = game.GameState == db2.gameState_usingContextMenu;
		Action selectedItemAction = null;
		if(!usingContextMenu){
			DisableRightPanelComponents();
			bool categoryIsCoreAttributes = currentCategory is Category_Inventory_CoreAttributes;
			bool categoryIsBlessings = currentCategory is Category_Inventory_Blessings;
			bool categoryIsJournal = currentCategory is Category_Inventory_Journal;

			// The three special categories fill the panel even without a selected item.
			if((currentCategory && currentCategory.SelectedItem) | categoryIsCoreAttributes | categoryIsBlessings | categoryIsJournal){
				RectTransform scrollableContentBottomPoint = rightPanel_scrollableContent_bottomPoint;// Assign the default bottom point
				if(currentCategory.SelectedItem) selectedItemAction = currentCategory.SelectedItem.Action;
            bool showScrollbarIfNeeded = false;
            if(selectedItemAction != null){
               selectedItemAction.PrepRightPanelForMode();
               showScrollbarIfNeeded = selectedItemAction.ShowScrollbarIfNeeded;

               if(selectedItemAction is Action_ViewAboutGame){
                  scrollableContentBottomPoint = aboutContainerBottomPoint;
               }
            }
            else if(categoryIsCoreAttributes){
               PrepRightPanelForMode_CoreAttributes();
               showScrollbarIfNeeded = true;
               
               scrollableContentBottomPoint = coreAttributeContainer.BottomPoint;
            }
            else if(categoryIsBlessings){
               PrepRightPanelForMode_Blessings();
					// Avoids showing the scrollbar for nothing on an empty category.
               if(blessingContainer.cells.Count > 0){
                  showScrollbarIfNeeded = true;
                  scrollableContentBottomPoint = blessingContainer.BottomPoint;
					}
					else{
						// With no blessing cells, the empty message is shown instead, and the
						// scrollbar is hidden below.
						PrepRightPanelForMode_Empty();
					}
            }
            else if(categoryIsJournal){
               PrepRightPanelForMode_Journal();
               showScrollbarIfNeeded = true;

               scrollableContentBottomPoint = journalContainer.BottomPoint;
            }
            // Actions that control the scrollbar themselves are left alone; otherwise it is shown
            // or hidden here.
            if(selectedItemAction == null || !selectedItemAction.ControlsScrollbarExclusively){
               if(showScrollbarIfNeeded) ShowScrollbar(scrollableContentBottomPoint);
               else HideScrollbar();
            }
			}
			else{
				PrepRightPanelForMode_Empty();
			}
		}

		__UpdateButtons(usingContextMenu);

		selectedItemAction?.OnBecameSelectedAction();// By doing it this way, this function is only called when we actually update the canvas menu AND when we have a selected item action (rather than just a category). We also only tap into this function in this location because OnBecameSelectedAction() is the "external event" function for Action's machine.
	}

   /// <summary>
   /// Forces a layout pass first, so the content points the scrollbar measures have their final
   /// positions.
   /// </summary>
   void ShowScrollbar(RectTransform scrollableContentBottomPoint){
		Canvas.ForceUpdateCanvases();		
      rightPanelScrollbar.SetViewportAndContentRectTransforms(rightPanel_viewportMask_topPoint, rightPanel_viewportMask_bottomPoint, rightPanel_scrollableContentContainer, rightPanel_scrollableContent_topPoint, scrollableContentBottomPoint);
      rightPanelScrollbar.SetActiveIfNeeded();
   }
   void HideScrollbar(){
      rightPanelScrollbar.SetInactiveIfNeeded();
   }

	/// <summary>
	/// Main confirm button order: the focused filter's action outside the context menu, then the
	/// selected item's action with one button, or the small A/B pair for two. Next comes the
	/// category's EmptyAction when it has no items; otherwise all three buttons are hidden. The
	/// refresh button shows when the category or the item's action asks for it.
	/// </summary>
	public void __UpdateButtons(bool usingContextMenu){
		// The category that is used to select "menus_goBack" from the Merchant would be the actual merchant tab group child category (discounting context menu category), so check for the context menu state first and use that one for the rest of the input elements if it is in the context menu state!
		//									======		SO, FOR THE 'gameState_usingContextMenu' STATE, WE SHOULD PERFORM DIFFERENT LOGIC! =====
		Category category = _Category;
		if(category){
			bool shouldShowRefreshButton = category.ShowRefreshButton;
			if(currentMenuFilter && !usingContextMenu){
				var aAction = currentMenuFilter.action;
				confirmButton.UpdateButton(currentPlayer, currentPlayer.menusGoForward, aAction.ConfirmText, aAction);
				confirmButton_smallA.SetInactiveIfNeeded();
				confirmButton_smallB.SetInactiveIfNeeded();
			}
			else{
				var selectedItem = category.SelectedItem;
				CategoryItem categoryItem = selectedItem as CategoryItem;
				var aAction = categoryItem?.Action;
				if(categoryItem && aAction.TotalConfirmButtonsToShow == 1){
					confirmButton.UpdateButton(currentPlayer, currentPlayer.menusGoForward, aAction.ConfirmText, aAction);
					confirmButton_smallA.SetInactiveIfNeeded();
               confirmButton_smallB.SetInactiveIfNeeded();
            }
			   else if(categoryItem && aAction.TotalConfirmButtonsToShow == 2){
					confirmButton.SetInactiveIfNeeded();
               confirmButton_smallA.UpdateButton(currentPlayer, currentPlayer.menusConfirm_smallA, aAction.ConfirmText, aAction);
               confirmButton_smallB.UpdateButton(currentPlayer, currentPlayer.menusConfirm_smallB, aAction.ConfirmText_Secondary, aAction);
			   }
				else if(category.Items.Count == 0 && category.EmptyAction != null){
               confirmButton.UpdateButton(currentPlayer, currentPlayer.menusGoForward, category.EmptyAction.ConfirmText, category.EmptyAction);
					confirmButton_smallA.SetInactiveIfNeeded();
               confirmButton_smallB.SetInactiveIfNeeded();
				}
				else{
					confirmButton.SetInactiveIfNeeded();
					confirmButton_smallA.SetInactiveIfNeeded();
               confirmButton_smallB.SetInactiveIfNeeded();
				}

				if(categoryItem && aAction.ShowRefreshButton){
					Action refreshButtonAction = aAction.RefreshButtonAction;
					refreshButton.UpdateButton(currentPlayer, currentPlayer.menus_refresh, aAction.RefreshButtonText, refreshButtonAction);
					refreshButton.action = refreshButtonAction;
					refreshButton.SetActiveIfNeeded();
					shouldShowRefreshButton = true;
				}
			}

			if(!shouldShowRefreshButton){
				refreshButton.SetInactiveIfNeeded();
			}

			// ======      POTENTIALLY UPDATE UI FOR BACK BUTTON		=======
			string backButtonString = usingContextMenu ? GetString("Menus_Cancel") : category.BackString;
			backButton.UpdateButton(currentPlayer, currentPlayer.menusGoBack, backButtonString, null);
		}
	}

	/// <summary>
	/// The arrow glyphs get only the colour tag. Any other text is also wrapped in square brackets,
	/// so "E" becomes a coloured "[E]".
	/// </summary>
	public static string WrapStringWithKeyboardBrackets(string theString){
		if(theString == "◀" || theString == "▶") return New.StringBuilder("<color=#ddac00>").Add(theString).Add("</color>").ToString();
		return New.StringBuilder("<color=#ddac00>[").Add(theString).Add("]</color>").ToString();
	}

	/// <summary>
	/// Only schedules the comparison hide; LateUpdate carries it out.
	/// </summary>
	public void DisableRightPanelComponents(){
		rightPanelDescriptionText.SetInactiveIfNeeded();
		needToDisableModifierUIGroupContainer = true;
	}

	/// <summary>
	/// Projects the left panel's corner points to screen space and tests the mouse against them.
	/// Returns false while the mouse is hidden.
	/// </summary>
	public bool MouseIsInsideMenuItemPanel{
		get{
			Mouse mouse = device.mouse;
			if(mouse.IsVisible){

				Camera camera = game.hudCamera;
				Vector2 leftPanelBottomLeftPointScreen = camera.WorldToScreenPoint(leftPanelBottomLeftPoint.position);// Bottom
				Vector2 leftPanelTopRightPointScreen = camera.WorldToScreenPoint(leftPanelTopRightPoint.position);// Top

				return mouse.position.IsInsideVectors(leftPanelBottomLeftPointScreen, leftPanelTopRightPointScreen);
			}
			return false;
		}
	}
	void _DisableComparisonModifierUIGroupContainer(){
		comparison_modifierUIGroupContainer.SetInactiveIfNeeded();
	}

	/// <summary>
	/// Runs the deferred refresh once, applies any pending comparison hide, then clears every input
	/// flag and the toggle guard so the next frame starts clean.
	/// </summary>
	void LateUpdate(){
		if(_needToUpdateAppearance){
			_needToUpdateAppearance = false;
			UpdateAppearance();
		}

		if(needToDisableModifierUIGroupContainer){
			_DisableComparisonModifierUIGroupContainer();
		}

		// Bools
		tabNext = false;
		tabPrevious = false;
		moveUp = false;
		moveDown = false;
		goBack = false;
		goForward = false;
		confirmSmallA = false;
		confirmSmallB = false;
		refresh = false;
		filters_navigateLeft = false;
		filters_navigateRight = false;
		hasBeenToggledThisFrame = false;
	}

	   /// <summary>
	   /// A null item forgets the last NetID and schedules a hide. The same NetID, compared by
	   /// ushortValue, just shows the existing content again. Otherwise the group is rebuilt for
	   /// the equipped item with no further comparison and positioned for it.
	   /// </summary>
	   public void ShowItemComparison(InventoryItemStruct equippedItemStruct){
         if(equippedItemStruct == null){
            lastItemNetIDShownForComparison = NetID.zero;
            comparison_show = false;

            needToDisableModifierUIGroupContainer = true;

            return;
         }
         needToDisableModifierUIGroupContainer = false;

         if(lastItemNetIDShownForComparison.ushortValue == equippedItemStruct.netID.ushortValue){
            comparison_modifierUIGroupContainer.SetActiveIfNeeded();
            return;
         }
         lastItemNetIDShownForComparison = equippedItemStruct.netID;
         comparison_show = true;

         var mod = comparison_modifierUIGroup;
         mod.HardResetModifierUIGroup();
         bool isForBuyback = false;

         comparison_modifierUIGroupContainer.SetActiveIfNeeded();
         Creature creature = null;
         mod.ProcessInventoryItemStruct(equippedItemStruct, null, InventoryActionIntention.SelfManaging, ForceBool.Inherit, isForBuyback, creature, ModifierUIView.Full);

         mod.PositionOntoCanvasMenuForComparison(equippedItemStruct);
      }

      /// <summary>Equipped items can't be passed as an argument here since the creature param is just on the creature we are purchasing from so you're just comparing an unequipped item, which should always be Common rarity.</summary>
      public void OnCreaturePurchasedSomething(Creature creature, InventoryItemStruct itemStruct){
         // Acts only while active and on a merchant buy or buyback category. It finds the entry by
         // reference to the same item struct and may remove it. Menu items are rebuilt only if the
         // entry was removed; otherwise the category is refreshed without a rebuild. It stops at
         // the first match.
         if(!IsActive) return;
		   
         if(currentCategory == game.category_merchant_buyFromMerchant || currentCategory == game.category_merchant_buybackFromMerchant){
            foreach(var item in currentCategory.Items){
               if(item.Action.InventoryItemStruct == itemStruct){
                  bool updateMenuItemsToo;
                  if(itemStruct.ShouldBeRemovedFromCanvasMenuAfterBeingPurchasedFromMerchant){
                     currentCategory.RemoveSingleCategoryItem(item);
                     updateMenuItemsToo = true;
                  }
						else{
                     updateMenuItemsToo = false;
						}
                  SetCategoryAndUpdateAppearance(currentCategory, forceRebuildMenuItems: updateMenuItemsToo);
                  return;
               }
            }
         }
      }

      /// <summary>Equipped items can't be passed as an argument here since the creature param is just on the creature we are purchasing from so you're just comparing an unequipped item, which should always be Common rarity.</summary>
      public void OnCreatureSoldSomething(Creature creature, InventoryItemStruct itemStruct){
         // Acts only while active. On the sell category it matches the sold struct, may remove it,
         // then refreshes. Online, while the buy category is shown, it forces a rebuild instead.
         if(!IsActive) return;
		   
         var sellCategory = game.category_merchant_sellToMerchant;
         if(CurrentCategory == sellCategory){
            foreach(var item in sellCategory.Items){
               if(item.Action.InventoryItemStruct == itemStruct){
                  bool updateMenuItemsToo;
                  if(itemStruct.ShouldBeRemovedFromCanvasMenuAfterBeingSoldToMerchant){
                     sellCategory.RemoveSingleCategoryItem(item);
                     updateMenuItemsToo = true;
                  }
						else{
							updateMenuItemsToo = false;
						}
						SetCategoryAndUpdateAppearance(sellCategory, forceRebuildMenuItems: updateMenuItemsToo);// This immediately updates the canvas menu category so as to not show the item absolutely everywhere in the UI
                  return;
               }
            }
         }
			else if(device.IsOnline && CurrentCategory == game.category_merchant_buyFromMerchant){
				bool forceRebuildMenuItems = true;// Makes it so that the blue "sold" tag appears in the Merchant's category since we should actually add a tag.
				SetCategoryAndUpdateAppearance(CurrentCategory, forceRebuildMenuItems);// This immediately updates the canvas menu category so as to not show the item absolutely everywhere in the UI
			}
      }

		/// <summary>
		/// The current category's selected item, or null when no category is set.
		/// </summary>
		public CategoryItem CurrentCategoryItem{
			get{
				Category cat = CurrentCategory;
				if(!cat) return null;
				return cat.SelectedItem;
			}
		}

		public Player CurrentPlayer{
			get{
				return currentPlayer;// Use a null check before using this from outside of this class.
			}
		}
		/// <summary>
		/// Sets the player and refreshes the group title and tab glyphs, which depend on the
		/// player's device.
		/// </summary>
		void _SetCurrentPlayer(Player newPlayer){
			currentPlayer = newPlayer;
			UpdateTabGroupTitle();// Otherwise, Tab Group Title won't update until a category with a Tab is shown...
			UpdateTabNavigationGlyphs();// Otherwise, Tab glyphs won't update until a category with a Tab is shown...
		}
		/// <summary>
		/// Inventory categories are marked dirty only when the player actually changes.
		/// </summary>
		public void SetPlayer(Player newPlayer){
			if(newPlayer != currentPlayer){
				DirtyInventoryCategories();// Makes it so that when they move from weapon to the next weapon, when they open inventory, it will start with showing their current weapon at the top - this also happens for armors. Previously you would have to hit "refresh."
				_SetCurrentPlayer(newPlayer);
			}
		}
		/// <summary>
		/// Marks eight inventory categories and the blessing container as dirty.
		/// </summary>
		public void DirtyInventoryCategories(){
			game.category_inventoryWeapons.isDirty =									true;
			game.category_inventory_skills.isDirty =									true;
			game.category_inventory_coreAttributes.isDirty =							true;
			game.category_inventory_otherItems.isDirty =								true;
			game.category_inventory_runes.isDirty =									true;
			game.category_inventory_potions.isDirty =									true;
			game.category_inventory_shields.isDirty =									true;
			game.category_inventory_journal.isDirty =									true;
	      if(blessingContainer) blessingContainer.isDirty =							true;
		}

		/// <summary>
		/// Excludes SlidingOut, so SlideDown does nothing during a slide-out while SlideUp may
		/// start again.
		/// </summary>
		public bool IsActive{
			get{return state == CanvasMenuState.SlidingIn || state == CanvasMenuState.Showing;}
		}

		/// <summary>
		/// True in every state but Null, including while sliding out.
		/// </summary>
		public bool IsVisibleAtAll{get{return state != CanvasMenuState.Null;}}
		public bool IsCompletelyHidden{get{return !IsVisibleAtAll;}}
}}
