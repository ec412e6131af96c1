/*
 * Gives a transform one full z spin over 0.3 seconds with smooth-step easing, then disables
 * itself. Spin is ignored while a spin is running, and IsSpinning reports whether the component is
 * enabled.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Spinner : MonoBehaviour
{
   #region Interface
   public void Spin()
   {
      if (!this.enabled)
      {
         this.timer.SetNewDuration(0.3f);
         this.enabled = true;
      }
   }

   public bool IsSpinning { get { return (this.enabled); } }
   #endregion
   #region Update
   void Update()
   {
      // Lerping the Euler vector, rather than two rotations, makes the z angle pass through every
      // value down to -360, which gives a full turn instead of no movement.
      this.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0, 0, -360), this.timer.PercentageDoneSmoothStep);

      if (this.timer.IsDone)
      {
         this.enabled = false;
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("Spinner")]
   public Timer timer = new Timer();
   #endregion
}}
