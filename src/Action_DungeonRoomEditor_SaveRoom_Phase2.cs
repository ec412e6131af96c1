/*
 * Delayed second step queued by the saving alert in Action_DungeonRoomEditor_SaveRoom_Phase1.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_SaveRoom_Phase2 : Action
    {
        public override void ExecuteAction()
        {
            Debug.LogError("TODO: Fix this.");
        }
    }
}
