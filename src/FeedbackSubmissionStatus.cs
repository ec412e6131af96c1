/*
 * Byte feedback submission phases; the default 0 means NeverInitiated.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FeedbackSubmissionStatus : byte
	{
		NeverInitiated,
		Submitting,
		SubmittedOkay,
		ErrorSubmitting
	}
}
