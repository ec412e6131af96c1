/*
 * Logs one warning and one error to the Unity console, then renames the object tagged DevDot to
 * nope.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ThrowError : DevCommand
	{
		public override string Name => GetString("DevCommand_ThrowError");

		public override void _OnExecute()
		{
			Debug.LogWarning("Oh hey it's a warning");
			Debug.LogError("Oh hey it's an error");

			GameObject da = GameObject.FindWithTag("DevDot");
			da.name = "nope";
		}
	}
}
