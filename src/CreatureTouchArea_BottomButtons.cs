/*
 * Touch area subclass with no members beyond CreatureTouchArea's fading.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class CreatureTouchArea_BottomButtons : CreatureTouchArea {
	}
}
