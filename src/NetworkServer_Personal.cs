/*
 * Runs a NetworkServer that turns broadcast receiving on, so it answers broadcast discovery
 * requests with its one-byte reply.
 */
namespace Tallowmere2 {
	public class NetworkServer_Personal : NetworkServer {
		protected override bool DiscoveryShouldBeEnabled { get { return true; } }
	}
}
