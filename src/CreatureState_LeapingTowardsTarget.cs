/*
 * Returns itself to the pool once its timer is done; the base class flags govern the creature
 * meanwhile.
 */
namespace Tallowmere2
{
	public class CreatureState_LeapingTowardsTarget : CreatureState
	{
		void Update()
		{
			if( timer.IsDone )
			{
				ReturnCreatureStateToPool();
			}
		}
	}
}
