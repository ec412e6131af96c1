/*
 * Eases the bow back to its neutral rotation, running only while enabled, which is also how the
 * bow reports being busy. Aiming at an enemy records the creature body's position. Once aiming
 * stops, rotation waits until the body has moved from that spot. It then turns toward identity at
 * 200 degrees per second and disables itself on arrival.
 */
using UnityEngine;
using InControl;

namespace Tallowmere2
{
    public class BowRotator : TallowBehaviour
    {
        [Header("Bow Rotator")]
        public Bow bow = null;

        [Header("Assigned @ Runtime")]
        bool waitingToMoveBeforeRotating;
        Vector2 creatureBodyPositionLastFrame;

        public bool IsBusy => enabled;

        public void BeginRotatingToNeutral()
        {
            if (!enabled)
            {
                enabled = true;
                // Runs one step immediately, so rotating starts on the same frame it is requested.
                Update();
            }
        }

        void Update()
        {
            if (Time.timeScale <= 0)
                return;

            Vector2 currentPosition = bow.creature.body.transform.position;
            if (bow.aimedAtEnemyThisFrame)
            {
                waitingToMoveBeforeRotating = true;
                creatureBodyPositionLastFrame = currentPosition;
                return;
            }
            else
            {
                Creature creature = bow.creature;
                // Returns without disabling, so the bow stays busy while its creature can't use
                // items.
                if (creature.IsIncapacitated || creature.CanUseItems == false)
                    return;

                if (waitingToMoveBeforeRotating)
                {
                    // The stored position is the one from the last aimed frame, so the bow holds
                    // its aim until the creature moves away from there.
                    if (currentPosition == creatureBodyPositionLastFrame)
                        return; //  They haven't moved yet
                    else
                        waitingToMoveBeforeRotating = false;
                }
            }

            Quaternion target = Quaternion.identity;

            const float speed = 200;
            Quaternion rot = Quaternion.RotateTowards(transform.localRotation, target, speed * time.deltaTime);
            transform.localRotation = rot;

            // Unity's quaternion equality allows a small tolerance, so the rotator stops once it
            // is close enough to identity.
            if (rot == target)
            {
                enabled = false;
            }
        }
    }
}
