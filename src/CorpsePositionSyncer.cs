using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// While the player's creature is dead, sends its body position to the server at most once per
	/// second, so the server keeps up with where the corpse drifts.
	/// </summary>
	public class CorpsePositionSyncer : TallowBehaviour
	{
		[Header("Assigned @ Runtime")]
		public Player player;
		public Timer timer = new Timer();
		public Vector2 lastSentPosition;


		public void OnAddedToPlayer(Player newPlayer)
		{
			player = newPlayer;
			player.corpsePositionSyncer = this;
			
			// Starts at one second so the first send waits a full interval after being attached.
			timer.SetNewDuration(1f);
			this.EnableBehaviourIfNeeded();
		}

		private void Update()
		{
			// Don't update if we're offline.
			if (device.IsOffline) return;

			// Get a reference to our player's creature, which can be null
			// between levels and in other situations.
			Creature creature = player.creature;
			if (creature == null) return;

			// Get the creature's struct
			CreatureStruct creatureStruct = creature.creatureStruct;
			
			// If the creature is dead, send its position once per second to the server.
			if (creatureStruct.currentHealth == 0 && timer.IsDone)
			{
				Vector2 newPosition = creature.body.transform.position;
				// An unmoved corpse sends nothing, and the timer is not reset either, so a later
				// move is sent on the next frame.
				if (newPosition != lastSentPosition)
				{
					NetworkStruct_NetID_Vector2 sendStruct = new NetworkStruct_NetID_Vector2(creatureStruct.netID, newPosition);
					network.message_setCreaturePosition.SendToServer(sendStruct);
					lastSentPosition = newPosition;
					timer.SetNewDuration(1f);
				}
			}

		}
	}
}
