/*
 * Online, sends the creature's Zaerie rotation to the server when it collides, at most once per
 * 0.5 seconds. Offline, the component disables itself in Awake.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ZaerieCollisionHandler : TallowBehaviour
	{
		[Header("Zaerie Collision Handler")]
		public CreatureBody creatureBody;
		[Header("Assigned @ Runtime")]
		public Timer timer = new Timer();
		const float cooldown = 0.50f;



		void Awake()
		{
			// Starting the cooldown in Awake means collisions in the first half second are
			// ignored.
			if (device.IsOnline)
			{
				timer.SetNewDuration(cooldown);
			}
			else
			{
				enabled = false;
			}
		}

		void OnCollisionEnter2D(Collision2D collision)
		{
			if (!timer.IsDone)
				return;

			if (device.HasAIAuthority)
			{
				creatureBody.creature.creatureStruct.SendZaerieRotationToServerIfNeeded();
			}

			timer.SetNewDuration(cooldown);
		}
	}
}
