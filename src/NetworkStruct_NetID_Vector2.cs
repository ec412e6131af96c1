using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a NetID and a Vector2, to send updates about a creature's properties
	public struct NetworkStruct_NetID_Vector2 : INetworkMessageStruct
	{
		public NetID netID;
		public Vector2 vector2;

		// Write

		public NetworkStruct_NetID_Vector2(NetID newNetID, Vector2 newVector2)
		{
			netID = newNetID;
			vector2 = newVector2;
		}
		
		/// <summary>
		/// The Vector2 follows the NetID, in the same order AddBytesToWriter writes them.
		/// </summary>
		public NetworkStruct_NetID_Vector2(NetDataReader reader)
		{
			netID = new NetID(reader);
			vector2 = reader.GetVector2();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(vector2);
		}
	}
}
