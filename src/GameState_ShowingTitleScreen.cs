namespace Tallowmere2
{
    /// <summary>
    /// The title screen plays from the beginning while this state is on the stack, and is hidden
    /// when it leaves.
    /// </summary>
    public class GameState_ShowingTitleScreen : GameState
    {
        public override void OnAddedToStack()
        {
            game.titleScreen.HardResetAndBegin();
        }

        public override void OnRemovedFromStack()
        {
            game.titleScreen.HideTitleScreen();
        }
    }
}
