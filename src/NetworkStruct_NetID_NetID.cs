using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing two NetIDs, e.g. a creature and the object or item it acts on
	public struct NetworkStruct_NetID_NetID : INetworkMessageStruct
	{
		public NetID netIDA;
		public NetID netIDB;

		public NetworkStruct_NetID_NetID(NetID newNetIDA, NetID newNetIDB)
		{
			netIDA = newNetIDA;
			netIDB = newNetIDB;
		}

		/// <summary>
		/// netIDA is read before netIDB, in the order AddBytesToWriter writes them.
		/// </summary>
		public NetworkStruct_NetID_NetID(NetDataReader reader)
		{
			netIDA = new NetID(reader);
			netIDB = new NetID(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netIDA.AddBytesToWriter(writer);
			netIDB.AddBytesToWriter(writer);
		}
	}
}
