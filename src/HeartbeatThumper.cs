/*
 * Pulses an object's scale like a heartbeat: two grow-and-shrink beats followed by a pause,
 * looping while currentHealthPercentage stays above zero. The value held in state selects one of
 * five phases, and the timer measures each phase. Each phase lerps localScale between smallScale
 * and largeScale with smooth-step easing. When its timer is done, a phase moves to the next one
 * and sets the timer to that phase's duration. Start always begins at the first enlarge phase,
 * whatever state the inspector shows.
 */
using UnityEngine;

namespace Tallowmere2
{
   public class HeartbeatThumper : MonoBehaviour
   {
      #region Start
      void Start()
      {
         this.state = HeartbeatThumperState.Enlarging1;
         timer.SetNewDuration(this.enlarging1Duration);
      }
      #endregion
      #region Update
      void Update()
      {
         switch (this.state)
         {
            case HeartbeatThumperState.Enlarging1:
               // Smooth-step progress eases in and out, so each beat starts and ends slowly.
               this.transform.localScale = Vector3.Lerp(this.smallScale, this.largeScale, this.timer.PercentageDoneSmoothStep);
               if (this.timer.IsDone)
               {
                  this.state = HeartbeatThumperState.Shrinking1;
                  this.timer.SetNewDuration(this.shrinking1Duration);
               }
               break;

            case HeartbeatThumperState.Shrinking1:
               this.transform.localScale = Vector3.Lerp(this.largeScale, this.smallScale, this.timer.PercentageDoneSmoothStep);
               // Only the shrink and pause phases wait for health. At zero health the object
               // finishes shrinking and then stays small in this phase, and the beat resumes from
               // here once health rises again.
               if (this.timer.IsDone && this.currentHealthPercentage > 0f)
               {
                  this.state = HeartbeatThumperState.Enlarging2;
                  this.timer.SetNewDuration(this.enlarging2Duration);
               }
               break;

            case HeartbeatThumperState.Enlarging2:
               this.transform.localScale = Vector3.Lerp(this.smallScale, this.largeScale, this.timer.PercentageDoneSmoothStep);
               if (this.timer.IsDone)
               {
                  this.state = HeartbeatThumperState.Shrinking2;
                  this.timer.SetNewDuration(this.shrinking2Duration);
               }
               break;

            case HeartbeatThumperState.Shrinking2:
               this.transform.localScale = Vector3.Lerp(this.largeScale, this.smallScale, this.timer.PercentageDoneSmoothStep);
               if (this.timer.IsDone && this.currentHealthPercentage > 0f)
               {
                  this.state = HeartbeatThumperState.Pause;
                  this.timer.SetNewDuration(this.pauseDuration);
               }
               break;

            // No scale is written in this phase, so the object keeps the small scale left by
            // Shrinking2.
            case HeartbeatThumperState.Pause:
               if (this.timer.IsDone && this.currentHealthPercentage > 0f)
               {
                  this.state = HeartbeatThumperState.Enlarging1;
                  this.timer.SetNewDuration(this.enlarging1Duration);
               }
               break;
         }
      }
      #endregion

      #region Declarations_SerializeField
      [Header("Heartbeat Thumper")]
      public HeartbeatThumperState state;
      public Vector3 smallScale;
      public Vector3 largeScale;
      public float enlarging1Duration;
      public float shrinking1Duration;
      public float enlarging2Duration;
      public float shrinking2Duration;
      public float pauseDuration;
      /// <summary>
      /// This value is set from outside the class; the class only compares it with zero.
      /// </summary>
      public float currentHealthPercentage;
      #endregion
      public Timer timer = new Timer();
   }
}
