/*
 * Jitters a transform's local position at random around the origin for a given duration, drawing
 * values from the game's shared generic seed factory. Shake sets the timer, enables the component
 * and applies the first frame. In RampUp mode the jitter grows from nothing up to maxAmount. Every
 * other mode shrinks the jitter from maxAmount to nothing and can add a fading random z rotation.
 * When the timer is done, those modes turn the ContentSizeFitter back on, can turn on canvas
 * pixel-perfect, and then disable the component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
public class Shaker : TallowBehaviour
{
   #region Shaking
   public void Shake(float duration)
   {
      this.timer.SetNewDuration(duration);

      this.EnableBehaviourIfNeeded();
      Update();
   }
   // ----------------------------------------

   void Update()
   {
      // While the time scale is zero nothing moves, and the finish steps below are skipped as
      // well.
      if (Time.timeScale <= 0)
      {
         return;
      }
      // ----------------------------------------

      float percentageDoneSmooth = this.timer.PercentageDoneSmoothStep;

      float maxAmountToUse;
      float x;
      float y;

      SeedFactory factory = this.game.seedFactory_generic;

      switch (this.mode)
      {
         case ShakerMode.RampUp:
            // This branch has no finish step, so once the timer is done it keeps jittering at the
            // final amount for as long as the component stays enabled.
            maxAmountToUse = Mathf.Lerp(0, this.maxAmount, percentageDoneSmooth);
            x = factory.GetRandomFloat(-maxAmountToUse, maxAmountToUse);
            y = factory.GetRandomFloat(-maxAmountToUse, maxAmountToUse);

            // The position is set absolutely, so any other resting local position is overwritten.
            this.transform.localPosition = new Vector2(x, y);
            break;


         default:
            if (this.rotate)
            {
               if (this.contentSizeFitter)
               {
                  // The fitter is switched off while the object rotates and switched back on when
                  // the timer is done.
                  this.contentSizeFitter.DisableBehaviourIfNeeded();
               }
               // ----------------------------------------

               float z = Mathf.Lerp(factory.GetRandomFloat(-this.maxRotation, this.maxRotation), 0f, percentageDoneSmooth);
               this.transform.localEulerAngles = new Vector3(0, 0, z);
            }
            // ----------------------------------------

            maxAmountToUse = Mathf.Lerp(this.maxAmount, 0f, percentageDoneSmooth);
            x = factory.GetRandomFloat(-maxAmountToUse, maxAmountToUse);
            y = factory.GetRandomFloat(-maxAmountToUse, maxAmountToUse);

            this.transform.localPosition = new Vector2(x, y);
            // ----------------------------------------

            if (this.timer.IsDone)
            {
               if (this.contentSizeFitter)
               {
                  this.contentSizeFitter.enabled = true;
               }

               if (this.enablePixelPerfectOnFinish)
               {
                  this.canvas.pixelPerfect = true;
               }

               this.enabled = false;
            }
            break;
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("Shaker")]
   public Timer timer = new Timer();
   public float maxAmount;
   [Header("Mode")]
   public ShakerMode mode;
   [Header("Rotation?")]
   public bool rotate;
   public float maxRotation;
   public ContentSizeFitter contentSizeFitter;
   [Header("Canvas Pixel Perfect to restore?")]
   public bool enablePixelPerfectOnFinish;
   public Canvas canvas;
   #endregion
}}
