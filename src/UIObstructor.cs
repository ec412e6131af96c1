/*
 * Marks a UI rectangle by its bottom-left and top-right corner transforms.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class UIObstructor : TallowBehaviour
	{
        [Header("UI Obstructor")]
        public Transform                         bottomLeftPoint;
        public Transform                         topRightPoint;
    }
}
