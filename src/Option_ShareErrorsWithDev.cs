/*
 * On a critical error, when the toggle is on and the rate-limit timer is done, submits an
 * automatic bug report with no content and restarts the timer.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_ShareErrorsWithDev : Option
{
	[Header("Option_ShareErrorsWithDev")]
	public Timer rateLimitTimer = new Timer();
	
	private const float RateLimit = 300;

	private void Awake()
	{
		rateLimitTimer.useUnscaledTime = true;
	}

	public void OnCriticalError()
	{
		if (IsEnabled && rateLimitTimer.IsDone)
		{
			Debug.Log("Option_ShareErrorsWithDev.OnCriticalError: Submitting bug report...");
			GameClientFeedbackType type = GameClientFeedbackType.Auto_BugReport;
			string content = null;
			byte[] content_data = null;
			bool automatic = true;
			GameClientFeedback feedback= new GameClientFeedback(type, content, content_data, automatic);
			device.feedbackSubmitter.BeginSubmittingFeedback(feedback);
			// Restarting the timer for 300 means further critical errors before it finishes submit
			// nothing.
			rateLimitTimer.SetNewDuration(RateLimit);
		}
	}
	protected override bool DefaultEnabledState => true;
}
}
