/*
 * Two margin reference points; with no Null member, the default value 0 is CenterPoint.
 */
namespace Tallowmere2
{
	public enum CreatureBodyMarginCheckType : byte
	{
		CenterPoint,
		CreatureBodyPivot,
	}
}
