/*
 * Turns a transform's local rotation from one Euler orientation to another over a duration with
 * smooth-step easing, then disables itself. BeginRotating converts the angles to quaternions, sets
 * the timer, enables the component and applies the first frame at once.
 */
using UnityEngine;

namespace Tallowmere2
{
public class LocalRotationLerper : TallowBehaviour
{
   #region Start
   public void BeginRotating(Vector3 eulersA, Vector3 eulersB, float duration)
   {
      this.rotationA = Quaternion.Euler(eulersA);
      this.rotationB = Quaternion.Euler(eulersB);
      this.timer.SetNewDuration(duration);
      this.enabled = true;

      Update();
   }
   #endregion
   #region Update
   void Update()
   {
      this.transform.localRotation = Quaternion.Lerp(this.rotationA, this.rotationB, this.timer.PercentageDoneSmoothStep);

      // Once the timer is done, Unity stops calling Update and the final rotation stays in place.
      if (this.timer.IsDone)
      {
         this.enabled = false;
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("Local Rotation Lerper")]
   public Timer timer = new Timer();
   #endregion
   #region Declarations_Private
   private Quaternion rotationA;
   private Quaternion rotationB;
   #endregion
} }
