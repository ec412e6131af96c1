using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CoreAttributeContainer : TallowBehaviour
	{
		[Header("Core Attribute Container")]
		public CoreAttributeContainerCell cellPrefab;
		public CoreAttributeHeaderCell headerCellPrefab;
		public CoreAttributeCell blankCellPrefab;

		[Header("Assigned @ Runtime")]
		public List<CoreAttributeCell> cells = new List<CoreAttributeCell>();

		public RectTransform BottomPoint
		{
			get
			{
				// Throws when no cells exist yet.
				return cells[cells.Count-1].BottomPoint;
			}
		}

		/// <summary>
		/// Cells are built only while the list is empty. Later calls just refresh data on the
		/// existing cells.
		/// </summary>
		public void UpdateAndShowCoreAttributes()
		{
			// set up cells if this is our first time doing this
			if( cells.Count == 0 )
			{
				// get the parent we'll use for these cells
				Transform container = cellPrefab.transform.parent;

				// create the cells
				CoreAttribute[] coreAttributes = canvasMenu.CurrentPlayer.creature.creatureStruct.AlterantTracker.CoreAttributes;
				foreach( CoreAttribute coreAttribute in coreAttributes )
				{
					// header if we have one of those
					LanguageString header = coreAttribute.Profile.languageString_header;
					if( header )
					{
						// create a dummy cell if we're in an odd slot
						if( !cells.Count.IsEven() )
						{
							CreateDummyCell( container );
						}

						// create & set the header cell
						CoreAttributeHeaderCell headercell = Instantiate( headerCellPrefab, container );
						headercell.SetLanguageString( header );
						cells.Add( headercell );
						headercell.SetActiveIfNeeded();

						// create a dummy cell
						CreateDummyCell( container );
					}

					// create the next cell
					CoreAttributeContainerCell newCell = Instantiate( cellPrefab as CoreAttributeContainerCell, container );
					cells.Add( newCell );
					newCell.SetActiveIfNeeded();
				}

				// disable the cell prefabs
				DisableCellPrefabs();
			}

			// update the container cells
			int i = 0;
			foreach( CoreAttributeCell cell in cells )
			{
				// advance to the next core attribute if this is a core attribute container cell
				if( cell is CoreAttributeContainerCell )
				{
					// Only attribute cells advance i, so they must stay in the same order as
					// CoreAttributes. Headers and blanks are skipped.
					cell.SetData( canvasMenu.CurrentPlayer.creature.creatureStruct.AlterantTracker.CoreAttributes[i] );
					i++;
				}
			}
			// make sure the elements are all on and configured.
			SetActiveIfNeeded();
		}

		public void OnLanguageChanged()
		{
			// update the container cells
			foreach ( CoreAttributeCell cell in cells )
			{
				cell.OnLanguageChanged();
			}
		}

		private void CreateDummyCell( Transform container )
		{
			CoreAttributeCell cell = Instantiate( blankCellPrefab, container );
			cells.Add( cell );
			cell.SetActiveIfNeeded();
		}

		/// <summary>
		/// The prefabs sit in the same container as the cells, so they are hidden to keep them out
		/// of the list.
		/// </summary>
		private void DisableCellPrefabs()
		{
			cellPrefab.SetInactiveIfNeeded();
			headerCellPrefab.SetInactiveIfNeeded();
			blankCellPrefab.SetInactiveIfNeeded();
		}

		public bool isDirty = false;
		/// <summary>
		/// Rebuilds only when isDirty was set beforehand. Otherwise the existing cells are just
		/// shown again.
		/// </summary>
		public void UpdateAndShowBlessings()
		{
			// rebuild the cells if they're out of date
			if( isDirty )
			{
				isDirty = false;

				// disable the cell prefabs
				DisableCellPrefabs();

				// Destroy any existing cells
				foreach ( CoreAttributeCell cell in cells )
				{
					Destroy( cell.gameObject );
				}
				cells.Clear();

				// Set up a new set of cells
				List<Blessing> blessings = game.currentGameStruct.acquiredBlessings;
				if ( blessings.Count > 0 )
				{
					// Walk backwards so the newest blessing is listed first.
					for( int i = blessings.Count - 1; i >= 0; i-- )
					{
						Blessing blessing = blessings[i];

						// create the next cell
						CoreAttributeContainerCell newCell = Instantiate( cellPrefab as CoreAttributeContainerCell, cellPrefab.transform.parent );
						cells.Add( newCell );
						newCell.SetActiveIfNeeded();
						newCell.SetData( blessing );
					}
				}
			}

			// make sure the elements are all on and configured.
			SetActiveIfNeeded();
		}
	}
}
