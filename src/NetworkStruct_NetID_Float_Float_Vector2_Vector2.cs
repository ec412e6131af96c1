/*
 * Packs one NetID, two floats and two Vector2 values into a network message and rebuilds it from a
 * reader. The reader constructor must take the fields in exactly the order AddBytesToWriter puts
 * them, with the NetID first.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a NetID, 2 floats and 2 Vector2's, e.g. a creature's rotation, angular velocity, velocity and position
	public struct NetworkStruct_NetID_Float_Float_Vector2_Vector2 : INetworkMessageStruct
	{
		public NetID netID;
		public float floatA;
		public float floatB;
		public Vector2 vector2A;
		public Vector2 vector2B;

		public NetworkStruct_NetID_Float_Float_Vector2_Vector2(NetID newNetID, float newFloatA, float newFloatB, Vector2 newVector2A, Vector2 newVector2B)
		{
			netID = newNetID;
			floatA = newFloatA;
			floatB = newFloatB;
			vector2A = newVector2A;
			vector2B = newVector2B;
		}

		public NetworkStruct_NetID_Float_Float_Vector2_Vector2(NetDataReader reader)
		{
			// The floats and vectors carry no header bytes, so reading them out of order would
			// shift every later field.
			netID = new NetID(reader);
			floatA = reader.GetFloat();
			floatB = reader.GetFloat();
			vector2A = reader.GetVector2();
			vector2B = reader.GetVector2();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(floatA);
			writer.Put(floatB);
			writer.Put(vector2A);
			writer.Put(vector2B);
		}
	}
}
