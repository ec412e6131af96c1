/*
 * PreventInput enables the component, and its next LateUpdate disables it again.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class InputPreventer : TallowBehaviour
	{
		public void PreventInput()
		{
			enabled = true;
		}


		void LateUpdate()
		{
			enabled = false;
		}
	}
}
