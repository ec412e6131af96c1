/*
 * An empty CustomFileManager subclass; with no overrides, its file calls only log errors.
 */
namespace Tallowmere2
{
	public class CustomFileManager_EasyMobile : CustomFileManager
	{
		
	}
}
