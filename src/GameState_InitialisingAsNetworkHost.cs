/*
 * Game state that tells the pending server struct to begin host initialisation when the state is
 * added.
 */
namespace Tallowmere2
{
    public class GameState_InitialisingAsNetworkHost : GameState
    {
        public override void OnAddedToStack()
        {
            network.PendingServerStruct_Final.OnBeganInitialisingAsHost();
        }
    }
}
