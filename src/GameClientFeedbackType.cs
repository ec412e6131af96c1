/*
 * Byte feedback kinds: manual kinds take 1 to 3, Auto_BugReport 20.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GameClientFeedbackType : byte
	{
		Null,

		Manual_GeneralFeedback,
		Manual_IdeaOrSuggestion,
		Manual_BugReport,
        
		Auto_BugReport = 20,
	}
}
