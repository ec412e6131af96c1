/*
 * Pressing P pushes the force-quit error game state and starts raising an exception every frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class Dev_ErrorTest : TallowBehaviour
	{
		private bool devTesting_throwErrors;

		private void Update()
		{
			if ( KeyCode.P.IsDown() )
			{
				devTesting_throwErrors = true;
				db.gameState_forceQuittingDueToError.AddToStackIfNeeded();
			}

			List<string> nullList = null;

			// The && short-circuit skips the Count read until the flag is set. After that, reading
			// Count on the null list throws a NullReferenceException each frame.
			if ( devTesting_throwErrors && nullList.Count > 1 )
			{
				Application.runInBackground = true;
			}
		}
	}
}
