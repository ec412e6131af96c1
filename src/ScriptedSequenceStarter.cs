/*
 * An interactable that starts a scripted sequence when a creature presses action on it. Online,
 * most presses become a phase-0 cutscene message to the server, and nothing runs locally. A
 * host-only sequence pressed by a non-host sends nothing, and it runs directly only on a host or
 * captain device. Offline it always runs directly. Running it turns every living player's creature
 * toward this object, then starts the sequence with the blessing from this object's creature.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;

namespace Tallowmere2
{
    public class ScriptedSequenceStarter : InteractableObject
    {
        [Header("Scripted Sequence Starter")]
        public CreatureBody creatureBody;
        public CircleCollider2D circleCollider;
        public ScriptedSequence scriptedSequencePrefab;

        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            return scriptedSequencePrefab.NameForInteractable;
        }

        public override void OnCreaturePressedActionToInteract(Creature creatureThatStartedInteraction)
        {
            // Input is blocked before any branch, including those that return early.
            game.inputPreventer.PreventInput();

            if (device.IsOnline)
            {
                bool shouldSend;

                // A non-host pressing a host-only sequence sends nothing. On the host's or captain's
                // device it runs locally, and the cutscene tells the server; elsewhere it does not run.
                if (scriptedSequencePrefab.mustBeActivatedByHost && (!creatureThatStartedInteraction.player.playerStruct.IsHostForGame(game.currentGameStruct)))
                    shouldSend = false;
                else
                    shouldSend = true;

                if (shouldSend)
                {
                    Debug.Log("ScriptedSequenceStarter.OnCreaturePressedActionToInteract: Telling server to start sequence");
                    NetID playerNetID = creatureThatStartedInteraction.player.playerStruct.netID;
                    const byte phase = 0;
                    NetID dungeonObjectNetID = NetID.zero;
                    // The message carries the pressing player's net ID, phase 0, the sequence ID
                    // narrowed to ushort, and a zero object net ID; the sequence is not run
                    // locally on this path.
                    NetworkStruct_NetID_Byte_UShort_NetID message = new NetworkStruct_NetID_Byte_UShort_NetID(playerNetID, phase, (ushort)scriptedSequencePrefab.id, dungeonObjectNetID);
                    network.message_manageCutscene.SendToServer(message);
                    return;
                }

                if (!device.IsHostOrCaptain)
                    return;
            }

            ExecuteInteraction();
        }

        public override void ExecuteInteraction()
        {
            // Stays null, so no pedestal is passed on from this path.
            PedestalStruct pedestalStruct = null;

            foreach (KeyValuePair<NetID, PlayerStruct> kvp in game.currentGameStruct.netIDDatabase.playerStructs)
            {
                CreatureStruct otherCreatureStruct = kvp.Value.CreatureStruct;

                // Dead players and players without a spawned creature are skipped.
                if (otherCreatureStruct != null && otherCreatureStruct.IsAlive)
                {
                    Creature otherCreature = otherCreatureStruct.creature;

                    if (otherCreature)
                        otherCreature.body.FlipTowardsPositionX(creatureBody.centerPoint.position.x);
                }
            }

            // The blessing comes from the creature struct of this starter's own body.
            ScriptedSequence.StartScriptedSequence(scriptedSequencePrefab.id, creatureBody.creature.creatureStruct.blessingIDToGrant, pedestalStruct);
        }
    }
}
