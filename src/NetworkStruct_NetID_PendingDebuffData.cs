/*
 * Pairs a creature's NetID with pending debuff data in one network message. The NetID leads, and
 * PendingDebuffData reads and writes its own bytes after it, in the same order on both sides.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a creature's NetID and the debuff to apply to it
	public struct NetworkStruct_NetID_PendingDebuffData : INetworkMessageStruct
	{
		public NetID netID;
		public PendingDebuffData pendingDebuffData;

		public NetworkStruct_NetID_PendingDebuffData(NetID newNetID, PendingDebuffData newPendingDebuffData)
		{
			netID = newNetID;
			pendingDebuffData = newPendingDebuffData;
		}

		public NetworkStruct_NetID_PendingDebuffData(NetDataReader reader)
		{
			netID = new NetID(reader);
			pendingDebuffData = new PendingDebuffData(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			pendingDebuffData.AddBytesToWriter(writer);
		}
	}
}
