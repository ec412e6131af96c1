using System;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    /// <summary>
    /// This struct is intended to serve as a nearly-guaranteed unique ID for identifying objects across networks. The
    /// System.Guid meets that criteria, but uses 128 bits unnecessarily. This struct integrates an enum and a ushort.
    /// Order is arbitrary.
    /// </summary>
    [Serializable]
    public struct NetID : IEquatable<NetID>, INetworkMessageStruct
    {
		public NetIDType netIDType;
		/// <summary>
		/// Within one type, this allows at most 65536 distinct IDs.
		/// </summary>
		public ushort ushortValue;

		#region Implementation
		public bool Equals(NetID other)
        {
            return netIDType == other.netIDType && ushortValue == other.ushortValue;
        }

        public override bool Equals(object otherObject)
        {
            var otherNetID = (NetID)otherObject;
            return Equals(otherNetID);
        }

        public static bool operator ==(NetID a, NetID b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(NetID a, NetID b)
        {
            return !a.Equals(b);
        }

        public override int GetHashCode()
        {
            int hashCode = 17;
            unchecked
            {
                // Unchecked lets the multiply-and-add wrap instead of throwing. With a type hash
                // of 1 and a value of 5, the result is (17*23+1)*23+5 = 9021.
                hashCode = hashCode * 23 + netIDType.GetHashCode();
                hashCode = hashCode * 23 + ushortValue.GetHashCode();
            }
            return hashCode;
        }
		#endregion

		#region Interface
		public NetID(NetIDType newNetIDType, ushort newUshortValue) { netIDType = newNetIDType; ushortValue = newUshortValue; }

		public static NetID zero { get { return new NetID(NetIDType.Master, 0); } }

		// Constructor matching network message struct interface.
		public NetID(NetDataReader reader)
		{
			// Field order must match AddBytesToWriter: one byte for the type, then the ushort,
			// three bytes in all.
			netIDType = (NetIDType)reader.GetByte();
			ushortValue = reader.GetUShort();
		}

		// As part of the implementation of INetworkMessageStruct, we must implement this
		// method to add bytes for our info to the given writer.
		public void AddBytesToWriter(NetDataWriter writer)
		{
			// The type is cast to a single byte, so only NetIDType values from 0 to 255 survive
			// the round trip; larger values would be cut down on the wire.
			writer.Put((byte)netIDType);
			writer.Put(ushortValue);
		}
		#endregion

		#region Utility
		public override string ToString() {
			return "" + (New.StringBuilder(netIDType).Add(ushortValue.ToString()));
		}
		#endregion
	}
}
