/*
 * Marks live enemies near a player's weapon holder and unmarks those that are no longer found.
 * MarkNearbyCreatures checks a circle on the creature layer and skips the holder itself, anything
 * not in the opposing faction, the dead, locked-area kittens and kitten guards. Each remaining
 * creature is marked through the holder's HunterMarkSystem and recorded in this frame's list.
 * LateUpdate returns the marks of creatures that were in last frame's list but not this one, then
 * makes this frame's list the previous one. Marks only last if MarkNearbyCreatures is called every
 * frame before LateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class HunterMarkAoeModule : TallowBehaviour
    {
        [Header("HunterMark Aoe Module")]
        public Weapon parentWeapon;

        [Header("Assigned @ Runtime")]
        public List<Creature> markedCreatures_currentFrame = new List<Creature>();
        public List<Creature> markedCreatures_previousFrame = new List<Creature>();

        public void MarkNearbyCreatures()
        {
            var creature = parentWeapon.creature;
            var player = creature.player;
            // Only player-held weapons mark creatures.
            if (!player)
            {
                return;
            }

            // In bullshot mode, a katana marks nothing.
            if (app.localSettings.bullshotMode && parentWeapon is Katana)
            {
                return;
            }

            var position = (Vector2)creature.body.centerPoint.position;
            var overlaps = game.nonAllocColliders;
            // Checks a 5.5-unit radius. Hits are capped by the shared buffer size.
            var hits = Physics2D.OverlapCircleNonAlloc(position, 5.5f, overlaps, (int)LayerMaskIndex.Creature);

            // The matching creatures are also copied into the shared game.nonAllocCreatures array,
            // and the search stops once that array is full.
            var nonAllocIndex = 0;
            for (int i = 0; i < hits; i++)
            {
                var collider = overlaps[i].GetComponent<CreatureCollider>();
                var body = collider.creatureBody;
                var otherCreature = body.creature;

                if (otherCreature == creature)
                {
                    continue;
                }

                if (otherCreature.Faction != creature.OpposingFaction)
                {
                    continue;
                }
                
                // Not alive? Don't bother.
                if (!otherCreature.IsAlive)
                {
                    continue;
                }

                var otherTag = otherCreature.creatureStruct.tagID;
                if (otherTag == TagID.LockedAreaKitten || otherCreature.creatureStruct.isGuardingKitten)
                {
                    continue;
                }

                nonAllocIndex++;
                game.nonAllocCreatures[nonAllocIndex - 1] = otherCreature;

                MarkCreature(otherCreature);

                if (nonAllocIndex >= game.nonAllocCreatures.Length)
                {
                    break;
                }
            }



            // Un-mark creatures who are no longer marked.
            foreach (var markedCreature in markedCreatures_previousFrame)
            {
                if (markedCreatures_currentFrame.Contains(markedCreature))
                {
                }
                else
                {
                    // HunterMarkSystem looks marks up by target creature; a creature with no mark
                    // is ignored there.
                    parentWeapon.creature.hunterMarkSystem.ReturnMarkToPool(markedCreature);
                }
            }
        }

        void MarkCreature(Creature newCreature)
        {
            // Keeps each creature to a single entry per frame, even if more than one of its
            // colliders is hit.
            if (markedCreatures_currentFrame.Contains(newCreature))
            {
                return;
            }

            var creature = parentWeapon.creature;
            if (creature.player)
            {
                creature.hunterMarkSystem.MarkCreature(newCreature);
            }
            markedCreatures_currentFrame.Add(newCreature);
        }

        /// <summary>
        /// Returns every mark the holder's system owns, not only the ones this module added, and
        /// clears both frame lists.
        /// </summary>
        public void ReturnAllMarks()
        {
            parentWeapon.creature.hunterMarkSystem.ReturnMarksToPool();
            markedCreatures_currentFrame.Clear();
            markedCreatures_previousFrame.Clear();
        }

        void LateUpdate()
        {
            // Ensure there are no stragglers
            if (!parentWeapon.creature.player)
            {
                return;
            }
            var hunterMarkSystem = parentWeapon.creature.hunterMarkSystem;
            foreach (var markedCreature in markedCreatures_previousFrame)
            {
                if (markedCreatures_currentFrame.Contains(markedCreature))
                {
                }
                else
                {
                    hunterMarkSystem.ReturnMarkToPool(markedCreature);
                }
            }

            // This frame's list becomes next frame's previous list and then starts empty, ready
            // for the next MarkNearbyCreatures call.
            markedCreatures_previousFrame.Clear();

            foreach (var markedCreature in markedCreatures_currentFrame)
            {
                markedCreatures_previousFrame.Add(markedCreature);
            }
            markedCreatures_currentFrame.Clear();
        }
    }
}
