/*
 * Serialisable, network-transferable state for one kitten shelf slot: its shelf state, a blessing
 * and a left-to-right position. Like other packet structs, it writes tag/value pairs for
 * non-default fields followed by a 255 terminator, and it reads them back in the same form.
 * GetKittenStruct turns a shelf position into the kitten's creature record through a fixed
 * position-to-tag table.
 */
using System;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
[System.Serializable]
public struct KittenShelfStruct
{
	// -- HeaderBytes (used in network packets, so these must never change)

	private const byte HeaderByte_ShelfState		= 1;
	/// <summary>
	/// Tags that precede each field's value in the network stream. Peers decode by these numbers,
	/// so they cannot be reassigned.
	/// </summary>
	private const byte HeaderByte_BlessingID		= 2;
	private const byte HeaderByte_LeftToRightIndex	= 3;

	// -- DATA

	public KittenShelfState	shelfState;
	public BlessingID		blessingID;

	/// <summary>
	/// Shelf position from the left. -1 means no position and is not written to the stream.
	/// </summary>
	public sbyte			leftToRightIndex;

	// -- INIT

	public KittenShelfStruct(KittenShelfState newShelfState, BlessingID newBlessingID, sbyte newLeftToRightIndex)
	{
		shelfState = newShelfState;
		blessingID = newBlessingID;
		leftToRightIndex = newLeftToRightIndex;
	}
	
	public static KittenShelfStruct empty
	{
		// An empty slot has shelfState and blessingID cast from 0 and no position (-1).
		get { return new KittenShelfStruct(0, 0, -1); }
	}

	// -- CreatureStruct ID Assignment

	public CreatureStruct GetKittenStruct(byte leftToRightIndex, NetIDDatabase iddb)
	{
		// left-to-right shelf positions don't follow the kitten tag order,
		// so we need to map that manually

		TagID tagID_kitten;
		// Uses the parameter, not the field of the same name. Even positions take Kitten05 through
		// Kitten09 and odd positions take Kitten01 through Kitten04, so position 2 gives Kitten06
		// and position 3 gives Kitten02. Positions above 8 return null.
		switch (leftToRightIndex)
		{
			case 0: tagID_kitten = TagID.Kitten05; break;
			case 1: tagID_kitten = TagID.Kitten01; break;
			case 2: tagID_kitten = TagID.Kitten06; break;
			case 3: tagID_kitten = TagID.Kitten02; break;
			case 4: tagID_kitten = TagID.Kitten07; break;
			case 5: tagID_kitten = TagID.Kitten03; break;
			case 6: tagID_kitten = TagID.Kitten08; break;
			case 7: tagID_kitten = TagID.Kitten04; break;
			case 8: tagID_kitten = TagID.Kitten09; break;
			default: return null;
		}

		// Kitten records are looked up under player ID 0.
		ushort playerID = 0;
		return iddb.GetCreatureStruct(playerID, tagID_kitten);
	}

	// -- NETWORK

	public KittenShelfStruct(NetDataReader reader)
	{
		shelfState = KittenShelfState.Normal;
		blessingID = BlessingID.Null;

		// An absent position tag leaves the index at -1, matching what the writer skips.
		leftToRightIndex = -1;

		while (reader.AvailableBytes > 0)
		{
			byte headerByte = reader.GetByte();
			switch (headerByte)
			{
				case HeaderByte_ShelfState:			shelfState			= (KittenShelfState)reader.GetByte();		break;
				case HeaderByte_BlessingID:			blessingID			= (BlessingID)reader.GetUShort();			break;
				case HeaderByte_LeftToRightIndex:	leftToRightIndex	= reader.GetSByte();						break;
				// The 255 terminator ends this struct, so later bytes stay in the reader for the
				// caller.
				case 255: 							return;
			}
		}
	}

	public void AddBytesToWriter(NetDataWriter writer)
	{
		// Fields equal to 0, and a negative index, are skipped. BlessingID travels as a ushort and
		// shelfState as a byte, matching the read calls above.
		if (shelfState != 0)						{ writer.Put(HeaderByte_ShelfState);			writer.Put((byte)shelfState); }
		if (blessingID != 0)						{ writer.Put(HeaderByte_BlessingID);			writer.Put((ushort)blessingID); }
		if (leftToRightIndex >= 0)					{ writer.Put(HeaderByte_LeftToRightIndex);		writer.Put(leftToRightIndex); }
		
		writer.Put((byte)255);
	}
}
}
