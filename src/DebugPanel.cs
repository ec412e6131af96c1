/*
 * Holds the debug panel's options. When its menu category is created, it adds a toggle for the
 * show-panel option, then one toggle for each entry in options. The StringBuilder and timer are
 * used by the Update in the other partial file, which refreshes the tooltip text.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public partial class DebugPanel : TallowBehaviour
    {
        [Header("Debug Panel")]
        public Option_ShowDebugPanel option_showDebugPanel;
        public List<Option> options = new List<Option>();
        public Canvas canvas;
        public Tooltip tooltip;

        private StringBuilder sb = new StringBuilder();
        public Timer timer = new Timer();



        public void OnDebugPanelCategoryCreated(Category category)
        {
            category.CreateCategoryItem("show debug panel", new Action_ToggleOption(option_showDebugPanel));

            for (int i = 0; i < options.Count; i++)
            {
                Option option = options[i];
                category.CreateCategoryItem("debug panel option", new Action_ToggleOption(option));
            }
        }
    }
}
