/*
 * "Resume" entry that closes the game's mini pause menu.
 */
namespace Tallowmere2
{
    public class Action_CloseMiniPauseMenu : Action
    {
        public override string Title { get { return GetString("Menus_Resume"); } }
        public override void ExecuteAction()
        {
            game.miniPauseMenu.CloseMiniPauseMenu();
        }
    }
}
