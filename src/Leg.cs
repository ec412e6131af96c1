/*
 * Rotates one leg between the two hip rotations of its LegWaddler, with left and right legs moving
 * in opposite directions.
 */
using UnityEngine;

namespace Tallowmere2 {
public class Leg : TallowBehaviour {
[Header("Leg")]
public LegPosition position;
public LegWaddler legWaddler;

public void OnUpdate (float lerpPercentage) {
	// For example, at 0.25 in GoingToA, the left leg is a quarter of the way from hipRotationA to
	// hipRotationB, while the right leg is a quarter of the way from B to A. Any other state
	// leaves the rotation unchanged.
	switch (legWaddler.state) {
		case LegWaddlerState.GoingToA:
			if (position == LegPosition.Left) {
				transform.localRotation = Quaternion.Lerp(legWaddler.hipRotationA, legWaddler.hipRotationB, lerpPercentage);
			}
			else {
				transform.localRotation = Quaternion.Lerp(legWaddler.hipRotationB, legWaddler.hipRotationA, lerpPercentage);
			}
		break;
		
		case LegWaddlerState.GoingToB:
			if (position == LegPosition.Left) {
				transform.localRotation = Quaternion.Lerp(legWaddler.hipRotationB, legWaddler.hipRotationA, lerpPercentage);
			}
			else {
				transform.localRotation = Quaternion.Lerp(legWaddler.hipRotationA, legWaddler.hipRotationB, lerpPercentage);
			}
		break;
	}
}
}
}
