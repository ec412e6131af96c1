/*
 * Sends this client's vote to skip the current cutscene to the server, records locally that the
 * vote was cast, and clears any skip-prompt alerts. When the device is offline it does nothing.
 */
using System;

namespace Tallowmere2
{
    public class Action_VoteToSkipCutscene : Action
    {
        public override string ConfirmText
        {
            get
            {
                return GetString("Cutscene_VoteToSkip");
            }
        }

        public override void ExecuteAction()
        {
            if (device.IsOnline)
            {
                // The sender is the first active human player. The id falls back to
                // ScriptedSequenceID.Null when no sequence is current, and the target NetID is
                // zero.
                NetID senderNetID = game.activeHumanPlayers[0].playerStruct.netID;
                NetworkCutsceneAction action = NetworkCutsceneAction.VoteToSkip;
                ScriptedSequence script = game.CurrentScriptedSequence;
                ScriptedSequenceID id = script ? script.id : ScriptedSequenceID.Null;
                NetID targetNetID = NetID.zero;
                // The action and the sequence id are cast to byte and ushort to fit the message's
                // field types.
                NetworkStruct_NetID_Byte_UShort_NetID message = new NetworkStruct_NetID_Byte_UShort_NetID(senderNetID, (byte)action, (ushort)id, targetNetID);
                network.message_manageCutscene.SendToServer(message);
                game.cutscene.hasVotedToSkip = true;
                alertBox.ClearAlertsWithID(AlertID.PromptToSkipCutscene);
            }
        }
    }
}
