using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a creature's NetID and a RewardSet waiting for it
	public struct NetworkStruct_NetID_RewardSet : INetworkMessageStruct
	{
		public NetID netID;
		public RewardSet rewardSet;

		public NetworkStruct_NetID_RewardSet(NetID newNetID, RewardSet newRewardSet)
		{
			netID = newNetID;
			rewardSet = newRewardSet;
		}

		/// <summary>
		/// The RewardSet reader consumes tagged bytes up to its stop byte, so it comes last.
		/// </summary>
		public NetworkStruct_NetID_RewardSet(NetDataReader reader)
		{
			netID = new NetID(reader);
			rewardSet = new RewardSet(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			rewardSet.AddBytesToWriter(writer);
		}
	}
}
