using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a NetID and a ushort, to send updates about a creature's properties
	public struct NetworkStruct_NetID_UShort : INetworkMessageStruct
	{
		public NetID _netID;
		public ushort _ushort;

		public NetworkStruct_NetID_UShort(NetID newNetID, ushort newUShort)
		{
			_netID = newNetID;
			_ushort = newUShort;
		}

		/// <summary>
		/// The ushort is read straight after the NetID, mirroring AddBytesToWriter.
		/// </summary>
		public NetworkStruct_NetID_UShort(NetDataReader reader)
		{
			_netID = new NetID(reader);
			_ushort = reader.GetUShort();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			_netID.AddBytesToWriter(writer);
			writer.Put(_ushort);
		}
	}
}
