/*
 * Kills a creature on receipt. Its health is set to zero, the live creature is slain with a
 * horizontal bounce force taken from the packet, and its HUD damage bar is told how much health
 * was lost.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_SlayCreature : NetworkMessage {
		public override NetworkMessageID ID { get { return NetworkMessageID.SlayCreature; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			NetworkStruct_NetID_Float networkStruct = new NetworkStruct_NetID_Float( reader );
			NetID creatureNetID = networkStruct._netID;
			CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct( creatureNetID );
			if ( creatureStruct == null ) { return; }
			
			bool hudNotNull;
			float percentageHealthBeforeSlay;
			HUD hud = creatureStruct.HUD;
			if ( hud ) {
				hudNotNull = true;
				// This is the health fraction before the slay, computed only when a HUD exists.
				// The float casts make it a real division, so 30 of 120 health gives 0.25.
				percentageHealthBeforeSlay = ( float ) creatureStruct.currentHealth / ( float ) creatureStruct.MaxHealth;
			} else {
				hudNotNull = false;
				percentageHealthBeforeSlay = 0;
			}

			// Health is zeroed before the creature check, so the struct records the kill even when
			// no live creature exists.
			creatureStruct.currentHealth = 0;
			
			Creature creature = creatureStruct.creature;
			if ( !creature ) { return; }
			
			// Only the x component comes from the packet; the y component is always 0.
			Vector2 bounceForceVector = new Vector2( networkStruct._float, 0 );
			creature.Slay( bounceForceVector, false );

			if ( hud && hudNotNull ) {
				hud.damageBar.OnDamageReceived( percentageHealthBeforeSlay, creatureStruct.HealthPercentageMissing );
			}
		}
	}
}
