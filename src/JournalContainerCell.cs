/*
 * Shows one row of the run journal: a localised title on top and the matching statistic
 * underneath. Init stores the row's JournalRecordType, sets the title and activates the cell, and
 * OnLanguageChanged re-derives the title from the same type. SetData then fills the bottom label
 * from the Journal passed in or from game.currentGameStruct, depending on the row. Zero or
 * undefined values show as a grey "--" rather than a number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace Tallowmere2
{
public class JournalContainerCell : TallowBehaviour
{
	// -- Header

	[Header("Journal Container Cell")]
	public Text topText;
	public Text bottomText;
	public RectTransform bottomPoint;

	// -- Assigned @ Runtime

	[Header("Assigned @ Runtime")]
	public JournalRecordType recordType;

	// -- Languages

	public void OnLanguageChanged()
	{
		UpdateLanguageText();
	}

	/// <summary>
	/// Maps the record type to a localisation key and writes the resolved string to topText. A type
	/// with no case logs an error and returns early, so topText keeps whatever text it had before.
	/// </summary>
	private void UpdateLanguageText()
	{
		string key;
		switch (recordType)
		{
			case JournalRecordType.Character:				key = "COMMON_Character"; break;
			case JournalRecordType.RoomReached:				key = "Journal_RoomReached"; break;
			case JournalRecordType.TimeElapsed:				key = "Leaderboards_TimeElapsed"; break;
			case JournalRecordType.EnemiesSlain:			key = "Journal_EnemiesSlain"; break;
			case JournalRecordType.SoulsCollected:			key = "Journal_SoulsCollected"; break;
			case JournalRecordType.AttacksLaunched:			key = "Journal_AttacksLaunched"; break;
			case JournalRecordType.AttacksLanded:			key = "Journal_AttacksLanded"; break;
			case JournalRecordType.Accuracy:				key = "Journal_Accuracy"; break;
			case JournalRecordType.DamageDealt:				key = "Journal_DamageDealt"; break;
			case JournalRecordType.HighestHit:				key = "Journal_HighestHit"; break;
			case JournalRecordType.DeathstrikesLanded:		key = "Journal_DeathstrikesLanded"; break;
			case JournalRecordType.Jumps:					key = "Journal_Jumps"; break;
			case JournalRecordType.CritsLanded:				key = "Journal_CritsLanded"; break;
			case JournalRecordType.IncomingHitsBlocked:		key = "Journal_HitsBlocked"; break;
			case JournalRecordType.IncomingHitsReceived:	key = "Journal_HitsReceived"; break;
			case JournalRecordType.IncomingDamageBlocked:	key = "Journal_DamageBlocked"; break;
			case JournalRecordType.IncomingDamageReceived:	key = "Journal_DamageReceived"; break;
			case JournalRecordType.HeartsCollected:			key = "Journal_HeartsCollected"; break;
			case JournalRecordType.PotionsConsumed:			key = "Journal_PotionsConsumed"; break;
			case JournalRecordType.HealsFromTallowmere:		key = "Journal_HealsFromTallowmere"; break;
			case JournalRecordType.HealthRecovered:			key = "Journal_HealthRecovered"; break;
			default:
			{
				Debug.LogError("ERROR: No case set for JournalRecordType " + recordType);
				return;
			}
		}
		
		topText.text = GetString(key);
	}

	// -- ABILITIES

	public void Init(JournalRecordType newRecordType)
	{
		recordType = newRecordType;

		// Init only sets the title. The bottom label stays empty until SetData is called for this
		// cell.
		UpdateLanguageText();
		SetActiveIfNeeded();
	}

	/// <summary>
	/// Built again on every access, so it follows whatever grey wrapping CanvasMenu applies at that
	/// moment.
	/// </summary>
	private string DoubleDash { get { return CanvasMenu.WrapStringAsGrey("--"); } }

	/// <summary>
	/// Most rows read the Journal argument. RoomReached, TimeElapsed, the spawned totals and
	/// HealsFromTallowmere read game.currentGameStruct instead, so those rows ignore the journal
	/// passed in. creatureStruct is only used by the Character row.
	/// </summary>
	public void SetData(CreatureStruct creatureStruct, Journal journal)
	{
		switch (recordType)
		{
			case JournalRecordType.Character:
			{
				StringBuilder sb = new StringBuilder(GetString("Journal_LevelXCharacter"));
				// Fills the two placeholders in the template: "[x]" becomes the creature's level
				// and "[character_class]" becomes the body prefab's profile name.
				bottomText.text = sb.Replace("[x]", creatureStruct.level).Replace("[character_class]", creatureStruct.creatureBodyPrefab.profile.Name).ToString();
				break;
			}

			case JournalRecordType.RoomReached:
			{
				DisplayNumber(game.currentGameStruct.HighestRoomNumberReached);
				break;
			}
			
			case JournalRecordType.TimeElapsed:
			{
				// Flooring drops fractional seconds, so 59.7 becomes 59. Anything under one second
				// floors to 0 and shows "--" instead of a zero time.
				float totalSecondsPlayed = Mathf.Floor(game.currentGameStruct.TotalSecondsPlayed);
				bottomText.text = totalSecondsPlayed == 0 ? DoubleDash : totalSecondsPlayed.ToHoursMinutesSeconds();
				break;
			}

			case JournalRecordType.EnemiesSlain:
			{
				uint totalEnemiesSpawned = game.currentGameStruct.TotalEnemiesSpawned;

				// With nothing spawned the ratio has no meaning, so the row shows "--" even if the
				// slain count is non-zero. Otherwise it reads, for example, 12 slain and 40
				// spawned as "12 / 40" after number formatting.
				if (totalEnemiesSpawned == 0)
				{
					bottomText.text = DoubleDash;
				}
				else
				{
					StringBuilder sb = new StringBuilder(NumberFormatter.FormatNumber(journal.TotalEnemiesSlain));
					bottomText.text = sb.Add(" / ").Add(NumberFormatter.FormatNumber(totalEnemiesSpawned)).ToString();
				}
				break;
			}

			case JournalRecordType.SoulsCollected:
			{
				uint soulsCollected = journal.SoulsCollected;

				// Online, only the collected count is shown, and zero gives "--". Offline, the
				// spawned total is appended, so 0 collected of 7 spawned reads "0 / 7". "--"
				// appears there only when both values are zero.
				if (soulsCollected == 0 && device.IsOnline)
				{
					bottomText.text = DoubleDash;
				}
				else
				{
					uint totalSoulsSpawned = game.currentGameStruct.TotalSoulsSpawned;

					if (device.IsOffline && soulsCollected == 0 && totalSoulsSpawned == 0)
					{
						bottomText.text = DoubleDash;
					}
					else
					{
						StringBuilder sb = new StringBuilder(NumberFormatter.FormatNumber(soulsCollected));

						if (device.IsOffline)
						{
							sb.Add(" / ").Add(NumberFormatter.FormatNumber(totalSoulsSpawned));
						}
						
						bottomText.text = sb.ToString();
					}
				}
				break;
			}

			case JournalRecordType.AttacksLaunched:
			{
				DisplayNumber(journal.AttacksLaunched);
				break;
			}

			case JournalRecordType.AttacksLanded:
			{
				DisplayNumber(journal.AttacksLanded);
				break;
			}

			case JournalRecordType.Accuracy:
			{
				uint attacksLaunched = journal.AttacksLaunched;

				if (attacksLaunched == 0)
				{
					bottomText.text = DoubleDash;
				}
				else
				{
					uint attacksLanded = journal.AttacksLanded;
					// Accuracy is landed over launched. For example, 30 of 40 gives 0.75. The
					// clamp caps the ratio at 1 if the landed count ever exceeds the launched
					// count.
					float accuracy = (float)attacksLanded / attacksLaunched;
					accuracy = Mathf.Clamp(accuracy, 0f, 1f);
					bottomText.text = accuracy.ToPercentageString();
				}
				break;
			}

			case JournalRecordType.DamageDealt:
			{
				DisplayNumber(journal.DamageDealt);
				break;
			}

			case JournalRecordType.HighestHit:
			{
				DisplayNumber(journal.HighestHit);
				break;
			}

			case JournalRecordType.DeathstrikesLanded:
			{
				DisplayNumber(journal.DeathstrikesLanded);
				break;
			}

			case JournalRecordType.Jumps:
			{
				DisplayNumber(journal.JumpCount);
				break;
			}

			case JournalRecordType.CritsLanded:
			{
				uint critsLanded = journal.CritsLanded;

				if (critsLanded == 0)
				{
					// Routed through DisplayNumber, so zero crits render as "--" and no percentage
					// is computed.
					DisplayNumber(0);
				}
				else
				{
					uint attacksLanded = journal.AttacksLanded;
					// The crit share is crits over landed attacks. For example, 5 crits from 20
					// landed hits gives 0.25, which is shown after the count, two spaces and an
					// opening parenthesis.
					float critPercentage = (float)critsLanded / attacksLanded;
					StringBuilder sb = new StringBuilder();
					bottomText.text = sb.Add(NumberFormatter.FormatNumber(critsLanded)).Add("  ( ").Add(critPercentage.ToPercentageString()).Add(" )").ToString();
				}
				break;
			}

			case JournalRecordType.IncomingHitsBlocked:
			{
				DisplayNumber(journal.IncomingHitsBlocked);
				break;
			}

			case JournalRecordType.IncomingHitsReceived:
			{
				DisplayNumber(journal.IncomingHitsReceived);
				break;
			}

			case JournalRecordType.IncomingDamageBlocked:
			{
				DisplayNumber(journal.IncomingDamageBlocked);
				break;
			}

			case JournalRecordType.IncomingDamageReceived:
			{
				DisplayNumber(journal.IncomingDamageReceived);
				break;
			}

			case JournalRecordType.HeartsCollected:
			{
				DisplayNumber(journal.HeartsCollected);
				break;
			}

			case JournalRecordType.PotionsConsumed:
			{
				DisplayNumber(journal.PotionsConsumed);
				break;
			}

			case JournalRecordType.HealsFromTallowmere:
			{
				DisplayNumber(game.currentGameStruct.healsFromTallowmere);
				break;
			}

			case JournalRecordType.HealthRecovered:
			{
				DisplayNumber(journal.HealthRecovered);
				break;
			}

			// An unhandled type logs an error and leaves bottomText as it was.
			default:
			{
				Debug.LogError("ERROR: No case set for JournalRecordType " + recordType);
				break;
			}
		}
	}

	/// <summary>
	/// Shared by all plain-count rows. 0 renders as "--", and any other value goes through
	/// NumberFormatter. UInt16 journal fields widen to UInt32 implicitly when passed in.
	/// </summary>
	private void DisplayNumber(UInt32 i)
	{
		bottomText.text = i == 0 ? DoubleDash : NumberFormatter.FormatNumber(i);
	}
}
}
