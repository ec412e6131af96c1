/*
 * Moves a projectile along a curved path from a tracker's position toward a target. The tracker
 * sits at the path's start and is rotated to face the target. Its child point slides along the
 * tracker's local -Y axis as elapsed time grows and is pushed sideways by the projectile's height
 * curve, and the projectile is placed on that point. CreateBoomerangTrack links the tracker and
 * projectile in both directions. AboutFaceToOwner switches the projectile to its returning state
 * and retargets the owner through SetNewTargetCreature, which restarts the path from the
 * projectile's current spot. Elapsed time and state live in the projectile's ProjectileStruct, so
 * OnUpdate_BoomerangTrack only moves anything while that struct exists.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class BoomerangTrack : TallowBehaviour
    {
        [Header("Boomerang Tracker")]
        [SerializeField] Transform projectilePoint;

        [Header("Assigned @ Runtime")]
        public Transform targetTransform;
        public Vector2 targetPosition;
        public Projectile projectile;

        /* ----------------------------------------------------------------------------------------------------*/

        public static BoomerangTrack CreateBoomerangTrack(Vector2 spawnPoint, Transform newTargetTransform, Vector2 optionalTargetPosition, Projectile newProjectile)
        {
            // Each projectile gets a new tracker instance, and ReturnBoomerangTrackToPool destroys
            // it.
            BoomerangTrack boomerangTrack = Instantiate(Database.Global.database2.prefab_boomerangTrack);

            boomerangTrack.targetTransform = newTargetTransform;
            boomerangTrack.targetPosition = optionalTargetPosition;
            boomerangTrack.projectile = newProjectile;
            // The back-reference lets the projectile reach its tracker.
            newProjectile.boomerangTrack = boomerangTrack;

            boomerangTrack.transform.position = spawnPoint;
            // UpdateType.Null runs one placement pass without adding elapsed time, so the
            // projectile lands on the path's start immediately.
            boomerangTrack.OnUpdate_BoomerangTrack(UpdateType.Null);

            return boomerangTrack;
        }

        /* ----------------------------------------------------------------------------------------------------*/

        void LookAtTarget()
        {
            // LookAt aims the tracker's forward Z axis at the target. The resulting Euler angles
            // are then folded into a rotation around Z only, which keeps the tracker in the 2D
            // plane. Whether their sum or their difference is used depends on whether the target
            // lies right or left of the tracker.
            Vector2 targetPosition = TargetPosition;
            transform.LookAt(targetPosition);

            Vector3 localEulerAngles = transform.localEulerAngles;

            float zMod = targetPosition.x >= transform.position.x ? localEulerAngles.y - localEulerAngles.x : localEulerAngles.x + localEulerAngles.y;

            transform.localRotation = Quaternion.Euler(0,0, zMod);
        }

        /* ----------------------------------------------------------------------------------------------------*/

        Vector2 TargetPosition
        {
            get
            {
                // This is Unity's null check, so a missing or destroyed transform falls back to
                // the stored targetPosition vector.
                if (!targetTransform)
                    return targetPosition;
                else
                    return targetTransform.position;
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void ReturnBoomerangTrackToPool()
        {
            Destroy(gameObject);
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void AboutFaceToOwner(out bool aboutFaced)
        {
            // aboutFaced is true only on the call that changes the state. Later calls made while
            // the projectile is already returning leave it false but still retarget the owner.
            aboutFaced = false;

            ProjectileStruct projectileStruct = projectile.ProjectileStruct;

            // Without a struct, there is no state to flip, so the projectile goes back to its pool
            // and the tracker is left alone.
            if (projectileStruct == null)
            {
                projectile.ReturnToPool();
                return;
            }

            if (projectileStruct.boomerang_projectileState != BoomerangProjectileState.ReturningToOwner)
            {
                projectileStruct.boomerang_projectileState = BoomerangProjectileState.ReturningToOwner;
                aboutFaced = true;
                // Records the X position where the projectile turned around.
                projectileStruct.boomerang_aboutFacePositionX = projectile.transform.position.x;
            }

            Creature parentCreature = projectile.parentCreature;

            // With no owner to return to, the projectile goes back to its pool.
            if (parentCreature)
            {
                SetNewTargetCreature(parentCreature);
            }
            else
            {
                projectile.ReturnToPool();
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void SetNewTargetCreature(Creature newCreature)
        {
            // Moving the tracker to the projectile and resetting elapsed time makes the new path
            // start exactly where the projectile already is, with zero progress.
            targetTransform = newCreature.body.centerPoint.transform;

            Vector2 projectilePosition = projectile.transform.position;
            transform.position = projectilePosition;

            ProjectileStruct projectileStruct = projectile.ProjectileStruct;

            if (projectileStruct != null)
            {
                projectileStruct.boomerang_spawnPosition = projectilePosition;
                projectileStruct.boomerang_timeElapsed = 0;
                projectileStruct.boomerang_targetCreatureNetID = newCreature.creatureStruct.netID;

            }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void OnUpdate_BoomerangTrack(UpdateType updateType)
        {
            LookAtTarget();

            ProjectileStruct projectileStruct = projectile.ProjectileStruct;

            if (projectileStruct == null)
                return;

            // This is the distance along the tracker's local -Y axis. For example, 0.4 s elapsed
            // with a speed multiplier of 1 gives 0.4 × 12.5 = 5 units.
            float moveUp = projectileStruct.boomerang_timeElapsed * 12.5f * projectileStruct.speed.SpeedMultiplier();
            // The point is placed first with no sideways offset, so projDistance below measures
            // straight progress only.
            projectilePoint.localPosition = new Vector2(0, -moveUp);

            Vector2 targetPosition = TargetPosition;

            Vector2 trackPosition = transform.position;

            float totalDistance = Vector2.Distance(trackPosition, targetPosition);
            float projDistance = Vector2.Distance(trackPosition, projectilePoint.position);

            // This gives progress along the path from 0 to 1. For example, a total distance of 10
            // and a projectile distance of 5 gives 0.5. InverseLerp clamps overshoot to 1 and
            // returns 0 when the target sits on the tracker.
            float inverseLerp = Mathf.InverseLerp(0, totalDistance, projDistance);

            // The curve's height is halved and then mirrored for a target on the left and again
            // while returning. Both flips together cancel out, so the bulge stays on the side that
            // matches the direction of travel.
            float curveValue = projectile.profile.heightCurve.Evaluate(inverseLerp) * 0.5f;
            if (targetPosition.x < trackPosition.x)
                curveValue *= -1;

            if (projectileStruct.boomerang_projectileState == BoomerangProjectileState.ReturningToOwner)
                curveValue *= -1;


            projectilePoint.localPosition = new Vector2(curveValue, -moveUp);

            projectile.transform.position = projectilePoint.position;

            // Only FixedUpdate and Update advance the clock, so the Null pass from creation never
            // adds time.
            if (updateType == UpdateType.FixedUpdate)
                projectileStruct.boomerang_timeElapsed += time.fixedDeltaTime;
            else if (updateType == UpdateType.Update)
                projectileStruct.boomerang_timeElapsed += time.deltaTime;
        }

        /* ----------------------------------------------------------------------------------------------------*/
    }
}
