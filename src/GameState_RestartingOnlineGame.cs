using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// The host restarted the online game mid-romp. The screen fades to black, and there the
    /// room transitioner empties the room, loads the game from the confirmation and removes this
    /// state.
    /// </summary>
    public class GameState_RestartingOnlineGame : GameState
    {
        [Header("Assigned @ Runtime")]
        public NetworkConfirmation_OkayToJoinGame confirmation;

        public override void OnAddedToStack()
        {
            game.dungeonRoomTransitioner.FadeToBlack(LoadingSpeed.Regular);
        }
    }
}
