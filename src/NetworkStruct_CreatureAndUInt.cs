using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a creature's NetID and a uint amount, e.g. its current health after damage
	public struct NetworkStruct_CreatureAndUInt : INetworkMessageStruct
	{
		public NetID creatureNetID;
		public uint amount;

		public NetworkStruct_CreatureAndUInt(NetID newCreatureNetID, uint newAmount)
		{
			creatureNetID = newCreatureNetID;
			amount = newAmount;
		}

		public NetworkStruct_CreatureAndUInt(NetDataReader reader)
		{
			creatureNetID = new NetID(reader);
			amount = reader.GetUInt();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			creatureNetID.AddBytesToWriter(writer);
			writer.Put(amount);
		}
	}
}
