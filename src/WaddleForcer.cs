/*
 * Keeps a creature waddling by restarting its Waddler every frame in the direction the creature
 * faces.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class WaddleForcer : MonoBehaviour
	{
		[Header("Waddle Forcer")]
		public CreatureBody creatureBody;
		
		void Update()
		{
			creatureBody.waddler.waddleForcerIsActive = true;
			
			if (creatureBody.IsFacingWest)
			{
				creatureBody.waddler.StartWaddlingWest();
				return;
			}
			
			creatureBody.waddler.StartWaddlingEast();
		}
	}
}
