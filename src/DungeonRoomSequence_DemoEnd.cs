/*
 * Replaces parts with a single part: the demo end room, with no segment.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSequence_DemoEnd : DungeonRoomSequence
    {
        public override void RebuildParts()
        {
            parts = new DungeonRoomSequencePart[] {
                CreatePart(DungeonRoomID.DemoEndRoom, DungeonRoomSegmentID.Null)
            };
        }
    }
}
