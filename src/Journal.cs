/*
 * Keeps one creature's running statistics, split into pages keyed by room number. Each RecordEvent
 * method fetches the room's page, creating it on first use, changes one or more counters and
 * writes the page back; the aggregate properties then sum those counters across all pages, or take
 * the maximum for HighestHit. A set of attack IDs stops a single attack from counting as landed
 * more than once. The journal reads from and writes to a LiteNetLib byte stream as a pages block
 * followed by a terminal byte.
 */
using LiteNetLib.Utils;
using System;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Journal : TallowClass
	{
		/// <summary>
		/// Forgets which attacks have already counted as landed, so a previously seen ID counts
		/// again on its next hit. The set is not written by AddBytesToWriter and starts empty in
		/// both constructors.
		/// </summary>
		public void ResetAttackIDs()
		{
			attackIDs.Clear();
		}

		// ------------------------
		private const byte HeaderByte_Pages       = 1;
		/// <summary>
		/// Header 1 introduces the pages block; this value ends the journal data, and the reading
		/// constructor returns when it meets it.
		/// </summary>
		private const byte HeaderByte_Terminal    = 255;

		// ------------------------
		[UnityEngine.Header("Journal")]
		public CreatureStruct                    parentCreatureStruct;

		// ------------------------
		public Dictionary<ushort, JournalPage>   pages = new Dictionary<ushort, JournalPage>();

		// ------------------------
		[UnityEngine.Header("Attack IDs")]
		private HashSet<int>                attackIDs = new HashSet<int>();

		// ------------------------
		// ------------------------
		// CONSTRUCTOR(s)
		public Journal(CreatureStruct newParentCreatureStruct)
		{
			this.parentCreatureStruct = newParentCreatureStruct;
		}
		/// <summary>
		/// Creates a page only on first use, passing the game's total seconds played at that
		/// moment; an existing page is left untouched, so later calls keep its original value.
		/// </summary>
		private void EnsurePageExists(ushort roomNumber)
		{
			if (!pages.ContainsKey(roomNumber))
			{
				JournalPage newJournalPage = new JournalPage(roomNumber, parentCreatureStruct.gameStruct.TotalSecondsPlayed);
				pages.Add(roomNumber, newJournalPage);
			}
		}

		// ------------------------
		public void RecordEvent_EnteredRoom(ushort roomNumber)
		{
			// Entering only ensures the page exists; no counter changes, yet the room still
			// appears in pages and in the serialised count.
			EnsurePageExists(roomNumber);
		}

		// ------------------------
		public void RecordEvent_LaunchedAttack(ushort roomNumber)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);

			page.attacksLaunched++;

			// Cleanup & Return
			SavePage(page);
		}
		/// <summary>
		/// Damage and the highest hit are recorded on every call, but attacksLanded and critsLanded
		/// only on the first call for a given positive attackID; an ID of 0 or below never counts
		/// as landed. Example: attack 7 hits twice for 30 and 50, the first a crit: attacksLanded
		/// +1, critsLanded +1, damageDealt +80, highestHit becomes 50 if it was lower.
		/// </summary>
		public void RecordEvent_DealtDamage(ushort roomNumber, int attackID, uint damageAmount, bool isDeathstrike, bool wasCrit)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);

			if (attackID > 0 && !attackIDs.Contains(attackID))
			{
				// NOTE: If the same attack lands multiple times, only count it the first time.
				attackIDs.Add(attackID);

				page.attacksLanded++;

				if (wasCrit)
				{
					page.critsLanded++;
				}
			}

			page.damageDealt += damageAmount;

			// Deathstrike damage still adds to damageDealt but is kept out of highestHit.
			if (isDeathstrike)
			{
				page.deathstrikesLanded++;
			}
			else
			{
				if (damageAmount > page.highestHit)
				{
					page.highestHit = damageAmount;
				}
			}

			// Cleanup & Return
			SavePage(page);
		}
		public void RecordEvent_BlockedIncomingDamage(ushort roomNumber, uint damageNegated)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);

			page.incomingHitsBlocked++;
			page.incomingDamageBlocked += damageNegated;

			// Cleanup & Return
			SavePage(page);
		}
		public void RecordEvent_ReceivedDamage(ushort roomNumber, uint damageAmount, bool wasFromPoisonTick)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);

			// Poison ticks add to damage received but not to the hit count, so hits and damage
			// totals can diverge.
			if (!wasFromPoisonTick)
			{
				page.incomingHitsReceived++;
			}

			page.incomingDamageReceived += damageAmount;

			// Cleanup & Return
			SavePage(page);
		}
		public void RecordEvent_SlainEnemy(ushort roomNumber)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);
			
			page.enemiesSlain++;

			// Cleanup & Return
			SavePage(page);
		}
		public void RecordEvent_Jumped(ushort roomNumber)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);

			page.jumpCount++;

			// Cleanup & Return
			SavePage(page);
		}
		public void RecordEvent_CollectedSoul(ushort roomNumber, uint amount)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);

			// The cast keeps only the low 16 bits of amount, so an amount of 70000 adds 4464.
			page.soulsCollected += (ushort)amount;

			// Cleanup & Return
			SavePage(page);
		}
		public void RecordEvent_CollectedHeart(ushort roomNumber)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);
			
			page.heartsCollected++;

			// Cleanup & Return
			SavePage(page);
		}
		public void RecordEvent_ConsumedPotion(ushort roomNumber)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);

			page.potionsConsumed++;

			// Cleanup & Return
			SavePage(page);
		}
		public void RecordEvent_RecoveredHealth(ushort roomNumber, uint amountRecovered)
		{
			// Variables
			JournalPage page = GetPage(roomNumber);

			page.healthRecovered += amountRecovered;
			
			// Cleanup & Return
			SavePage(page);
		}

		// ------------------------
		private JournalPage GetPage(ushort roomNumber)
		{
			EnsurePageExists(roomNumber);
			return pages[roomNumber];
		}
		/// <summary>
		/// Writes the page back under its own roomNumber. Keep the get, change, save order in new
		/// recorders: if JournalPage is a value type, changes made to the local copy are lost
		/// without this step.
		/// </summary>
		private void SavePage(JournalPage page)
		{
			pages[page.roomNumber] = page;
		}

		// ------------------------
		public uint AttacksLaunched
		{
			// Aggregates are recomputed on every read by walking all pages; an empty journal gives
			// 0.
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.attacksLaunched;
				}
				return returnVal;
			}
		}
		public uint AttacksLanded
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.attacksLanded;
				}
				return returnVal;
			}
		}
		public uint DamageDealt
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.damageDealt;
				}
				return returnVal;
			}
		}

		public uint IncomingHitsBlocked
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.incomingHitsBlocked;
				}
				return returnVal;
			}
		}
		public uint IncomingHitsReceived
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.incomingHitsReceived;
				}
				return returnVal;
			}
		}
		public uint IncomingDamageBlocked
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.incomingDamageBlocked;
				}
				return returnVal;
			}
		}
		public uint IncomingDamageReceived
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.incomingDamageReceived;
				}
				return returnVal;
			}
		}
		public uint HighestHit
		{
			get
			{
				// Maximum, not sum: pages with highestHit 40 and 90 give 90.
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					if (page.highestHit > returnVal)
					{
						returnVal = page.highestHit;
					}
				}
				return returnVal;
			}
		}
		public uint HeartsCollected
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.heartsCollected;
				}
				return returnVal;
			}
		}
		public uint PotionsConsumed
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.potionsConsumed;
				}
				return returnVal;
			}
		}
		public uint HealthRecovered
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.healthRecovered;
				}
				return returnVal;
			}
		}
		public uint JumpCount
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.jumpCount;
				}
				return returnVal;
			}
		}
		public uint SoulsCollected
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.soulsCollected;
				}
				return returnVal;
			}
		}
		public uint DeathstrikesLanded
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.deathstrikesLanded;
				}
				return returnVal;
			}
		}
		public uint CritsLanded
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.critsLanded;
				}
				return returnVal;
			}
		}
		public uint TotalEnemiesSlain
		{
			get
			{
				uint returnVal = 0;
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					returnVal += page.enemiesSlain;
				}
				return returnVal;
			}
		}

		// ------------------------
		// CONSTRUCTOR #2 (Passing a reader)
		public Journal(NetDataReader reader, CreatureStruct newParentCreatureStruct)
		{
			// Rebuilds pages from the stream written by AddBytesToWriter. The loop reads one
			// header byte at a time: header 1 reads a ushort count and that many pages, header 255
			// returns, and any other byte is read and skipped. The loop also ends when the reader
			// runs out of bytes, so a stream without the terminal still finishes.
			this.parentCreatureStruct = newParentCreatureStruct;
			while (reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_Pages:
					{
						ushort pagesCount = reader.GetUShort();
						for (ushort i = 0; i < pagesCount; i++)
						{
							JournalPage page = new JournalPage(reader);
							// Dictionary.Add throws ArgumentException if two pages share a room
							// number.
							pages.Add(page.roomNumber, page);
						}
						break;
					}
					
					
					case HeaderByte_Terminal:
					{
						return;
					}
				}
			}
		}
		/// <summary>
		/// Layout: [1][ushort page count][each page's own bytes][255]; with no pages only the 255
		/// byte is written, which the reader turns into an empty journal. The count is cast to
		/// ushort to match the reader's GetUShort.
		/// </summary>
		public void AddBytesToWriter(NetDataWriter writer)
		{
			if (pages.Count > 0)
			{
				// Put the pages count, so we'll know how many pages to construct next time
				writer.Put(HeaderByte_Pages);
				writer.Put((ushort)pages.Count);
				foreach (KeyValuePair<ushort, JournalPage> kv in pages)
				{
					JournalPage page = kv.Value;
					page.AddBytesToWriter(writer);
				}
			}


			// Put a terminal byte which signifies we're done with the pages:
			writer.Put(HeaderByte_Terminal);
		}
	}
}
