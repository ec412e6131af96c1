/*
 * Shifts the bow up or down with the z angle of its auto-aim container, except on paused frames or
 * frames when the bow aimed at an enemy.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class BowPositioner : TallowBehaviour
    {
        [Header("Bow Positioner")]
        public Bow bow = null;

        private void ApplyYPosition()
        {
            Vector3 localEulerAngles = bow.containerToRotateForAutoAim.localEulerAngles;
            float angle = localEulerAngles.z;

            //  Not rotated?
            if (angle >= 355 || angle <= 5)
            {
                transform.localPosition = Vector3.zero;
                return;
            }

            const float minAngle = 90;
            const float maxAngle = 270;

            // localEulerAngles gives 0–360 and InverseLerp clamps, so 5–90° map to y 0.25 and
            // 270–355° to y -0.1. Example: 180° gives 0.5, so y = 0.075.
            float percentage = Mathf.InverseLerp(minAngle, maxAngle, angle);

            const float maxPosition = 0.25f;
            const float minPosition = -0.1f;
            float newY = Mathf.Lerp(maxPosition, minPosition, percentage);

            transform.localPosition = new Vector3(0, newY, 0);
        }
        void Update()
        {
            if (Time.timeScale <= 0)
                return;

            if (!bow.aimedAtEnemyThisFrame)
                ApplyYPosition();
        }
    }
}
