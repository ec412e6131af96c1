/*
 * Main menu category defining only its ID and a public isDirty flag.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_MainMenu : Category
    {
        [Header("Category: MainMenu")]
        public bool isDirty;


        public override CategoryID ID => CategoryID.MainMenu;
    }
}
