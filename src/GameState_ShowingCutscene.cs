namespace Tallowmere2
{
    /// <summary>
    /// On the stack while a cutscene plays; the chat key hint stays hidden meanwhile.
    /// </summary>
    public class GameState_ShowingCutscene : GameState
    {
        public override void OnAddedToStack()
        {
            game.chatPanel.HideKeyCodeChatText();
        }

        public override void OnRemovedFromStack()
        {
            game.chatPanel.ShowKeyCodeChatTextIfNeeded();
        }
    }
}
