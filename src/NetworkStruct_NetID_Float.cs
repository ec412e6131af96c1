using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a NetID and a float, e.g. a slain creature and the horizontal bounce force
	public struct NetworkStruct_NetID_Float : INetworkMessageStruct
	{
		public NetID _netID;
		public float _float;

		public NetworkStruct_NetID_Float(NetID newNetID, float newFloat)
		{
			_netID = newNetID;
			_float = newFloat;
		}

		public NetworkStruct_NetID_Float(NetDataReader reader)
		{
			_netID = new NetID(reader);
			_float = reader.GetFloat();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			_netID.AddBytesToWriter(writer);
			writer.Put(_float);
		}
	}
}
