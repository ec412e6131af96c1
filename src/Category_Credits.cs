using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Credits category; only its ID is defined here.
    /// </summary>
    public class Category_Credits : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.Credits; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        #endregion
    }
}
