/*
 * Holds one default camera size, set in the inspector, for other code to read.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CameraSizeProfile : TallowBehaviour
	{
		[Header("Camera Size Profile")]
		public float defaultSize;
	}

}
