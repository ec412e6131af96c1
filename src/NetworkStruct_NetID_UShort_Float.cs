using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a NetID, a ushort, and a float, to send updates about a creature's properties
	public struct NetworkStruct_NetID_UShort_Float : INetworkMessageStruct
	{
		public NetID _netID;
		public ushort _ushort;
		public float _float;

		public NetworkStruct_NetID_UShort_Float(NetID newNetID, ushort newUShort, float newFloat)
		{
			_netID = newNetID;
			_ushort = newUShort;
			_float = newFloat;
		}

		/// <summary>
		/// The read order must match AddBytesToWriter: NetID, ushort, then float.
		/// </summary>
		public NetworkStruct_NetID_UShort_Float(NetDataReader reader)
		{
			_netID = new NetID(reader);
			_ushort = reader.GetUShort();
			_float = reader.GetFloat();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			_netID.AddBytesToWriter(writer);
			writer.Put(_ushort);
			writer.Put(_float);
		}
	}
}
