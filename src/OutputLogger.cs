/*
 * Writes each Unity log message that passes the debug filter into a plain-text log file beside the
 * data folder, and keeps a copy of the previous session's log. Awake sets up one global instance
 * that survives scene loads, hooks HandleLog into Application.logMessageReceived, copies any old
 * log aside and empties the file. HandleLog timestamps and appends each message, adds the stack
 * trace and calls the game for bad log types, and folds runs of identical messages into one
 * marker. After MaxRepeats repeats in a row, it triggers a forced quit.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class OutputLogger : TallowBehaviour
	{
		public static OutputLogger Global;
		/// <summary>
		/// The number of back-to-back repeats of one message that triggers the forced quit.
		/// </summary>
		const byte MaxRepeats = 150;
		[Header("OutputLogger - Assigned @ Runtime")]
		[SerializeField]
		string filePath = null;
		/// <summary>
		/// Together with lastMessageCount, this tracks the previous message so a repeat writes a
		/// single marker and counts toward MaxRepeats.
		/// </summary>
		[SerializeField]
		string lastMessage = null;
		[SerializeField]
		byte lastMessageCount = 0;

		/// <summary>
		/// Removes the relative parent segment that PrependDirectory adds, either the editor's
		/// Assets form or the built data-folder form, and swaps forward slashes for backslashes for
		/// display.
		/// </summary>
		public string PrettyFilePath
		{
			get
			{
				var sb = New.StringBuilder( filePath )
					.Replace( "Assets/../", "" )
					.Replace( "Tallowmere2_Data/../", "" );

				// Slash formatting
				sb.Replace( '/', '\\' );

				return sb.ToString();
			}
		}

		void Awake()
		{
			// A second logger destroys itself, so only the first one receives log events and
			// writes the file.
			if ( Global )
			{
				Destroy( gameObject );
				return;
			}

			Global = this;
			Application.logMessageReceived += HandleLog;
			// The object is unparented because DontDestroyOnLoad only keeps root objects alive.
			transform.parent = null;
			DontDestroyOnLoad( gameObject );

			// The file name is the product name with spaces removed and en dashes turned into
			// underscores, followed by "_OutputLog.txt".
			var sb = New.StringBuilder( Application.productName )
				.Replace( " ", "" )
				.Replace( "–", "_" )
				.Add( "_OutputLog.txt" );

			string subdirectory = null; // This would be "Testing/" or something else with an extra forward slash on the end

			filePath = PrependDirectory( sb, subdirectory );

			// Copy existing output log to previous session
			if ( System.IO.File.Exists( filePath ) )
			{
				// The old log is copied before the truncation below, and a copy left from an
				// earlier session is overwritten.
				var destination = FilePath_PreviousSession;
				bool overwrite = true;
				System.IO.File.Copy( filePath, destination, overwrite );
			}

			// The session starts with an empty file, because HandleLog only ever appends.
			System.IO.File.WriteAllText( filePath, string.Empty );
		}

		/// <summary>
		/// Builds the path from dataPath, then "/../", then the subdirectory, then the file name
		/// built in Awake.
		/// </summary>
		string PrependDirectory( StringBuilder sb, string subdirectoryWithTrailingSlash )
		{
			var newSB = new StringBuilder();
			newSB.Add( Application.dataPath ).Add( "/../" ); // This gets the path to the parent folder of the Assets folder in the editor, and it gets the steam folder in the built game
			return newSB.Add( subdirectoryWithTrailingSlash ).Add( sb ).ToString();
		}

		public string FilePath => filePath;
		/// <summary>
		/// For example, "Game_OutputLog.txt" becomes "Game_OutputLog_PreviousSession.txt".
		/// </summary>
		public string FilePath_PreviousSession => New.StringBuilder( filePath ).Insert( filePath.Length - 4, "_PreviousSession" ).ToString(); // 4 is the length of “.txt”

		/// <summary>
		/// Maps each log type to a rich-text hex colour, with white for Log and any other type, and
		/// wraps the text in a color tag.
		/// </summary>
		string WrapTextWithLogColor( string theString, LogType logType )
		{
			string colorString;
			switch ( logType )
			{
				case LogType.Error:
					colorString = "e00000";
					break;

				case LogType.Assert:
					colorString = "d7007e";
					break;

				case LogType.Warning:
					colorString = "ddbb00";
					break;

				case LogType.Log:
					colorString = "ffffff";
					break;

				case LogType.Exception:
					colorString = "e48600";
					break;

				default:
					colorString = "ffffff";
					break;
			}

			return New.StringBuilder( "<color=#" ).Add( colorString ).Add( ">" ).Add( theString ).AddClosingColorTag().ToString();
		}

		/// <summary>
		/// Builds one entry per message. Bad types get a leading blank line, a banner, a formatted
		/// stack trace and a call to the game.
		/// </summary>
		public void HandleLog( string message, string stackTrace, LogType logType )
		{
			// This is a special error the Dualshock rumble mod produces
			if ( logType == LogType.Error )
			{
				// Downgrading these device errors to warnings keeps them off the critical-error
				// path below.
				if ( message.Contains( "Failed to read input report:" ) ||
					 message.Contains( "Failed to create device file:" ) ||
					 message.Contains( "Failed to open asynchronous device handle:" ) )
				{
					logType = LogType.Warning;
				}
			}

			// Rejected messages are not written and do not count as repeats.
			if ( !DebugLog.OkayToLogMessage( message, logType ) )
				return;

			bool isBad = ( logType.IsBad() );

			var sb = new StringBuilder();
			if ( isBad )
				sb.AddNewLine();

			// The entry reads like "3:07:12, Frame 842, WARNING »  text".
			sb
				.Add( DateTime.Now.ToString( "h:mm:ss, " ) )
				.Add( "Frame " )
				.Add( Time.frameCount.ToString() )
				.Add( ", " )
				.Add( logType.ToString().ToUpper() )
				.Add( " »  " )
				.Add( message )
				;

			if ( isBad )
			{
				// Format the stack trace a little bit before embedding it
				stackTrace = stackTrace.ToPrettyStackTrace();

				var errorText = "\n>>>>> CRITICAL ERROR >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>\n\n";
				sb
					.Add( errorText )
					.Add( stackTrace );

				// The call is guarded so that a failure inside the game's handler cannot throw out
				// of the log callback.
				try
				{
					if ( game )
						game.OnCriticalError( sb );
				}
				catch ( Exception )
				{ }
			}

			// Bad or multi-line entries get a blank line before them and two newlines after.
			// Single-line entries end with one newline.
			if ( isBad || message.Contains( "\n" ) )
				sb.Insert( 0, "\n" ).AddDoubleNewLine();
			else
				sb.AddNewLine();

			string wrappedStringToWriteToDisk = null;
			bool repeatedTooMuch = false;

			// A repeat is not written again. The first repeat, when the count goes from 0 to 1,
			// writes the marker, and later repeats write nothing.
			if ( message == lastMessage )
			{
				if ( lastMessageCount == 0 )
					wrappedStringToWriteToDisk = "[[[ ^ REPEATING MESSAGE... ]]]\n\n";

				lastMessageCount++;

				if ( lastMessageCount >= MaxRepeats )
				{
					// If a forced quit is already on the stack, the repeat is dropped so it is not
					// queued again.
					if ( db.gameState_forceQuittingDueToError.IsOnStack )
						return;

					sb
						.Add( "\n>>>>> OVERFLOW PREVENTION ERROR: REPEATED MESSAGE >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>\n\n" )
						.Add( stackTrace );

					repeatedTooMuch = true;
				}
			}
			else
			{
				// A new message is written in full and resets the repeat count.
				wrappedStringToWriteToDisk = sb.ToString();
				lastMessageCount = 0;
				lastMessage = message;
			}

			if ( Has.Length( wrappedStringToWriteToDisk ) )
			{
				// The file is opened in append mode for each entry and disposed, so each entry is
				// flushed as it arrives.
				using ( StreamWriter sw = System.IO.File.AppendText( filePath ) )
					sw.Write( wrappedStringToWriteToDisk );
			}

			if ( isBad )
			{
				if ( game )
				{
					try
					{
						// This call is guarded like the earlier one so that failures here cannot
						// escape the handler.
						game.option_shareErrorsWithDev.OnCriticalError();
					}
					catch ( Exception )
					{ }
				}
			}

			if ( repeatedTooMuch )
			{
				// This warning comes back into HandleLog as a different message, which resets the
				// repeat tracking before the forced-quit state is pushed.
				Debug.LogWarning( "OUTPUT LOGGER: ERROR: Previous log event has happened " + MaxRepeats + " times in a row. Forcing hard quit..." );
				db.gameState_forceQuittingDueToError.AddToStackIfNeeded();
			}
		}
	}
}
