/*
 * Declares a client type that adds nothing beyond what NetworkClient already provides.
 */
namespace Tallowmere2
{
	public class GameClient : NetworkClient
	{

	}
}
