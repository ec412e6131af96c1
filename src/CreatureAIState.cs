/*
 * Creature AI states in one byte, numbered in sparse groups rather than contiguously.
 */
namespace Tallowmere2
{
	public enum CreatureAIState : byte
	{
		Null,
		Patrolling,
		PauseBeforeTurning,
		TurningAround,
		PauseAfterTurning,
		Exclaiming,
		Pursuing,
		/// <summary>
		/// Pursuing is 6 by position, so the explicit 8 here leaves 7 unassigned.
		/// </summary>
		HoldingMeleeWeaponDown = 8,
		WaitingToAttackAgain = 9,
		NavigatingToParentCreature = 20,
		NavigatingToSpecificPoint = 21,
		FINISHED_ReachedSpecificPoint = 22,
		FacingClosestFriendlyCreature = 30,
		Flying_LookingForTarget = 40,
		Flying_FlyingTowardsTarget = 41,
	}
}
