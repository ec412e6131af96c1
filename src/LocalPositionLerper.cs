/*
 * Moves a transform's local position between positionA and positionB along an AnimationCurve,
 * timed by a Timer, through the IUpdatable OnUpdate hook so that an Updater can drive it. The base
 * class ping-pongs: each time the timer is done it flips goingToA and sets the timer to duration
 * again. LocalPositionLerper_Updatable adds its own Unity Update, a one-way Default mode that
 * disables itself at the end, and RestartLevitator to start it again.
 */
using UnityEngine;

namespace Tallowmere2
{
   public class LocalPositionLerper : TallowBehaviour, IUpdatable
   {
      #region Updater On-Deck
      public virtual void OnUpdate()
      {
         OnUpdate_Regular();
      }
      // ----------------------------------------

      protected void OnUpdate_Regular()
      {
         // When goingToA is true the curve is sampled at PercentageDone, otherwise at
         // PercentageRemaining, so each flip reverses the direction of travel.
         float percentageOrRemaining = (goingToA) ? timer.PercentageDone : timer.PercentageRemaining;
         this.transform.localPosition = Vector2.Lerp(positionA, positionB, curve.Evaluate(percentageOrRemaining));

         // With pingPong off, the timer is never set again here.
         if (this.pingPong && this.timer.IsDone)
         {
            goingToA = !goingToA;
            timer.SetNewDuration(duration);
         }
      }


      /// <summary>
      /// For a ping-ponging lerper, the timer is set again inside OnUpdate before an Updater checks
      /// this property.
      /// </summary>
      public bool IsDone
      {
         get
         {
            return (timer.IsDone);
         }
      }
      #endregion

      #region Declarations_SerializeField
      [Header("LocalPositionLerper")]
      public Timer timer = new Timer();
      public float duration;
      public AnimationCurve curve;
      public Vector2 positionA;
      public Vector2 positionB;
      public bool pingPong = true;
      #endregion
      #region Declarations_Private
      [Header("Assigned @ Runtime")]
      public bool goingToA;
      #endregion
   }


   public class LocalPositionLerper_Updatable : LocalPositionLerper
   {
      #region Updater On-Deck
      public override void OnUpdate()
      {
         switch (mode)
         {
            case LocalPositionLerperMode.Default:
               // Default mode is one-way. It always samples PercentageDone, ignores goingToA and
               // pingPong, and turns the component off once the timer is done.
               this.transform.localPosition = Vector2.Lerp(positionA, positionB, curve.Evaluate(timer.PercentageDone));
               if (this.IsDone)
               {
                  this.enabled = false;
               }
               break;

            case LocalPositionLerperMode.ForChestFakeObject:
               // The chest mode reuses the base ping-pong behaviour.
               OnUpdate_Regular();
               break;
         }
      }
      #endregion
      #region Update
      public void Update()
      {
         OnUpdate();
      }
      #endregion
      #region Restarting
      /// <summary>
      /// Does nothing while the component is already enabled, so repeated calls do not restart a
      /// running motion. Otherwise it starts with goingToA true and applies the first position at
      /// once.
      /// </summary>
      public void RestartLevitator()
      {
         if (!this.enabled)
         {
            this.timer.SetNewDuration(this.duration);
            this.goingToA = true;
            this.enabled = true;

            OnUpdate();
         }
      }
      #endregion
      #region Declarations_SerializeField
      [Header("Mode")]
      public LocalPositionLerperMode mode;
      #endregion
   }
}
