/*
 * Keeps a rolling record of Unity log messages and shows them in a fading overlay canvas.
 * HandleLog is subscribed to Application.logMessageReceived from Awake or OnEnable and fills
 * logEntries whether or not the console is visible, but the rich-text output is rebuilt only while
 * it is showing or when Toggle opens it. Toggle moves state from Hidden to Showing through
 * FadingIn, and back through FadingOut. Update drives each fade from the shared timer every frame.
 * While the console is fully shown, Update also lets the user click the log file path to open its
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class DevConsole : TallowBehaviour
	{
		[Header( "Dev Console" )]
		public Text headerText;
		public Canvas canvas;
		public Text output;
		public Transform uiContainer;
		public CanvasGroup canvasGroup;
		/// <summary>
		/// Length in seconds of both the fade in and the fade out. Toggle hands it to timer.
		/// </summary>
		public float fadeDuration;
		public DevConsoleState state;

		/// <summary>
		/// Shared by both fades. Toggle restarts it, and Update reads its smoothstepped progress as
		/// the canvas alpha.
		/// </summary>
		public Timer timer = new Timer();

		[Header( "Startup" )]
		public Startup startup;

		[Header( "Output File Location" )]
		public Text text_outputFileLocation;
		public ToJOutline outputFileGlow;
		public RectTransform outputFileBottomLeftPoint;
		public RectTransform outputFileTopRightPoint;
		public Color outputFileColor_default;
		public Color outputFileColor_hovered;

		/// <summary>
		/// Oldest entry first. HandleLog caps the list at 60 by dropping the front entry.
		/// </summary>
		public List<DevConsoleLogEntry> logEntries = new List<DevConsoleLogEntry>();

		[Header( "Sounds" )]
		public SoundEffectProfile openSound;
		public SoundEffectProfile closeSound;

		/// <summary>
		/// Set while HandleLog is subscribed. Awake and OnEnable can both run before the first
		/// frame, and this flag keeps the handler from being added twice and firing twice per
		/// message.
		/// </summary>
		private bool handlingLogs;

		public bool IsVisibleAtAll
		{
			get
			{
				return canvas.gameObject.activeInHierarchy;
			}
		}

		public bool IsShowing
		{
			get
			{
				return state == DevConsoleState.FadingIn || state == DevConsoleState.Showing;
			}
		}

		public bool IsShowingAndNotFading
		{
			get
			{
				return state == DevConsoleState.Showing;
			}
		}

		/// <summary>
		/// Acts only from Hidden or Showing. A call made during either fade matches no case and is
		/// ignored, so the fade in progress runs to the end.
		/// </summary>
		public void Toggle()
		{
			switch ( state )
			{
				case DevConsoleState.Hidden:

					headerText.text = GetString( "InputAction_DebugLog" );

					canvas.SetActiveIfNeeded();
					state = DevConsoleState.FadingIn;

					openSound.PlaySoundEffect();

					timer.SetNewDuration( fadeDuration );

					// Entries that arrived while the console was hidden were stored but not
					// rendered, so the text is rebuilt before it becomes visible.
					UpdateOnscreenText();
					// Running Update at once sets the starting alpha this frame rather than
					// showing one frame at the old alpha.
					Update();

					break;

				case DevConsoleState.Showing:
					game.inputPreventer.PreventInput();
					state = DevConsoleState.FadingOut;

					closeSound.PlaySoundEffect();

					timer.SetNewDuration( fadeDuration );

					Update();

					break;
			}
		}

		private void Awake()
		{
			HandleLogs();
			output.text = "";
		}

		private void Start()
		{
			text_outputFileLocation.text = OutputLogger.Global.PrettyFilePath;
			text_outputFileLocation.SetActiveIfNeeded();
		}

		private void OnEnable()
		{
			HandleLogs();
		}

		private void OnDisable()
		{
			// Clearing the flag lets the next OnEnable subscribe again.
			Application.logMessageReceived -= HandleLog;
			handlingLogs = false;
		}

		private void HandleLogs()
		{
			if ( !handlingLogs )
			{
				Application.logMessageReceived += HandleLog;
				handlingLogs = true;
			}
		}

		private void Update()
		{
			switch ( state )
			{
				default:
				case DevConsoleState.Hidden:

					break;

				case DevConsoleState.FadingIn:

					// Alpha follows the smoothstepped progress, so it goes 0 to 1 over
					// fadeDuration.
					canvasGroup.alpha = Mathf.Lerp( 0f, 1f, timer.PercentageDoneSmoothStep );

					if ( timer.IsDone )
					{
						state = DevConsoleState.Showing;
					}

					break;

				case DevConsoleState.Showing:

					var mouse = device.mouse;
					var theCamera = game.MainUnityCamera;

					var bottomLeftPoint = outputFileBottomLeftPoint.position;
					var topRightPoint = outputFileTopRightPoint.position;

					// Hit test against the screen-space box between the two corner markers.
					// Hovering recolours the path and turns on its glow, and leaving restores
					// both.
					if ( mouse.position.IsInsideVectors( bottomLeftPoint, topRightPoint ) )
					{
						text_outputFileLocation.color = outputFileColor_hovered;
						outputFileGlow.EnableBehaviourIfNeeded();

						if ( mouse.leftButton.isDown )
						{
							var directory = Path.GetDirectoryName( text_outputFileLocation.text );
							// Opens the folder that holds the log file through a file URL.
							Process.Start( "file:///" + directory );
						}
					}
					else
					{
						text_outputFileLocation.color = outputFileColor_default;
						outputFileGlow.DisableBehaviourIfNeeded();
					}

					break;

				case DevConsoleState.FadingOut:

					canvasGroup.alpha = Mathf.Lerp( 1f, 0f, timer.PercentageDoneSmoothStep );

					if ( timer.IsDone )
					{
						state = DevConsoleState.Hidden;
						// The canvas is deactivated only after the fade reaches zero, which makes
						// IsVisibleAtAll false again.
						canvas.SetInactiveIfNeeded();
					}

					break;
			}
		}

		/// <summary>
		/// Wraps the text in a rich-text colour tag with one hex value per log type. Any type not
		/// listed uses the same value as Log.
		/// </summary>
		private string WrapTextWithLogColor( string theString, LogType logType )
		{
			string hexValue;

			switch ( logType )
			{
				case LogType.Error:
					hexValue = "e00000";
					break;

				case LogType.Assert:
					hexValue = "d7007e";
					break;

				case LogType.Warning:
					hexValue = "ddbb00";
					break;

				case LogType.Log:
					hexValue = "ffffff";
					break;

				case LogType.Exception:
					hexValue = "e48600";
					break;

				default:
					hexValue = "ffffff";
					break;
			}

			return "<color=#" + hexValue + ">" + theString + "</color>";
		}

		public void HandleLog( string message, string stackTrace, LogType logType )
		{
			// Messages that DebugLog.OkayToLogMessage rejects are neither stored nor shown.
			if ( !DebugLog.OkayToLogMessage( message, logType ) )
			{
				return;
			}

			logEntries.Add( new DevConsoleLogEntry( DateTime.Now, message, stackTrace.ToPrettyStackTrace(), logType, Time.frameCount ) );

			// Each call adds exactly one entry, so removing one at most keeps the count at 60. For
			// example, the 61st message pushes out the oldest.
			if ( logEntries.Count > 60 )
			{
				logEntries.RemoveAt( 0 );
			}

			// While hidden or fading out, the entry is only stored. Toggle renders it the next
			// time the console opens.
			if ( IsShowing )
			{
				UpdateOnscreenText();
			}
		}

		/// <summary>
		/// Rebuilds the whole output from every stored entry. Each entry begins with a new line, so
		/// the text starts with an empty line.
		/// </summary>
		private void UpdateOnscreenText()
		{
			var sb = new StringBuilder();

			foreach ( var logEntry in logEntries )
			{
				var date = CanvasMenu.WrapStringAsGrey( logEntry.date.ToString( "h:mm:ss" ) );
				var frame = New.StringBuilder( " Frame " ).Add( logEntry.frameNumber.ToString() ).Add( " " );

				// The time and frame number sit inside their own colour tag, so they keep that
				// colour even when the outer log-type colour wraps the whole line.
				var info = New.StringBuilder( "<color=#777777>" ).Add( date ).Add( frame ).Add( "</color>" ).Add( logEntry.message );

				sb.AddNewLine().Add( WrapTextWithLogColor( info.ToString(), logEntry.logType ) );

				// For types that IsBad accepts, the prettified stack trace follows on its own line
				// in the same colour.
				if ( logEntry.logType.IsBad() )
				{
					sb.AddNewLine().Add( WrapTextWithLogColor( logEntry.stackTrace, logEntry.logType ) );
				}
			}

			output.text = sb.ToString();
		}
	}

	[Serializable]
	public struct DevConsoleLogEntry
	{
		public DateTime date;
		public string message;
		public string stackTrace;
		public LogType logType;
		public int frameNumber;

		public DevConsoleLogEntry( DateTime newDate, string newMessage, string newStackTrace, LogType newLogType, int newFrameNumber )
		{
			date = newDate;
			message = newMessage;
			stackTrace = newStackTrace;
			logType = newLogType;
			frameNumber = newFrameNumber;
		}
	}
}
