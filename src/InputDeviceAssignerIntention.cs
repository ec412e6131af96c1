/*
 * Byte purposes for device assignment; default 0 is EnterGameSetup.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InputDeviceAssignerIntention : byte
	{
		EnterGameSetup,
		ExecuteAction,
		ReassignDevicesMidRomp,
	}
}
