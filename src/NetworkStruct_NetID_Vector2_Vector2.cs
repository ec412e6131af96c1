/*
 * Serializes one NetID followed by two Vector2 values, in the order netID, vector2A, vector2B. The
 * reader constructor must consume them in exactly the order AddBytesToWriter writes them, or every
 * later field in the packet is misread.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a NetID, and 2 Vector2's, to send updates about a creature's properties
	public struct NetworkStruct_NetID_Vector2_Vector2 : INetworkMessageStruct
	{
		public NetID netID;
		public Vector2 vector2A;
		public Vector2 vector2B;

		// Write

		public NetworkStruct_NetID_Vector2_Vector2(NetID newNetID, Vector2 newVector2A, Vector2 newVector2B)
		{
			netID = newNetID;
			vector2A = newVector2A;
			vector2B = newVector2B;
		}
		
		public NetworkStruct_NetID_Vector2_Vector2(NetDataReader reader)
		{
			netID = new NetID(reader);
			vector2A = reader.GetVector2();
			vector2B = reader.GetVector2();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(vector2A);
			writer.Put(vector2B);
		}
	}
}
