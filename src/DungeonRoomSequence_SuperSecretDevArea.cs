/*
 * Replaces parts with five parts that have no segment: four super secret dev treasure rooms, with
 * a training room in second place.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSequence_SuperSecretDevArea : DungeonRoomSequence
    {
        public override void RebuildParts()
        {
            parts = new DungeonRoomSequencePart[] {
                CreatePart(DungeonRoomID.SuperSecretDevRoom_Treasure, DungeonRoomSegmentID.Null),
                CreatePart(DungeonRoomID.TrainingRoom, DungeonRoomSegmentID.Null),
                CreatePart(DungeonRoomID.SuperSecretDevRoom_Treasure, DungeonRoomSegmentID.Null),
                CreatePart(DungeonRoomID.SuperSecretDevRoom_Treasure, DungeonRoomSegmentID.Null),
                CreatePart(DungeonRoomID.SuperSecretDevRoom_Treasure, DungeonRoomSegmentID.Null)
            };
        }
    }
}
