/*
 * Category that only exposes a keyboard profile and a custom name string as public fields.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_KeyboardProfile_New : Category
    {
        [Header("Category: Keyboard Profile - New")]
        public KeyboardProfile customKeyboardProfile;
        public CustomString customString_name;
    }
}
