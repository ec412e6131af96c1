using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a NetID, a uint, a float, and a Vector2, to send updates about a creature's properties
	public struct NetworkStruct_NetID_UInt_Float_Vector2 : INetworkMessageStruct
	{
		public NetID _netID;
		public uint _uint;
		public float _float;
		public Vector2 _vector2;

		public NetworkStruct_NetID_UInt_Float_Vector2
		(
			NetID newNetID,
			uint newUInt,
			float newFloat,
			Vector2 newVector2
		)
		{
			_netID = newNetID;
			_uint = newUInt;
			_float = newFloat;
			_vector2 = newVector2;
		}

		/// <summary>
		/// The read order must match AddBytesToWriter: NetID, uint, float, then Vector2. Any change
		/// on one side shifts the rest of the message.
		/// </summary>
		public NetworkStruct_NetID_UInt_Float_Vector2(NetDataReader reader)
		{
			_netID = new NetID(reader);
			_uint = reader.GetUInt();
			_float = reader.GetFloat();
			_vector2 = reader.GetVector2();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			_netID.AddBytesToWriter(writer);
			writer.Put(_uint);
			writer.Put(_float);
			writer.Put(_vector2);
		}
	}
}
