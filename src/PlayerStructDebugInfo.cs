/*
 * Serializable snapshot of a PlayerStruct for debugging. The name, the net ID, and the body and
 * character class IDs from its last used player info are stored as strings. The Steam account ID
 * stays a raw number. Values are copied once in the constructor and do not follow later changes to
 * the player.
 */
namespace Tallowmere2
{
    [System.Serializable]
    public struct PlayerStructDebugInfo
    {
        public string name;
        public string netID;
        public string creatureBodyID;
        public string characterClassID;
        public ulong steamAccountID;

        public PlayerStructDebugInfo(PlayerStruct playerStruct)
        {
            name = playerStruct.Name;
            netID = playerStruct.netID.ToString();

            LastUsedPlayerInfo lastUsedPlayerInfo = playerStruct.lastUsedPlayerInfo;
            creatureBodyID = lastUsedPlayerInfo.creatureBodyID.ToString();
            characterClassID = lastUsedPlayerInfo._characterClassID.ToString();

            steamAccountID = playerStruct.steamAccountID;
        }
    }
}
