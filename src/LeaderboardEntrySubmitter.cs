/*
 * Base class that queues leaderboard entries and submits them one at a time from Update.
 * SubmitEntry enqueues an entry and enables the component. Update dequeues the next entry only
 * while the state is Idle and hands it to the _SubmitEntry hook. A subclass must set the state
 * back to Idle when its upload ends, and the component disables itself once the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2 {
public class LeaderboardEntrySubmitter : TallowBehaviour {
protected enum State : byte {
	Idle = 0,
	SubmittingEntry = 1,
}

[Header("Leaderboard Entry Submitter")]
protected State state;
[Header("Assigned @ Runtime")]
protected LeaderboardEntry entryBeingSubmitted;
protected Queue<LeaderboardEntry> queuedEntries = new Queue<LeaderboardEntry>();
/// <summary>
/// The set is built on first use and holds rooms 10, 20, 30, 40, 50 and 60. Only these rooms post
/// speedrun times.
/// </summary>
HashSet<ushort> _speedrunRoomNumbers;
HashSet<ushort> SpeedrunRoomNumbers {
	get {
		if (_speedrunRoomNumbers == null) {
			_speedrunRoomNumbers = new HashSet<ushort>();
			_speedrunRoomNumbers.Add(10);
			_speedrunRoomNumbers.Add(20);
			_speedrunRoomNumbers.Add(30);
			_speedrunRoomNumbers.Add(40);
			_speedrunRoomNumbers.Add(50);
			_speedrunRoomNumbers.Add(60);
		}
		return _speedrunRoomNumbers;
	}
}

public bool RoomNumberReachedIsEligibleForSpeedrunLeaderboards (ushort roomNumber) {
	return SpeedrunRoomNumbers.Contains(roomNumber);
}

public void SubmitSpeedrunEntry (ushort roomNumberReached, int seconds) {
	// A time of 0 or 1 second is never submitted, nor is any time from a demo, from a run with
	// cheats, or from a room that is not eligible.
	if (seconds > 1 && !app.isDemo && !game.CheatsAreActive && RoomNumberReachedIsEligibleForSpeedrunLeaderboards(roomNumberReached)) {
		GameStruct gameStruct = game.currentGameStruct;
		Leaderboard leaderboard = new Leaderboard(
			app.version.versionStruct,
			gameStruct.gameMode.id,
			gameStruct.gameSetupMode,
			gameStruct.CurrentPlayerStructCount,
			LeaderboardAttackMode.TimeAttack,
			roomNumberReached,
			LeaderboardDateType.NoDate,
			null
		);
		// The seconds serve as both the score and secondsElapsed. TimeAttack boards sort in
		// ascending order, so faster times rank higher.
		LeaderboardEntry entry = new LeaderboardEntry(leaderboard, seconds, seconds);
		SubmitEntry(entry);
	}
}

public void SubmitEntry (LeaderboardEntry entry) {
	if (!game.CheatsAreActive && !app.isDemo && platform.IsHookedAndReady && entry.leaderboard.IsValid) {
		queuedEntries.Enqueue(entry);
		// Update stays enabled only while entries are waiting.
		this.EnableBehaviourIfNeeded();
	}
}

protected virtual void _SubmitEntry () {
	// Do nothing.
}

void Update () {
	// While the state is SubmittingEntry, Update does nothing, so entries wait in order until the
	// current upload finishes.
	if (state == State.Idle) {
		if (queuedEntries.Count > 0) {
			state = State.SubmittingEntry;
			entryBeingSubmitted = queuedEntries.Dequeue();
			_SubmitEntry();
		}
		else {
			enabled = false;
		}
	}
}
}
}
