/*
 * Keeps a mini cloud floating above a creature and, at random intervals of 1.25 to 2 seconds,
 * fires a lightning bolt group from it at the nearest opposing creature on screen.
 * InstantiateStormCloudBehaviour creates at most one cloud per creature, parents it to that
 * creature and records it there, then places the cloud and starts the first interval. Update skips
 * while time is stopped and destroys the cloud once the creature is gone. Otherwise it follows the
 * creature, and each time the timer expires it attacks unless the creature's shield is raised,
 * then restarts the timer either way.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class StormCloudBehaviour : TallowBehaviour
    {
        [Header("Storm Cloud")]
        public Transform miniCloud;

        [Header("Storm Cloud - Assigned @ Runtime")]
        public Creature parentCreature;
        public Timer timer = new Timer();

        /* ----------------------------------------------------------------------------------------------------*/

        public float TimeBetweenAttacks
        {
            get
            {
                // A new random value is drawn on every read, so each interval differs.
                return game.seedFactory_generic.GetRandomFloat(1.25f, 2.00f);
            }
        }

        public static void InstantiateStormCloudBehaviour(Creature newParentCreature)
        {
            if (!newParentCreature)
                return;

            if (newParentCreature.currentStormCloudBehaviour)
                return;

            // The cloud is parented to the creature's transform, and the reference stored on the
            // creature blocks a second cloud.
            StormCloudBehaviour stormCloudBehaviour = Instantiate(Database.Global.stormCloudBehaviour, newParentCreature.transform);

            stormCloudBehaviour.parentCreature = newParentCreature;
            newParentCreature.currentStormCloudBehaviour = stormCloudBehaviour;

            stormCloudBehaviour.miniCloud.position = stormCloudBehaviour.TargetPosition;

            stormCloudBehaviour.timer.SetNewDuration(stormCloudBehaviour.TimeBetweenAttacks);

            // Running Update once now places the cloud on the creature's spawn frame.
            stormCloudBehaviour.Update();
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void Update()
        {
            if (Time.timeScale <= 0f)
                return;

            if (!parentCreature)
            {
                Destroy(gameObject);
                return;
            }

            miniCloud.position = TargetPosition;

            if (timer.IsDone)
            {
                // A raised shield skips the attack for this cycle, but the timer below still
                // restarts.
                if (!parentCreature.ShieldIsRaised)
                {
                    Creature casterCreature = parentCreature;
                    bool mustHaveLineOfSight = false;
                    bool useExperimentalDoodadDetection = true;
                    Vector2 fromPosition = miniCloud.position;
                    Creature exception = null;
                    bool useOptionalListeningRadius = true;
                    // Line of sight is not required, but only creatures in the on-screen list are
                    // considered.
                    Creature nearestCreature = Get.NearestCreature(casterCreature, fromPosition, casterCreature.OpposingFaction, mustHaveLineOfSight, useExperimentalDoodadDetection, exception, useOptionalListeningRadius, CreatureList.OnScreen);

                    if (nearestCreature)
                    {
                        Weapon weapon = parentCreature.CurrentWeapon;
                        // A random seed is passed on to the bolt group along with the creature's
                        // weapon and projectile size.
                        int seed = game.seedFactory_generic.GetRandomInt(0, 256);
                        ProjectileSize projectileSize = parentCreature.creatureStruct.AlterantTracker.projectileSize;

                        LightningBoltGroup.CreateLightningBoltGroup(null, weapon, fromPosition, nearestCreature.body.eyePoint, seed, null, parentCreature, projectileSize);
                    }
                }

                timer.SetNewDuration(TimeBetweenAttacks);
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public Vector2 TargetPosition
        {
            get
            {
                // The cloud sits 1.85 units above the creature's centre point.
                return ((Vector2)parentCreature.body.centerPoint.position).Plus(0f, 1.85f);
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/
    }
}
