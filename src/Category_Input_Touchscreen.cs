using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Touchscreen input sub-category under the input options.
    /// </summary>
    public class Category_Input_Touchscreen : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.Input_Touchscreen; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_options; } }
        public override TabID ParentTabID { get { return TabID.Options_Input; } }
        public override Category ParentCategory { get { return game.category_input; } }
        #endregion
    }
}
