/*
 * Holds inspector settings only, with no logic: flags and values for jumping, positioning, line of
 * sight, attack bursts and rest time.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class WeaponAIProfile : MonoBehaviour
	{
		[Header("Weapon AI Profile")]
		public bool ownerNeedsToJumpCloseToTarget;
		public bool fireballSpawnerMustBeHigherThanTargetToAttack;
		public byte bursts;
		public bool needsClearLineOfSight;
		public bool jumpTowardsEnemyIfNeeded;
		public float restDurationMultiplier = 1;
		public bool ownerMustBeGroundedToAttack;
	}
}
