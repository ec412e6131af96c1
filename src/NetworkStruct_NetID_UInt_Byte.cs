using System;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a NetID, a uint, and a byte, to send updates about a creature's properties
	public struct NetworkStruct_NetID_UInt_Byte : INetworkMessageStruct
	{
		public NetID netID;
		public uint UInt;
		public byte Byte;

		public NetworkStruct_NetID_UInt_Byte(NetID newNetID, uint newUInt, byte newByte)
		{
			netID = newNetID;
			UInt = newUInt;
			Byte = newByte;
		}

		public NetworkStruct_NetID_UInt_Byte(NetDataReader reader)
		{
			// Fields are read in the order AddBytesToWriter puts them: NetID, uint, then byte. If
			// either side changes alone, every later read in the message is misaligned.
			netID = new NetID(reader);
			UInt = reader.GetUInt();
			Byte = reader.GetByte();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(UInt);
			writer.Put(Byte);
		}
	}
}
