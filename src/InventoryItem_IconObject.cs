/*
 * Holds font sizes for item descriptions and a small object pool for icon objects. An icon takes a
 * pooled copy when one is free and clones itself otherwise; returning puts it back in the pool's
 * list, disables it and reparents it under the prefab's parent. The pool hides its prefab on Awake
 * so the template itself is never shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Tallowmere2
{
    public class InventoryItemDescriptionProfile : MonoBehaviour
    {
        [Header("InventoryItem.Description Profile")]
        public byte itemNameSize;
        public byte starSize;
        public byte subtitleSize;
        public byte attributeSize;

        /// <summary>
        /// Writes a rich-text size tag; a size of 24 appends "&lt;size=24&gt;".
        /// </summary>
        public void AppendFontSizeTagToStringBuilder(byte fontSize, System.Text.StringBuilder sb)
        {
            sb.Add("<size=").Add(fontSize).Add(">");
        }
    }

    public class InventoryItemIconObject : MonoBehaviour
    {
        [Header("Inventory Item Icon Object")]
        public InventoryItemIconObjectPool pool;

        public InventoryItemIconObject InstantiateCopy()
        {
            InventoryItemIconObject retval = null;
            // The last entry is taken so the list removes from its end without shifting the other
            // items.
            var _availableObjects = pool.availableObjects;
            if (_availableObjects.Count > 0)
            {
                int lastIndex = _availableObjects.Count - 1;
                retval = _availableObjects[lastIndex];
                _availableObjects.RemoveAt(lastIndex);
            }
            else
            {
                // The clone is made under the same parent as this icon and keeps the same pool
                // reference, so it can return itself to the pool later.
                retval = Instantiate(this, transform.parent);
            }
            if (retval)
            {
                retval.SetActiveIfNeeded();
            }
            return retval;
        }

        public void ReturnToPool()
        {
            pool.availableObjects.Add(this);
            gameObject.SetActive(false);
            // Returned icons are reparented next to the prefab so they leave whatever layout they
            // were shown in.
            transform.SetParent(pool.prefab.transform.parent);
        }
    }

    public class InventoryItemIconObjectPool : TallowBehaviour
    {
        public InventoryItemIconObject prefab;
        public List<InventoryItemIconObject> availableObjects = new List<InventoryItemIconObject>();

        void Awake()
        {
            prefab.SetInactiveIfNeeded();
        }
    }
}
