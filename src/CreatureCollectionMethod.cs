/*
 * Two collection modes; with no Null member, the default value 0 is InstantAoe.
 */
namespace Tallowmere2
{
	public enum CreatureCollectionMethod : byte
	{
		InstantAoe,
		PressActionToInteract,
	}
}
