/*
 * Holds a pedestal offering's ID, curse ID and used flag, and serialises them as tagged fields.
 * Writing emits a header byte before each field that is not at its default, with a struct-end byte
 * last. Reading starts from the defaults and applies fields until that end byte or until no bytes
 * remain, so absent fields keep their defaults. For example, an offering with an ID and no curse
 * writes four bytes: header, two ID bytes, end.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public struct OfferingStruct
	{
		// Constants used for reading/writing offerings into bytes.
		private const byte HeaderByte_OfferingID = 1;
		private const byte HeaderByte_CurseID = 2;
		private const byte HeaderByte_HasBeenUsed = 3;

		[Header("Offering")]
		public OfferingID offeringID;
		public CurseID curseID;
		public bool hasBeenUsed;

		// -------------------- CONSTRUCTORS --------------------

		public OfferingStruct(OfferingID newOfferingID, CurseID newCurseID)
		{
			offeringID = newOfferingID;
			curseID = newCurseID;
			hasBeenUsed = false;
		}

		// -------------------- GETTERS AND SETTERS --------------------

		public static OfferingStruct empty
		{
			get
			{
				return new OfferingStruct(OfferingID.Null, CurseID.Null);
			}
		}

		public OfferingProfile OfferingProfile
		{
			get
			{
				return Database.Global.GetOfferingProfile(offeringID);
			}
		}

		public bool IsValid
		{
			get
			{
				return offeringID != OfferingID.Null;
			}
		}

		public bool OfferingIsUnique
		{
			get
			{
				return offeringID.OfferingProfile().isUnique;
			}
		}

		public bool IsWorthWriting
		{
			get
			{
				return offeringID != OfferingID.Null;
			}
		}

		// -------------------- CONSTRUCTORS --------------------

		public OfferingStruct(NetDataReader reader)
		{
			// Every field must be assigned in a struct constructor, and these defaults are exactly
			// what omitted fields mean.
			offeringID = OfferingID.Null;
			curseID = CurseID.Null;
			hasBeenUsed = false;
			while (reader.AvailableBytes > 0)
			{
				switch (reader.GetByte())
				{
					case HeaderByte_OfferingID:// Offering ID
						offeringID = (OfferingID)reader.GetUShort();
						break;
					case HeaderByte_CurseID:// Curse ID
						curseID = (CurseID)reader.GetUShort();
						break;
					case HeaderByte_HasBeenUsed:// Has Been Used
						hasBeenUsed = true;
						break;
					case TallowReadWriteUtility.HeaderByte_StructEnd:// End of Struct
						return;
				}
			}
		}

		// -------------------- METHODS --------------------

		public void AddBytesToWriter(NetDataWriter writer)
		{
			if (offeringID != OfferingID.Null)
			{
				writer.Put(HeaderByte_OfferingID);// Offering ID
				writer.Put((ushort)offeringID);
			}
			if (curseID != CurseID.Null)
			{
				writer.Put(HeaderByte_CurseID);// Curse ID
				writer.Put((ushort)curseID);
			}
			if (hasBeenUsed)
			{
				// The used flag is written as a bare header with no value; its presence alone
				// reads back as true.
				writer.Put(HeaderByte_HasBeenUsed);// Has Been Used
			}
			writer.Put(TallowReadWriteUtility.HeaderByte_StructEnd);// End of Struct
		}
	}
}
