using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a NetID, a Vector2, and a bool, to send updates about a creature's properties
	public struct NetworkStruct_NetID_Vector2_Bool : INetworkMessageStruct
	{
		public NetID netID;
		public Vector2 vector2;
		public bool Bool;

		// Write

		public NetworkStruct_NetID_Vector2_Bool(NetID newNetID, Vector2 newVector2, bool newBool)
		{
			netID = newNetID;
			vector2 = newVector2;
			Bool = newBool;
		}
		
		/// <summary>
		/// The read order must match AddBytesToWriter: NetID, Vector2, then bool.
		/// </summary>
		public NetworkStruct_NetID_Vector2_Bool(NetDataReader reader)
		{
			netID = new NetID(reader);
			vector2 = reader.GetVector2();
			Bool = reader.GetBool();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(vector2);
			writer.Put(Bool);
		}
	}
}
