/*
 * In multiplayer, decides each frame which player creatures' name labels the weapon wheel should
 * hide, and syncs that with each label's WeaponWheel hide reason. While any player creature is
 * alive, every player label starts shown. A human holding the weapon wheel then hides their own
 * label and those of player creatures within 3 units. With no player creature alive, every player
 * label is hidden. Other hide reasons are left alone.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Tallowmere2
{
	public class CreatureNameLabelPoller : TallowBehaviour {

		struct LabelState {
			public CreatureNameLabel label;
			public bool showLabel;
			public LabelState(CreatureNameLabel newLabel, bool newShowLabel) {
				label = newLabel;
				showLabel = newShowLabel;
			}
		}
		private Dictionary<CreatureNameLabel, LabelState> labelStates = new Dictionary<CreatureNameLabel, LabelState>();

		void Update() {
			// With at most one human player and no online session, labels are left as they are.
			if (game.TotalHumanPlayers <= 1 && !device.IsOnline) {
				return;
			}
			labelStates.Clear();
			GameStruct gameStruct = game.currentGameStruct;
			Dictionary<NetID,PlayerStruct> playerStructs = gameStruct.netIDDatabase.playerStructs;
			if (gameStruct.AnyPlayerCreatureIsAlive) {
				foreach (KeyValuePair<NetID, PlayerStruct> kvp in playerStructs) {
					CreatureStruct creatureStruct = kvp.Value.CreatureStruct;
					CreatureNameLabel label = creatureStruct?.creature?.body?.currentNameLabel;
					if (label) {
						bool showLabel = true;
						labelStates.Add(label, new LabelState(label, showLabel));
					}
				}
				List<Player> activeHumanPlayers = game.activeHumanPlayers;
				foreach (Player activeHumanPlayer in activeHumanPlayers) {
					Creature humanPlayerCreature = activeHumanPlayer.creature;
					if (!humanPlayerCreature) {
						continue;
					}
					bool humanIsHoldingWeaponWheel = humanPlayerCreature.HasWeaponWheel2 && humanPlayerCreature.WeaponWheel2.IsShowing;
					foreach (KeyValuePair<NetID, PlayerStruct> kvp in playerStructs) {
						CreatureStruct creatureStruct = kvp.Value.CreatureStruct;
						CreatureBody body = creatureStruct?.creature?.body;
						if (!body) {
							continue;
						}
						CreatureNameLabel label = body.currentNameLabel;
						if (!label) {
							continue;
						}
						bool thisOneIsBlocking = false;
						if (humanIsHoldingWeaponWheel) {
							if (body.creature == humanPlayerCreature) {
								thisOneIsBlocking = true;
							} else {
								// Distance is measured between the two bodies' center points. For
								// a human at (0, 0), a creature at (2, 2) is about 2.83 away and
								// gets hidden, while one at (3, 1) is about 3.16 away and stays
								// shown.
								float distance = Vector2.Distance(humanPlayerCreature.body.centerPoint.position, body.centerPoint.position);
								if (distance <= 3f) {
									thisOneIsBlocking = true;
								}
							}
						}
						if (thisOneIsBlocking) {
							CreatureNameLabel labelToBlock = body.currentNameLabel;
							bool showLabel = false;
							// Indexer assignment overwrites the shown entry added in the first
							// pass.
							labelStates[labelToBlock] = new LabelState(labelToBlock, showLabel);
						}
					}
				}
			} else {
				foreach (KeyValuePair<NetID, PlayerStruct> kvp in playerStructs) {
					CreatureStruct creatureStruct = kvp.Value.CreatureStruct;
					CreatureNameLabel label = creatureStruct?.creature?.body?.currentNameLabel;
					if (label) {
						bool showLabel = false;
						labelStates.Add(label, new LabelState(label, showLabel));
					}
				}
			}
			foreach (KeyValuePair<CreatureNameLabel, LabelState> kvp in labelStates) {
				LabelState state = kvp.Value;
				CreatureNameLabel label = state.label;
				// The hide list changes only when the desired state differs, which keeps the
				// WeaponWheel reason from piling up as duplicates across frames.
				bool hasThingMakingLabelInvisible = label.IsBeingHiddenByThing(ThingHidingLabel.WeaponWheel);
				if (state.showLabel) {
					if (hasThingMakingLabelInvisible) {
						label.RemoveThingToShowLabel(ThingHidingLabel.WeaponWheel);
					}
				} else {
					if (!hasThingMakingLabelInvisible) {
						label.AddThingToHideLabel(ThingHidingLabel.WeaponWheel);
					}
				}
			}
		}
	}
}
