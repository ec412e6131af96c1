/*
 * Base label for a group of category entries, which returns the localised text of its
 * inspector-set LanguageString. Subclasses override LocalisedString to build other labels.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class CategoryItemGroup : MonoBehaviour
    {
        [Header("Category Item Group")]
        [SerializeField] protected LanguageString languageString_name;

        public virtual string LocalisedString
        {
            get
            {
                return languageString_name.LocalisedString;
            }
        }
    }
}
