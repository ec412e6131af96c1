/*
 * Context menu listing the filters of one filter group. SetFilterGroup fills it and must be called
 * before the menu is shown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_ContextMenuForFilterGroup : Category
    {
        [Header("Assigned @ Runtime")]
        private CanvasMenuFilter menuFilter;

        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.ContextMenuForFilterGroup; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        #endregion

        #region Virtual methods requiring override
        public override bool IsForContextMenu
        {
            get { return true; }
        }

        public override float ContextMenuWidth
        {
            get
            {
                float width = game.CurrentLanguage.contextMenuWidth_filterGroup;
                // Written as a negated comparison so that zero, negative values and NaN all fall
                // back to 238.
                if (!(width > 0)) return 238;

                return width;
            }
        }

        public void SetFilterGroup(CanvasMenuFilter newMenuFilter)
        {
            menuFilter = newMenuFilter;
            // Clears the previous group's filters, so reusing the menu for another group does not
            // mix their lists.
            ClearItems();
            {
                foreach (var filter in menuFilter.filterGroup.filters)
                {
                    var categoryItem = this.CreateCategoryItem("filter", new Action_SelectFilter(filter));
                    // Reference comparison; the group's current filter starts out selected.
                    if (filter == menuFilter.filterGroup.CurrentFilter)
                        SetSelectedItem(categoryItem);
                }
            }
        }
        #endregion
    }
}
