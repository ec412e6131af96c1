/*
 * Holds one modifier's rolled value and writes it with LiteNetLib as tagged fields: 0x01 and a
 * ushort ID, then 0x02 and the float only when it is nonzero, then 0xFF. The reading constructor
 * starts from Null and 0, so a float that was left out reads back as 0.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public struct RoomModifierCustomData
	{
		const byte HeaderByte_RoomModifierID = 0x01;
		const byte HeaderByte_Float = 0x02;
		const byte CloseByte = 0xFF;
		public RoomModifierID roomModifierID;
		public float Float;

		public RoomModifierCustomData(RoomModifierID modID, float newFloat)
		{
			roomModifierID = modID;
			Float = newFloat;
		}

		public bool Exists { get { return roomModifierID != RoomModifierID.Null; } }

		public RoomModifierCustomData(NetDataReader reader)
		{
			roomModifierID = RoomModifierID.Null;
			Float = 0.0f;
			while (reader.AvailableBytes > 0) {
				// A byte that matches no tag is consumed and skipped.
				switch (reader.GetByte()) {
					case HeaderByte_RoomModifierID:
						roomModifierID = (RoomModifierID)reader.GetUShort();
						break;
					case HeaderByte_Float:
						Float = reader.GetFloat();
						break;
					case CloseByte:
						return;
				}
			}
		}
		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(HeaderByte_RoomModifierID);
			writer.Put((ushort)roomModifierID);

			if (Float != 0.0f) {
				writer.Put(HeaderByte_Float);
				writer.Put(Float);
			}

			writer.Put(CloseByte);
		}
	}
}
