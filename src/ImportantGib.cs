/*
 * On an online host or captain, watches the gib's rigidbody each frame and, when it comes to rest
 * after moving, sends its position and zero velocity to the other peers once.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ImportantGib : TallowBehaviour
	{
		[Header("Important Gib")]
		public Gib gib;

		[Header("Assigned @ Runtime")]
		public bool gibIsMoving;

		void Update()
		{
			if (device.IsOnline && device.IsHostOrCaptain)
			{
				Vector2 gibVelocity = gib.thisRigidbody.velocity;

				if (gibVelocity == Vector2.zero)
				{
					if (gibIsMoving)
					{
						gibIsMoving = false;

						NetID netID = gib.gibStruct.netID;
						Vector2 pos = gib.transform.position;

						NetworkStruct_NetID_Vector2_Vector2 netStruct = new NetworkStruct_NetID_Vector2_Vector2(netID, pos, gibVelocity);
						network.message_setGibPosition.SendToOthers(netStruct);
					}
				}
				else
				{
					gibIsMoving = true;
				}
			}
		}
	}
}
