/*
 * Shows one player's controller button bindings. The player field must be set before activation.
 * OnBecameActiveCategory rebuilds only when that player differs from the one the list was last
 * built for. Each remappable binding becomes a prompt item, followed by one reset item for the
 * controller bindings option group.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_ControllerProfile_ViewEdit : Category
    {
        public Player player;
        /// <summary>
        /// The player the current items were built for; compared in OnBecameActiveCategory to
        /// decide whether to rebuild.
        /// </summary>
        [SerializeField] private Player _previousPlayer;

        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.ControllerProfile_ViewEdit; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.        
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_options; } }
        public override TabID ParentTabID { get { return TabID.Options_Input; } }

        public override Category ParentCategory
        {
            get
            {
                // With more than one human player, back navigation goes to the per-player input
                // category; otherwise it goes to the general input category.
                if (game.TotalHumanPlayers > 1)
                    return game.category_inputForSpecificPlayer;

                return game.category_input;
            }
        }
        public override string Name { get { return GetString("Controller_ButtonBindings"); } }
        public override string MenuItemName { get { return Name.AddThreeDots(); } }
        public override string Description { get { return GetString("Controller_ControllerBindings_Description"); } }
        public override string ConfirmText { get { return String.ConfigureWithThreeDots; } }
        public override string BackString { get { return GetString("Menus_Back"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnBecameActiveCategory()
        {
            // Reactivating for the same player keeps the existing items without rebuilding them.
            if (player != _previousPlayer)
            {
                ClearItems();
                CreateCategoryItemsForControllerProfileButtonBindings(player);
            }
            // Updated after the check, so the next activation compares against this player.
            _previousPlayer = player;            
        }
        #endregion

        #region Functions
        private void CreateCategoryItemsForControllerProfileButtonBindings(Player player)
        {
            foreach (var binding in player.controllerProfile.buttonBindings)
            {
                var inputAction = player.GetInputAction(binding.inputActionID);
                // Bindings whose action cannot be remapped get no item.
                if (!inputAction.controllerButtonCanBeRemapped)
                    continue;

                // Unity object truthiness: the controller-specific group is used when one is
                // assigned, otherwise the action's default group.
                var categoryItemGroup = inputAction.categoryItemGroup_controllerOverride ? inputAction.categoryItemGroup_controllerOverride : inputAction.categoryItemGroup;
                CreateCategoryItem("controller button binding", new Action_ControllerProfile_PromptUserToPressButtonForButtonBinding(player, binding)).itemGroup = categoryItemGroup;
            }
            // A single reset item, for the whole Input_ControllerBindings option group.
            CreateCategoryItem("reset", new Action_ResetOptionGroup(OptionGroup.Input_ControllerBindings)).itemGroup = db.categoryItemGroup_reset;
        }
        #endregion
    }
}
