/*
 * Holds one page of a PseudoBook and marks itself full once the summed heights of its entries
 * reach the book's page height.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class PseudoPage
    {
        public PseudoBook book;
        public bool isFull;
        public List<MonoBehaviour> monoBehaviours = new List<MonoBehaviour>();

        public PseudoPage(PseudoBook newBook)
        {
            book = newBook;
        }

        public void AddItem(MonoBehaviour newItem)
        {
            monoBehaviours.Add(newItem);
            float height = 0;
            // Height is recomputed from every entry on each add; only CategoryItem and
            // CategoryItemGroup count. Example: page 100, item 30, group 10: one group and three
            // items make 100, which marks the page full.
            foreach(MonoBehaviour thisItem in monoBehaviours)
            {
                if(thisItem is CategoryItem)
                {
                    height += book.itemPixelHeight;
                }
                else if(thisItem is CategoryItemGroup)
                {
                    height += book.groupDivPixelHeight;
                }
            }

            if(height >= book.pagePixelHeight)
            {
                isFull = true;
            }
        }

        public void InsertCategoryItemGroupToTopIfNeeded()
        {
            MonoBehaviour finalItem = monoBehaviours[monoBehaviours.Count - 1];
            // Only a page whose sole entry is an item gets its group header inserted above it; the
            // header is not counted toward isFull.
            if(monoBehaviours.Count == 1 && finalItem is CategoryItem)
            {
                CategoryItem categoryItem = (CategoryItem)finalItem;
                if(categoryItem.itemGroup)
                {
                    monoBehaviours.Insert(0, (MonoBehaviour)categoryItem.itemGroup);
                }
            }
        }
    }
}
