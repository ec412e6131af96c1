/*
 * Drives a modal overlay panel in which one player picks a level-up reward at a demon statue, a
 * starting weapon at a weapon rack, or a new body at a magic mirror. BeginShowingForPlayer stores
 * the player and source object in the quasi-modal game state and pushes that state. It then hides
 * every mode-specific element and shows and fills only those of the chosen mode. While the state
 * is on the stack, ProcessInputForPlayer moves the selection through SetCurrentIcon or
 * SetWeaponActionIndex, which refill the bottom texts and the locked-entry panel. Confirming or
 * cancelling ends in CloseQuasiModalCanvas, which pops the state and hides the canvas. Offline,
 * rewards and body changes are applied locally; online they are sent to the server as messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	///Remember that this canvas also serves as the one used for the weapon rack. Keep that in mind when naming stuff.
	public class QuasiModalCanvas : TallowBehaviour
    {
    // Variables
        //================================================================================
        [Header("Quasi Modal Canvas")]
        public RectTransform mainPanel;
        /// <summary>
        /// Reward icons for the demon statue, in reward order. The position of an icon in this list
        /// is the index into the reward set's rewards array, and that position is also the byte
        /// sent to the server on confirm. The third icon is appended or removed at runtime
        /// depending on how many rewards are offered.
        /// </summary>
        public List<InputDeviceAssignerPlayerIcon> demonStatueIcons = new List<InputDeviceAssignerPlayerIcon>();
        /// <summary>
        /// Stays empty until the magic mirror is first opened; after that it holds one cloned icon
        /// per selectable creature body and is reused on later openings.
        /// </summary>
        public List<InputDeviceAssignerPlayerIcon> magicMirrorIcons = new List<InputDeviceAssignerPlayerIcon>();
        public ParticleSystem levelUpTitleSparkles;
        public GameObject iconsContainer;
        public float duration;
        //
        public Text topTitle_visible; //Not a ghost text.
        public Text topSubtitle;
        public Button button_cancel;
        public Button button_confirm;
        //
        [Header("Couch Co-op Player Stuff")]
        public Text topText_playerName;
        public Image playerNameTop_leftLine;
        public Image playerNameTop_rightLine;
        public Bevel playerNameTop_bevel;
        public SoftShadow playerNameTop_softShadow;
        public BetterOutline playerNameTop_betterOutline;
        public Image playerNameTop_extraStreakGlow;
        public GameObject couchCoopFadedOverlayContainer;
        public Image couchCoopOverlayDiagonalLines;
        //
        [Header("UI Scaling - Points")]
        public Transform uiScalingPoint_top;
        public Transform uiScalingPoint_bottom_mainPanel;
        public Transform uiScalingPoint_bottom_underPanel;
        //
        [Header("Demon Statue Stuff")]
        public Image demonStatueRewardBottomGlow;
        /// <summary>
        /// The optional third reward slot. BeginShowingForPlayer keeps it at the end of
        /// demonStatueIcons only when three rewards are shown, so index-based navigation never
        /// lands on a hidden icon.
        /// </summary>
        public InputDeviceAssignerPlayerIcon demonStatue_thirdIcon;
        //
        [Header("Bonus Reward")]
        public GameObject bonusReward_container;
        public Text bonusReward_text_title;
        public Text bonusReward_text_description;
        public Image bonusReward_fancyBackground;
        public Image bonusReward_border;
        public Image bonusReward_diamond1;
        public Image bonusReward_diamond2;
        public Image bonusReward_titleLine1;
        public Image bonusReward_titleLine2;
        public Color bonusReward_titleColor_available;
        public Color bonusReward_titleColor_unavailable;
        public Color bonusReward_descriptionColor_available;
        public Color bonusReward_descriptionColor_unavailable;
        public Color bonusReward_titleLineColor_available;
        public Color bonusReward_titleLineColor_unavailable;
        public Color bonusReward_diamondColor_available;
        public Color bonusReward_diamondColor_unavailable;
        public Color bonusReward_borderColor_available;
        public Color bonusReward_borderColor_unavailable;
        public Color bonusReward_fancyBackgroundColor_available;
        public Color bonusReward_fancyBackgroundColor_unavailable;
        //
        [Header("Bottom Group")]
        /// The RectTransform for the <see cref="Text"/> in the middle of the panel.
        public RectTransform bottomGroupRectTransform;
        public Text bottomTitle;
        public Scaler bottomTitleScaler;
        public Text bottomDescription;
        //
        [Header("Sounds")]
        public SoundEffectProfile openSound;
        public SoundEffectProfile closeSound;
        public SoundEffectProfile rewardSound;
        //
        [Header("Underneath Progression Bar")]
        /// Requirement stuff at the bottom. Includes padlock, sentence, progression bar, etc. visible if the character is locked.
        public RectTransform underneathPanel;
        public Text underneathText;
        public ProgressBar underneathProgressBar;
        //
        /// The heights of <see cref="mainPanel"/>.
        private const float PanelHeight_Default = 400f;
        /// <summary>
        /// Each panel height pairs with a bottom-group position: the default and mirror heights use
        /// the y of 316, and the bonus height uses the y of 378.
        /// </summary>
        private const float PanelHeight_MagicMirror = 422f;
        private const float PanelHeight_DemonStatueWithBonus = 456f;
        //
        [Header("Icon Border Colors")]
        public Color iconBorderColor_blue;
        public Color iconBorderColor_red;
        //
        [Header("Weapon Rack Stuff")]
        public TouchArea touchArea_arrowLeft;
        public TouchArea touchArea_arrowRight;
        public Transform containerForFakeWeaponObjects;
        public Scaler mainFakeWeaponObjectScaler;
        public QuasiModalFakeIconContainer[] fakeIconContainers;
        //
        /// Number of icons per row in the magic mirror.
        private const int MagicMirror_IconsPerRow = 5;
        //
        [Header("Magic Mirror Stuff")]
        public GameObject magicMirrorContainer;
        public GridLayoutGroup magicMirrorGridLayoutGroup;
        /// <summary>
        /// Template that each mirror icon is cloned from, under the template's own parent. It is
        /// hidden once the clones exist.
        /// </summary>
        public InputDeviceAssignerPlayerIcon magicMirrorIconPrefab;
        /// <summary>
        /// One slot per fake icon container, filled by AssignFakeIconToContainer. A slot holds the
        /// FakeIcon currently parented to that container, so ReturnFakeIcons can hide it before the
        /// carousel is rebuilt.
        /// </summary>
        public FakeIcon[] currentFakeIcons; //For weapon selection
        /// <summary>
        /// The selected icon, shared by the demon statue and magic mirror modes. The weapon rack
        /// does not use it and tracks its selection in currentWeaponActionIndex instead.
        /// </summary>
        public InputDeviceAssignerPlayerIcon currentIcon;
        /// <summary>
        /// Index into startingWeaponActions. SetWeaponActionIndex always wraps it into 0..Count-1
        /// before use.
        /// </summary>
        public int currentWeaponActionIndex;
        /// <summary>
        /// Filled in parallel with startingWeaponFakeIcons by PopulateStartingWeaponActions. The
        /// same index refers to the same character class in both lists.
        /// </summary>
        public List<Action_SelectStartingWeapon> startingWeaponActions = new List<Action_SelectStartingWeapon>();
        public List<FakeIcon> startingWeaponFakeIcons = new List<FakeIcon>();
        /// <summary>
        /// Lookup from a fake icon's id to its instantiated FakeIcon. PopulateStartingWeaponActions
        /// logs an error and stops adding when two classes yield the same id.
        /// </summary>
        public Dictionary<FakeIconID, FakeIcon> dict_fakeIconIDs_fakeIcons = new Dictionary<FakeIconID, FakeIcon>();
        public Color weaponRackBottomDescriptionColor;
        public SoundEffectProfile weaponRack_swapSound;
        public const bool WarpCameraWhenClosingMagicMirror = false;
        //
        [Header("Assigned @ Runtime")]
        public Timer timer = new Timer();
        /// <summary>
        /// Captured when the mirror opens. CancelAndClose puts this body back, undoing any bodies
        /// previewed while browsing.
        /// </summary>
        public CreatureBodyID origCreatureBodyID; /// The ID of the creature's original body while they're choosing a new one.
        public Vector2 originalCreatureCenterPosition;
        //
        //================================================================================
    // Constants
        //================================================================================
        private const float UnderneathHeight_Size1 = 87f;
        /// <summary>
        /// Used for the underneath panel when its text wraps onto a second line;
        /// UnderneathHeight_Size1 covers a single line. ShowUnderneathPanel picks between the two.
        /// </summary>
        private const float UnderneathHeight_Size2 = 104f;
        //
    // Methods.
        //================================================================================
        private void SetBonusRewardPanelColor(bool bonusIsAvailable)
        {
            // Both branches set the same eight graphics, switching between the available and
            // unavailable color sets. The panel therefore looks the same whichever state it was
            // last in.
            if (bonusIsAvailable)
            {
                bonusReward_text_title.color = bonusReward_titleColor_available;
                bonusReward_text_description.color = bonusReward_descriptionColor_available;
                bonusReward_fancyBackground.color = bonusReward_fancyBackgroundColor_available;
                bonusReward_border.color = bonusReward_borderColor_available;
                bonusReward_diamond1.color = bonusReward_diamondColor_available;
                bonusReward_diamond2.color = bonusReward_diamondColor_available;
                bonusReward_titleLine1.color = bonusReward_titleLineColor_available;
                bonusReward_titleLine2.color = bonusReward_titleLineColor_available;
            }
            else
            {
                bonusReward_text_title.color = bonusReward_titleColor_unavailable;
                bonusReward_text_description.color = bonusReward_descriptionColor_unavailable;
                bonusReward_fancyBackground.color = bonusReward_fancyBackgroundColor_unavailable;
                bonusReward_border.color = bonusReward_borderColor_unavailable;
                bonusReward_diamond1.color = bonusReward_diamondColor_unavailable;
                bonusReward_diamond2.color = bonusReward_diamondColor_unavailable;
                bonusReward_titleLine1.color = bonusReward_titleLineColor_unavailable;
                bonusReward_titleLine2.color = bonusReward_titleLineColor_unavailable;
            }
        }
        //
        private void SetBottomGroupRectTransform_Default()
        {
            // Paired with PanelHeight_Default and PanelHeight_MagicMirror. The bonus layout moves
            // the group down to 378 to make room for the bonus reward box.
            bottomGroupRectTransform.anchoredPosition = new Vector2(0f, 316f);
        }
        private void SetBottomGroupRectTransform_DemonStatueWithBonus()
        {
            bottomGroupRectTransform.anchoredPosition = new Vector2(0f, 378f);
        }
        //
        //================================================================================
        private void Update()
        {
            // Runs every frame while the canvas is active. It closes the canvas as soon as the
            // owning player's creature is gone, has no body or is no longer alive, so the modal
            // never stays open over a dead player.
            Creature player = db2.gameState_usingQuasiModalCanvas.Player?.creature;
            if (!player || !player.body || !player.creatureStruct.IsAlive)
                CloseQuasiModalCanvas();
        }
        //
        /// <summary>
        /// For setting the size and y-pos of <see cref="mainPanel"/>.
        /// </summary>
        private void SetPanelHeight(float newHeight)
        {
            // Only the height of mainPanel changes; the width set in BeginShowingForPlayer is
            // kept. The sizeDelta is copied, edited and assigned back because a Vector2 property
            // can't be changed in place.
            Vector2 size = mainPanel.sizeDelta;
            size.y = newHeight;
            mainPanel.sizeDelta = size;
        }
        //
        public void PopulateStartingWeaponActions()
        {
            // Builds one selection action and one instantiated fake weapon icon per
            // player-selectable class, both in class order. The icons start hidden at the
            // container origin, and SetWeaponActionIndex later parents them into the five carousel
            // slots. Appending to the lists means a second call would add duplicates, and the
            // dictionary check would then log an error and stop at the first class.
            foreach (CharacterClass charaClass in db.characterClasses)
            {
                if (!charaClass.canBeSelectedByPlayer) continue;
                
                startingWeaponActions.Add(new Action_SelectStartingWeapon(charaClass));
                FakeIcon fakeIcon = Instantiate(charaClass.Pair.rightPanelFakeIcon, containerForFakeWeaponObjects);
                
                fakeIcon.transform.localPosition = Vector3.zero;
                fakeIcon.SetInactiveIfNeeded();
                
                startingWeaponFakeIcons.Add(fakeIcon);
                // The icon is added to startingWeaponFakeIcons before this check. On a duplicate
                // id the loop stops, so the two lists stay the same length, but the dictionary
                // lacks that last icon.
                if (dict_fakeIconIDs_fakeIcons.ContainsKey(fakeIcon.id))
                {
                    Debug.LogError("ERROR: fakeIcon.id " + fakeIcon.id + " has already been added. current characterClass is " + charaClass.gameObject.name);
                    break;
                }
                
                dict_fakeIconIDs_fakeIcons.Add(fakeIcon.id, fakeIcon);

            }
            // Five slots, matching the five fakeIconContainers used by the weapon rack carousel.
            currentFakeIcons = new FakeIcon[MagicMirror_IconsPerRow];
        }
        //
        public void BeginShowingForPlayer(Player player, DemonStatue demonStatue, RewardSet rewardSet, WeaponRack weaponRack, MagicMirror magicMirror)
        {
            // The reset goes first: every optional element is hidden here and in the block after
            // the state push. Each mode branch then reactivates only what it needs, so nothing
            // left over from the previous mode (padlock, underneath panel, icons, mirror grid,
            // bonus box) stays visible.
            button_confirm.padlock.SetInactiveIfNeeded();
            underneathPanel.SetInactiveIfNeeded();
            game.bigRoomName.HideImmediately();
            //
            openSound.PlaySoundEffect();
            // The player and source objects must be stored before anything below reads gameState.
            // SetCurrentIcon, ResetConfirmButtonForWeaponRack and ShowUnderneathPanel all read
            // gameState.Player and the mode flags.
            gameState.SetQuasiModalVars(player, demonStatue, weaponRack, magicMirror);
            gameState.AddToStack();
            //
            levelUpTitleSparkles.SetInactiveIfNeeded();
            iconsContainer.SetInactiveIfNeeded();
            containerForFakeWeaponObjects.SetInactiveIfNeeded();
            magicMirrorContainer.SetInactiveIfNeeded();
            bonusReward_container.SetInactiveIfNeeded();
            demonStatueRewardBottomGlow.SetInactiveIfNeeded();
            //
            //Determine panel width.
            float languageWidthOverride = game.CurrentLanguage.quasiModalWidthOverride;
            float width = languageWidthOverride > 0f ? languageWidthOverride : 540f;
            //
            var sizeDelta = mainPanel.sizeDelta;
            // The width is 540 unless the current language gives a positive override. The relayout
            // below runs only when the width actually changes, so reopening in the same language
            // skips the container repositioning and the forced canvas update.
            if (sizeDelta.x != width)
            {
                sizeDelta.x = width;
                // After resizing, the five fake icon containers get new x positions from one of
                // two spacing sets chosen by the width. Canvas.ForceUpdateCanvases then applies
                // the layout at once.
                mainPanel.sizeDelta = sizeDelta;

                //Set icon container local positions.
                const short i_540 = -215,
                    ii_540 = -124,
                    c_540 = 0,
                    iv_540 = 124,
                    v_540 = 215,
                    //
                    i_532 = -190,
                    ii_532 = -113,
                    c_532 = 0,
                    iv_532 = 113,
                    v_532 = 190;
                //
                short[] icons =
                width == 590f ?
                new short[] { i_540, ii_540, c_540, iv_540, v_540 } :
                new short[] { i_532, ii_532, c_532, iv_532, v_532 };
                //
                for (int i = 0; i < 5; i++)
                    fakeIconContainers[i].SetLocalPositionX(icons[i]);
                //
                Canvas.ForceUpdateCanvases();
            }
            //
            //Couch co-op title.
            if (game.TotalHumanPlayers > 1)
            {
                // The name banner appears only with more than one human player. Its colors come
                // from that player's couch co-op profile.
                topText_playerName.text = player.Name;
                CouchCoopPlayerProfile ccProfile = player.CouchCoopProfile;
                topText_playerName.color = ccProfile.quasiModalNameColor;
                //
                Color lineColor = ccProfile.quasiModalLineColor;
                playerNameTop_leftLine.color = lineColor;
                playerNameTop_rightLine.color = lineColor;
                //
                float alpha = playerNameTop_bevel.highlightColor.a;
                Color shadowColor = ccProfile.quasiModalNameOutlineColor;
                shadowColor.a = alpha;
                playerNameTop_bevel.highlightColor = shadowColor;
                playerNameTop_bevel.shadowColor = shadowColor;
                //
                alpha = playerNameTop_softShadow.effectColor.a;
                shadowColor = ccProfile.quasiModalNameOutlineColor;
                shadowColor.a = alpha;
                playerNameTop_softShadow.effectColor = shadowColor;
                //
                alpha = playerNameTop_betterOutline.effectColor.a;
                shadowColor = ccProfile.quasiModalNameOutlineColor;
                shadowColor.a = alpha;
                playerNameTop_betterOutline.effectColor = shadowColor;
                //
                playerNameTop_extraStreakGlow.color = ccProfile.quasiModalExtraStreakGlowColor;
                //
                topText_playerName.SetActiveIfNeeded();
                playerNameTop_extraStreakGlow.SetActiveIfNeeded();
                //
                if (demonStatue && device.IsOffline)
                {
                    couchCoopOverlayDiagonalLines.color = ccProfile.quasiModalDiagonalColor;
                    couchCoopFadedOverlayContainer.SetActiveIfNeeded();
                }
                else
                    couchCoopFadedOverlayContainer.SetInactiveIfNeeded();
            }
            else
            {
                topText_playerName.SetInactiveIfNeeded();
                playerNameTop_extraStreakGlow.SetInactiveIfNeeded();
                couchCoopFadedOverlayContainer.SetInactiveIfNeeded();
            }
            //
            originalCreatureCenterPosition = player.creature.body.centerPoint.position;
            //
            bool mainPanelUsesSmallerSize = false;
            // Modes are tested in a fixed order: demon statue, then weapon rack, then magic
            // mirror. If several source objects are passed, only the first one present is shown.
            if (demonStatue)
            {
                if (rewardSet.OffersBonus)
                {
                    SetBottomGroupRectTransform_DemonStatueWithBonus();
                    SetPanelHeight(PanelHeight_DemonStatueWithBonus);
                    bonusReward_text_title.text = GetString("LevelUp_BonusReward");
                    // When this flag is true, EnsurePanelIsVisible uses the under-panel bottom
                    // point instead of the main-panel one. The demon statue with a bonus, the
                    // weapon rack and the magic mirror set it; a demon statue without a bonus does
                    // not.
                    mainPanelUsesSmallerSize = true;
                }
                else
                {
                    SetBottomGroupRectTransform_Default();
                    SetPanelHeight(PanelHeight_Default);
                }

                levelUpTitleSparkles.SetActiveIfNeeded();
                SetArrowsActive(false);
                //
                // "LEVEL UP" instead of "STATUE"
                topTitle_visible.text = GetString("COMMON_LevelUp").ToUpper();
                //
                bottomDescription.color = Color.white;
                //
                topSubtitle.text = "#".Replace("#", GetString("LevelUp_SelectYourRewardForReachingLevelX"))
                    .Replace("[x]", rewardSet.creatureLevel.ToString())
                    .Replace("[color_start]", "<color=#eabf74>")
                    .Replace("[color_stop]", "</color>");
                // The value is limited to 2 or 3. A reward set whose rewards array has 4 entries
                // (the last being the bonus) still shows only 3 icons.
                int numberOfPotentialRewards = Mathf.Clamp(rewardSet.rewards.Length, 2, 3);
                //
                if (numberOfPotentialRewards == 3)
                {
                    demonStatue_thirdIcon.SetActiveIfNeeded();
                    // The Contains check keeps the third icon from being appended twice across
                    // reopenings. Remove is a no-op when it is already absent.
                    if (!demonStatueIcons.Contains(demonStatue_thirdIcon))
                        demonStatueIcons.Add(demonStatue_thirdIcon);
                }
                else
                {
                    demonStatue_thirdIcon.SetInactiveIfNeeded();
                    demonStatueIcons.Remove(demonStatue_thirdIcon);
                }
                //
                for (int i = 0; i < numberOfPotentialRewards; i++)
                {
                    // Icon i gets reward i. Only the icon whose index equals bonusIndex also gets
                    // rewards[3] as its bonus; the others get null. For example, with bonusIndex
                    // 1, only the second icon carries the bonus.
                    InputDeviceAssignerPlayerIcon icon = demonStatueIcons[i];
                    icon.reward = rewardSet.rewards[i];
                    icon.bonusReward = rewardSet.bonusIndex == i ? rewardSet.rewards[3] : null;
                }
                // The first icon is selected on every opening. SetCurrentIcon fills the bottom
                // texts, the bonus panel and the glows for it.
                SetCurrentIcon(demonStatueIcons[0]);
                button_confirm.UpdateButton(player, player.menusGoForward, GetString("COMMON_Acquire"));
                iconsContainer.SetActiveIfNeeded();
                //
                //Show/hide the bonus star on each Icon.
                if (rewardSet.OffersBonus)
                {
                    bonusReward_container.SetActive(true);
                    demonStatueRewardBottomGlow.gameObject.SetActive(true);

                    // The bonus star shows only on the icon at bonusIndex. Without a bonus, every
                    // icon in the list has its star cleared, so none remain from a previous
                    // opening.
                    for (sbyte i = 0; i < numberOfPotentialRewards; i++)
                    {
                        bool showBonusStar = i == rewardSet.bonusIndex;
                        demonStatueIcons[i].ShowBonusStar(showBonusStar);
                    }
                }
                else
                {
                    foreach (InputDeviceAssignerPlayerIcon iconLoop in demonStatueIcons)
                        iconLoop.ShowBonusStar(false);
                }
            }
            else if (weaponRack)
            {
                SetBottomGroupRectTransform_Default();
                SetPanelHeight(PanelHeight_Default);
                SetArrowsActive(true);
                topTitle_visible.text = GetString("Interactable_WeaponSelect").ToUpper();
                topSubtitle.text = GetString("Interactable_WeaponSelect_Description");
                //
                bottomDescription.color = weaponRackBottomDescriptionColor;
                //
                //Start at the first weapon for initialization.
                SetWeaponActionIndex(0);
                //
                CharacterClass currentClass = player.creature.creatureStruct.characterClass;
                for (int i = 0; i < startingWeaponActions.Count; i++)
                {
                    Action_SelectStartingWeapon loop = startingWeaponActions[i];
                    if (loop.characterClass == currentClass)
                    {
                        currentWeaponActionIndex = i;
                        break;
                    }
                }
                SetWeaponActionIndex(currentWeaponActionIndex);
                ResetConfirmButtonForWeaponRack();
                //
                containerForFakeWeaponObjects.SetActiveIfNeeded();
                mainPanelUsesSmallerSize = true;
            }
            else if (magicMirror)
            {
                SetBottomGroupRectTransform_Default();
                SetPanelHeight(PanelHeight_MagicMirror);
                //
                origCreatureBodyID = player.creature.body.id;
                SetArrowsActive(false);
                //
                topTitle_visible.text = GetString("Interactable_CharacterSelect").ToUpper();
                topSubtitle.text = GetString("Interactable_CharacterSelect_Description");
                //
                bottomTitle.color = Color.white;
                bottomDescription.color = weaponRackBottomDescriptionColor;
                //
                if (magicMirrorIcons.Count == 0)
                {
                    foreach (CreatureBody body in db.creatureBodies)
                    {
                        if (body.canBeChosenDuringGameSetup)
                        {
                            InputDeviceAssignerPlayerIcon magicMirrorIcon = Instantiate(magicMirrorIconPrefab, magicMirrorIconPrefab.transform.parent);
                            magicMirrorIcon.magicMirrorAvatar.sprite = body.profile.squarePortrait;
                            magicMirrorIcon.creatureBodyProfile = body.profile;
                            magicMirrorIcon.SetActiveIfNeeded();
                            magicMirrorIcons.Add(magicMirrorIcon);
                        }
                    }
                    magicMirrorIconPrefab.SetInactiveIfNeeded();
                }
                // Lock chains are refreshed on every opening from each body's current unlock
                // state.
                foreach (InputDeviceAssignerPlayerIcon icon in magicMirrorIcons)
                {
                    bool showChains = !icon.creatureBodyProfile.IsUnlockedForCharacterSelection;
                    icon.ShowChains(showChains);
                }
                
                // The icon for the creature's current body is preselected, with the first icon as
                // fallback. SetCurrentIcon is used here rather than MagicMirror_SelectIcon, so
                // opening the mirror does not reapply a body.
                InputDeviceAssignerPlayerIcon iconToSelect = magicMirrorIcons[0];
                foreach (InputDeviceAssignerPlayerIcon loopIcon in magicMirrorIcons)
                {
                    if (loopIcon.creatureBodyProfile == player.creature.body.profile)
                    {
                        iconToSelect = loopIcon;
                        break;
                    }
                }
                SetCurrentIcon(iconToSelect);

                magicMirrorContainer.SetActiveIfNeeded();
                    mainPanelUsesSmallerSize = true;

            }
            //
            button_cancel.UpdateButton(player, player.menusGoBack, GetString("Menus_Cancel"));
            gameObject.SetActive(true);
            //
            mainPanel.EnsurePanelIsVisible(uiScalingPoint_top, mainPanelUsesSmallerSize ? uiScalingPoint_bottom_underPanel : uiScalingPoint_bottom_mainPanel, true);
        }
        //
        /// <summary>
        /// Resets the confirm button for the weapon rack.
        /// </summary>
        private void ResetConfirmButtonForWeaponRack()
        {
            // Puts the confirm button back to its unlocked "Take" form and hides its padlock.
            // SetWeaponActionIndex calls this when the selected class is unlocked, after a locked
            // class may have dimmed the button.
            Player player = gameState.Player;
            button_confirm.padlock.SetInactiveIfNeeded();
            button_confirm.UpdateButton(player, player.menusGoForward, GetString("COMMON_Take"));
        }
        //
        private void SetWeaponActionIndex(int newIndex)
        {
            // The index wraps around both ends by one lap. With 6 actions (maxIndex 5), an input
            // of 6 becomes 0 and 7 becomes 1, while -1 becomes 5 and -2 becomes 4. Calls that step
            // by one from a valid index always land inside the range.
            int maxIndex = startingWeaponActions.Count - 1;
            //
            //Clamp new index.
            if (newIndex > maxIndex)
                newIndex = newIndex > maxIndex + 1 ? 1 : 0;
            else if (newIndex < 0)
                newIndex = newIndex < -1 ? maxIndex - 1 : maxIndex;
            currentWeaponActionIndex = newIndex;
            //
            CharacterClass charaClass = startingWeaponActions[currentWeaponActionIndex].characterClass;
            ItemNameElementPair itemPair = charaClass.Pair;
            bottomTitle.text = itemPair.DefaultName;
            bottomTitle.color = Color.white;
            bottomDescription.text = itemPair.DefaultDescription;
            //
            ReturnFakeIcons();
            //Set weapon icons in each container, making sure they wrap around, indices -2 through 2.
            //
            //0 - Selected Class
            AssignFakeIconToContainer(2, currentWeaponActionIndex);
            //
            //-1 - Selected Class - 1
            int selectedIndex_plusOrMinus1 = newIndex - 1;
            if (selectedIndex_plusOrMinus1 == -1)
                selectedIndex_plusOrMinus1 = maxIndex;
            AssignFakeIconToContainer(1, selectedIndex_plusOrMinus1);
            //
            //-2 - Selected Class - 2
            int selectedIndex_minus2 = newIndex - 2;
            if (selectedIndex_minus2 == -1)
                selectedIndex_minus2 = maxIndex;
            else if (selectedIndex_minus2 == -2)
                selectedIndex_minus2 = maxIndex - 1;
            AssignFakeIconToContainer(0, selectedIndex_minus2);
            //
            //1 - Selected Class + 1
            int selectedIndex_plus1 = newIndex + 1;
            if (selectedIndex_plus1 == maxIndex + 1)
                selectedIndex_plus1 = 0;
            AssignFakeIconToContainer(3, selectedIndex_plus1);
            //
            //2 - Selected Class + 2
            int selectedIndex_plus2 = newIndex + 2;
            if (selectedIndex_plus2 == maxIndex + 1)
                selectedIndex_plus2 = 0;
            else if (selectedIndex_plus2 == maxIndex + 2)
                selectedIndex_plus2 = 1;
            AssignFakeIconToContainer(4, selectedIndex_plus2);
            //
            mainFakeWeaponObjectScaler.BeginScaling();
            //
            if (charaClass.IsUnlockedForWeaponSelection)
            {
                HideUnderneathPanel();
                ResetConfirmButtonForWeaponRack();
            }
            else
            {
                Task task = db.dict_tasks[charaClass.relatedTaskID_weaponUnlock];
                ShowUnderneathPanel(task, charaClass.ToUnlockSentenceForQuasiModalCanvas);
            }
        }
        //
    // Other Methods
        //================================================================================
        private void AssignFakeIconToContainer(int containerIndex, int actionIndex)
        {
            //Equip the weapon to the current icon container.
            FakeIconID fakeIconID = startingWeaponFakeIcons[actionIndex].id;
            // Each class owns a single FakeIcon instance, so assigning it here moves that object
            // into this container. Its local position and scale are reset so it sits centered at
            // full size whatever it was parented to before.
            FakeIcon equippedIcon = dict_fakeIconIDs_fakeIcons[fakeIconID];
            Transform iconTransform = equippedIcon.transform;
            iconTransform.parent = fakeIconContainers[containerIndex].transform;
            iconTransform.localPosition = Vector3.zero;
            iconTransform.localScale = Vector3.one;
            equippedIcon.SetActiveIfNeeded();
            // Recording the icon lets ReturnFakeIcons hide it before the next rebuild.
            currentFakeIcons[containerIndex] = equippedIcon;
            //
            //Show or hide padlock.
            Action_SelectStartingWeapon action = startingWeaponActions[actionIndex];
            QuasiModalFakeIconContainer container = fakeIconContainers[containerIndex];
            bool padlockIfNeeded = !action.characterClass.IsUnlockedForWeaponSelection;
            // Each carousel slot shows its own padlock when that slot's class is not unlocked for
            // weapon selection, independent of the central selection.
            container.ShowPadlock(padlockIfNeeded);
        }
        //
        private void ReturnFakeIcons()
        {
            // Runs over the five weapon carousel slots, which matches the length of
            // currentFakeIcons.
            for (int i = 0; i < 5; i++) //5 icons, not global.MagicMirror_IconsPerRow.
                ReturnFakeIcon(i);
        }
        //
        private void ReturnFakeIcon(int index)
        {
            FakeIcon fakeIcon = currentFakeIcons[index];
            // A slot is still empty before its first assignment, hence the null-conditional call.
            fakeIcon?.SetInactiveIfNeeded();
        }
        //
    // Other stuff
        //================================================================================
        private void SetArrowsActive(bool setActive)
        {
            // The left and right arrows and the fake weapon container go on and off together; only
            // the weapon rack turns them on.
            if (setActive)
            {
                touchArea_arrowLeft.SetActiveIfNeeded();
                touchArea_arrowRight.SetActiveIfNeeded();
                containerForFakeWeaponObjects.SetActiveIfNeeded();
            }
            else
            {
                touchArea_arrowLeft.SetInactiveIfNeeded();
                touchArea_arrowRight.SetInactiveIfNeeded();
                containerForFakeWeaponObjects.SetInactiveIfNeeded();
            }
        }
        //
        //
        private GameState_UsingQuasiModalCanvas gameState => db2.gameState_usingQuasiModalCanvas;
        //
    //Input Response
        //================================================================================
        public void ProcessInputForPlayer(Player player)
        {
            //Check for button presses.
            if (gameState.Player != player)
                return;
            //
            if (gameState.DemonStatue)
            {
                // In the demon statue and mirror modes, an icon held by touch takes priority: it
                // is selected if needed, and the method returns at once. In that frame no
                // navigation, cancel or confirm input is read.
                foreach (InputDeviceAssignerPlayerIcon icon in demonStatueIcons)
                {
                    if (icon.touchArea.IsHeld)
                    {
                        if (currentIcon != icon)
                        {
                            SetCurrentIcon(icon);
                        }
                        return;
                    }
                }
            }
            else if (gameState.MagicMirror)
            {
                foreach (InputDeviceAssignerPlayerIcon icon in magicMirrorIcons)
                {
                    if (icon.touchArea.IsHeld)
                    {
                        if (currentIcon != icon)
                            MagicMirror_SelectIcon(icon);
                        return;
                    }
                }
            }
            
            //
            if (player.menusNavigateLeft.isHeld_repeatTickThisFrame)
                SelectPrevIcon();
            else if (player.menusNavigateRight.isHeld_repeatTickThisFrame)
                SelectNextIcon();
            else if (player.menusMoveUp.isHeld_repeatTickThisFrame)
            {
                // A vertical mouse scroll steps linearly through the icons. Up and down from a pad
                // or keyboard move a whole grid row, which only the magic mirror supports.
                if (player.menusMoveUp.SomethingIsScrollingFromMouse)
                    SelectPrevIcon();
                else
                    SelectIconAbove();
            }
            else if (player.menusMoveDown.isHeld_repeatTickThisFrame)
            {
                if (player.menusMoveDown.SomethingIsScrollingFromMouse)
                    SelectNextIcon();
                else
                    SelectIconBelow();
            }
            else if (player.menusGoBack.isUp)
                CancelAndClose();
            else if (player.menusGoForward.isUp)
            {
                // Confirm reacts on release of the forward input and does nothing while the
                // confirm button isn't clickable. In that case no sound plays and the canvas stays
                // open.
                if (!button_confirm.IsClickable)
                    return;

                rewardSound.PlaySoundEffect();
                player.AddVibration_AcquireLevelUpReward();
                //
                //Get reward.
                if (gameState.DemonStatue)
                {
                    CreatureStruct creatureStruct = player.creature.creatureStruct;
                    // Online, a waiting state is pushed and the server is told which icon was
                    // chosen, as its index in demonStatueIcons; the reward is not applied here.
                    // Offline, the bonus reward (if any) is granted before the main reward, and
                    // the first pending reward set is then removed as used.
                    if (device.IsOnline)
                    {
                        db2.gameState_waitingToReceiveReward.AddToStack();
                        byte iconIndex = (byte)demonStatueIcons.IndexOf(currentIcon);
                        NetworkStruct_NetID_Byte messageData = new NetworkStruct_NetID_Byte(creatureStruct.netID, iconIndex);
                        network.message_grantDemonStatueRewardToCreature.SendToServer(messageData);
                    }
                    else //Offline.
                    {
                        currentIcon.bonusReward?.RewardToCreature(creatureStruct);
                        currentIcon.reward.RewardToCreature(creatureStruct);
                        creatureStruct.pendingRewardSets.RemoveAt(0);
                    }
                    
                }
                else if (gameState.WeaponRack)
                {
                    // Runs the selection action of the class in the center of the carousel.
                    startingWeaponActions[currentWeaponActionIndex].ExecuteAction();
                }
                else if (gameState.MagicMirror)
                {
                    // The body comes from the selected icon's profile. Browsing has already
                    // previewed it on the creature; SetCreatureBody makes it permanent or asks the
                    // server to.
                    CreatureBodyID bodyID = currentIcon.creatureBodyProfile.bodyPrefab.id;
                    SetCreatureBody(bodyID, player.playerStruct.CreatureStruct);
                }

                // Every confirm path ends by closing, including the online demon statue path,
                // which has already pushed its waiting state.
                CloseQuasiModalCanvas();
            
            }
        }
        //
        public void CancelAndClose()
        {
            // Returns early when the quasi-modal state is not on the stack, so repeated cancel
            // calls do nothing.
            if (!db2.gameState_usingQuasiModalCanvas.IsOnStack)
                return;
            
            closeSound.PlaySoundEffect();
            // Undoes any previewed mirror body; in other modes this call does nothing. It runs
            // before CloseQuasiModalCanvas, while gameState still reports the mirror mode.
            ApplyCreatureBodyIfNeeded(origCreatureBodyID);
            CloseQuasiModalCanvas();
        }
        //
        //================================================================================
    // Magic Mirror
        //================================================================================
        private void MagicMirror_SelectIconAbove()
        {
            // Moves up one row of 5, wrapping from the top row to the end of the list. With 12
            // icons and the current index 2, the result is 2 - 5 + 12 = 9.
            int index = magicMirrorIcons.IndexOf(currentIcon) - MagicMirror_IconsPerRow;
            if (index < 0)
                index += magicMirrorIcons.Count;
            MagicMirror_SelectIcon(magicMirrorIcons[index]);
        }
        //
        private void MagicMirror_SelectIconBelow()
        {
            // Moves down one row of 5, wrapping past the end by subtracting the icon count. With
            // 12 icons and the current index 9, the result is 9 + 5 - 12 = 2.
            int index = magicMirrorIcons.IndexOf(currentIcon) + MagicMirror_IconsPerRow;
            int maxIndex = magicMirrorIcons.Count;
            //
            if (index > maxIndex - 1)
                index -= maxIndex;
            MagicMirror_SelectIcon(magicMirrorIcons[index]);
        }
        //
        public void SetCreatureBody(CreatureBodyID bodyID, CreatureStruct creatureStruct)
        {
            // Online, a request goes to the server only when the body differs from the creature's
            // current body prefab. Offline, the body is applied locally through
            // SetCreatureBody_Part2 without that check.
            if (device.IsOnline)
            {
                if (creatureStruct.creatureBodyPrefab.id != bodyID) //Request body change
                {
                    var messageData = new NetworkStruct_NetID_UShort(creatureStruct.netID, (ushort)bodyID);
                    network.message_setCreatureBody2.SendToServer(messageData);
                }
            }
            else //Process locally.
                SetCreatureBody_Part2(bodyID, creatureStruct);
        }
        //
        public static void SetCreatureBody_Part2(CreatureBodyID bodyID, CreatureStruct creatureStruct)
        {
            // Static, so it can run without a canvas instance. It applies the body, records the
            // new body prefab, queues alterants to be rebuilt with current health set to maximum,
            // and stores the body as the player's last used one. It then refreshes the HUD
            // portrait, health and attack power, and for player creatures saves the last used
            // player infos.
            creatureStruct.creature.ApplyBody(bodyID, true);
            creatureStruct.creatureBodyPrefab = Database.Global.GetCreatureBodyByID(bodyID);
            creatureStruct.QueueAlterantsForRebuilding(new AlterantRebuildFilter { makeCurrentHealthEqualMaxHealth = true });
            //Remember the body as the last used one.
            PlayerStruct playerStruct = creatureStruct.ParentPlayerStruct;
            if (playerStruct != null)
            {
                // The player info is read into a local, edited and assigned back, so the change
                // holds even when the property returns a value-type copy.
                var playerInfo = playerStruct.lastUsedPlayerInfo;
                playerInfo.creatureBodyID = bodyID;
                playerStruct.lastUsedPlayerInfo = playerInfo;
            }
            HUD hud = creatureStruct.HUD;
            Creature creature = creatureStruct.creature;
            if (hud)
            {
                hud.SetPortrait(creature);
                hud.SetHealth(creature, false);
                hud.SetAttackPower(creature);
            }
            if (creature && creature.player)
                Game.Global.account.SaveAndCommitLastUsedHumanPlayerInfos();
        }
        //
        private void ApplyCreatureBodyIfNeeded(CreatureBodyID newBodyID)
        {
            // Only acts in magic mirror mode, and only when the creature's current body differs.
            // Moving to an icon for the body already worn therefore does not reapply it.
            if (gameState.MagicMirror)
            {
                Creature player = gameState.Player.creature;
                if (player.body.id != newBodyID)
                    player.ApplyBody(newBodyID, true);
            }
        }
        //
        public void CloseQuasiModalCanvas()
        {
            // The early return makes closing idempotent. Update, confirm and cancel may all reach
            // this method, and only the first call pops the state.
            if (!gameState.IsOnStack)
                return;

            gameState.RemoveFromStack();
            // Input is blocked through the input preventer right after the state is popped, so the
            // same press doesn't also act on whatever is underneath.
            game.inputPreventer.PreventInput();
            //
            gameObject.SetInactiveIfNeeded();
        }
        //
    // Left/right buttons
        //================================================================================
        private void SelectNextIcon()
        {
            //
            //Weapon rack.
            if (gameState.WeaponRack)
            {
                // In the weapon rack, moving past the last class wraps to the first, through
                // SetWeaponActionIndex's wrapping.
                SetWeaponActionIndex(currentWeaponActionIndex + 1);
                weaponRack_swapSound.PlaySoundEffect();
            }
            //
            //Magic mirror.
            else if (gameState.MagicMirror)
            {
                // In the magic mirror, moving past the last icon wraps to index 0, and the new
                // icon's body is previewed.
                int currentIndex = magicMirrorIcons.IndexOf(currentIcon) + 1;
                if (currentIndex > magicMirrorIcons.Count - 1)
                    currentIndex = 0;
                MagicMirror_SelectIcon(magicMirrorIcons[currentIndex]);
            }
            //
            //Demon Statue.
            else
            {
                // The fallback branch covers the demon statue. It cycles through two or three
                // reward icons, depending on how many are currently in the list.
                int currentIndex = demonStatueIcons.IndexOf(currentIcon) + 1;
                if (currentIndex > demonStatueIcons.Count - 1)
                    currentIndex = 0;
                SetCurrentIcon(demonStatueIcons[currentIndex]);
            }
        }
        //
        private void SelectPrevIcon()
        {
            if (gameState.WeaponRack)
            {
                // The weapon rack wraps backwards from index 0 to the last class, and the swap
                // sound plays on every step.
                SetWeaponActionIndex(currentWeaponActionIndex - 1);
                weaponRack_swapSound.PlaySoundEffect();
            }
            else if (gameState.MagicMirror)
            {
                int currentIndex = magicMirrorIcons.IndexOf(currentIcon) - 1;
                // Moving back from the first mirror icon wraps to the last one.
                if (currentIndex < 0)
                    currentIndex = magicMirrorIcons.Count-1;
                MagicMirror_SelectIcon(magicMirrorIcons[currentIndex]);
            }
            else
            {
                int currentIndex = demonStatueIcons.IndexOf(currentIcon) - 1;
                if (currentIndex < 0)
                    currentIndex = demonStatueIcons.Count - 1;
                SetCurrentIcon(demonStatueIcons[currentIndex]);
            }
        }
        //
        private void SelectIconAbove()
        {
            // Only the magic mirror has rows; in the other modes up and down from a pad or
            // keyboard do nothing.
            if (gameState.MagicMirror)
                MagicMirror_SelectIconAbove();
        }
        //
        private void SelectIconBelow()
        {
            if (gameState.MagicMirror)
                MagicMirror_SelectIconBelow();
        }
        //
        private void MagicMirror_SelectIcon(InputDeviceAssignerPlayerIcon newIcon)
        {
            // A mirror selection is also a live preview: the chosen body is applied to the
            // creature at once.
            SetCurrentIcon(newIcon);
            ApplyCreatureBodyIfNeeded(currentIcon.creatureBodyProfile.bodyPrefab.id);
        }
        //
        //
        private void SetCurrentIcon(InputDeviceAssignerPlayerIcon newIcon)
        {
            // Demon statue mode fills the bottom texts, the title color, the bottom glow, the
            // bonus panel and the icon glows. Magic mirror mode fills the body's name and racial
            // trait and either shows the unlock requirement or restores a Choose button. In every
            // mode the method ends by rescaling the bottom title and playing the selection sound,
            // so the opening selection made by BeginShowingForPlayer plays it too.
            currentIcon = newIcon;
            //
            if (gameState.DemonStatue)
            {
                //Reward type.
                Reward reward;
                RewardProfile profile;
                // A mystery icon shows fixed mystery texts and a shared profile instead of its
                // reward's name and description. A normal icon takes its texts and profile from
                // its reward.
                if (newIcon.isForMysteryReward)
                {
                    bottomTitle.text = GetString("LevelUp_Mystery");
                    bottomDescription.text = GetString("LevelUp_Mystery_Description");
                    profile = db2.rewardProfile_demonStatueMystery;
                }
                else
                {
                    reward = currentIcon.reward;
                    bottomTitle.text = reward.Name;
                    bottomDescription.text = reward.Description;
                    profile = reward.RewardProfile;
                }
                bottomTitle.color = profile.titleColor;
                demonStatueRewardBottomGlow.color = profile.demonStatueRewardBottomGlowColor;
                //
                reward = currentIcon.bonusReward;
                // Without a bonus on this icon, the bonus box says "None" in the unavailable
                // colors. With one, it shows the bonus reward's text in the available colors.
                if (reward == null)
                {
                    bonusReward_text_description.text = GetString("COMMON_None");
                    SetBonusRewardPanelColor(false);
                }
                else
                {
                    bonusReward_text_description.text = reward.RewardString;
                    SetBonusRewardPanelColor(true);
                }
                //
                foreach (InputDeviceAssignerPlayerIcon loop in demonStatueIcons)
                {
                    // Exactly one icon in the list, the current one, glows; all others are
                    // switched off.
                    bool shouldGlow = loop == currentIcon;
                    loop.EnableGlow(shouldGlow, shouldGlow);
                }
            }
            else if (gameState.MagicMirror)
            {
                CreatureBodyProfile body = currentIcon.creatureBodyProfile;
                bottomTitle.text = body.Name;
                bottomDescription.text = body.RacialTrait.Description;
                foreach (InputDeviceAssignerPlayerIcon loop in magicMirrorIcons)
                {
                    bool shouldGlow = loop == currentIcon;
                    loop.EnableGlow(shouldGlow, shouldGlow);
                }
                //
                Player player = gameState.Player;
                // A locked body replaces the confirm button with a dimmed locked one through
                // ShowUnderneathPanel. Its unlock sentence is first passed through the current
                // language's sentence adjustment.
                if (body.IsUnlockedForCharacterSelection)
                {
                    HideUnderneathPanel();
                    button_confirm.UpdateButton(player, player.menusGoForward, GetString("COMMON_Choose"));
                }
                else
                {
                    Task task = db.dict_tasks[body.relatedTaskID_characterUnlock];
                    System.Text.StringBuilder sentence = new System.Text.StringBuilder(body.languageString_toUnlock.LocalisedString);
                    game.CurrentLanguage.ModifyCharacterClassUnlockSentenceForQuasiModalCanvas(sentence);
                    ShowUnderneathPanel(task, sentence.ToString());
                }
            }

            //
            bottomTitleScaler.BeginScaling();
            canvasMenu.changeSelectionSoundProfile.PlaySoundEffect();
        }
        //
        //Underneath panel.
        private void HideUnderneathPanel()
        {
            // Hides the confirm button's padlock and the requirement panel. Callers restore the
            // confirm label themselves.
            button_confirm.padlock.SetInactiveIfNeeded();
            underneathPanel.SetInactiveIfNeeded();
        }
        //
        private void ShowUnderneathPanel(Task task, string sentence)
        {
            // Turns the confirm button into a locked, dimmed button, passing null where other
            // calls pass the forward input. It then fills the requirement panel and resizes it to
            // fit its text.
            Player player = gameState.Player;
            
            button_confirm.padlock.SetActiveIfNeeded();
            string dummy = "      ";
            button_confirm.UpdateButton(player, null, new System.Text.StringBuilder(dummy).Add(GetString("COMMON_Locked")).ToString());
            button_confirm.DimAsLocked();
            //
            Vector2 size;

            // In the demo build, the passed sentence is replaced with a demo notice, worded for
            // weapons or for characters depending on the mode, and the progress bar is hidden.
            // Otherwise the bar shows progress on the unlock task.
            if (app.isDemo)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                if (gameState.WeaponRack)
                {
                    sentence = sb.Add(GetString("Demo_StartingWeaponsLockedForDemo"))
                        .AddNewLine()
                        .Add(GetString("Demo_PleaseCheckBackInTheEarlyAccessVersion"))
                        .ToString()
                        .WrapAsOrangeWarning();
                }
                else
                {
                    sentence = sb.Add(GetString("Demo_CharacterUnlockingNotEnabledForDemo"))
                         .AddNewLine()
                         .Add(GetString("Demo_PleaseCheckBackInTheEarlyAccessVersion"))
                         .ToString()
                         .WrapAsOrangeWarning();
                }

                underneathProgressBar.SetInactiveIfNeeded();
            }
            else
            {
                underneathProgressBar.ShowAndSetProgress(task, null);
            }
            //
            underneathText.text = sentence;
            underneathPanel.SetActiveIfNeeded();
            // Forcing a canvas update lets the text's rect reflect the new sentence before its
            // height is read below.
            Canvas.ForceUpdateCanvases();
            size = underneathPanel.sizeDelta;
            
            // The demo panel uses a fixed height of 73. Otherwise the height is 104 when the
            // sentence has an explicit line break or when the laid-out text is taller than 18, and
            // 87 otherwise.
            if (app.isDemo)
            {
                size.y = 73f;
            }else
            {
                float height = UnderneathHeight_Size1;
                bool textIsDoubleLine = sentence.Contains("\n");
                //
                if (textIsDoubleLine)
                    height = UnderneathHeight_Size2;
                else if (underneathText.GetComponent<RectTransform>().sizeDelta.y > 18f) // (y=18 means text is still double-lined due to italics)
                    height = UnderneathHeight_Size2;
                size.y = height;

            }
            
            // sizeDelta is written only when the height differs, so an unchanged panel gets no new
            // layout pass.
            if (underneathPanel.sizeDelta.y != size.y)
                underneathPanel.sizeDelta = size;
        }
        //
    }
}
