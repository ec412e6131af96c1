/*
 * Describes what happens after a room is cleared and serialises it as a tagged byte stream. Each
 * field is written as a header byte followed by its value, and the stream ends with the End
 * marker. The reading constructor sets every field to its default, then reads headers until End or
 * until no bytes are left. The value widths in AddBytesToWriter and the reader must match, or
 * every later field is misread.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct IntermissionResult
    {
        /// <summary>
        /// Each header marks which field follows; 255 ends the record.
        /// </summary>
        private const byte HeaderByte_RoomNumberCleared = 1;
        private const byte HeaderByte_IntermissionID = 2;
        private const byte HeaderByte_Outcome = 3;
        private const byte HeaderByte_Reward = 4;
        private const byte HeaderByte_UShortValue = 5;
        private const byte HeaderByte_End = 255;

        public ushort roomNumberCleared;
        public IntermissionID intermissionID;
        public IntermissionOutcome outcome;
        public IntermissionReward reward;
        public ushort ushortValue;

        /// <summary>
        /// Only the room number and outcome are set here; the ID, reward and value stay Null or 0
        /// until other code fills them in.
        /// </summary>
        public IntermissionResult(ushort newRoomNumberCleared, SeedFactory seedFactory)
        {
            roomNumberCleared = newRoomNumberCleared;
            intermissionID = IntermissionID.Null;

            outcome = IntermissionOutcome.Null;
            reward = IntermissionReward.Null;
            ushortValue = 0;

            // A result of 0 from the seeded random call gives Good and any other result gives Bad,
            // so the same seed always produces the same outcome.
            if (seedFactory.GetRandomInt(0, 2) == 0)
            {
                outcome = IntermissionOutcome.Good;
            }
            else
            {
                outcome = IntermissionOutcome.Bad;
            }
        }

        /// <summary>
        /// ushortValue is generic, so it only counts as enemy health when the reward is
        /// EnemyGainedHealth; for any other reward this returns 0.
        /// </summary>
        public ushort EnemyHealth
        {
            get
            {
                if (reward == IntermissionReward.EnemyGainedHealth)
                {
                    return ushortValue;
                }
                else
                {
                    return 0;
                }
            }
        }

        public IntermissionResult(NetDataReader reader)
        {
            roomNumberCleared = 0;
            intermissionID = IntermissionID.Null;
            outcome = IntermissionOutcome.Null;
            reward = IntermissionReward.Null;
            ushortValue = 0;
            // A header byte that matches no case is skipped and the next byte is read as a header,
            // so unknown tags are passed over without reading their values.
            while (reader.AvailableBytes > 0)
            {
                byte b = reader.GetByte();
                switch (b)
                {
                    case HeaderByte_RoomNumberCleared:
                        roomNumberCleared = reader.GetUShort();
                        break;

                    case HeaderByte_IntermissionID:
                        intermissionID = (IntermissionID) reader.GetUShort();
                        break;

                    case HeaderByte_Outcome:
                        // Outcome is one byte on the wire while the ID and reward are two; this
                        // has to match AddBytesToWriter.
                        outcome = (IntermissionOutcome) reader.GetByte();
                        break;

                    case HeaderByte_Reward:
                        reward = (IntermissionReward) reader.GetUShort();
                        break;

                    case HeaderByte_UShortValue:
                        ushortValue = reader.GetUShort();
                        break;

                    case HeaderByte_End:  // End
                        return;
                }
            }
        }

        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_RoomNumberCleared);
            writer.Put(roomNumberCleared);

            writer.Put(HeaderByte_IntermissionID);
            writer.Put((ushort) intermissionID);

            writer.Put(HeaderByte_Outcome);
            writer.Put((byte) outcome);

            writer.Put(HeaderByte_Reward);
            writer.Put((ushort) reward);

            // A zero value is left out, and the reader's default of 0 restores it. For room 7 with
            // a zero value the record is 12 bytes: three two-byte fields, one one-byte outcome,
            // four headers and the End byte.
            if (ushortValue > 0)
            {
                writer.Put(HeaderByte_UShortValue);
                writer.Put(ushortValue);
            }

            // End
            writer.Put(HeaderByte_End);
        }
    }
}
