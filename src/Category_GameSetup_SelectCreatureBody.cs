using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Creature body selection setup category; only its ID is defined here.
    /// </summary>
    public class Category_GameSetup_SelectCreatureBody : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.GameSetup_SelectCreatureBody; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        #endregion
    }
}
