/*
 * Declares the network co-op pre-game category; it overrides only its category ID.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_NetworkCoopPreGame : Category
    {
        #region Properties
        public override CategoryID ID
        {
            get { return CategoryID.NetworkCoopPreGame; }
        }
        #endregion
    }
}
