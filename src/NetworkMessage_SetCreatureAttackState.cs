/*
 * Copies a creature's attack input from the network onto its body. The packet holds the creature
 * NetID, the input state and a seed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using InControl;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tallowmere2;

public class NetworkMessage_SetCreatureAttackState : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SetCreatureAttackState;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkCreatureAttackStateStruct readStruct = new NetworkCreatureAttackStateStruct(reader);
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(readStruct.creatureNetID);
		if (creatureStruct == null)
		{
			return;
		}
		Creature creature = creatureStruct.creature;
		if (!(creature == null))
		{
			InputActionState inputActionState = readStruct.inputActionState;
			CreatureBody body;
			// Down sets both the down and held flags and gives the current weapon the received
			// seed; Up clears both flags. Other input states, or a missing body, change nothing.
			if (inputActionState != InputActionState.Up)
			{
				if (inputActionState == InputActionState.Down && (body = creature.body) != null)
				{
					body!.network_attackIsDown = true;
					body!.network_attackIsHeld = true;
					Weapon currentWeapon = creature!.CurrentWeapon;
					if (currentWeapon != null)
					{
						// The seed is applied only when a weapon is equipped; the flags are set
						// either way.
						currentWeapon.SetWeaponSeed(readStruct.seed);
					}
				}
			}
			else if ((body = creature!.body) != null)
			{
				body!.network_attackIsDown = false;
				body!.network_attackIsHeld = false;
			}
		}
	}
}
