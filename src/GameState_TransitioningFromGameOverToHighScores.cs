/*
 * Slides the game-over panel up by one screen height while the high score board rises into place,
 * over the given duration. The high score board is opened for greenRowIndex, which must be set
 * before the state is added. When the timer ends, the state submits the run to every leaderboard
 * submitter if the platform uses leaderboards and cheats are off. It then leaves the stack.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class GameState_TransitioningFromGameOverToHighScores:GameState {


		public Timer timer=new Timer();
		[Header("Transitioning")]
		public float duration;
		[Header("Assigned @ Runtime")]
		public int greenRowIndex=-1;
		public override void OnAddedToStack()
		{
			timer.SetNewDuration(duration);
			HighScoreBoardID boardID=new HighScoreBoardID(game.CurrentGameMode.id,(byte)game.currentGameStruct.netIDDatabase.playerStructs.Count);
			HighScoreCanvas hsCanvas=game.highScoreCanvas;
			hsCanvas.ShowCanvasForBoardID(boardID,game.activeHumanPlayers[0],HighScoreCanvasMode.GameOverMode,greenRowIndex);
			// Pixel-perfect rendering stays off during the slide and is turned back on when the
			// slide ends.
			hsCanvas.canvas.pixelPerfect=false;
			game.youHaveDied.musicTrack_sadHarp.PlayMusicTrack();

			enabled=true;
			// Calling Update here places both panels at their starting offsets in the same frame
			// the state is added.
			Update();
		}
		void Update()
		{
			float perc=timer.PercentageDoneSmoothStep;
			float screenHeight=Screen.height;
			game.youHaveDied.rectTransformForGameOverTransitioner.anchoredPosition=new Vector2(0f,Mathf.Lerp(0f,screenHeight,perc));

			HighScoreCanvas hsCanvas=game.highScoreCanvas;
			// At the halfway point on a 1080 pixel screen, the game-over panel sits at 540 and the
			// board sits at -540.
			hsCanvas.rectTransformForGameOverTransitioner.anchoredPosition=new Vector2(0f,Mathf.Lerp(-screenHeight,0f,perc));
			if(timer.IsDone)
			{
				hsCanvas.canvas.pixelPerfect=true;

				if(platform.UsesLeaderboards && !game.CheatsAreActive)
				{
					ushort gameModeAttribute=0;
					string gameModeNewerAttribute=null;
					GameStruct gameStruct=game.currentGameStruct;
					Leaderboard leaderboard=new Leaderboard
					(
						app.version.versionStruct,
						gameStruct.gameMode.id,
						gameStruct.gameSetupMode,
						(byte)gameStruct.netIDDatabase.playerStructs.Count,
						LeaderboardAttackMode.RoomAttack,
						gameModeAttribute,
						LeaderboardDateType.NoDate,
						gameModeNewerAttribute
					);
					int roomPlacement=gameStruct.HighestRoomNumberReached;
					// Flooring drops any partial second, so 125.9 seconds is submitted as 125.
					int timePlayed=Mathf.FloorToInt(gameStruct.TotalSecondsPlayed);
					LeaderboardEntry leaderboardEntry=new LeaderboardEntry(leaderboard,roomPlacement,timePlayed);
					foreach(var submitter in platform.leaderboardEntrySubmitters)
					{
						submitter.SubmitEntry(leaderboardEntry);
					}
				}
				RemoveFromStack();
				enabled=false;
			}
		}
	}
}
