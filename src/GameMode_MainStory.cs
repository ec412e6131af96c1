/*
 * Main story game mode whose room setup registers only the home room. The static helper works out
 * an enemy level from the room number and adds one DungeonRoomParams entry per room to the game
 * struct's dictionary.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class GameMode_MainStory : GameMode
    {
        // STATIC

        public static void PopulateGenericRoomParams(
            ushort roomNumber,
            Dictionary<ushort, DungeonRoomParams> dict,
            DungeonRoomProfile roomProfile,
            DungeonRoomSegmentID segmentID,
            DungeonRoomSequence sequence
        )
        {
            const bool randomizeRooms_BASICALLY_CUSTOM_GAME_MODE = false;

            ushort enemyLevelBasedOnRoomNumber;

            if (randomizeRooms_BASICALLY_CUSTOM_GAME_MODE)
            {
                enemyLevelBasedOnRoomNumber =
                    0; // all level-0 enemies. this means they use their base stats & can be LEVELED as well at end of each room.
            }
            else
            {
                // The enemy level starts out equal to the room number; the demo adjustment and the
                // cap below then apply to it.
                enemyLevelBasedOnRoomNumber = roomNumber;

                if (App.Global.isDemo) // the demo raises enemy levels in its last rooms so it doesn't get too long.
                {
                    // Only rooms 11 to 14 are remapped. For example, room 13 in the demo gives
                    // level 17, while room 15 keeps level 15.
                    switch (roomNumber)
                    {
                        case 11:    enemyLevelBasedOnRoomNumber = 12;   break;
                        case 12:    enemyLevelBasedOnRoomNumber = 14;   break;
                        case 13:    enemyLevelBasedOnRoomNumber = 17;   break;
                        case 14:    enemyLevelBasedOnRoomNumber = 20;   break;
                    }
                }
                
                // The cap holds the level at or below 30, so room 45 gives level 30 and the value
                // fits the byte cast below.
                if (enemyLevelBasedOnRoomNumber > 30)
                {
                    enemyLevelBasedOnRoomNumber = 30;
                }
            }

            var tempDungeonRoomParams = new DungeonRoomParams(
                roomNumber,
                roomProfile,
                (byte)enemyLevelBasedOnRoomNumber,
                randomizeRooms_BASICALLY_CUSTOM_GAME_MODE,
                segmentID,
                sequence
            );

            // Dictionary.Add throws if the room number is already present, so each room number can
            // be populated only once.
            dict.Add(roomNumber, tempDungeonRoomParams);
        }

        public override void PopulateGameStructWithRoomSequences(GameStruct gameStruct, SeedFactory seedFactory)
        {
            var dict_roomNumbers_roomParams = gameStruct.dict_roomNumbers_roomParams;

            // home doesn't need a dungeonRoomSequence

            PopulateGenericRoomParams(0, dict_roomNumbers_roomParams, db.dungeonRoomProfile_home, DungeonRoomSegmentID.Null, null);
        }
    }
}
