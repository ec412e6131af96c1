/*
 * Slides a UI RectTransform's anchored x, and optionally y, between two values over a timer's
 * duration, shaped by an AnimationCurve. A caller starts it with BeginLerping, either passing new
 * x endpoints and a curve or reusing those already set, and Start can also begin it when
 * autoStartWithDuration is positive. Each frame Update evaluates the curve at the timer's progress
 * and writes the position. When the timer is done, it either sets the timer to the same duration
 * again when repeat is set, or disables the component so Unity stops calling Update.
 */
using UnityEngine;

namespace Tallowmere2
{
   public class AnchoredPositionLerper : TallowBehaviour
   {
      #region Set A New Lerp
      /// <summary>
      /// Only the x endpoints and the curve are replaced; yA and yB keep whatever values they
      /// already hold. Calling Update at once writes the first position in this frame, so the old
      /// position is not left showing until the next frame.
      /// </summary>
      public void BeginLerping(float newXA, float newXB, float duration, AnimationCurve newCurve)
      {
         this.xA = newXA;
         this.xB = newXB;
         this.curve = newCurve;
         this.timer.SetNewDuration(duration);
         this.enabled = true;
         Update();
      }
      // ----------------------------------------

      public void BeginLerping(float duration)
      {
         this.timer.SetNewDuration(duration);
         this.enabled = true;
         Update();
      }
      #endregion
      #region Start & Update
      void Start()
      {
         // The default of -1 means no auto-start; any value above zero starts a lerp of that many
         // seconds.
         if (this.autoStartWithDuration > 0f)
         {
            BeginLerping(this.autoStartWithDuration);
         }
      }
      // ----------------------------------------

      void Update()
      {
         // While the prompting-to-skip-cutscene state is on the stack, a dialogue-box arrow is not
         // moved, so it stays where it last was.
         if (this.behaviour == AnchoredPositionLerperBehaviour.DialogueBoxArrow && this.db.gameState_promptingToSkipCutscene.IsOnStack)
         {
            return;
         }
         // ----------------------------------------

         Vector2 anchoredPosition = rectTransform.anchoredPosition;

         float curveResult = this.curve.Evaluate(this.timer.PercentageDone);

         // Unclamped lets a curve that overshoots carry the position past the endpoints. With xA
         // 0, xB 100 and a curve value of 1.2, LerpUnclamped gives 120, while Lerp clamps the
         // result to 100.
         if (this.useUnclamped)
         {
            anchoredPosition.x = Mathf.LerpUnclamped(this.xA, this.xB, curveResult);
         }
         else
         {
            anchoredPosition.x = Mathf.Lerp(this.xA, this.xB, curveResult);
         }
         // ----------------------------------------

         if (this.doBothXAndY)
         {
            if (this.useUnclamped)
            {
               anchoredPosition.y = Mathf.LerpUnclamped(this.yA, this.yB, curveResult);
            }
            else
            {
               anchoredPosition.y = Mathf.Lerp(this.yA, this.yB, curveResult);
            }
         }
         // ----------------------------------------

         rectTransform.anchoredPosition = anchoredPosition;

         if (this.timer.IsDone)
         {
            if (this.repeat)
            {
               // Reusing the timer's own Duration makes every repeat the same length as the first
               // run.
               timer.SetNewDuration(this.timer.Duration);
            }
            else
            {
               this.enabled = false;
            }
         }
      }
      #endregion

      #region Declarations_SerializeField
      [Header("Behaviour")]
      public AnchoredPositionLerperBehaviour behaviour;
      [Header("AnchoredPositionLerper")]
      public RectTransform rectTransform;
      [Header("Assigned @ Runtime")]
      public float xA;
      public float xB;
      public AnimationCurve curve;
      [Header("Full - Optional")]
      public bool doBothXAndY;
      public float yA;
      public float yB;
      [Header("Use Unclamped?")]
      public bool useUnclamped;
      public bool repeat;
      #endregion
      #region Declarations_Public
      public Timer timer = new Timer();
      public float autoStartWithDuration = -1f;
      #endregion
   }
}
