/*
 * Returns itself to the pool once its timer is done; the base class flags govern the creature
 * meanwhile.
 */
namespace Tallowmere2
{
	public class CreatureState_Flinching : CreatureState
	{
		public override bool AffectsNeckRotator => true;
		void Update()
		{
			if( timer.IsDone )
			{
				ReturnCreatureStateToPool();
			}
		}
	}
}
