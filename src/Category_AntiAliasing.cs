using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Anti-aliasing sub-menu under video options; its confirm button shows the current language's
    /// own word for apply.
    /// </summary>
    public class Category_AntiAliasing : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.AntiAliasing; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override Category ParentCategory
        {
            get { return game.GetCategory(CategoryID.VideoOptions); }
        }

        public override string Name { get { return GetString("AntiAliasing_AntiAliasing"); } }
        public override string ConfirmText { get { return game.CurrentLanguage.nativeString_apply; } }
        #endregion
    }
}
