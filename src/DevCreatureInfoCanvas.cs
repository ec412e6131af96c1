/*
 * Adds one debug info label to each live creature in the current game that lacks one, then shows
 * the canvas. The label prefab and the canvas start inactive, and each clone is parented here and
 * linked back to its creature.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCreatureInfoCanvas : TallowBehaviour
	{
		[Header( "Dev Creature Info Canvas" )]
		public DevCreatureInfoLabel labelPrefab;

		private void Awake()
		{
			labelPrefab.SetInactiveIfNeeded();
			SetInactiveIfNeeded();
		}

		public void CreateLabelsForCreatures()
		{
			// Entries whose creature reference is missing or destroyed are skipped. Creatures that
			// already have a label are skipped too, so repeated calls add no duplicates.
			foreach ( var kvp in game.currentGameStruct.netIDDatabase.creatureStructs )
			{
				var creatureStruct = kvp.Value;

				if ( creatureStruct.creature && !creatureStruct.creature.devCreatureInfoLabel )
				{
					CreateLabelForCreature( creatureStruct.creature );
				}
			}

			SetActiveIfNeeded();
			SetActiveIfNeeded();
		}

		private void CreateLabelForCreature( Creature creature )
		{
			var label = Instantiate( labelPrefab, transform );

			label.creature = creature;
			label.SetActiveIfNeeded();

			// Storing the label on the creature is what marks it as done for the check above.
			creature.devCreatureInfoLabel = label;
		}
	}
}
