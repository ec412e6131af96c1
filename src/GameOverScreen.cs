using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2 {
	/// <summary>
	/// The "you have died" screen: shown briefly on a singleplayer respawn, and at game over it
	/// records the high score, reveals the three stats and waits for a button before the
	/// transition to the high scores.
	/// </summary>
	public class GameOverScreen : TallowBehaviour {
		/// <summary>
		/// Holds the three stat panels, plus a list of panels, for the game-over reveal.
		/// </summary>
		[Header("Game Over Screen")]
		public Canvas canvas;
		public RectTransform rectTransformForGameOverTransitioner;
		public GameOverTextPanel panel_roomsCleared;
		public GameOverTextPanel panel_enemiesSlain;
		public GameOverTextPanel panel_timePlayed;
		public List<GameOverTextPanel> panels = new List<GameOverTextPanel>();
		[Header("Sounds and Music")]
		public SoundEffectProfile soundProfile_skullReveal;
		public MusicTrack musicTrack_sadHarp;
		[Header("Assigned @ Runtime")]
		public YouHaveDiedState state;
		public Timer timer = new Timer();
		public int highScoreRowIndex = -1;
		bool hideWhenDone;

		/// <summary>
		/// Shows the screen for the given duration; with hideWhenDone it hides itself afterwards
		/// (the singleplayer respawn), else it stays until reset.
		/// </summary>
		public void BeginShowingCanvas(float duration, bool hideWhenDone) {
			this.hideWhenDone = hideWhenDone;
			canvas.enabled = true;
			state = YouHaveDiedState.BecomingVisible;
			timer.SetNewDuration(duration);
			enabled = true;
		}

		/// <summary>
		/// Game over: records the run in the account's high scores, counts the death for the
		/// account and its game-over tasks, fills the stat panels and waits on the game-over state
		/// for the players.
		/// </summary>
		public void OnAllPlayerCreaturesDied(uint totalEnemiesSlain, ushort totalRoomsCleared, float totalSecondsPlayed) {
			GameStruct gameStruct = game.currentGameStruct;
			HighScore highScore = new HighScore(gameStruct.gameMode.id, (byte)gameStruct.netIDDatabase.playerStructs.Count, totalRoomsCleared,
			                                    App.GetUnixTimestamp(), totalEnemiesSlain, totalSecondsPlayed, gameStruct.HighestCharacterLevel);
			game.account.AddHighScore(highScore, out highScoreRowIndex);
			game.account.totalDeaths++;
			game.account.OnGameOver(gameStruct.gameSetupMode);
			game.account.CommitToDisk();
			session.LogAction(SessionActionID.AllPlayersDied);
			platform.richPresenceModule?.SetStatus_LamentingDeath();

			panel_roomsCleared.SetAmountText(NumberFormatter.FormatNumber(totalRoomsCleared));
			panel_enemiesSlain.SetAmountText(NumberFormatter.FormatNumber(totalEnemiesSlain));
			panel_timePlayed.SetAmountText(totalSecondsPlayed.ToHoursMinutesSeconds());
			foreach (GameOverTextPanel panel in panels) {
				panel.SetInactiveIfNeeded();
			}

			soundProfile_skullReveal.PlaySoundEffect();
			db2.gameState_gameOverScreen.AddToStack();
			BeginShowingCanvas(1.5f, false);
			state = YouHaveDiedState.InitialDelay;
		}

		/// <summary>
		/// Once the stats are shown, any player's confirm starts the move to the high scores after
		/// a short second delay.
		/// </summary>
		public void ProcessInputForYouHaveDied(Player player) {
			if (state == YouHaveDiedState.Visible && (player.menusGoForward.isDown || player.jump.isDown)) {
				state = YouHaveDiedState.SecondDelay;
				timer.SetNewDuration(0.5f);
			}
		}

		public void HideImmediately() {
			canvas.enabled = false;
			state = YouHaveDiedState.Null;
			enabled = false;
		}

		public void HardResetYouHaveDied() {
			HideImmediately();
			highScoreRowIndex = -1;
			rectTransformForGameOverTransitioner.anchoredPosition = Vector2.zero;
			foreach (GameOverTextPanel panel in panels) {
				panel.SetInactiveIfNeeded();
			}
		}

		private void Update() {
			if (!timer.IsDone) {
				return;
			}
			switch (state) {
				case YouHaveDiedState.InitialDelay:
					state = YouHaveDiedState.PauseBeforeShowingStats;
					timer.SetNewDuration(0.5f);
					break;
				case YouHaveDiedState.PauseBeforeShowingStats:
					BeginAnimatingStat(YouHaveDiedState.AnimatingStat1, panel_roomsCleared);
					break;
				case YouHaveDiedState.AnimatingStat1:
					BeginAnimatingStat(YouHaveDiedState.AnimatingStat2, panel_enemiesSlain);
					break;
				case YouHaveDiedState.AnimatingStat2:
					BeginAnimatingStat(YouHaveDiedState.AnimatingStat3, panel_timePlayed);
					break;
				case YouHaveDiedState.AnimatingStat3:
					state = YouHaveDiedState.Visible;
					break;
				case YouHaveDiedState.BecomingVisible:
					if (hideWhenDone) {
						HideImmediately();
					}
					else {
						state = YouHaveDiedState.Visible;
					}
					break;
				case YouHaveDiedState.SecondDelay:
					state = YouHaveDiedState.BecomingHidden;
					db2.gameState_gameOverScreen.RemoveFromStack();
					GameState_TransitioningFromGameOverToHighScores transitioning = db2.gameState_transitioningFromGameOverToHighScores;
					transitioning.greenRowIndex = highScoreRowIndex;
					transitioning.AddToStack();
					enabled = false;
					break;
			}
		}

		/// <summary>
		/// Each panel's reveal takes just under a second.
		/// </summary>
		private void BeginAnimatingStat(YouHaveDiedState newState, GameOverTextPanel panel) {
			state = newState;
			panel.BeginLerping();
			timer.SetNewDuration(0.9f);
		}
	}
}
