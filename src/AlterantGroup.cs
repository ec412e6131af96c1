/*
 * Two dictionaries, each mapping an object to itself, hold a group's instantiated alterants and
 * its child groups, and both start empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class AlterantGroup : TallowClass
    {
        [Header("Assigned @ Runtime")]
        public Dictionary<Alterant, Alterant> instantiatedAlterants = new Dictionary<Alterant, Alterant>();
        public Dictionary<AlterantGroup, AlterantGroup> childAlterantGroups = new Dictionary<AlterantGroup, AlterantGroup>();
    }
}
