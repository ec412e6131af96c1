/*
 * Spins the transform every frame about its local axes. Each axis turns by its speed component
 * times this.time.deltaTime degrees, for as long as the component is enabled.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Rotator : TallowBehaviour
{
   #region Update
   void Update()
   {
      this.transform.Rotate(this.speed.x * this.time.deltaTime,
                            this.speed.y * this.time.deltaTime,
                            this.speed.z * this.time.deltaTime,
                            Space.Self);
   }
   #endregion

   #region Declarations_SerializeField
   [Header("Rotator")]
   public Vector3 speed;
   #endregion
} }
