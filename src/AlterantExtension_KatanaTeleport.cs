/*
 * Teleports a katana wielder beside a target when it casts or swings. A wielder with its AI
 * enabled takes the nearest living, opposing, non-kitten creature within 5.5 units. Any other
 * wielder takes a random creature from the weapon's hunter-mark list for this frame. OnCastOrSwing
 * picks the landing side and passes the from and to positions to DoKatanaTeleport.
 * DoKatanaTeleport tells the server when online, moves, turns and stops the body, draws a trail
 * and sets the body's katana fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class AlterantExtension_KatanaTeleport : AlterantExtension
    {
        [Header("AlterantExtension: KatanaTeleport")]
        public Weapon weapon;

        /// <summary>
        /// Flips on each auto-targeted teleport a player makes onto a non-boss, so those teleports
        /// land on alternating sides of the target.
        /// </summary>
        [Header("Assigned @ Runtime")]
        private bool teleportWestSide = false;

        /// <summary>
        /// This is half the landing distance: the offset is doubled below, so the wielder lands 1.1
        /// units beside the aim point.
        /// </summary>
        private const float PositionOffset = 0.55f;
        /// <summary>
        /// This is the length passed to the teleport trail.
        /// </summary>
        private const float duration = 0.30f;

        public AlterantExtension_KatanaTeleport(Weapon newWeapon)
        {
            weapon = newWeapon;
        }

        public override void OnCastOrSwing(Creature targetCreature, SeedFactory seedFactory)
        {
            if (!weapon)
            {
                return;
            }
            Creature weaponCreature = weapon.creature;
            if (!weaponCreature)
            {
                return;
            }
            CreatureBody weaponCreatureBody = weaponCreature.body;
            if (!weaponCreatureBody)
            {
                return;
            }

            // Should this katana target nearest enemy (player or non-player).

            bool autoTarget, shouldTargetNearestEnemy;
            CreatureAI weaponCreatureAI = weaponCreature.ai;
            // Whether the wielder's AI is enabled alone decides the mode: enabled searches for the
            // nearest enemy, disabled draws from the hunter-mark list.
            if (weaponCreatureAI.enabled)
            {
                autoTarget              = false;
                shouldTargetNearestEnemy = true;
            }
            else
            {
                autoTarget              = true;
                shouldTargetNearestEnemy = false;
            }

            // Cache creature position information.

            Vector2 weaponCreaturePosition = weaponCreatureBody.transform.position;
            float weaponCreaturePositionX = weaponCreaturePosition.x;
            Vector2 weaponCreatureCenterPoint = weaponCreatureBody.centerPoint.position;

            // Aquire a target.

            Creature nearestEnemyCreature = null;
            if (shouldTargetNearestEnemy)
            {
                float nearestDistance = 10000.0f; // Initialized at extremely large number.
                bool facingEast = weaponCreatureBody.IsFacingEast;

                // This buffer is shared. OverlapCircleNonAlloc stores at most its length, so
                // further colliders in range are ignored, and the next non-alloc query using it
                // overwrites it.
                Collider2D[] buffer = game.nonAllocColliders;
                int count = Physics2D.OverlapCircleNonAlloc(weaponCreatureCenterPoint, radius: 5.5f, results: buffer, layerMask: (int)LayerMaskIndex.Creature);
                for (int index = 0; index < count; index++)
                {
                    CreatureCollider creatureCollider = buffer[index].GetComponent<CreatureCollider>();
                    if (!creatureCollider)
                    {
                        continue;
                    }
                    CreatureBody creatureBody = creatureCollider.creatureBody;
                    if (!creatureBody)
                    {
                        continue;
                    }
                    Creature creature = creatureBody.creature;
                    if (!creature)
                    {
                        continue;
                    }
                    CreatureStruct creatureStruct = creature.creatureStruct;
                    if (creatureStruct == null ||
                        !creatureStruct.IsAlive ||
                        creature == weaponCreature ||
                        creatureStruct.faction != weaponCreature.OpposingFaction)
                    {
                        continue;
                    }
                    if (creatureStruct.isGuardingKitten || creatureStruct.tagID == TagID.LockedAreaKitten)
                    {
                        continue;
                    }

                    float distance = Vector2.Distance(weaponCreatureCenterPoint, creatureBody.centerPoint.position);
                    // The !nearestEnemyCreature test makes the first candidate win whatever the
                    // starting distance.
                    if (distance < nearestDistance || !nearestEnemyCreature)
                    {
                        nearestEnemyCreature = creature;
                        nearestDistance = distance;
                    }
                }
            }

            // Agent: Do Teleport
            List<Creature> markedCreatures_list = weapon.hunterMarkAoeModule.markedCreatures_currentFrame;
            // When auto-targeting, nearestEnemyCreature is still null here, so only a non-empty
            // mark list gets through. In nearest-enemy mode, a non-empty mark list with no enemy
            // found leaves the target null and ends at the return below.
            if (nearestEnemyCreature || markedCreatures_list.Count > 0)
            {
                if (autoTarget)
                {
                    // The index is drawn from the game's generic seed factory, not from the
                    // seedFactory passed in.
                    int targetIndex = game.seedFactory_generic.GetRandomInt(0, markedCreatures_list.Count);
                    targetCreature = markedCreatures_list[targetIndex];
                }
                else
                {
                    targetCreature = nearestEnemyCreature;
                }
                if (!targetCreature)
                {
                    return;
                }
                CreatureBody targetCreatureBody = targetCreature.body;
                if (!targetCreatureBody)
                {
                    return;
                }

                // Teleport from position.
                Vector2 fromPosition = weaponCreaturePosition;

                // Teleport to position.
                float toPositionOffsetX;
                Vector2 targetCreatureAimPosition = targetCreature.IsBoss ? targetCreatureBody.centerPoint.position : targetCreatureBody.transform.position; // Targets the center of the boss, not its feet.
                if (autoTarget)
                {
                    // Example: a player's first auto-targeted teleport onto a non-boss lands 1.1
                    // east of the aim point and the next lands 1.1 west. Otherwise the wielder
                    // lands on the side it came from: a wielder at x 2 and a target at x 5 gives a
                    // landing x of 3.9.
                    if (weaponCreature.player && !targetCreature.IsBoss)
                    {
                        toPositionOffsetX = teleportWestSide ? -PositionOffset : PositionOffset;
                        teleportWestSide = !teleportWestSide;
                    }
                    else
                    {
                        toPositionOffsetX = (weaponCreaturePositionX < targetCreatureAimPosition.x) ? -PositionOffset : PositionOffset;
                    }
                }
                else if (weaponCreatureAI.enabled)
                {
                    // With teleportBehindPlayerWithKatana, a target facing west gets the wielder
                    // 1.1 to its east. Without it, the wielder lands on the side the target faces.
                    if (weaponCreatureAI.teleportBehindPlayerWithKatana)
                    {
                        toPositionOffsetX = (targetCreatureBody.IsFacingWest) ? PositionOffset : -PositionOffset;
                    }
                    else
                    {
                        toPositionOffsetX = (targetCreatureBody.IsFacingWest) ? -PositionOffset : PositionOffset;
                    }
                }
                else
                {
                    toPositionOffsetX = (weaponCreaturePositionX < targetCreatureAimPosition.x) ? -PositionOffset : PositionOffset;
                }
                float positionY = (targetCreature.IsZaerie) ? -0.333f : 0.0f; // I have no clue why zaerie needs additional position offset.

                Vector2 toPosition = targetCreatureAimPosition.Plus(toPositionOffsetX * 2.0f, positionY);

                // The wielder turns toward the aim point's x, not the landing spot.
                DoKatanaTeleport(weaponCreature, fromPosition, toPosition, targetCreatureAimPosition.x);
            }
        }

        public static void DoKatanaTeleport(Creature creature, Vector2 fromPosition, Vector2 toPosition, float facePositionX)
        {
            // Facing is derived from the landing spot versus the face position. The trail takes
            // this flag; the server takes its inverse, which it reads as facing right.
            bool facingLeft = (facePositionX < toPosition.x);

            // Notify server.
            CreatureStruct creatureStruct = creature.creatureStruct;
            // Example: a face x of 5 and a landing x of 3.9 give facingLeft false, so the server
            // receives true. The message is sent only when online and the creature is controlled
            // by this device, but the local move below runs in every case.
            if (Device.Global.IsOnline && creature.IsControlledByDevice)
            {
                var netStruct = new NetworkStruct_NetID_Vector2_Bool(creatureStruct.netID, toPosition, !facingLeft);
                Network.Global.message_makeCreatureDoKatanaTeleport.SendToServer(netStruct);
            }

            CreatureBody creatureBody = creature.body;
            if (creatureStruct.BelongsToAPlayer)
            {
                creatureBody.spinner.Spin();
            }
            // The 25 particles use the center point as read before the body is moved.
            Game.Global.meleeWeaponHitBlockParticles.EmitAtPosition(25, creatureBody.centerPoint.position);
            creatureBody.transform.position = toPosition;
            creatureBody.FacePositionXImmediately(facePositionX);
            // Velocity is zeroed so the body does not carry its pre-teleport motion on from the
            // landing spot.
            creatureBody.thisRigidbody.velocity = Vector2.zero;

            // The trail runs from the landing spot back to the starting point, using the duration
            // constant of 0.30.
            TeleportTrail.CreateTeleportTrail(creatureBody.profile.teleportTrailSprite, toPosition, fromPosition, duration, facingLeft);
            creatureBody.katana_teleportedThisFrame = true;
            creatureBody.katana_facePositionX = facePositionX;
        }
    }
}
