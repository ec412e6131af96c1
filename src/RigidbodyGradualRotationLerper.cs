/*
 * Eases a 2D rigidbody's rotation toward desiredRotation each frame, covering a fraction of the
 * remaining gap equal to speed times deltaTime, so it slows as it closes in. With speed 5 at 60
 * frames per second, each frame covers about 8% of what is left. If speed times deltaTime reaches
 * 1, Mathf.Lerp clamps and the rotation snaps straight to the target.
 */
using UnityEngine;

namespace Tallowmere2
{
public class RigidbodyGradualRotationLerper : TallowBehaviour
{
   #region Update
   void Update()
   {
      if (this.unityRigidbody.rotation != this.desiredRotation)
      {
         this.unityRigidbody.rotation = Mathf.Lerp(this.unityRigidbody.rotation, this.desiredRotation, this.speed * this.time.deltaTime);
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("RigidbodyGradualRotationLerper")]
   public Rigidbody2D unityRigidbody;
   public float desiredRotation;
   public float speed;
   #endregion
} }
