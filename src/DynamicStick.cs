/*
 * One arm of a DynamicObjectSpinner, holding its rotation lerper, its container and the position
 * lerper for the attached object, plus runtime links back to the spinner, the object and its fixed
 * object point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DynamicStick : TallowBehaviour
	{
		[Header("Dynamic Stick")]
		public LocalRotationLerper localRotationLerper;
		public Transform childContainerForAttachedObject;
		public LocalPositionLerper_Updatable localPositionLerperForChildContainer;

		[Header("Assigned @ Runtime")]
		public DynamicObjectSpinner parentSpinner;
		public TallowBehaviour attachedObject;
		public Transform objectPoint;

		public FakeProjectile FakeProjectile															
		{
			// Looks the component up on every read; the result is null when the attached object
			// has none.
			get { return attachedObject.GetComponent<FakeProjectile>(); }
		}

		public void ReturnToPool(bool repositionOtherSticks)
		{
			// Leaving the list first means the optional reposition spreads only the remaining
			// sticks.
			parentSpinner.currentSticks.Remove(this);

			if(repositionOtherSticks)
				parentSpinner.RepositionSticks();

			Destroy(gameObject);
		}
	}
}
