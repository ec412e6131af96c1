/*
 * Declares StreamingAssetID as a class with no fields or methods.
 */
namespace Tallowmere2
{
	public class StreamingAssetID
	{
	}
}
