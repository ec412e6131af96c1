/*
 * Byte-sized release channels from Alpha to Production, with Null at zero.
 */
namespace Tallowmere2
{
	public enum VersionChannel : byte
	{
		Null,
		Alpha,
		Beta,
		ReleaseCandidate,
		Production,
	}
}
