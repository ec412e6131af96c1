/*
 * Forwards 2D collision enter and stay events to the parent trap, so contact is processed on every
 * physics step while touching.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class TrapCollider : TallowBehaviour
	{
		[Header( "Trap Collider" )]

		public Trap parentTrap;


		private void OnCollisionEnter2D( Collision2D collision )
		{
			parentTrap.ProcessCollision( collision );
		}

		private void OnCollisionStay2D( Collision2D collision )
		{
			parentTrap.ProcessCollision( collision );
		}
	}
}
