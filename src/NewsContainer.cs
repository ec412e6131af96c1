/*
 * Fetches a plain-text news message over HTTP once at startup and later reveals it with a fade and
 * slide. OnGameAwake starts the request, and Update polls it only while the component is enabled.
 * A non-empty reply without HTML goes into the text and marks the news ready. ShowNewsIfReady then
 * arms a short delay, after which Update activates the container and starts both lerpers. The
 * state field decides which branch Update runs, and enabled is switched off when each phase ends.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class NewsContainer : TallowBehaviour
	{
		private enum State: byte
		{
			Null,
			Downloading,
			Error,
			DownloadedOkay,
			DelayBeforeShowing,
			Showing,
		}

		[Header("News Container")]
		public GameObject contentContainer;
		public Text text_visible;
		public CanvasGroupLerper canvasGroupLerper;
		public AnchoredPositionLerper anchoredPositionLerper;

		public Timer timer = new Timer();
		[Header("Assigned @ Runtime")]
		public UnityWebRequest webRequest;
		private bool isReadyToShow;
		private State state;

		// -------------------- METHODS --------------------

		public void OnGameAwake()
		{
			// Demo builds hide the object and never start a download.
			if (app.isDemo)
			{
				gameObject.SetInactiveIfNeeded();
				return;
			}
			gameObject.SetActiveIfNeeded();
			HardReset();
			DownloadNews();
		}

		public void HardReset()
		{
			state = State.Null;
			contentContainer.SetInactiveIfNeeded();
		}

		private void DownloadNews()
		{
			state = State.Downloading;
			webRequest = UnityWebRequest.Get("https://www.game-news.example/News.txt");
			// The timeout is in seconds; a timed-out request reports an error, which Update's
			// error branch handles.
			webRequest.timeout = 7;
			webRequest.SendWebRequest();
			// Enabling the behaviour is what makes Update start polling the request.
			enabled = true;
		}

		public void ShowNewsIfReady()
		{
			// A second call while the news is visible does nothing, because the container is
			// already active.
			if (isReadyToShow && !contentContainer.activeSelf)
			{
				state = State.DelayBeforeShowing;
				// Unscaled time keeps the delay counting even when the game's time scale is paused
				// or changed.
				timer.useUnscaledTime = true;
				timer.SetNewDuration(0.7f);
				enabled = true;
			}
		}

		private void Update()
		{
			if (app.isDemo)
			{
				SetInactiveIfNeeded();
				return;
			}
			switch (state)
			{
				case State.Downloading:
					if (webRequest == null)
					{
						enabled = false;
						return;
					}
					if (webRequest.downloadHandler.isDone)
					{
						string newsString = webRequest.downloadHandler.text;
						if (newsString.Has())
						{
							// Trimming before the emptiness check makes a whitespace-only reply
							// count as empty, which leaves state at Null.
							newsString = newsString.Trim();
						}
						if (!newsString.Has())
						{
							state = State.Null;
						}
						else if (newsString.Contains("<html"))
						{
							// A reply that contains an HTML tag is flagged as an error instead of
							// being shown as news.
							Debug.LogWarning("WARNING: NewsContainer.Update >> news string contains an HTML tag");
							state = State.Error;
						}
						else
						{
							if (newsString == ".")// Weird news string I used earlier, to make sure this script works.
							{
								NullifyWebRequest();
								enabled = false;
								return;
							}
							text_visible.text = newsString;
							isReadyToShow = true;
							state = State.DownloadedOkay;
						}
						// Whether the reply was empty, HTML or news, the request is disposed and
						// polling stops here.
						NullifyWebRequest();
						enabled = false;
					}
					else if (webRequest.error.Has())
					{
						state = State.Error;
						Debug.LogWarning("WARNING: NewsContainer.Update >> webRequest.error: " + webRequest.error);
						NullifyWebRequest();
						enabled = false;
					}
					break;

				case State.DelayBeforeShowing:
					if (timer.IsDone)
					{
						contentContainer.SetActiveIfNeeded();
						const float lerpDuration = 0.55f;
						canvasGroupLerper.FadeIn(0, 1, lerpDuration);
						anchoredPositionLerper.BeginLerping(lerpDuration);
						state = State.Showing;
						// Update has no branch for Showing, so disabling here ends all per-frame
						// work.
						enabled = false;
					}
					break;
			}
		}

		private void NullifyWebRequest()
		{
			webRequest.Dispose();
			webRequest = null;
		}
	}
}
