using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// New-character setup category; only its ID is defined here.
    /// </summary>
    public class Category_GameSetup_NewCharacter : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.GameSetup_NewCharacter; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        #endregion
    }
}
