/*
 * Animates localScale from scaleA to scaleB over duration seconds and can fade a CanvasGroup at
 * the same time. At the end it either stops or, with automaticPingPong, swaps the endpoints and
 * runs again. BeginScaling sets the timer, enables the component and applies the first frame.
 * ResetScale and ResetScaleToA jump straight to one end and stop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
public class Scaler : MonoBehaviour
{
   #region Start
   public void BeginScaling()
   {
      this.timer.SetNewDuration(this.duration);
      this.enabled = true;

      Update();
   }
   // ----------------------------------------

   public void ResetScale()
   {
      // Jumps to scaleB, the end of a forward run. After a ping-pong swap, scaleB may hold the
      // original start.
      this.transform.localScale = this.scaleB;
      this.enabled = false;
   }
   // ----------------------------------------

   public void ResetScaleToA()
   {
      this.transform.localScale = this.scaleA;
      this.enabled = false;
   }
   #endregion
   #region Update
   void Update()
   {
      float percentage;
      // ----------------------------------------

      if (this.useCurve)
      {
         // The curve path uses LerpUnclamped, so a curve that passes 1 produces a bounce: scaleA
         // 1, scaleB 2 and a curve value of 1.1 give 2.1. The default path uses the clamped
         // smooth-step value.
         percentage = this.curve.Evaluate(this.timer.PercentageDone);
         this.transform.localScale = Vector3.LerpUnclamped(this.scaleA, this.scaleB, percentage);
      }
      else
      {
         percentage = this.timer.PercentageDoneSmoothStep;
         this.transform.localScale = Vector3.Lerp(this.scaleA, this.scaleB, percentage);
      }
      // ----------------------------------------

      if (this.canvasGroup)
      {
         if (this.makeCanvasGroupFadeOut)
         {
            // Alpha follows the same percentage, but Mathf.Lerp clamps it, so an overshooting
            // curve still keeps alpha between 0 and 1.
            this.canvasGroup.alpha = Mathf.Lerp(1f, 0f, percentage);
         }
         else
         {
            this.canvasGroup.alpha = Mathf.Lerp(0f, 1f, percentage);
         }
      }
      // ----------------------------------------

      if (this.timer.IsDone)
      {
         // ========================================

         if (this.automaticPingPong)
         {
            // The fields themselves are swapped, so scaleA and scaleB stay swapped for ResetScale
            // and the next BeginScaling. The fade direction is not swapped, so every leg fades the
            // same way.
            Vector3 tempA = this.scaleB;
            Vector3 tempB = this.scaleA;
            this.scaleA = tempA;
            this.scaleB = tempB;
            this.timer.SetNewDuration(this.duration);
            return;
         }

         // ========================================
         // else...

         this.enabled = false;
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("Scaler")]
   public Vector3 scaleA;
   public Vector3 scaleB;
   public float duration;
   public CanvasGroup canvasGroup;
   public bool makeCanvasGroupFadeOut;
   [Header("Automatic ping-pong?")]
   public bool automaticPingPong;
   [Header("Curve?")]
   public bool useCurve;
   public AnimationCurve curve;
   #endregion
   #region Declarations_Public
   public Timer timer = new Timer();
   #endregion
} }
