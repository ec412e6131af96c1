/*
 * Menu entry that stands for a Category. Its title, description, right-panel title, confirm text
 * and touchscreen glyph all come from that category. Executing switches the menu to it without
 * forcing navigation.
 */
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class Action_ActivateCategory : Action
    {
        /// <summary>
        /// Serialized, and is the only source for every overridden property here.
        /// </summary>
        [SerializeField] internal Category categoryToActivate;

        public override Category CategoryToActivate { get { return categoryToActivate; } }

        public Action_ActivateCategory(Category newCategory) { categoryToActivate = newCategory; }

        public override string Title { get { return categoryToActivate.MenuItemName; } }
        public override string Description { get { return categoryToActivate.Description; } }
        public override string RightPanelTitle { get { return categoryToActivate.RightPanelTitle; } }

        public override string ConfirmText { get { return categoryToActivate.ConfirmText; } }
        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile { get { return CategoryToActivate.TouchscreenGlyphProfile; } }

        public override void ExecuteAction()
        {
            // When the category says it isn't okay to activate, executing does nothing, and no
            // alert is shown.
            if (categoryToActivate.IsOkayToActivate)
                canvasMenu.SetCategoryAndUpdateAppearance(categoryToActivate, false);
        }
    }
}
