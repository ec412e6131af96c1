/*
 * Queues feedback snapshots and sends them one at a time from Update. The head of the queue goes
 * out as a "json" form field with a 7 second timeout. The response text is then scanned for marker
 * strings to set submissionStatus and build the alert message. OnFinishedSubmittingAFeedback
 * disposes the request and dequeues the head. The behaviour enables itself when work is queued and
 * disables itself when the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;


namespace Tallowmere2
{
	public class GameClientFeedbackSubmitter : TallowBehaviour
	{
		//============================================================
		//  Members - Miscellaneous
		//============================================================
		private Dictionary< string, string > postParams = new Dictionary< string, string >();
		/// <summary>
		/// Index 0 is the feedback currently being sent; it is removed only once its request ends.
		/// </summary>
		private List< GameClientFeedback > feedbacksToSend = new List< GameClientFeedback >();
		/// <summary>
		/// Null means no request is in flight, so the next Update starts one for the head.
		/// </summary>
		private UnityWebRequest webRequest;



		//============================================================
		//  Members - Assigned at Runtime
		//============================================================
		[Header("Assigned @ Runtime")]
		public FeedbackSubmissionStatus submissionStatus;
		
		
		
		//============================================================
		//  Constants
		//============================================================
		const string THANK_YOU = "%THANK_YOU%";



		/// <summary>
		/// Calls during a send simply queue behind the current one.
		/// </summary>
		public void BeginSubmittingFeedback( GameClientFeedback newFeedback )
		{
			this.feedbacksToSend.Add( newFeedback );
			this.EnableBehaviourIfNeeded();
		}



		private void OnFinishedSubmittingAFeedback( bool submittedSuccessfully )
		{
			// Disposes before dequeuing and expects the queue to still hold the head.
			this.webRequest.Dispose();
			this.webRequest = null;

			if( submittedSuccessfully == true )
			{
				// A successful manual report clears the prompt and closes the feedback window
				// state.
				if( this.feedbacksToSend[ 0 ].FeedbackType.IsManual() == true )
				{
					this.game.feedbackWindow.inputPrompt.Clear();
					this.db.gameState_usingFeedbackWindow.RemoveFromStackIfNeeded();
				}
			}
			
			this.feedbacksToSend.RemoveAt( 0 );
		}
		private void UpdateAlertBox( string message, CheckmarkPosition checkmarkPosition )
		{
			AlertID alertID = AlertID.SubmittingGameClientFeedback;

			// The alert is replaced only while the submitting alert is still showing; otherwise
			// the message is dropped.
			if( this.alertBox.IsFadingInOrShowing && this.alertBox.ContainsAlertWithID( alertID ) )
			{
				string title;
				string submitButton;
				this.game.feedbackWindow.GetAlertBoxStrings_Phase1( out title, out submitButton );

				Alert newAlert = new Alert( title, message, this.alertBox.action_dismissAlert_ok );
				newAlert.checkmarkPosition = checkmarkPosition;
				newAlert.id = alertID;
				newAlert.ShowAlert();
			}
		}


		public bool IsSubmittingOrFinishedSubmitting
		{
			get
			{
				if( this.submissionStatus == FeedbackSubmissionStatus.NeverInitiated )
				{
					return false;
				}

				return true;
			}
		}
		public bool HasFinishedSubmitting
		{
			get
			{
				// Submitting counts as not finished, and so does NeverInitiated.
				return ( this.submissionStatus == FeedbackSubmissionStatus.SubmittedOkay || this.submissionStatus == FeedbackSubmissionStatus.ErrorSubmitting );
			}
		}
		public string SubmissionProgressString
		{
			get
			{
				switch( this.submissionStatus )
				{
					case FeedbackSubmissionStatus.Submitting:
						return New.StringBuilder( this.GetString( "Feedback_SendingBugReportToDeveloper" ) ).AddThreeDots().ToString();
						
					case FeedbackSubmissionStatus.SubmittedOkay:
						return this.GetString( "Feedback_BugReportSentSuccessfully" );

					case FeedbackSubmissionStatus.ErrorSubmitting:
						return this.GetString( "Feedback_UnableToSendBugReport" );

					default:
						return "<SubmissionProgressString.Null>";
				}
			}
		}

		

		private void Update()
		{
			// With the queue empty, the behaviour disables itself and stops polling.
			if( this.feedbacksToSend.Count == 0 )
			{
				this.DisableBehaviourIfNeeded();
			}
			else
			{
				if( this.webRequest == null )
				{
					this.submissionStatus = FeedbackSubmissionStatus.Submitting;
					
					this.postParams.Clear();
					// JSON is built at send time from the head of the queue.
					this.postParams.Add( "json", this.feedbacksToSend[ 0 ].JsonString );
					this.webRequest = UnityWebRequest.Post( "https://www.feedback-server.example/SubmitGameClientFeedback.request", this.postParams );
					// Timeout in seconds.
					this.webRequest.timeout = 7;
					this.webRequest.SendWebRequest();
				}
				else
				{
					StringBuilder stringBuilder;
					CheckmarkPosition checkmarkPosition;
					bool submittedSuccessfully;

					// Once the download finishes, the outcome is decided from the response text
					// alone.
					if( this.webRequest.downloadHandler.isDone == true )
					{
						string response = this.webRequest.downloadHandler.text;
						GameClientFeedbackType feedbackType = this.feedbacksToSend[ 0 ].FeedbackType;
						checkmarkPosition = CheckmarkPosition.Hidden;
						bool checkAgain = false;
						stringBuilder = new StringBuilder();
						// Success requires the exact success marker anywhere in the response.
						submittedSuccessfully = response.Contains( "SUCCESS: FEEDBACK_WRITTEN_TO_DISK." );
						
						if( submittedSuccessfully == true )
						{
							this.submissionStatus = FeedbackSubmissionStatus.SubmittedOkay;
							checkmarkPosition = CheckmarkPosition.Visible_Higher;
							// The placeholder is later replaced with a thank-you or removed,
							// depending on the later checks.
							stringBuilder.Add( feedbackType.SuccessString() ).Add( GameClientFeedbackSubmitter.THANK_YOU );

							const string UNIQUE_CODE = "UNIQUE_CODE:";
							
							string[] lines = response.ToLines();
							foreach(var line in lines) {
								// Uses the first matching line and takes the text after the first
								// colon, trimmed: "UNIQUE_CODE: AB12" gives "AB12".
								if( String.StartsWith( line, UNIQUE_CODE ) == true ) {
									string[] explode = line.Explode(":");
									if( explode.Length < 2 ) {
										break;
									}

									string feedbackUniqueID = explode[ 1 ].Trim();
									stringBuilder.Add( "<size=14><color=#b0dce4>\n\n" ).Add( this.GetString( "Feedback_FeedbackID" ) ).AddColonAndSpace().Add( feedbackUniqueID ).Add( "</color></size>" );
									Debug.Log( "FEEDBACK SUBMITTED. Feedback ID: " + feedbackUniqueID );
									break;
								}
							}
						}
						else
						{
							this.submissionStatus = FeedbackSubmissionStatus.ErrorSubmitting;
							stringBuilder.Add( this.GetString( "Feedback_FailedToSubmit" ) );
							// Routes a missing success marker into the final error block.
							checkAgain = true;
						}


						// Any "WARNING" marks an error even when the success marker was found.
						bool failedToEmailDeveloper = response.Contains( "WARNING" );

						if( failedToEmailDeveloper == true )
						{
							this.submissionStatus = FeedbackSubmissionStatus.ErrorSubmitting;

							if( response.Contains( "WARNING: FAILED_TO_EMAIL_DEVELOPER." ) == true )
							{
								stringBuilder.Add( "<size=14>" ).AddDoubleNewLine().Add( this.GetString( "Feedback_HoweverServerFailedToNotifyDev" ) ).AddNewLine().Add( this.GetString( "Feedback_YouMayWantToEmailDev" ) ).AddColonAndSpace().Add( "developer@feedback-server.example" ).Add( "</size>" );
							}
						}



						// Any "ERROR" text also marks failure.
						bool errorOccurred = response.Contains( "ERROR" );

						if( errorOccurred == true )
						{
							this.submissionStatus = FeedbackSubmissionStatus.ErrorSubmitting;

							stringBuilder.AddSpace();
							
							// The checkmark is visible only after a success marker, so the
							// "however" prefix appears only then.
							if( checkmarkPosition != CheckmarkPosition.Hidden )
							{
								stringBuilder.Add( this.GetString( "Feedback_However" ) ).AddThreeDots().AddSpace();
							}

							stringBuilder.Add( this.GetString( "Feedback_ServerReturnedAnError" ) );
						}



						// Any failure hides the checkmark, logs the raw response and drops the
						// thank-you placeholder.
						if( failedToEmailDeveloper == true || errorOccurred == true || checkAgain == true )
						{
							this.submissionStatus = FeedbackSubmissionStatus.ErrorSubmitting;
							checkmarkPosition = CheckmarkPosition.Hidden;
							
							Debug.LogWarning( "GameClientFeedbackSubmitter: Response from server:\n\n" + response );
							
							stringBuilder.Add( "<size=14>\n" ).Add( this.GetString( "Feedback_PleaseCheckDebugLogForDetails" ) ).Add( "</size>" );
							
							stringBuilder.Replace( GameClientFeedbackSubmitter.THANK_YOU, "" );
						}
						else
						{
							// Clean up strings for end-user display
							stringBuilder.Replace( GameClientFeedbackSubmitter.THANK_YOU, New.StringBuilder( "  " ).Add( this.GetString( "Feedback_ThankYou" ) ).ToString() );
						}



						// Update alert box
						this.UpdateAlertBox( stringBuilder.ToString(), checkmarkPosition );

						// On success/error
						this.OnFinishedSubmittingAFeedback( submittedSuccessfully );
					}
					else
					{
						// Until the download finishes, only a non-empty request error ends the
						// attempt; otherwise polling continues next frame.
						if( Has.Length( this.webRequest.error ) == true )
						{
							this.submissionStatus = FeedbackSubmissionStatus.ErrorSubmitting;
							submittedSuccessfully = false;
							
							// Debug
							string error = this.webRequest.error;
							
							
							
							// Append message
							stringBuilder = New.StringBuilder( this.GetString( "Feedback_FailedToSubmit" ) ).AddDoubleNewLine().Add( this.GetString( "Feedback_PleaseCheckDebugLogForDetails" ) );
							
							// Update alert box
							this.UpdateAlertBox( stringBuilder.ToString(), CheckmarkPosition.Hidden );
							
							Debug.LogWarning( "GameClientFeedbackSubmitter: webRequest.error:\n\n" + error );
							
							// On success/error
							this.OnFinishedSubmittingAFeedback( submittedSuccessfully );
						}
					}
				}
			}
		}
	}
}
