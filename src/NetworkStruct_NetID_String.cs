using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a NetID and a string, e.g. a player and their new name
	public struct NetworkStruct_NetID_String : INetworkMessageStruct
	{
		public NetID netID;
		public string String;

		public NetworkStruct_NetID_String(NetID newNetID, string newString)
		{
			netID = newNetID;
			String = newString;
		}

		public NetworkStruct_NetID_String(NetDataReader reader)
		{
			netID = new NetID(reader);
			String = reader.GetString();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(String);
		}
	}
}
