/*
 * Builds the journal statistics panel the first time it is shown and refreshes it from the current
 * player's journal. The first call hides the header, row and cell templates, then clones them in
 * order into four sections; later calls reuse the same cells. Every call pushes the player's
 * creature data and journal into each cell and shows the container, and language changes are
 * forwarded to every header and cell it created.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class JournalContainer : TallowBehaviour
	{
		// ------------------------
		// Assigned @ Runtime
		[Header("Assigned @ Runtime")]
		public List<CoreAttributeHeaderCell>   headerCells = new List<CoreAttributeHeaderCell>();
		public List<JournalContainerCell>      cells       = new List<JournalContainerCell>();

		[Header("Journal Container")]
		public CoreAttributeHeaderCell headerCellPrefab;
		public HorizontalLayoutGroup rowPrefab;
		public JournalContainerCell cellPrefab;
		public bool isDirty;
		/// <summary>
		/// Last cell's bottom point; with no cells the index is -1 and the access throws, so read
		/// it only after UpdateAndShowJournalEntries has run.
		/// </summary>
		public RectTransform BottomPoint
		{
			get
			{
				return cells[cells.Count - 1].bottomPoint;
			}
		}

		// ------------------------
		public void UpdateAndShowJournalEntries()
		{
			// Set just before the check below, so every call refreshes all cells, not only the
			// first.
			isDirty = true;
			// An empty cell list marks the first call; building only here keeps later calls from
			// duplicating headers and rows. The templates are hidden so layout groups ignore them,
			// and the order of the Create calls sets the on-screen order.
			if (cells.Count == 0)
			{
				headerCellPrefab.SetInactiveIfNeeded();
				rowPrefab.SetInactiveIfNeeded();
				cellPrefab.SetInactiveIfNeeded();

				CreateHeader("Journal_Summary");
				Transform row = CreateRow();

				CreateCell(row, JournalRecordType.Character);
				CreateCell(row, JournalRecordType.RoomReached);
				CreateCell(row, JournalRecordType.TimeElapsed);
				
				row = CreateRow();

				CreateCell(row, JournalRecordType.EnemiesSlain);
				CreateCell(row, JournalRecordType.SoulsCollected);
				CreateCell(row, JournalRecordType.Jumps);

				
				CreateHeader("Journal_Combat");

				row = CreateRow();

				CreateCell(row, JournalRecordType.AttacksLaunched);
				CreateCell(row, JournalRecordType.AttacksLanded);
				CreateCell(row, JournalRecordType.Accuracy);

				row = CreateRow();

				CreateCell(row, JournalRecordType.DamageDealt);
				CreateCell(row, JournalRecordType.HighestHit);

				row = CreateRow();

				CreateCell(row, JournalRecordType.CritsLanded);
				CreateCell(row, JournalRecordType.DeathstrikesLanded);


				CreateHeader("COMMON_Survival");

				row = CreateRow();

				CreateCell(row, JournalRecordType.IncomingHitsBlocked);
				CreateCell(row, JournalRecordType.IncomingHitsReceived);

				row = CreateRow();

				CreateCell(row, JournalRecordType.IncomingDamageBlocked);
				CreateCell(row, JournalRecordType.IncomingDamageReceived);


				CreateHeader("Debuff_Healing");

				row = CreateRow();

				CreateCell(row, JournalRecordType.HeartsCollected);
				CreateCell(row, JournalRecordType.PotionsConsumed);
				CreateCell(row, JournalRecordType.HealsFromTallowmere);

				row = CreateRow();

				CreateCell(row, JournalRecordType.HealthRecovered);
			}
			if (isDirty)
			{
				isDirty = false;
				CreatureStruct cs = canvasMenu.CurrentPlayer.creature.creatureStruct;
				Journal journal = cs.Journal;
				foreach (JournalContainerCell cell in cells)
				{
					cell.SetData(cs, journal);
				}
			}
			SetActiveIfNeeded();

		}
		public void OnLanguageChanged()
		{
			foreach (JournalContainerCell cell in cells)
			{
				cell.OnLanguageChanged();
			}
			foreach (CoreAttributeHeaderCell headerCell in headerCells)
			{
				headerCell.OnLanguageChanged();
			}
		}

		// ------------------------
		private void CreateHeader(string stringID)
		{
			// The clone copies the template's inactive state, so it has to be switched on
			// explicitly.
			CoreAttributeHeaderCell newHeaderCell = Instantiate(headerCellPrefab, headerCellPrefab.transform.parent);
			newHeaderCell.SetLanguageString(db.GetLanguageString(stringID));
			newHeaderCell.SetActiveIfNeeded();
			headerCells.Add(newHeaderCell);
		}
		private Transform CreateRow()
		{
			Component newRow = Instantiate(rowPrefab, rowPrefab.transform.parent);
			newRow.SetActiveIfNeeded();
			return newRow.transform;
		}
		private void CreateCell(Transform parentRow, JournalRecordType recordType)
		{
			// Cells are parented to the given row rather than beside the template, so each row's
			// layout group arranges them.
			JournalContainerCell cell = Instantiate(cellPrefab, parentRow);
			cell.Init(recordType);
			cells.Add(cell);
		}
	}
}
