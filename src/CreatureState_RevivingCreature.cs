/*
 * Adds nothing to CreatureState; it relies only on the base flags, timer and pooling.
 */
namespace Tallowmere2
{
	public class CreatureState_RevivingCreature : CreatureState
	{

	}
}
