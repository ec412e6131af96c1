/*
 * Contract for message structs that write themselves into a LiteNetLib NetDataWriter.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public interface INetworkMessageStruct
	{
		void AddBytesToWriter(NetDataWriter writer);
	}
}
