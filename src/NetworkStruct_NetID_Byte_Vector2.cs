using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a NetID, a byte and a Vector2, e.g. a creature, a state and its position
	public struct NetworkStruct_NetID_Byte_Vector2 : INetworkMessageStruct
	{
		public NetID netID;
		public byte Byte;
		public Vector2 vector2;

		public NetworkStruct_NetID_Byte_Vector2(NetID newNetID, byte newByte, Vector2 newVector2)
		{
			netID = newNetID;
			Byte = newByte;
			vector2 = newVector2;
		}

		public NetworkStruct_NetID_Byte_Vector2(NetDataReader reader)
		{
			netID = new NetID(reader);
			Byte = reader.GetByte();
			vector2 = reader.GetVector2();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(Byte);
			writer.Put(vector2);
		}
	}
}
