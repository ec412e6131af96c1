/*
 * Contract exposing an AlterantTracker alongside a CreatureStruct and a TrapStruct.
 */
using UnityEngine;

namespace Tallowmere2
{
    public interface IAlterantUser
    {
        AlterantTracker AlterantTracker { get; }

        CreatureStruct ThisCreatureStruct { get; }
        TrapStruct ThisTrapStruct { get; }
    }
}
