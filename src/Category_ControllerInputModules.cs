/*
 * Lists the choices for the controller input module option. It sits under the Input category in
 * the options Input tab, and its items come from the option object in OnAwake.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_ControllerInputModules : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.ControllerInputModules; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_options; } }
        public override TabID ParentTabID { get { return TabID.Options_Input; } }
        public override Category ParentCategory { get { return game.GetCategory(CategoryID.Input); } }

        public override string Name { get { return GetString("Controller_ControllerInputModule"); } }
        /// <summary>
        /// Uses the shorter "Controller_InputModule" string plus three dots, so the parent's menu
        /// entry differs from Name.
        /// </summary>
        public override string MenuItemName { get { return New.StringBuilder(GetString("Controller_InputModule")).AddThreeDots().ToString(); } }
        public override string Description { get { return GetString("Controller_ControllerInputModule_Description"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            // Uses the overload without an item group.
            game.option_controllerInputModule.CreateCategoryItemsForCategory(this);
        }

        public override string BackString { get { return GetString("Menus_Back"); } }
        /// <summary>
        /// "Change" followed by three dots.
        /// </summary>
        public override string ConfirmText { get { return New.StringBuilder(GetString("COMMON_Change")).AddThreeDots().ToString(); } }
        #endregion
    }
}
