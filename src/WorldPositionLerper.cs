/*
 * Moves this object from a fixed start point to a target transform's current position over a set
 * duration, easing by the timer's smooth-step percentage, then disables itself.
 */
namespace Tallowmere2
{
    using UnityEngine;

    public class WorldPositionLerper : TallowBehaviour
    {
        [Header("World Position Lerper - Assigned @ Runtime")]
        public Vector2 origPoint;
        public Transform targetTransform;

        public Timer timer = new Timer();

        public void BeginLerping(Vector2 newOrigPoint, Transform newTargetTransform, float duration)
        {
            this.origPoint = newOrigPoint;
            this.targetTransform = newTargetTransform;
            timer.SetNewDuration(duration);

            enabled = true;
            // Calling it directly places the object on the same frame instead of one frame later.
            LateUpdate();
        }

        private void LateUpdate()
        {
            if (!targetTransform)
            {
                enabled = false;
                return;
            }

            transform.position = Vector2.Lerp(origPoint, targetTransform.position, timer.PercentageDoneSmoothStep);
            if (timer.IsDone)
            {
                enabled = false;
            }
        }
    }
}
