/*
 * Builds a snapshot for one feedback report: the client version, feedback type and text are always
 * filled in. With debug data it also gathers device and screen details, account statistics and
 * task progress, Base64 account and options bytes, the local settings file, saved games, the
 * current run state, a screenshot, both output logs and best scores. Without debug data those
 * fields get -1 or null sentinels. JsonString turns the whole struct into compressed JSON for
 * submission.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LiteNetLib.Utils;


namespace Tallowmere2
{
	/// <summary>
	/// Its public fields are what JsonString serializes.
	/// </summary>
	public struct GameClientFeedback
	{
		public string app_clientVersion;
		public int app_platformID;
		public int feedback_type;
		public string feedback_words;
		public int language;
		
		public string device_uniqueIdentifier;
		public int device_localTimestamp;
		public string device_name;
		public string device_model;
		public string device_operatingSystem;
		public string device_cpuType;
		public int device_cpuMHz;
		public int device_cpuCores;
		public int device_ramMB;
		public string device_gpuName;
		public int device_gpuRamMB;
		/// <summary>
		/// Each entry is a glyph-using device's name, followed by its metadata in parentheses when
		/// present.
		/// </summary>
		public List< string > device_controllersConnected;
		
		public int screen_width;
		public int screen_height;
		public int screen_refreshRate;
		public int session_secondsElapsed;
		
		public int account_version;
		public int account_totalDeaths;
		/// <summary>
		/// Each entry has the form "taskID,currentValue,completedTimestamp", for example "12,3,0".
		/// </summary>
		public List< string > account_taskProgress;
		/// <summary>
		/// -1 when debug data is excluded or no score exists.
		/// </summary>
		public int bestHighScore_singleplayer;
		public int bestHighScore_couchCoop_2players;
		public int bestHighScore_couchCoop_3players;
		public int bestHighScore_couchCoop_4players;
		
		/// <summary>
		/// Base64 of the account's binary writer output.
		/// </summary>
		public string file_account_base64;
		public string file_options_base64;
		public string file_localSettings;
		public List< GameClientFeedback_SavedGameInfo > fileSystem_savedGameInfos;
		/// <summary>
		/// Holds null data when not mid-run or when debug data is excluded.
		/// </summary>
		public GameClientFeedback_SavedGameInfo currentRomp_savedGameInfo;

		public string screenshot_base64;
		
		public string outputLog_currentSession;
		public string outputLog_previousSession;



		public GameClientFeedbackType FeedbackType
		{
			get
			{
				// Maps the stored integer back to the enum.
				return (GameClientFeedbackType) this.feedback_type;
			}
		}


		public GameClientFeedback( GameClientFeedbackType newFeedbackType, string newFeedbackWords, byte[] screenshotBytes, bool includeDebugData )
		{
			App app = App.Global;
			Game game = Game.Global;
			StringBuilder stringBuilder = new StringBuilder();
			

			// APP
			bool appendBuildType = true;
			// Version string with the build type appended.
			this.app_clientVersion = app.version.GetString_XXX( appendBuildType );


			// FEEDBACK
			this.feedback_type = (byte) newFeedbackType;
			this.feedback_words = newFeedbackWords;



			// BEST SCORES - If we don't include them, make sure we still have default
			this.bestHighScore_singleplayer = -1;
			this.bestHighScore_couchCoop_2players = -1;
			this.bestHighScore_couchCoop_3players = -1;
			this.bestHighScore_couchCoop_4players = -1;



			// DEBUG
			if( includeDebugData == true )
			{
				this.app_platformID = (byte) app.currentPlatform.id;
				this.language = (byte) game.CurrentLanguage.id;
			
				this.device_uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
				this.device_localTimestamp = App.GetUnixTimestamp();
				this.device_name = SystemInfo.deviceName;
				this.device_model = SystemInfo.deviceModel;
				// Stored as "family, version".
				this.device_operatingSystem = stringBuilder.Clear().Add( SystemInfo.operatingSystemFamily ).Add( ", " ).Add( SystemInfo.operatingSystem ).ToString();
				this.device_cpuType = SystemInfo.processorType;
				this.device_cpuMHz = SystemInfo.processorFrequency;
				this.device_cpuCores = SystemInfo.processorCount;
				this.device_ramMB = SystemInfo.systemMemorySize;
				this.device_gpuName = SystemInfo.graphicsDeviceName;
				this.device_gpuRamMB = SystemInfo.graphicsMemorySize;
				this.device_controllersConnected = new List< string >();
				
				foreach( InputDevice inputDevice in game.inputDevices )
				{
					// Only devices that use glyphs are listed.
					if( inputDevice.usesGlyphs == true )
					{
						// "[DESCRIPTION of controller]"
						stringBuilder.Clear().Add( inputDevice.Name );

						// "... [MANUFACTURER] ..."
						if( inputDevice.inControlInputDevice != null )
						{
							stringBuilder.Add( "(" ).Add( inputDevice.inControlInputDevice.Meta ).Add( ")" );
						}

						// Add it
						this.device_controllersConnected.Add( stringBuilder.ToString() );
					}
				}



				Resolution currentRes = Screen.currentResolution;
				this.screen_width = currentRes.width;
				this.screen_height = currentRes.height;
#pragma warning disable
				this.screen_refreshRate = currentRes.refreshRate;
#pragma warning restore
				
				// Whole seconds since the level loaded; the fraction is truncated.
				this.session_secondsElapsed = (int) Time.timeSinceLevelLoad;

				
				Account account = game.account;
				this.account_version = account.accountVersion;
				this.account_totalDeaths = (int) account.totalDeaths;
				this.account_taskProgress = new List< string >();
				
				// Task progress is stored as one string per entry.
				foreach( KeyValuePair< TaskID, TaskProgress > keyValuePair in account.dict_taskProgress )
				{
					TaskProgress taskProgress = keyValuePair.Value;
					int taskIDAsInt = (ushort) taskProgress.taskID;
					stringBuilder.Clear().Add( taskIDAsInt.ToString() ).Add( "," ).Add( taskProgress.currentValue.ToString() ).Add( "," ).Add( taskProgress.unixTimestamp_dateCompleted.ToString() );
					this.account_taskProgress.Add( stringBuilder.ToString() );
				}
				
				
				// One writer is reused for account, options and run state, and Reset between uses
				// starts each payload empty.
				NetDataWriter netDataWriter = new NetDataWriter();
				account.AddBytesToWriter( netDataWriter );
				// Encodes only the written Length, not the whole underlying buffer.
				this.file_account_base64 = Convert.ToBase64String( netDataWriter.Data, 0, netDataWriter.Length );
				
				netDataWriter.Reset();
				Options.AddOptionsToWriter( netDataWriter );
				this.file_options_base64 = Convert.ToBase64String( netDataWriter.Data, 0, netDataWriter.Length );
				
				this.file_localSettings = Get.FileContents( app.localSettings.IniPath );



				// SAVED GAMES
				bool playerIsRompingThroughDungeon = game.PlayerIsRompingThroughDungeon;
				bool includeSavedGameFileSystemData;
				
				if( playerIsRompingThroughDungeon == true )
				{
					includeSavedGameFileSystemData = false;
				}
				else
				{
					if( newFeedbackType == GameClientFeedbackType.Manual_BugReport )
					{
						includeSavedGameFileSystemData = true;
					}
					else
					{
						includeSavedGameFileSystemData = true;
					}
				}
				
				
				this.fileSystem_savedGameInfos = new List< GameClientFeedback_SavedGameInfo >();
				
				foreach( File file in app.fileSystem.SavedGameFiles )
				{
					bool includeThisSavedGame;
					
					if( includeSavedGameFileSystemData == true )
					{
						includeThisSavedGame = true;
					}
					else
					{
						// Matches by file name without extension.
						if( game.lastSavedGameFileLoaded != null && game.lastSavedGameFileLoaded.NameSansExtension == file.NameSansExtension )
						{
							includeThisSavedGame = true;
						}
						else
						{
							includeThisSavedGame = false;
						}
					}

					if( includeThisSavedGame == true )
					{
						GameClientFeedback_SavedGameInfo savedGameInfo = new GameClientFeedback_SavedGameInfo( file.bytes );
						this.fileSystem_savedGameInfos.Add( savedGameInfo );
					}
				}

				if( playerIsRompingThroughDungeon == true )
				{
					GameStruct gameStruct = game.currentGameStruct;
					// Copies live behaviour values into the structs first, so the serialized run
					// reflects the current moment.
					gameStruct.netIDDatabase.UpdateStructsWithBehaviourValues(false);
					
					netDataWriter.Reset();
					gameStruct.AddBytesToWriter( netDataWriter );
					
					// CopyData returns the bytes up to the written length.
					this.currentRomp_savedGameInfo = new GameClientFeedback_SavedGameInfo( netDataWriter.CopyData() );
				}
				else
				{
					this.currentRomp_savedGameInfo = new GameClientFeedback_SavedGameInfo( null );
				}

				
				// Null for a null or empty screenshot.
				this.screenshot_base64 = ( Has.Length( screenshotBytes ) ) ? Convert.ToBase64String( screenshotBytes ) : null;
				
				
				OutputLogger outputLogger = OutputLogger.Global;
				this.outputLog_currentSession = Get.FileContents( outputLogger.FilePath );
				this.outputLog_previousSession = Get.FileContents( outputLogger.FilePath_PreviousSession );
				// Scores for 1 to 4 players, filled last in the debug path.
				this.bestHighScore_singleplayer = GetBestHighScore( 1 );
				this.bestHighScore_couchCoop_2players = GetBestHighScore( 2 );
				this.bestHighScore_couchCoop_3players = GetBestHighScore( 3 );
				this.bestHighScore_couchCoop_4players = GetBestHighScore( 4 );
			}
			else
			{
				// Sentinels: -1 for numbers and null for references mark debug data as absent.
				this.app_platformID = -1;
				this.language = -1;
				
				this.device_uniqueIdentifier = null;
				this.device_localTimestamp = -1;
				this.device_name = null;
				this.device_model = null;
				this.device_operatingSystem = null;
				this.device_cpuType = null;
				this.device_cpuMHz = -1;
				this.device_cpuCores = -1;
				this.device_ramMB = -1;
				this.device_gpuName = null;
				this.device_gpuRamMB = -1;
				this.device_controllersConnected = null;
				
				this.screen_width = -1;
				this.screen_height = -1;
#pragma warning disable
				this.screen_refreshRate = -1;
#pragma warning restore
				this.session_secondsElapsed = -1;
				
				this.account_version = -1;
				this.account_totalDeaths = -1;
				this.account_taskProgress = null;
				this.file_account_base64 = null;
				this.file_options_base64 = null;
				
				this.file_localSettings = null;
				this.fileSystem_savedGameInfos = null;
				this.currentRomp_savedGameInfo = new GameClientFeedback_SavedGameInfo( null );

				this.screenshot_base64 = null;
				
				this.outputLog_currentSession = null;
				this.outputLog_previousSession = null;
			}
		}
		
		
		
		private int GetBestHighScore( byte totalPlayers )
		{
			// Looks up game mode 1's board for the given player count and returns the first
			// entry's rooms cleared. It returns -1 when the board is missing or has no scores.
			GameModeID gameModeID = (GameModeID) (ushort) 1;
			HighScoreBoardID highScoreBoardID = new HighScoreBoardID( gameModeID, totalPlayers );
			HighScoreBoard highScoreBoard = Game.Global.account.GetHighScoreBoard( highScoreBoardID );

			if( highScoreBoard != null )
			{
				List< HighScore > scores = highScoreBoard.scores;
				
				if( scores.Count > 0 )
				{
					return scores[ 0 ].totalRoomsCleared;
				}
			}

			return -1;
		}
		
		
		
		public string JsonString
		{
			get
			{
				// Serializes the whole struct as compact JSON; this string is what gets posted.
				JsonStyle jsonStyle = JsonStyle.Compressed;
				return FullSerializer.Serialize( typeof( GameClientFeedback ), this, jsonStyle );
			}
		}
	}
}
