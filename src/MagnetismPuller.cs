/*
 * Sets a circle collider's radius from a magnetism strength and switches the object to match: Null
 * deactivates it, while Minor, Strong and Super set radius 2, 3 and 4 and activate it.
 */
using UnityEngine;



namespace Tallowmere2 {
    public class MagnetismPuller : TallowBehaviour {

        [Header("Magnetism Puller")]
        public CircleCollider2D circleCollider;



        // ____________________________________________________________________
        //  SetStrength
        // ____________________________________________________________________
        public void SetStrength(MagnetismStrength strength) {
            // A value outside the listed cases keeps the current radius but still activates the
            // object.
            switch (strength) {
                case MagnetismStrength.Null : {
                    SetInactiveIfNeeded();
                    return;
                }
                case MagnetismStrength.Minor : {
                    circleCollider.radius   = 2f;
                    break;
                }
                case MagnetismStrength.Strong : {
                    circleCollider.radius   = 3f;
                    break;
                }
                case MagnetismStrength.Super : {
                    circleCollider.radius   = 4f;
                    break;
                }
            }

            SetActiveIfNeeded();
        }
    }
}
