using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// On the stack while a conversation that restricts input runs; the speech bubble lets only
    /// the creature that started it hurry it along, and removes this state when it fades out.
    /// </summary>
    public class GameState_PerformingConversation_Restrictive : GameState
    {
        [Header("Assigned @ Runtime")]
        public Creature creatureThatStartedConversation;

        public override void OnRemovedFromStack()
        {
            creatureThatStartedConversation = null;
        }
    }
}
