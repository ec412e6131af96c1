/*
 * An empty TallowBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class TouchscreenRectAdjusterForNotch : TallowBehaviour
	{
	}
}
