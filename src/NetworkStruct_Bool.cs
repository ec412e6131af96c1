using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing one bool, e.g. whether an online game restarts immediately
	public struct NetworkStruct_Bool : INetworkMessageStruct
	{
		public bool Bool;

		public NetworkStruct_Bool(bool restartImmediately)
		{
			Bool = restartImmediately;
		}

		public NetworkStruct_Bool(NetDataReader reader)
		{
			Bool = reader.GetBool();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(Bool);
		}
	}
}
