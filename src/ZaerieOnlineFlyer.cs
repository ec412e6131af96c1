/*
 * Online only: each frame, steers a Zaerie towards the closest creature when it is in its
 * flying-towards-target AI state and not controlled by this device. Offline, it disables itself in
 * Start.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ZaerieOnlineFlyer : TallowBehaviour
	{
		[Header("Zaerie Online Flyer")]
		public CreatureBody creatureBody;

		void Start()
		{
			if (device.IsOnline)
				return;
			enabled = false;
		}

		void Update()
		{
			var creature = creatureBody.creature;
			if (creature.creatureStruct.creatureAIState == CreatureAIState.Flying_FlyingTowardsTarget && !creature.IsControlledByDevice)
			{
				creature.ai.FlyTowardsClosestCreature();
			}
		}
	}
}
