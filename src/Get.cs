using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Tallowmere2
{
    public class Get
    {
        public static string FileContents(string fileURI)
        {
            if (!System.IO.File.Exists(fileURI)) { return null; }
            return System.IO.File.ReadAllText(fileURI);
        }

        /// <summary>
        /// Picks the nearest living creature of requiredFaction, skipping askingCreature and
        /// excludeCreature. When mustBeInFront is set and line of sight is not required, a pick
        /// with blocked sight is replaced by the creature nearest in height. Returns null when
        /// nothing qualifies or creatureList has no matching list.
        /// </summary>
        public static Creature NearestCreature(Creature askingCreature, Vector2 eyePosition, Faction requiredFaction, bool mustBeInFront, bool requiresLineOfSight, Creature excludeCreature, bool excludeKittens, CreatureList creatureList)
        {
            Game game = Game.Global;
            Database database = Database.Global;
            Creature foundCreature = null;
            bool hasLineOfSightToFoundCreature = false;
            float distance = 0f;

            //figure out creature list
            if (creatureList == CreatureList.Auto)
            { 
                // Auto resolves to OnScreen offline and for players online; online
                // non-players search the whole room, since the screen is only the local player's
                // view.
                if (Device.Global.IsOnline) { creatureList = askingCreature.player ? CreatureList.OnScreen : CreatureList.InRoom; }
                else { creatureList = CreatureList.OnScreen; }
            }
            List<Creature> faction_creaturesPossible;
            switch (creatureList)
            {
                case CreatureList.OnScreen:
                    { faction_creaturesPossible = requiredFaction.creaturesOnScreen; break; }
                case CreatureList.InRoom:
                    { faction_creaturesPossible = requiredFaction.creaturesInRoom; break; }
                default:
                    { 
                        return null;
                    }
            }

            // Negative means not fetched yet, so game.MaxEyesightDistance is read at most once,
            // and only when the room list is used.
            float maxEyeSightDistance = -1f;

            foreach (Creature potentialCreature in faction_creaturesPossible)
            {
                if (!potentialCreature) { continue; }
                if (potentialCreature == askingCreature) { continue; }
                if (potentialCreature == excludeCreature) { continue; }
                if (!potentialCreature.IsAlive) { continue; }

                CreatureBody potentialCreatureBody = potentialCreature.body;

                if (creatureList == CreatureList.OnScreen)
                {
                    // On-screen candidates must be fully visible; room candidates are filtered by
                    // eyesight range from askingCreature's eye instead.
                    if (!potentialCreatureBody.IsCompletelyVisible) { continue; }
                }
                else
                {
                    if (maxEyeSightDistance < 0f) { maxEyeSightDistance = game.MaxEyesightDistance; }
                    if (Vector2.Distance(askingCreature.body.eyePoint.position, potentialCreatureBody.centerPoint.position) > maxEyeSightDistance) { continue; }
                }

                //is there any reason to exlude kittens?
                //uncommon feature...
                if (excludeKittens && potentialCreatureBody.IsKitten) { continue; }

                //are we required to be facing in the same direction?
                if (mustBeInFront)
                {
                    // A candidate at exactly the same x passes both facing checks, so it counts as
                    // in front either way.
                    float potentialCreatureX = potentialCreatureBody.transform.position.x;
                    CreatureBody askingCreatureBody = askingCreature.body;
                    float askingCreatureX = askingCreatureBody.transform.position.x;

                    //player must be facing west but potential creature is to the east...
                    if (askingCreatureBody.IsFacingWest && potentialCreatureX > askingCreatureX)
                    {
                        continue;
                    }
                    //player must be facing east but potential creature is to the west...
                    if (askingCreatureBody.IsFacingEast && potentialCreatureX < askingCreatureX)
                    {
                        continue;
                    }
                }

                //see if we have line of sight for this potential creature
                Vector3 eyePosition_potential = potentialCreatureBody.eyePoint.position;
                bool hasLineOfSightToPotentialCreature = false;
                // Any hit on layer mask 256 counts as blocked; the hits themselves are never read,
                // only the count, written into the shared game.nonAllocRaycastHits buffer.
                int totalHits = Physics2D.LinecastNonAlloc(eyePosition, eyePosition_potential, game.nonAllocRaycastHits, 256);

                //is the line of sight being blocked...
                if (totalHits > 0)
                {
                    //requires line of sight...
                    if (requiresLineOfSight) { continue; }
                }
                else { hasLineOfSightToPotentialCreature = true; }

                //calculate distance
                float distanceFromPotential = Vector2.Distance(eyePosition, eyePosition_potential);

                //is this the first creature we've found?
                if (!foundCreature || distanceFromPotential < distance)
                {
                    // Keeps a nearer candidate with blocked sight from replacing a farther one in
                    // clear view. With requiresLineOfSight set, blocked candidates were already
                    // skipped, so this only matters if that rule changes.
                    if (mustBeInFront && requiresLineOfSight && !hasLineOfSightToPotentialCreature && hasLineOfSightToFoundCreature) { continue; }
                    foundCreature = potentialCreature;
                    distance = distanceFromPotential;
                    hasLineOfSightToFoundCreature = hasLineOfSightToPotentialCreature;
                }
            }

            //what if we're required to be facing opposite directions but we're not requiring line of sight...
            if (mustBeInFront && !requiresLineOfSight && foundCreature && !hasLineOfSightToFoundCreature)
            {
                // Second pass: the nearest pick had no clear sight, so the choice is redone by
                // vertical gap alone. This pass skips excludeCreature and, when excludeKittens is
                // set, kittens, as the first pass does.
                foundCreature = null;
                distance = 0f;

                foreach (Creature potentialCreature in faction_creaturesPossible)
                {
                    if (!potentialCreature) { continue; }
                    if (potentialCreature == askingCreature) { continue; }
                    if (potentialCreature == excludeCreature) { continue; }
                    if (!potentialCreature.IsAlive) { continue; }

                    CreatureBody potentialCreatureBody = potentialCreature.body;

                    if (excludeKittens && potentialCreatureBody.IsKitten) { continue; }

                    if (creatureList == CreatureList.OnScreen)
                    {
                        if (!potentialCreatureBody.IsCompletelyVisible) { continue; }
                    }
                    else
                    {
                        if (maxEyeSightDistance < 0f) { maxEyeSightDistance = game.MaxEyesightDistance; }
                        if (Vector2.Distance(askingCreature.body.eyePoint.position, potentialCreatureBody.centerPoint.position) > maxEyeSightDistance) { continue; }
                    }

                    //kinda repetitive from above, but necessary to recalc...
                    if (mustBeInFront)
                    {
                        float potentialCreatureX = potentialCreatureBody.transform.position.x;
                        CreatureBody askingCreatureBody = askingCreature.body;
                        float askingCreatureX = askingCreatureBody.transform.position.x;

                        //player must be facing west but potential creature is to the east...
                        if (askingCreatureBody.IsFacingWest && potentialCreatureX > askingCreatureX)
                        {
                            continue;
                        }
                        //player must be facing east but potential creature is to the west...
                        if (askingCreatureBody.IsFacingEast && potentialCreatureX < askingCreatureX)
                        {
                            continue;
                        }
                    }

                    //only the vertical distance counts here...
                    Vector3 checkpoint = potentialCreatureBody.centerPoint.position;
                    float distanceFromPotential;
                    // Absolute y difference: eye at y 3 and centre at y 1 give 2, the same as
                    // centre at y 5.
                    if (checkpoint.y > eyePosition.y) { distanceFromPotential = checkpoint.y - eyePosition.y; }
                    else { distanceFromPotential = eyePosition.y - checkpoint.y; }

                    //is this the first creature we've found?
                    if (!foundCreature || distanceFromPotential < distance)
                    {
                        foundCreature = potentialCreature;
                        distance = distanceFromPotential;
                    }
                }
            }

            return foundCreature;
        }
    }
}
