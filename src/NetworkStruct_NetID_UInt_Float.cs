using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a NetID, a uint, and a float, to send updates about a creature's properties
	public struct NetworkStruct_NetID_UInt_Float : INetworkMessageStruct
	{
		public NetID _netID;
		public uint _uint;
		public float _float;

		public NetworkStruct_NetID_UInt_Float(NetID newNetID, uint newUInt, float newFloat)
		{
			_netID = newNetID;
			_uint = newUInt;
			_float = newFloat;
		}

		/// <summary>
		/// The read order must match AddBytesToWriter: NetID, uint, then float.
		/// </summary>
		public NetworkStruct_NetID_UInt_Float(NetDataReader reader)
		{
			_netID = new NetID(reader);
			_uint = reader.GetUInt();
			_float = reader.GetFloat();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			_netID.AddBytesToWriter(writer);
			writer.Put(_uint);
			writer.Put(_float);
		}
	}
}
