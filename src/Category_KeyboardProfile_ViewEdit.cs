/*
 * Options page that lists one rebindable row per remappable keyboard binding of a chosen player,
 * plus related toggles and a reset row. The caller sets player before activation.
 * OnBecameActiveCategory rebuilds only when that player differs from the last one seen, and the
 * parent page depends on how many human players there are.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
    public class Category_KeyboardProfile_ViewEdit : Category
    {
        public Player player;
        /// <summary>
        /// Player the current rows were built for, compared against player on each activation.
        /// </summary>
        [SerializeField] private Player _previousPlayer;


        public override CategoryID ID => CategoryID.KeyboardProfile_ViewEdit;
        public override TabGroup ParentTabGroup => db2.tabGroup_options;
        public override TabID ParentTabID => TabID.Options_Input;
        public override Category ParentCategory
        { 
            get 
            {
                // With more than one human player the parent is the per-player input category,
                // otherwise the general input category.
                if (game.TotalHumanPlayers > 1)
                    return game.category_inputForSpecificPlayer;
                else
                    return game.category_input;
            }
        }
        public override string Name => GetString("Keyboard_KeyboardControls");
        public override string Breadcrumb => GetString("Keyboard_Keyboard");
        public override string BackString => GetString("Menus_Back");
        public override string MenuItemName => Name.AddThreeDots();
        public override string Description => GetString("Keyboard_KeyboardControls_Description");
        public override string ConfirmText => String.ConfigureWithThreeDots;


        public override void OnBecameActiveCategory()
        {
            // Activating again for the same player keeps the existing rows; switching players
            // clears them before rebuilding.
            if (player != _previousPlayer)
            {
                ClearItems();
                CreateCategoryItemsForKeyboardProfileKeyBindings(player);
            }

            _previousPlayer = player;
        }


        /// <summary>
        /// Adds rows without clearing first, so callers must call ClearItems beforehand to avoid a
        /// second set; the parameter shadows the player field.
        /// </summary>
        public void CreateCategoryItemsForKeyboardProfileKeyBindings(Player player)
        {
            CategoryItem newCategoryItem;

            foreach (KeyCodeBinding keyCodeBinding in player.keyboardProfile.keyCodeBindings)
            {
                InputAction inputAction = player.GetInputAction(keyCodeBinding.inputActionID);
                // Bindings whose action cannot be remapped get no row.
                if (inputAction.keyCodeCanBeRemapped)
                {
                    newCategoryItem = CreateCategoryItem("key code binding", new Action_KeyboardProfile_PromptUserToPressKeyForKeyCodeBinding(keyCodeBinding));
                    newCategoryItem.itemGroup = inputAction.categoryItemGroup;

                    // The numbers-navigate options are inserted right after the refresh and
                    // equip-next-item binding rows and share those rows' item group.
                    if (keyCodeBinding.inputActionID == InputActionID.Menus_Refresh)
                        game.option_keyboard_numbersNavigateTabs.CreateCategoryItemsForCategory(this, newCategoryItem.itemGroup);
                    else if (keyCodeBinding.inputActionID == InputActionID.Creature_EquipNextItem)
                        game.option_keyboard_numbersNavigateWeapons.CreateCategoryItemsForCategory(this, newCategoryItem.itemGroup);
                }
            }


            // The reset row is always added last, after all binding rows.
            newCategoryItem = CreateCategoryItem("reset", new Action_ResetOptionGroup(OptionGroup.Input_KeyboardBindings));
            newCategoryItem.itemGroup = db.categoryItemGroup_reset;
        }
    }
}
