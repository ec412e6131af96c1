using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Character setup category. customParentCategory is assigned from outside.
    /// </summary>
    public class Category_GameSetup_Character : Category
    {
        public Category customParentCategory;

        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.GameSetup_Character; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        #endregion
    }
}
