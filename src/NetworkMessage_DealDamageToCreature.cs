/*
 * Sets a creature's health to the received value and updates the HUD to match. The amount is
 * written as the new current health, not subtracted from it. When a HUD exists, the drop is
 * measured against the old health so the damage bar can animate.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_DealDamageToCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.DealDamageToCreature; } }

		public override void ProcessReceivedPacket(
			NetworkPeer				recipient,
			NetPeer					sender,
			NetDataReader			reader,
			GameStruct				gameStruct
		) {
			NetworkStruct_CreatureAndUInt readStruct	= new NetworkStruct_CreatureAndUInt(reader);

			CreatureStruct				creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(readStruct.creatureNetID);
			if (creatureStruct == null) { return; }

			bool						tookDamage		= false;
			float						amountDamaged	= 0f;

			uint						amount			= readStruct.amount;
			HUD							hud				= creatureStruct.HUD;
			bool						hudActive		= hud != null;
			uint						oldHealth		= 0;
			if (hudActive) {
				oldHealth = creatureStruct.currentHealth;
				if (oldHealth > amount) {
					tookDamage		= true;
					// The fraction of max health lost. For example, with old health 80, new value
					// 50 and max 200, the result is 30 / 200 = 0.15. The guard above keeps the
					// uint subtraction from wrapping, and a rise or no change produces no damage
					// bar update.
					amountDamaged	= (float)(oldHealth - amount) / (float)creatureStruct.MaxHealth;
				}
			}
			creatureStruct.currentHealth = amount;
			creatureStruct.UpdateEliteHealthbarIfNeeded();
			if (hudActive) {
				Creature creature = creatureStruct.creature;
				if (creature) {
					hud.SetHealth(creature, false);
					if (tookDamage) {
						hud.damageBar.OnDamageReceived(amountDamaged, creatureStruct.HealthPercentageMissing);
					}
				}
			}
		}
	}
}
