/*
 * Holds the statistics gathered while a player is in one room and carries them across the network.
 * One constructor starts a page for a room with its entry time and zeroed counters. The other
 * rebuilds a page from a NetDataReader. AddBytesToWriter produces the matching stream: a tag byte
 * before each non-zero field, then a closing 255. The reader and writer stay in step only while
 * each tag's payload type matches the field's width on both sides.
 */
using System;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
public struct JournalPage
{
	// -- HeaderBytes (used in network packets, so these must never change)

	private const byte HeaderByte_RoomNumber							=   1;
	/// <summary>
	/// Each constant is the tag written before its field's value. Reading maps a tag back to
	/// exactly one field and one payload type, so reusing or renumbering a tag would make peers
	/// decode the wrong field.
	/// </summary>
	private const byte HeaderByte_SecondsElapsedWhenFirstEnteredRoom	=   2;
	private const byte HeaderByte_EnemiesSlain							=   3;
	private const byte HeaderByte_JumpCount								=   4;
	private const byte HeaderByte_SoulsCollected						=   5;
	private const byte HeaderByte_DeathstrikesLanded					=   6;
	private const byte HeaderByte_AttacksLaunched						=   7;
	private const byte HeaderByte_AttacksLanded							=   8;
	private const byte HeaderByte_DamageDealt							=   9;
	private const byte HeaderByte_HighestHit							=  10;
	private const byte HeaderByte_CritsLanded							=  11;
	private const byte HeaderByte_IncomingHitsBlocked					=  12;
	private const byte HeaderByte_IncomingHitsReceived					=  13;
	private const byte HeaderByte_IncomingDamageBlocked					=  14;
	private const byte HeaderByte_IncomingDamageReceived				=  15;
	private const byte HeaderByte_HeartsCollected						=  16;
	private const byte HeaderByte_PotionsConsumed						=  17;
	private const byte HeaderByte_HealthRecovered						=  18;

	// -- DATA

	public UInt16 roomNumber;
	/// <summary>
	/// Seconds into the run when the room was first entered, as supplied by the creator of the
	/// page.
	/// </summary>
	public float secondsElapsedWhenFirstEnteredRoom;

	/// <summary>
	/// Several counters are UInt16 and the rest UInt32. The width decides whether GetUShort or
	/// GetUInt must be used when reading, so changing a field's type means changing its read call
	/// too.
	/// </summary>
	public UInt16 enemiesSlain;

	public UInt32 jumpCount;

	public UInt16 soulsCollected;

	public UInt16 deathstrikesLanded;

	public UInt32 attacksLaunched;
	public UInt32 attacksLanded;
	public UInt32 damageDealt;
	public UInt32 highestHit;
	public UInt32 critsLanded;

	public UInt32 incomingHitsBlocked;
	public UInt32 incomingHitsReceived;
	public UInt32 incomingDamageBlocked;
	public UInt32 incomingDamageReceived;

	public UInt16 heartsCollected;
	public UInt16 potionsConsumed;
	public UInt32 healthRecovered;
	
	// -- INIT

	public JournalPage(UInt16 newRoomNumber, float newSecondsElapsedWhenFirstEnteredRoom)
	{
		roomNumber							= newRoomNumber;
		secondsElapsedWhenFirstEnteredRoom	= newSecondsElapsedWhenFirstEnteredRoom;
		enemiesSlain						= 0;
		jumpCount							= 0;
		soulsCollected						= 0;
		deathstrikesLanded					= 0;
		attacksLaunched						= 0;
		attacksLanded						= 0;
		damageDealt							= 0;
		highestHit							= 0;
		critsLanded							= 0;
		incomingHitsBlocked					= 0;
		incomingHitsReceived				= 0;
		incomingDamageBlocked				= 0;
		incomingDamageReceived				= 0;
		heartsCollected						= 0;
		potionsConsumed						= 0;
		healthRecovered						= 0;
	}

	// -- NETWORK

	public JournalPage(NetDataReader reader)
	{
		// All fields start at zero because the writer omits zero values. Any field whose tag never
		// arrives in the stream therefore decodes as 0.
		roomNumber							= 0;
		secondsElapsedWhenFirstEnteredRoom	= 0;
		enemiesSlain						= 0;
		jumpCount							= 0;
		soulsCollected						= 0;
		deathstrikesLanded					= 0;
		attacksLaunched						= 0;
		attacksLanded						= 0;
		damageDealt							= 0;
		highestHit							= 0;
		critsLanded							= 0;
		incomingHitsBlocked					= 0;
		incomingHitsReceived				= 0;
		incomingDamageBlocked				= 0;
		incomingDamageReceived				= 0;
		heartsCollected						= 0;
		potionsConsumed						= 0;
		healthRecovered						= 0;

		// Reads tag/value pairs until a 255 tag or the end of the buffer. For example, the bytes
		// 1, ushort 3, 4, uint 5, 255 give roomNumber 3, jumpCount 5 and zero everywhere else.
		while (reader.AvailableBytes > 0)
		{
			byte headerByte = reader.GetByte();

			switch (headerByte)
			{
				case HeaderByte_RoomNumber:							roomNumber							= reader.GetUShort();	break;
				case HeaderByte_SecondsElapsedWhenFirstEnteredRoom:	secondsElapsedWhenFirstEnteredRoom	= reader.GetFloat();	break;
				case HeaderByte_EnemiesSlain:						enemiesSlain						= reader.GetUShort();	break;
				case HeaderByte_JumpCount:							jumpCount							= reader.GetUInt();		break;
				case HeaderByte_SoulsCollected:						soulsCollected						= reader.GetUShort();	break;
				case HeaderByte_DeathstrikesLanded:					deathstrikesLanded					= reader.GetUShort();	break;
				case HeaderByte_AttacksLaunched:					attacksLaunched						= reader.GetUInt();		break;
				case HeaderByte_AttacksLanded:						attacksLanded						= reader.GetUInt();		break;
				case HeaderByte_DamageDealt:						damageDealt							= reader.GetUInt();		break;
				case HeaderByte_HighestHit:							highestHit							= reader.GetUInt();		break;
				case HeaderByte_CritsLanded:						critsLanded							= reader.GetUInt();		break;
				case HeaderByte_IncomingHitsBlocked:				incomingHitsBlocked					= reader.GetUInt();		break;
				case HeaderByte_IncomingHitsReceived:				incomingHitsReceived				= reader.GetUInt();		break;
				case HeaderByte_IncomingDamageBlocked:				incomingDamageBlocked				= reader.GetUInt();		break;
				case HeaderByte_IncomingDamageReceived:				incomingDamageReceived				= reader.GetUInt();		break;
				case HeaderByte_HeartsCollected:					heartsCollected						= reader.GetUShort();	break;
				case HeaderByte_PotionsConsumed:					potionsConsumed						= reader.GetUShort();	break;
				case HeaderByte_HealthRecovered:					healthRecovered						= reader.GetUInt();		break;
				// 255 marks the end of this page, so the reader stops here and any later bytes
				// stay available to the caller.
				case 255:																			return;
			}
		}
	}

	public void AddBytesToWriter(NetDataWriter writer)
	{
		// Only values above zero are written, which keeps empty pages small. A page with just
		// roomNumber 3 and jumpCount 5 costs 1+2+1+4+1 = 9 bytes. A non-positive
		// secondsElapsedWhenFirstEnteredRoom is left out and reads back as 0.
		if (roomNumber > 0)					{ writer.Put(HeaderByte_RoomNumber);							writer.Put(roomNumber);							}
		if (secondsElapsedWhenFirstEnteredRoom > 0)
											{ writer.Put(HeaderByte_SecondsElapsedWhenFirstEnteredRoom);	writer.Put(secondsElapsedWhenFirstEnteredRoom);	}
		if (enemiesSlain > 0)				{ writer.Put(HeaderByte_EnemiesSlain);							writer.Put(enemiesSlain);						}
		if (jumpCount > 0)					{ writer.Put(HeaderByte_JumpCount);								writer.Put(jumpCount);							}
		if (soulsCollected > 0)				{ writer.Put(HeaderByte_SoulsCollected);						writer.Put(soulsCollected);						}
		if (deathstrikesLanded > 0)			{ writer.Put(HeaderByte_DeathstrikesLanded);					writer.Put(deathstrikesLanded);					}
		if (attacksLaunched > 0)			{ writer.Put(HeaderByte_AttacksLaunched);						writer.Put(attacksLaunched);					}
		if (attacksLanded > 0)				{ writer.Put(HeaderByte_AttacksLanded);							writer.Put(attacksLanded);						}
		if (damageDealt > 0)				{ writer.Put(HeaderByte_DamageDealt);							writer.Put(damageDealt);						}
		if (highestHit > 0)					{ writer.Put(HeaderByte_HighestHit);							writer.Put(highestHit);							}
		if (critsLanded > 0)				{ writer.Put(HeaderByte_CritsLanded);							writer.Put(critsLanded);						}
		if (incomingHitsBlocked > 0)		{ writer.Put(HeaderByte_IncomingHitsBlocked);					writer.Put(incomingHitsBlocked);				}
		if (incomingHitsReceived > 0)		{ writer.Put(HeaderByte_IncomingHitsReceived);					writer.Put(incomingHitsReceived);				}
		if (incomingDamageBlocked > 0)		{ writer.Put(HeaderByte_IncomingDamageBlocked);					writer.Put(incomingDamageBlocked);				}
		if (incomingDamageReceived > 0)		{ writer.Put(HeaderByte_IncomingDamageReceived);				writer.Put(incomingDamageReceived);				}
		if (heartsCollected > 0)			{ writer.Put(HeaderByte_HeartsCollected);						writer.Put(heartsCollected);					}
		if (potionsConsumed > 0)			{ writer.Put(HeaderByte_PotionsConsumed);						writer.Put(potionsConsumed);					}
		if (healthRecovered > 0)			{ writer.Put(HeaderByte_HealthRecovered);						writer.Put(healthRecovered);					}
		
		// The terminator is written even when every field was skipped, so an all-zero page is the
		// single byte 255.
		writer.Put((byte)255);
	}
}
}
