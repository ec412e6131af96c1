using System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Pedestal state: the offering it presents (with its curse), whether the offering has been
	/// accepted, the player it is reserved for and whether the curse text is hidden.
	/// </summary>
	[Serializable]
	public class PedestalStruct : DungeonRoomObjectStruct
	{
		const byte HeaderByte_OfferingStruct = 1;
		const byte HeaderByte_OfferingHasBeenAccepted = 2;
		const byte HeaderByte_ReservedForPlayerNetID = 3;
		const byte HeaderByte_MaskCurse = 4;

		[Header("DungeonRoomObjectStruct: Pedestal")]
		public OfferingStruct offeringStruct;
		public bool offeringHasBeenAccepted;
		public NetID reservedForPlayerNetID;
		/// <summary>
		/// The popup shows that a curse is there but not which one.
		/// </summary>
		public bool maskCurse;

		[Header("Assigned @ Runtime")]
		public Pedestal pedestal;

		/// <summary>
		/// The offering shown on the pedestal; null once it has been accepted or before the
		/// pedestal exists.
		/// </summary>
		public Offering Offering
		{
			get
			{
				if(!pedestal || !pedestal.currentFakeObject)
					return null;
				return pedestal.currentFakeObject.GetComponent<Offering>();
			}
		}

		protected override bool UsesCustomExtendedData { get { return true; } }

		public PedestalStruct(Vector2 newSpawnVector, DungeonRoomStruct roomStruct, OfferingStruct newOfferingStruct, NetID newReservedForPlayerNetID, bool newMaskCurse)
		{
			id = DungeonRoomObjectID.Pedestal;
			spawnVector = newSpawnVector;
			parentDungeonRoomNetID = roomStruct.netID;
			offeringStruct = newOfferingStruct;
			reservedForPlayerNetID = newReservedForPlayerNetID;
			maskCurse = newMaskCurse;
		}

		public PedestalStruct(NetDataReader reader) { _ImportDataFromReader(reader); }

		protected override void _ImportExtraDataFromReader(NetDataReader reader)
		{
			while(reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch(headerByte)
				{
					// The offering reads itself up to its own end byte.
					case HeaderByte_OfferingStruct:					offeringStruct = new OfferingStruct(reader); break;
					// Flags carry no value; their presence means true.
					case HeaderByte_OfferingHasBeenAccepted:		offeringHasBeenAccepted = true; break;
					case HeaderByte_ReservedForPlayerNetID:			reservedForPlayerNetID = new NetID(reader); break;
					case HeaderByte_MaskCurse:						maskCurse = true; break;
					case 255:			return;
				}
			}
		}

		protected override void _AddBytesToWriter(NetDataWriter writer)
		{
			// A Null offering is left out and reads back as the empty offering.
			if(offeringStruct.IsWorthWriting)
			{
				writer.Put(HeaderByte_OfferingStruct);
				offeringStruct.AddBytesToWriter(writer);
			}

			if(offeringHasBeenAccepted)
				writer.Put(HeaderByte_OfferingHasBeenAccepted);

			if(reservedForPlayerNetID.ushortValue > 0)
			{
				writer.Put(HeaderByte_ReservedForPlayerNetID);
				reservedForPlayerNetID.AddBytesToWriter(writer);
			}

			if(maskCurse)
				writer.Put(HeaderByte_MaskCurse);

			writer.Put((byte)255);
		}

		protected override void _ApplyValuesToDungeonRoomObject(DungeonRoomObject roomObject)
		{
			pedestal = (Pedestal)roomObject;
			pedestal.pedestalStruct = this;
		}
	}
}
