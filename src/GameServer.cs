/*
 * Network server that reports itself as a game server and allows every platform by default.
 */
namespace Tallowmere2
{
    public class GameServer : NetworkServer
    {
        public override bool IsGameServer => true;

        public virtual bool AllowsPlatform(PlatformID platformID) => true;
    }
}
