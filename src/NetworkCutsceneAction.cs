/*
 * Byte cutscene actions: StartCutscene 0 through EndCutscene 3, ManageCustomData 10.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetworkCutsceneAction : byte
	{
		StartCutscene = 0,
		HurryDialogue,
		VoteToSkip,
		EndCutscene,

		ManageCustomData = 10,
	}
}
