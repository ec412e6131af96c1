/*
 * Serializable snapshot that carries a player's display name, copied from a PlayerStruct.
 */
using UnityEngine;
using System;

namespace Tallowmere2
{
    [Serializable]
    public struct PlayerHeartbeat
    {
        public string name;

        public PlayerHeartbeat(PlayerStruct playerStruct)
        {
            name = playerStruct.Name;
        }
    }
}
