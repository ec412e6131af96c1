/*
 * Returns itself to the pool once its timer is done; its movement settings are the base class
 * fields.
 */
namespace Tallowmere2
{
	public class CreatureState_ForceMovement : CreatureState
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
