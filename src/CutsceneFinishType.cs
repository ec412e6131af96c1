/*
 * Two cutscene finish kinds; Natural is 0 and the default.
 */
namespace Tallowmere2
{
	public enum CutsceneFinishType : byte
	{
		Natural,
		Skip,
	}
}
