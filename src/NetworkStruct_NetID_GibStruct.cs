using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a creature's NetID and a GibStruct, e.g. the important gib a creature drops on death
	public struct NetworkStruct_NetID_GibStruct : INetworkMessageStruct
	{
		public NetID netID;
		public GibStruct gibStruct;

		public NetworkStruct_NetID_GibStruct(NetID newNetID, GibStruct newGibStruct)
		{
			netID = newNetID;
			gibStruct = newGibStruct;
		}

		/// <summary>
		/// The NetID comes first; the GibStruct reader then consumes its own bytes up to its END byte.
		/// </summary>
		public NetworkStruct_NetID_GibStruct(NetDataReader reader)
		{
			netID = new NetID(reader);
			gibStruct = GibStruct.NewFromReader(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			gibStruct.AddBytesToWriter(writer);
		}
	}
}
