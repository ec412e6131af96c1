/*
 * Base class for selectable menu and alert entries. Nearly every member is a virtual property with
 * a default, and subclasses override only what they need: labels, icons, checkboxes, radio
 * buttons, row height, right-panel content and confirm-button behaviour. Text defaults are
 * angle-bracketed placeholders such as "<Action.Title>", which makes any label left un-overridden
 * visible. ExecuteAction and ExecuteAction_Secondary only log warnings unless overridden.
 * Selection goes through OnBecameSelectedAction, which resets the confirm button size before
 * calling the protected hook.
 */
using UnityEngine;
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action : TallowClass
    {
        /// <summary>
        /// Row height used unless MenuItemHeight is overridden; for example, the specific-weapon
        /// blacksmith entry uses 46.
        /// </summary>
        public const float DefaultMenuItemHeight = 37f;

        public CategoryItem categoryItem;
        public DungeonRoomStruct dungeonRoomStruct;
        public Player gameSetup_player;

        /// <summary>
        /// When this field tests false, ConfirmText falls back to its placeholder instead of
        /// reading LocalisedString.
        /// </summary>
        public LanguageString languageString_confirmText;

        #region Virtual & Abstract Properties
        public virtual Category CategoryToActivate { get { return null; } }
        public virtual CustomString CustomString { get { return null; } }
        public virtual LanguageString LanguageString_Description { get { return null; } }
        public virtual LanguageString InputBoxLabelLanguageString { get { return null; } }
        public virtual NetworkGameStruct NetworkGameStruct { get { return null; } }

        /// <summary>
        /// One confirm button by default; the *_Secondary members describe the second one.
        /// </summary>
        public virtual byte TotalConfirmButtonsToShow { get { return 1; } }
        public virtual bool AnimateSelectedBorder { get { return true; } }

        public virtual void PrepRightPanelForMode() { canvasMenu.PrepRightPanelForMode_Generic(); }
        public virtual string DefaultInfo { get { return null; } }

        //For the Questlog:
        public virtual bool ShowAttackPowerSwordIcon { get { return false; } }
        public virtual bool ShowHeartIcon { get { return false; } }
        public virtual bool ShowHealthPotionPlusCrossIcon { get { return false; } }

        public virtual bool ShowRefreshButton { get { return false; } }
        public virtual string RefreshButtonText { get { return "<Action.RefreshButtonText>"; } }
        public virtual Action RefreshButtonAction { get { return null; } }

        public virtual File SavedGameFile { get { return null; } }
        public virtual Sprite SpriteForLogoAfterRightDescription { get { return null; } }

        public virtual InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile { get { return db.glyphProfile_touchscreenConfirm; } }
        /// <summary>
        /// Falls back to the primary glyph, so a subclass that overrides only the primary glyph
        /// changes both.
        /// </summary>
        public virtual InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile_Secondary { get { return ConfirmButtonTouchscreenGlyphProfile; } }

        public virtual float MenuItemHeight { get { return DefaultMenuItemHeight; } }
        public virtual bool ControlsScrollbarExclusively { get { return false; } }
        public virtual bool ShowScrollbarIfNeeded { get { return false; } }

        public virtual bool IsForNewGame { get { return false; } }
        public virtual byte NewGamePlayerCount { get { return 0; } }

        //Used for Inventory Items
        public virtual InventoryItemStruct InventoryItemStruct {  get { return null; } }
        public virtual bool EnableItemTierContainer { get { return false; } }
        
        //Used for top leaderboards
        public virtual SimpleItemStruct SimpleItemStruct { get { return null; } }

        //Used for Blacksmith Actions
        public virtual InventoryItemProfile InventoryItemProfile { get { return null; } }

        //Used for Skills
        public virtual Skill Skill { get { return null; } }
        public virtual bool ShowSkillSprite { get { return false; } }
        public virtual Sprite SkillSprite { get { return null; } }

        public virtual bool ShowInventoryItemIcon { get { return false; } }

        //RadioButton-specific stuff...
        public virtual bool ShowRadioButton { get { return false; } }
        public virtual bool IsSelectedForRadioButton { get { return false; } }

        //Checkbox-specific stuff...
        public virtual bool ShowCheckbox { get { return false; } }
        public virtual bool IsChecked { get { return false; } }

        //Used only for leaderboards...
        public virtual bool ShowLeaderboardEntry { get { return false; } }
        /// <summary>
        /// Defaults to the LeaderboardEntry.Null value rather than null.
        /// </summary>
        public virtual LeaderboardEntry LeaderboardEntry { get { return LeaderboardEntry.Null; } }

        //Used for Continue and Load Game for menu...
        public virtual bool ShowSavedGame { get { return false; } }
        public virtual GameStruct GameStruct { get { return null; } }

        public virtual bool UsesRightAlignedText { get { return false; } }
        public virtual string RightAlignedText { get { return "<" + "Action.RightAlignedText" + ">"; } }

        public virtual bool UsesRightAlignedSprite { get { return false; } }
        public virtual Sprite RightAlignedSprite { get { return null; } }

        public virtual string Title { get { return "<" + "Action.Title" + ">"; } }

        public virtual bool UsesSubtitle { get { return false; } }
        public virtual string Subtitle { get { return "<" + "Action.Subtitle" + ">"; } }
        public virtual bool ShowSubtitleCheckmark { get { return false; } }

        public virtual bool UsesCompareIcon { get { return false; } }
        public virtual InventoryActionIntention InventoryActionIntention { get { return InventoryActionIntention.Null; } }
        public virtual ComparisonIconType GetComparisonIconType(Creature creature, InventoryActionIntention intention) { return ComparisonIconType.Null; }

        /// <summary>
        /// Follows Title unless overridden, so a subclass that overrides only Title changes both.
        /// </summary>
        public virtual string RightPanelTitle { get { return Title; } }

        public virtual string Description { get { return "<" + "Action.Description" + ">"; } }
        public virtual string DescriptionForInputPrompt { get { return null; } }

        public virtual string ConfirmText
        {
            get
            {
                if (!languageString_confirmText)
                    return "<" + "Action.ConfirmText" + ">";

                return languageString_confirmText.LocalisedString;
            }
        }
        public virtual string ConfirmTextForInputPrompt { get { return null; } }

        public virtual bool PlayConfirmSound { get { return true; } }

        public virtual bool DimConfirmButton { get { return false; } }
        public virtual bool DimConfirmButton_Secondary { get { return false; } }
        /// <summary>
        /// Not virtual: pressability is always the inverse of DimConfirmButton, so subclasses
        /// control it only through the dim flags.
        /// </summary>
        public bool ConfirmButtonACanBePressed { get {if (!DimConfirmButton) return true; return false; } }
        public bool ConfirmButtonBCanBePressed { get {if (!DimConfirmButton_Secondary) return true; return false; } }


        /// <summary>
        /// The warning includes the runtime type name, which identifies the subclass that didn't
        /// override this.
        /// </summary>
        public virtual void ExecuteAction()
        {
            Debug.LogWarning("WARNING: " + "Action.ExecuteAction has not been overwritten for " + GetType().Name);
        }

        public virtual string ConfirmText_Secondary { get { return "<" + "Action.ConfirmText_Secondary" + ">"; } }
        public virtual void ExecuteAction_Secondary()
        {
            Debug.LogWarning("WARNING: " + "ExecuteAction_Secondary has not been overwritten for this Action!");
        }
        #endregion


        /// <summary>
        /// The confirm button size is reset to 0.5 before the hook runs, so a subclass can still
        /// change it inside _OnBecameSelectedAction.
        /// </summary>
        public void OnBecameSelectedAction()
        {
            canvasMenu.SetSmallConfirmButtonSize(0.5f);
            _OnBecameSelectedAction();
        }
        protected virtual void _OnBecameSelectedAction() { }


        public virtual GameHeartbeat GameHeartbeat { get { return null; } }


        /// <summary>
        /// True by default, meaning the menu's appearance is updated after the action runs.
        /// </summary>
        public virtual bool UpdateCanvasMenuAppearanceAfterExecuting { get { return true; } }
    }
}
