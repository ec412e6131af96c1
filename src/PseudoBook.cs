/*
 * Splits a list of menu entries into pages by pixel height. The book keeps every entry once, in
 * order, and hands each new one to the first page not yet full, opening a new page when none has
 * room. When a new page starts, a group header left at the bottom of the previous page moves onto
 * the new page, or the new page is asked to repeat the group of its lone item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class PseudoBook
    {
        public float pagePixelHeight;
        public float itemPixelHeight;
        public float groupDivPixelHeight;
        public List<MonoBehaviour> monoBehaviours = new List<MonoBehaviour>();
        public List<PseudoPage> pages = new List<PseudoPage>();

        public PseudoBook(float newPagePixelHeight, float newItemPixelHeight, float newGroupDivPixelHeight)
        {
            pagePixelHeight = newPagePixelHeight;
            itemPixelHeight = newItemPixelHeight;
            groupDivPixelHeight = newGroupDivPixelHeight;
        }

        /// <summary>
        /// Context menus use one item height per entry, group headers included, and ignore the
        /// paging.
        /// </summary>
        public float HeightForContextMenu { get { return monoBehaviours.Count * itemPixelHeight; } }

        public void AddItem(MonoBehaviour newItem)
        {
            // Duplicates are ignored, so re-adding an entry changes neither the list nor any page.
            if(!monoBehaviours.Contains(newItem))
            {
                monoBehaviours.Add(newItem);
                bool alreadyAddedToDifferentPage = false;
                foreach(PseudoPage page in pages)
                {
                    if(!page.isFull)
                    {
                        page.AddItem(newItem);
                        alreadyAddedToDifferentPage = true;
                        break;
                    }
                }

                if(!alreadyAddedToDifferentPage)
                {
                    PseudoPage newPage = new PseudoPage(this);
                    pages.Add(newPage);
                    newPage.AddItem(newItem);
                    
                    // With a single page there is no previous page to tidy. Example: if the
                    // previous page ended on a group header, that header leaves it and goes to the
                    // top of the new page, above the item just added.
                    if(pages.Count > 1)
                    {
                        PseudoPage previousPage = pages[pages.Count - 2];
                        MonoBehaviour finalItem = previousPage.monoBehaviours[previousPage.monoBehaviours.Count - 1];
                        if(finalItem is CategoryItemGroup)
                        {
                            previousPage.monoBehaviours.Remove(finalItem);
                            newPage.monoBehaviours.Insert(0, finalItem);
                        }
                        else if(finalItem is CategoryItem)
                        {
                            newPage.InsertCategoryItemGroupToTopIfNeeded();
                        }
                    }
                }
            }
        }
    }
}
