/*
 * Replaces parts with five generic room parts, none with a segment, so room population receives
 * five generic rooms in order.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSequence_FireGrotto : DungeonRoomSequence
    {
        public override void RebuildParts()
        {
            parts = new DungeonRoomSequencePart[] {
                CreatePart(DungeonRoomID.GenericRoom, DungeonRoomSegmentID.Null),
                CreatePart(DungeonRoomID.GenericRoom, DungeonRoomSegmentID.Null),
                CreatePart(DungeonRoomID.GenericRoom, DungeonRoomSegmentID.Null),
                CreatePart(DungeonRoomID.GenericRoom, DungeonRoomSegmentID.Null),
                CreatePart(DungeonRoomID.GenericRoom, DungeonRoomSegmentID.Null)
            };
        }
    }
}
