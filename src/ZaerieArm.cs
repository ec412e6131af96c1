/*
 * Turns the arm about its z axis to face a 2D target, either instantly or at a capped speed.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ZaerieArm : TallowBehaviour
	{
		public void LookAtTarget(Vector2 target, bool rotateImmediately)
		{
			Quaternion oldRot = transform.localRotation;
			transform.LookAt(target);
			Vector3 localEuler = transform.localEulerAngles;
			Quaternion newRot = Quaternion.Euler(0.0f, 0.0f, localEuler.y - localEuler.x);
			if (rotateImmediately)
			{
				transform.localRotation = newRot;
			}
			else
			{
				// Turning is capped at 260 degrees per second, so a 0.02-second frame turns the
				// arm by at most 5.2 degrees.
				transform.localRotation = Quaternion.RotateTowards(oldRot, newRot, 260.0f * time.deltaTime);
			}
		}
	}
}
