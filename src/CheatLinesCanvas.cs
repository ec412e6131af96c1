/*
 * Shows a one-line notice that cheats are on, built from a localised string and the language's
 * period.
 */
using UnityEngine;
using UnityEngine.UI;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
    public class CheatLinesCanvas : TallowBehaviour
    {
        #region Fields

        [Header("Cheat Lines Canvas")]
        public Text text_visible;
        public CanvasGroup canvasGroup;

        #endregion
        #region Public Methods

        public void ShowCheatLines()
        {
            // Once shown, later calls return at once and the text is not rebuilt.
            if (this.gameObject.activeSelf) return;
            text_visible.text = New.StringBuilder(GetString("DevCommand_CheatsEnabled")).Add(game.CurrentLanguage.period).ToString();
            this.gameObject.SetActive(true);
        }

        #endregion
        #region Properties

        public bool IsActive { get { return this.gameObject.activeSelf; } }

        #endregion
    }
}
