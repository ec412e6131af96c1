/*
 * Swings a transform's local rotation back and forth between two Euler orientations without end,
 * taking duration seconds each way with smooth-step easing. Awake converts the angles to
 * quaternions once and starts moving from A to B. Each time the timer is done, Update sets it
 * again and flips goingFromAtoB.
 */
using UnityEngine;

namespace Tallowmere2
{
public class RotatorPingPong : TallowBehaviour
{
   #region Awake
   void Awake()
   {
      // The angles are converted only here, so changing eulersA or eulersB after Awake does not
      // affect the swing.
      this.rotationA = Quaternion.Euler(this.eulersA);
      this.rotationB = Quaternion.Euler(this.eulersB);

      this.timer.SetNewDuration(this.duration);
      this.goingFromAtoB = true;
   }
   #endregion
   #region Update
   void Update()
   {
      if (this.goingFromAtoB)
      {
         this.transform.localRotation = Quaternion.Lerp(this.rotationA, this.rotationB, this.timer.PercentageDoneSmoothStep);
         if (this.timer.IsDone)
         {
            this.timer.SetNewDuration(this.duration);
            this.goingFromAtoB = false;
         }
      }
      else
      {
         // The return leg lerps from B to A with the same progress value, so it mirrors the
         // outward leg.
         this.transform.localRotation = Quaternion.Lerp(this.rotationB, this.rotationA, this.timer.PercentageDoneSmoothStep);
         if (this.timer.IsDone)
         {
            this.timer.SetNewDuration(this.duration);
            this.goingFromAtoB = true;
         }
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("Rotator Ping Pong")]
   public Vector3 eulersA;
   public Vector3 eulersB;
   public float duration;
   #endregion
   #region Declarations_Public
   public Timer timer = new Timer();
   #endregion
   #region Declarations_Private
   [Header("Assigned @ Runtime")]
   public bool goingFromAtoB;
   public Quaternion rotationA;
   public Quaternion rotationB;
   #endregion
} }
