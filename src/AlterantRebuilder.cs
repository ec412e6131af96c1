/*
 * Merges rebuild requests into one pending filter and rebuilds alterants once, late in the frame.
 * QueueForRebuilding ORs each request's flags into the stored filter and calls
 * EnableBehaviourIfNeeded. LateUpdate then passes the merged filter to the creature's alterant
 * tracker, or to the trap's, and clears the filter and disables the behaviour. Several requests in
 * one frame therefore lead to a single recalculation.
 */
using UnityEngine;

namespace Tallowmere2
{
    public struct AlterantRebuildFilter
    {
        public bool makeCurrentHealthEqualMaxHealth;
        public bool updateHudForEverything;

        public AlterantRebuildFilter(AlterantRebuildFilter oldFilter)
        {
            makeCurrentHealthEqualMaxHealth = oldFilter.makeCurrentHealthEqualMaxHealth;
            updateHudForEverything = oldFilter.updateHudForEverything;
        }

        /// <summary>
        /// Both flags start false.
        /// </summary>
        public static AlterantRebuildFilter empty
        {
            get => new AlterantRebuildFilter();
        }
    }

    public class AlterantRebuilder : TallowBehaviour
    {
        [Header("Alterant Rebuilder")]
        public Creature creature;
        public Trap trap;

        [Header("Assigned @ Runtime")]
        public AlterantRebuildFilter filter;

        /// <summary>
        /// Flags only turn on here: a request with a false flag never clears a flag set by an
        /// earlier request.
        /// </summary>
        public void QueueForRebuilding(AlterantRebuildFilter newFilter)
        {
            // A newer queue request merges its flags into the pending filter.
            filter.makeCurrentHealthEqualMaxHealth |= newFilter.makeCurrentHealthEqualMaxHealth;
            filter.updateHudForEverything |= newFilter.updateHudForEverything;
            this.EnableBehaviourIfNeeded();
        }

        private void LateUpdate()
        {
            // The creature wins when both are assigned; the trap is used only when there is no
            // creature.
            if (creature)
            {
                CreatureStruct creatureStruct = creature.creatureStruct;
                if (creatureStruct != null)
                {
                    creatureStruct.AlterantTracker.RecalculateAlterantsViaAlterantRebuilder(rebuild: true, filter);
                }
            }
            else if (trap)
            {
                TrapStruct trapStruct = trap.trapStruct;
                if (trapStruct != null)
                {
                    trapStruct.AlterantTracker.RecalculateAlterantsViaAlterantRebuilder(rebuild: true, filter);
                }
            }

            // Clearing the filter means the next batch of requests starts with no flags carried
            // over.
            filter = new AlterantRebuildFilter();
            // LateUpdate then stops running until QueueForRebuilding is called again.
            enabled = false;
        }
    }
}
