/*
 * Handles the conch shell offering, which warps the players forward by a rank-dependent number of
 * rooms. BeginSpecialSequence starts a two-second timer in the PlayingMusic phase. OnUpdate
 * switches the phase to Done when that timer ends, and HasFinishedDoingSpecialSequence reports
 * exactly that. When the offering particles reach the players their bodies are hidden. Once the
 * cutscene has faded to black, the target room is created if needed, made current, and the room
 * transitioner moves everyone there.
 */
using UnityEngine;

namespace Tallowmere2 {
    public class Offering_ConchShell : Offering {
        [Header("Assigned @ Runtime")]
        private bool doingWarpSequence;
        private Phase phase;
        private Timer timer;

        /// <summary>
        /// Rank 1 skips 1 room, rank 2 skips 5 and rank 3 skips 10; any other OfferingID yields 0,
        /// which targets the room the players are already in.
        /// </summary>
        public override byte NumberOfRoomsToSkip {
            get {
                switch (profile.offeringID) {
                    case OfferingID.ConchShell_Rank1: return 1;
                    case OfferingID.ConchShell_Rank2: return 5;
                    case OfferingID.ConchShell_Rank3: return 10;
                    default: return 0;
                }
            }
        }

        public override void ReplaceVariablesForPopupDescription(System.Text.StringBuilder sb) {
            //This is so we can replace text like [number] with actual values, according to the OfferingID
            sb.Replace("[x]", (int)NumberOfRoomsToSkip);
        }

        public override void BeginSpecialSequence() {
            doingWarpSequence = true;
            phase = Phase.PlayingMusic;
            timer = new Timer();
            timer.SetNewDuration(2);
        }
        public override void OnOfferingParticlesFinishedLerpingToPlayerCreatures() {
            foreach (var kvp in game.currentGameStruct.netIDDatabase.playerStructs)
                kvp.Value.CreatureStruct.creature.body.SetInactiveIfNeeded();
        }
        protected override void OnUpdate() {
            if (doingWarpSequence) {
                switch (phase) {
                    case Phase.PlayingMusic:
                        if (timer.IsDone) {
                            phase = Phase.Done;
                            return;
                        }
                        break;
                    case Phase.MovingTornado:
                        if (timer.IsDone) {
                            phase = Phase.Done;
                            return;
                        }
                        break;
                }
            }
        }

        public override bool HasFinishedDoingSpecialSequence {
            get {
                return phase == Phase.Done;
            }
        }

        private enum Phase : byte {
            Null,
            PlayingMusic,
            MovingTornado,
            Done,
        }

        public override void OnCutsceneFinishedFadingToBlack() {
            var gameStruct = game.currentGameStruct;
            // E.g. standing in room 7 with ConchShell_Rank2 gives 7 + 5 = room 12.
            var newRoomNumber = (ushort)(gameStruct.CurrentDungeonRoomStruct.RoomNumber + NumberOfRoomsToSkip);
            // The room must exist before the database lookup on the next line can find its struct.
            gameStruct.CreateRoomStructIfNeeded(newRoomNumber, out var _, out var _);
            var dungeonRoomStruct = gameStruct.netIDDatabase.GetDungeonRoomStructWithRoomNumber(newRoomNumber);

            gameStruct.CurrentDungeonRoomNetID = dungeonRoomStruct.netID;
            foreach (var kvp in gameStruct.netIDDatabase.playerStructs)
                kvp.Value.CreatureStruct.facingWest = false;
            var endPosition_dungeonRoomTransitionerID = NetID.zero;
            var setPositionOfAllPlayerCreaturesToTransitionPosition = true;
            // The camera snaps to the new room only in offline play; online it does not snap.
            var cameraIsSnapping = device.IsOnline ? false : true;
            game.dungeonRoomTransitioner.BeginTransitioningToRoom(endPosition_dungeonRoomTransitionerID, newRoomNumber, LoadingSpeed.Regular, setPositionOfAllPlayerCreaturesToTransitionPosition, cameraIsSnapping);
        }
    }
}
