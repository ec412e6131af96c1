/*
 * Describes an ordered run of dungeon rooms as an array of parts, each pairing a room profile with
 * an optional segment. PopulateRoomParamsForGameStruct walks the parts in array order and passes
 * each one, with a room number, to GameMode_MainStory.PopulateGenericRoomParams. Subclasses
 * rebuild the array through RebuildParts and CreatePart.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSequence : TallowBehaviour
    {
        [Header("Dungeon Room Sequence")]
        public DungeonRoomSequenceID id;
        public LanguageString languageString_areaName;	public string AreaName { get { return languageString_areaName.LocalisedString; } }
        public DungeonRoomSkin skinOverride;
        public CreatureBody specialDarkCreatureBodyPrefab;
        public DungeonRoomSequencePart[] parts;

        [Header("Bools")]
        public bool canBeSelectedForRoomPopulation;

        public void PopulateRoomParamsForGameStruct(GameStruct gameStruct)
        {
            var roomParamsDictionary = gameStruct.dict_roomNumbers_roomParams;

            foreach (var roomSequencePart in this.parts)
            {
                // The room number is the dictionary's current count, so it is 3 if three entries
                // already exist. It changes between parts only if the call below adds entries.
                ushort roomNum = (ushort)roomParamsDictionary.Count;

                var segment = roomSequencePart.segment;
                // A part with no segment passes DungeonRoomSegmentID.Null.
                var segmentId = (segment != null) ? segment.id : DungeonRoomSegmentID.Null;
                GameMode_MainStory.PopulateGenericRoomParams(roomNum, roomParamsDictionary, roomSequencePart.roomProfile, segmentId, this);
            }
        }

        /// <summary>
        /// The base version leaves parts exactly as already set.
        /// </summary>
        public virtual void RebuildParts()
        {
            // To be overriden as needed
        }

        protected DungeonRoomSequencePart CreatePart(DungeonRoomID roomID, DungeonRoomSegmentID segmentID)
        {
            // The room profile and the segment are both looked up by ID from the database.
            var db = Database.GetDatabase();

            var roomProfile = db.GetDungeonRoomProfileByRoomID(roomID);
            var segment = db.database2.GetDungeonRoomSegment(segmentID);

            return new DungeonRoomSequencePart(roomProfile, segment);
        }
    }

    [System.Serializable]
    public struct DungeonRoomSequencePart
    {
        public DungeonRoomProfile roomProfile;
        public DungeonRoomSegment segment;

        public DungeonRoomSequencePart(DungeonRoomProfile newRoomProfile, DungeonRoomSegment newSegment)
        {
            roomProfile = newRoomProfile;
            segment = newSegment;
        }
    }
}
