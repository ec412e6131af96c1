/*
 * Declares a server type that adds nothing beyond what GameServer already provides.
 */
namespace Tallowmere2
{
	public class DedicatedServer : GameServer
	{

	}
}
