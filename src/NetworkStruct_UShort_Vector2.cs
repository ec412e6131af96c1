/*
 * Sends a ushort followed by a Vector2, and the reader constructor consumes them in the same
 * order; swapping either pair of lines would misread every byte after the first.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing a ushort and a Vector2
	public struct NetworkStruct_UShort_Vector2 : INetworkMessageStruct
	{
		public ushort uShort;
		public Vector2 vector2;

		public NetworkStruct_UShort_Vector2(ushort newUShort, Vector2 newVector2)
		{
			uShort = newUShort;
			vector2 = newVector2;
		}
		
		public NetworkStruct_UShort_Vector2(NetDataReader reader)
		{
			uShort = reader.GetUShort();
			vector2 = reader.GetVector2();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(uShort);
			writer.Put(vector2);
		}
	}
}
