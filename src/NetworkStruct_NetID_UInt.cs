using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a NetID and a uint, e.g. a creature and an amount of gold or souls
	public struct NetworkStruct_NetID_UInt : INetworkMessageStruct
	{
		public NetID netID;
		public uint UInt;

		public NetworkStruct_NetID_UInt(NetID newNetID, uint newUInt)
		{
			netID = newNetID;
			UInt = newUInt;
		}

		public NetworkStruct_NetID_UInt(NetDataReader reader)
		{
			netID = new NetID(reader);
			UInt = reader.GetUInt();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(UInt);
		}
	}
}
