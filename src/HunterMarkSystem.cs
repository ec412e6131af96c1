/*
 * Owns the hunter marks one creature has placed on others, with at most one mark for each target.
 * New marks are taken from the shared pool in db.availableHunterMarks, or created in the game's
 * hunter-mark container when the pool is empty. Marks go back to the pool one by one by target, or
 * all together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class HunterMarkSystem : TallowBehaviour
    {
        [Header("Hunter Mark System")]
        public Creature parentCreature;

        public void MarkCreature(Creature targetCreature)
        {
            if (!targetCreature)
            {
                return;
            }

            // A target that is already marked keeps its existing mark, so its shrink animation
            // does not start again.
            foreach (var hunterMark in currentHunterMarks)
            {
                if (hunterMark.targetCreature == targetCreature)
                {
                    return;
                }
            }

            // Get a HunterMark from the pool if we can.
            HunterMark newHunterMark;
            var availableHunterMarks = db.availableHunterMarks;
            var availableHunterMarkCount = availableHunterMarks.Count;
            if (availableHunterMarkCount > 0)
            {
                // Taking the last entry means nothing in the list has to shift.
                var lastIndex = availableHunterMarkCount - 1;
                newHunterMark = availableHunterMarks[lastIndex];
                availableHunterMarks.RemoveAt(lastIndex);
            }
            else
            {
                // Create new pooled object.
                newHunterMark = Instantiate(db.hunterMarkPrefab, game.hunterMarkContainer);
            }

            currentHunterMarks.Add(newHunterMark);
            // The owner and target must be set before OnAssignedNewCreature runs, because its
            // LateUpdate call returns the mark at once if either is missing.
            newHunterMark.parentSystem = this;
            newHunterMark.targetCreature = targetCreature;
            newHunterMark.OnAssignedNewCreature();
        }

        public void ReturnMarkToPool(Creature targetCreature)
        {
            foreach (var hunterMark in currentHunterMarks)
            {
                if (hunterMark.targetCreature == targetCreature)
                {
                    hunterMark.ReturnToPool();
                    return;
                }
            }
        }

        public List<HunterMark> currentHunterMarks = new List<HunterMark>();

        public void ReturnMarksToPool()
        {
            // Each ReturnToPool call removes that mark from currentHunterMarks; without that
            // removal, this loop would never end.
            while (currentHunterMarks.Count > 0)
            {
                var lastIndex = currentHunterMarks.Count - 1;
                currentHunterMarks[lastIndex].ReturnToPool();
            }
        }
    }
}
