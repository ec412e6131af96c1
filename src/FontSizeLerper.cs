/*
 * Grows or shrinks a Text's font size from fontSizeA to fontSizeB with smooth-step easing over a
 * given duration, then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
   public class FontSizeLerper : MonoBehaviour
   {
      #region Lerping Time
      public void LerpWithDuration(float duration)
      {
         timer.SetNewDuration(duration);
         if (!enabled)
         {
            enabled = true;
         }
         Update();
      }
      // ----------------------------------------

      void Update()
      {
         // The int cast truncates rather than rounds, so a midway value such as 15.9 shows as 15.
         // SmoothStep returns fontSizeB exactly when progress reaches the end.
         this.textComponent.fontSize = ((int)Mathf.SmoothStep(this.fontSizeA, this.fontSizeB, this.timer.PercentageDone));
         if (this.timer.IsDone)
         {
            this.enabled = false;
         }
      }
      #endregion

      #region Declarations_SerializeField
      [Header("Font Size Lerper")]
      public Text textComponent;
      public float fontSizeA;
      public float fontSizeB;
      #endregion
      #region Declarations_Public
      public Timer timer = new Timer();
      #endregion
   }
}
