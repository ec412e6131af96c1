/*
 * When a creature of the dark faction dies, this room modifier throws grenades from the dead
 * creature's body center toward random nearby points, with the creature's current weapon as the
 * source. The number of grenades depends on body size and on the creature's multishot check. Each
 * grenade's timer and launch velocity are both worked out from one duration value.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_FromTheGrave : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.FromTheGrave;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_FromTheGrave");
            }
        }



        public override void OnThisCreatureDied(Creature deadCreature)
        {
            if (deadCreature.Faction.IsDark)
            {
                Weapon weaponToUse = deadCreature.CurrentWeapon;

                Vector2 startLoc = deadCreature.body.centerPoint.position;
                Projectile proj = db2.projectile_grenade;
                deadCreature.launchedProjectileThisFrame = true;
                // Small bodies throw 1 grenade, or 2 when the multishot check passes; larger
                // bodies throw 3, or 5.
                int grenadesToLaunch;
                bool doubleShot = deadCreature.creatureStruct.AlterantTracker.coreAttribute_multishotChance.LaunchExtraProjectiles;

                if (deadCreature.body.IsSmall)
                {
                    grenadesToLaunch = (doubleShot) ? 2 : 1;
                }
                else
                {
                    grenadesToLaunch = (doubleShot) ? 5 : 3;
                }

                var sf = game.seedFactory_generic;

                // Each target point is offset from the body center by up to 1 unit on each axis,
                // using rolls from the generic seed factory.
                float randomnessRange = 1;
                float durationPerDistanceBlock = proj.profile.durationPerDistanceBlock;
                for (int i = 0; i < grenadesToLaunch; i++)
                {
                    float randomX = sf.GetRandomFloat(-randomnessRange, randomnessRange);
                    float randomY = sf.GetRandomFloat(-randomnessRange, randomnessRange);
                    Vector2 endLoc = startLoc.Plus(randomX, randomY);

                    // Flight time scales with distance and is clamped to 0.65–1.25; for example, a
                    // product of 0.4 is raised to 0.65 and one of 1.6 is cut to 1.25.
                    float duration = Vector2.Distance(startLoc, endLoc) * durationPerDistanceBlock;
                    duration = Mathf.Clamp(duration, 0.65f, 1.25f);

                    if (endLoc.y < startLoc.y)
                    {
                        float yDiffAbs = Mathf.Abs(startLoc.y - endLoc.y);
                        if (yDiffAbs >= 1.5f)
                        {
                            duration -= 0.3f;
                        }
                    }

                    // Fire a grenade
                    Projectile newProjectile = Projectile.CreateProjectile_FromTheGrave(weaponToUse, proj, sf, startLoc);
                    // Creation may yield no projectile, and then the timer and velocity steps are
                    // skipped for that grenade.
                    if (newProjectile)
                    {
                        newProjectile.timer.SetNewDuration(duration);

                        // The velocity uses the same start, end and duration as the timer, so the
                        // two must be changed together to stay consistent.
                        Vector2 desiredVelocity = Game.GetDesiredVelocity(startLoc, endLoc, duration);
                        newProjectile.thisRigidbody.velocity = desiredVelocity;
                    }
                }
            }
        }
    }
}
