using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Empty struct, for messages that carry no data
	public struct NetworkStruct_Null : INetworkMessageStruct
	{
		/// <summary>
		/// This field is never written, so the message puts zero bytes on the wire and a receiver
		/// must read nothing for it.
		/// </summary>
		private bool isDummy;
		
		public NetworkStruct_Null(bool newIsDummy)
		{
			isDummy = newIsDummy;
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			// Do nothing, because this struct is empty
		}
	}
}
