/*
 * Rotates a transform about its z axis from zA to zB degrees over duration seconds, once for each
 * DoRotation call, then disables itself. Progress is the timer's smooth-step value, or, when
 * useCurve is set, a custom AnimationCurve evaluated at the timer's linear progress.
 */
using UnityEngine;

namespace Tallowmere2
{
public class OneOffRotator : MonoBehaviour
{
   #region Initiate!
   public void DoRotation()
   {
      // The quaternions are rebuilt on every call, so a change to zA or zB between calls takes
      // effect on the next DoRotation.
      this.rotationA = Quaternion.Euler(0, 0, this.zA);
      this.rotationB = Quaternion.Euler(0, 0, this.zB);
      this.timer.SetNewDuration(this.duration);

      this.EnableBehaviourIfNeeded();
      Update();
   }
   #endregion
   #region Update
   void Update()
   {
      float lerpAmount;

      if (this.useCurve)
      {
         lerpAmount = this.curve.Evaluate(this.timer.PercentageDone);
      }
      else
      {
         lerpAmount = this.timer.PercentageDoneSmoothStep;
      }


      // Quaternion.Lerp clamps lerpAmount to the range 0 to 1, so curve values outside that range
      // do not overshoot, unlike Scaler's unclamped curve path.
      this.transform.localRotation = Quaternion.Lerp(this.rotationA, this.rotationB, lerpAmount);


      if (this.timer.IsDone)
      {
         this.enabled = false;
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("One-off Rotator")]
   public float zA;
   public float zB;
   public float duration;
   public bool useCurve;
   public AnimationCurve curve;
   #endregion
   #region Declarations_Public
   public Timer timer = new Timer();
   #endregion
   #region Declarations_Private
   [Header("Assigned @ Runtime")]
   public Quaternion rotationA;
   public Quaternion rotationB;
   #endregion
} }
