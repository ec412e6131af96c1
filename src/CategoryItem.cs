/*
 * A menu entry that belongs to a Category, with an optional item group and a CanvasMenuItem that
 * draws it. ReturnToPool parks the entry in the game's pool container and list, unlinks it from
 * its category and returns its canvas item. ShowOnCanvasMenu hides or shows the entry. Hiding a
 * selected entry moves the selection to the next item, or clears it, and the visible menu is
 * redrawn when this entry's category is the current one.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class CategoryItem : TallowBehaviour
    {
        [Header("Category Item")]
        public Category category;
        public CategoryItemGroup itemGroup;

        [Header("Canvas Menu Item")]
        public CanvasMenuItem canvasMenuItem;

        [Header("Radio Button")]
        public bool useRedRadioButton;

        /* ----------------------------------------------------------------------------------------------------*/

        [SerializeField] Action action = new Action();

        public Action Action
        {
            get { return action; }
            set { action = value; }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void ReturnToPool()
        {
            // The entry is pooled before the category check, so an entry with no category still
            // returns to the pool. In that case, its group and canvas item links are left set.
            transform.parent = game.categoryItemPoolContainer;
            game.availableCategoryItems.Add(this);

            if(!category)
            {
                Debug.LogError("ERROR: category is null", gameObject);
                return;
            }

            // The entry is removed from the category's list before the reference is dropped, so
            // the category no longer holds an entry now sitting in the pool.
            category.Items.Remove(this);
            category = null;

            itemGroup = null;

            if (canvasMenuItem)
                canvasMenuItem.ReturnToPool();

            canvasMenuItem = null;
        }

        /* ----------------------------------------------------------------------------------------------------*/

        [Header("Show on CanvasMenu?")]
        [SerializeField] bool showOnCanvasMenu = true;

        public bool ShowOnCanvasMenu
        {
            get { return showOnCanvasMenu; }
            set
            {
                showOnCanvasMenu = value;

                if (!showOnCanvasMenu)
                {
                    // This path reads category.SelectedItem, so the category must be assigned
                    // before the entry is hidden.
                    if (category.SelectedItem == this)
                    {
                        category.SelectNextItem(out bool _);

                        // If the selection is still this entry after trying to move on, the
                        // selection is cleared so a hidden entry is never selected.
                        if (category.SelectedItem == this)
                        {
                            category.SelectedItem = null;
                        }
                    }
                }

                if (category == canvasMenu.CurrentCategory)
                    canvasMenu.NeedsToUpdateAppearance();
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public bool IsSelected
        {
            get
            {
                // This also requires a non-null category.
                return category.SelectedItem == this;
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/
    }
}
