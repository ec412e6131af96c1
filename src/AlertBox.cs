/*
 * Shows one alert at a time in a modal box and queues the rest in pendingAlerts, moving to the
 * next queued alert as each one is dismissed. ShowAlert does one of three things: it replaces a
 * queued alert that has the same non-Generic ID, queues the new alert behind the current one, or
 * makes it current through SetAlert. SetAlert lays out the title, checkmark, description, box
 * height and buttons. Update runs a state machine (FadingIn, Showing, FadingOut, Hidden) on the
 * shared timer, animating alpha, scale and position, and ShowAlert and DismissCurrentAlert call it
 * once directly so the first frame applies at once. The viewing-alert game state is pushed onto
 * db's stack when an alert is shown and removed when the box empties or is reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class AlertBox : TallowBehaviour
	{
		[Header("Alert Box")]
		public RectTransform innerPanel;
		public Image checkmark;
		public Scaler checkmarkScaler;
		public RectTransform checkmarkRectTransform;
		public RectTransform containerRectTransform;
		public Vector3 smallScale;
		public Vector3 normalScale;
		public Vector2 anchoredPositionLow;
		public Vector2 anchoredPositionNormal;
		/// <summary>
		/// Exposed read-only through State, and changed only by ShowAlert, DismissCurrentAlert,
		/// HardReset and Update.
		/// </summary>
		[SerializeField] private AlertBoxState state;
		[SerializeField] private Text headerText;
		[SerializeField] private Text descriptionText;
		public CanvasGroup canvasGroup_overlay;
		public CanvasGroup canvasGroup_box;

		[Header("Title Image")]
		public Image titleImage;

		[Header("Sign In Stuff")]
		public GameObject signIn_container;
		public Text signIn_text_signInToEnable;
		public Text signIn_text_achievements;
		public Text signIn_text_leaderboards;
		public Text signIn_text_cloudStorage;
		public Text signIn_text_andMore;
		public Image signIn_image_achievementProvider;
		public Image signIn_image_leaderboardProvider;
		public Image signIn_image_cloudSyncProvider;
		public Image signIn_image_bigCloud;

		[Header("Sound Effect Profiles")]
		public SoundEffectProfile confirmSoundProfile;
		public SoundEffectProfile cancelSoundProfile;
		public SoundEffectProfile showAlertSound;
		public SoundEffectProfile checkmarkSound;
		public SoundEffectProfile promptSound;
		public SoundEffectProfile saveGameChargeupSound;

		[Header("Diamonds")]
		public GameObject diamondContainer;

		[Header("Buttons")]
		public GameObject buttonContainer;
		public Button buttonA;
		public Button buttonB;
		public Button button_giantConfirm;

		[Header("Curve")]
		public AnimationCurve scaleCurve;

		[Header("Assigned @ Runtime")]
		public Alert currentAlert;
		/// <summary>
		/// One timer serves both fades; ShowAlert and DismissCurrentAlert give it a new duration at
		/// the start of each fade.
		/// </summary>
		public Timer timer = new Timer();
		/// <summary>
		/// Scratch list for ClearAlertsWithID, created on first use and emptied after each use, so
		/// pendingAlerts is never changed while it is being enumerated.
		/// </summary>
		private List<Alert> alertsToRemove;
		/// <summary>
		/// Duration passed to timer for a normal fade in or out.
		/// </summary>
		public const float FadeDuration = 0.185f;

		[Header("Common Actions")]
		public Action_DismissAlert action_dismissAlert_ok = new Action_DismissAlert();

		/// <summary>
		/// First-in, first-out queue: ShowAlert appends to the end and DismissCurrentAlert takes
		/// index 0 next.
		/// </summary>
		public List<Alert> pendingAlerts = new List<Alert>();

		public AlertBoxState State => state;

		/// <summary>
		/// Logs the localized title and the storage-type error sentence as a warning, then shows
		/// them in a simple alert.
		/// </summary>
		public static void ShowAlert_UnableToStart_StorageTypeHasChangedThisSession() {
			string title = Database.Global._GetString("Error_UnableToStart").ToTitleCase();
			string description = FileSystemOperationResult.Error_StorageTypeHasChangedThisSession.ToSentence();
			Debug.LogWarning("WARNING: " + title + " -- " + description);
			Alert.ShowSimpleAlert(title, description);
		}

		public static void ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession() {
			string title = Database.Global._GetString("Error_UnableToDelete").ToTitleCase();
			string description = FileSystemOperationResult.Error_StorageTypeHasChangedThisSession.ToSentence();
			Debug.LogWarning("WARNING: " + title + " -- " + description);
			Alert.ShowSimpleAlert(title, description);
		}

		/// <summary>
		/// A width of zero or less in the language data falls back to 540. The height is reset to
		/// BaseHeight, which drops any extraPaddingLines padding SetAlert added.
		/// </summary>
		public void OnLanguageChanged() {
			var size = containerRectTransform.sizeDelta;
			float width = game.CurrentLanguage.alertBox_width;
			size.x = width > 0 ? width : 540;
			size.y = BaseHeight;
			containerRectTransform.sizeDelta = size;
		}

		/// <summary>
		/// Uses the language's alert height, or 300 when it is zero or negative.
		/// </summary>
		private float BaseHeight {
			get {
				float _Height() {
					float height = game.CurrentLanguage.alertBox_height;
					return height > 0 ? height : 300;
				}
				return _Height();
			}
		}


		/// <summary>
		/// False while fading out, because DismissCurrentAlert clears currentAlert before it starts
		/// the fade-out.
		/// </summary>
		public bool IsShowingAlertWithID(AlertID alertID) => IsFadingInOrShowing && currentAlert != null && currentAlert.id == alertID;

		/// <summary>
		/// Checks the current alert first, then the queue front to back, and returns the first
		/// match. Null queue entries are skipped, and null is returned when nothing matches.
		/// </summary>
		public Alert GetAlertWithID(AlertID alertID) {
			if (currentAlert != null && currentAlert.id == alertID) {
				return currentAlert;
			}

			foreach (Alert alert in pendingAlerts) {
				if (alert != null && alert.id == alertID) {
					return alert;
				}
			}

			return null;
		}

		/// <summary>
		/// Hides the box at once, with no fade. State becomes Hidden and the queue is cleared
		/// before DismissCurrentAlert runs. That means the dismissal cannot pull in a queued alert,
		/// and it returns at its IsFadingInOrShowing check instead of starting a fade-out. The
		/// viewing-alert state is therefore removed here directly.
		/// </summary>
		public void HardReset() {
			state = AlertBoxState.Hidden;
			enabled = false;
			SetInactiveIfNeeded();
			pendingAlerts.Clear();
			canvasGroup_overlay.alpha = 0;
			canvasGroup_box.alpha = 0;
			DismissCurrentAlert();
			db.gameState_viewingAlertBox.RemoveFromStack();
		}

		// ==============================================================================================
		// Public Methods
		// ==============================================================================================

		public bool ContainsAlertWithID(AlertID alertID) {
			if (currentAlert != null && currentAlert.id == alertID) {
				return true;
			}

			foreach (Alert alert in pendingAlerts) {
				if (alert.id == alertID) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Example: an alert with ID X is showing and another X arrives while no X is queued. It is
		/// not queued, because the IDs match and X is not Generic. The fade condition is false, so
		/// SetAlert swaps the contents in place with no new fade-in.
		/// </summary>
		public void ShowAlert(Alert alert) {

			// The alertID for this alert has been set (not 'None'), and it's id is already in the queue:
			// Instead of adding a duplicate alert with the same id, simply replace the existing alert in the queue with the new one.
			AlertID alertID = alert.id;
			// Alerts with ID Generic are never merged, so several of them can sit in the queue
			// together.
			if (alertID != AlertID.Generic) {
				// The replacement takes the old entry's slot, so the alert keeps its place in
				// line.
				for (int i = 0; i < pendingAlerts.Count; i++) {
					Alert alertInQueue = pendingAlerts[i];
					if (alertInQueue.id == alertID) {
						pendingAlerts[i] = alert;
						return;
					}
				}
			}

			// While another alert is current, Generic alerts and alerts with a different ID wait
			// in the queue.
			if (currentAlert != null) {

				// Another alert is already showing, so don't show this one yet but add it to the queue:
				if (alertID == AlertID.Generic || currentAlert.id != alertID) {
					pendingAlerts.Add(alert);
					return;
				}
			}

			// A fade-in starts only when there is no current alert or the ID differs; a same-ID
			// replacement keeps the running state.
			if (currentAlert == null || currentAlert.id != alertID) {
				timer.SetNewDuration(FadeDuration);
				state = AlertBoxState.FadingIn;
			}
				
			SetAlert(alert);

			// An inactive object has not been refreshing its buttons, so they are rebuilt for the
			// system player's current device before activation.
			if (!gameObject.activeSelf) {
				OnInputDeviceChanged(game.systemPlayer.InputDevice);
			}

			// Activate, push the viewing state, and enable the behaviour so Unity keeps calling
			// Update. The direct Update call then applies the first fade frame immediately.
			SetActiveIfNeeded();
			db.gameState_viewingAlertBox.AddToStackIfNeeded();
			this.EnableBehaviourIfNeeded();
			Update();
		}

		/// <summary>
		/// List.Remove does nothing when the alert is not in the queue, so this works both for
		/// alerts taken from the queue and for new ones.
		/// </summary>
		private void SetAlert(Alert alert) {
			currentAlert = alert;
			pendingAlerts.Remove(alert);
			currentAlert.OnStartedShowing();

			if (alert.showSignInContainer) {
				platform.UpdateSignInAlertBoxContainer();
				signIn_container.SetActiveIfNeeded();
			} else {
				signIn_container.SetInactiveIfNeeded();
			}

			titleImage.SetActiveAsNeeded(alert.showTitleIcon);

			float innerPanelHeight;
			if (alert.title.HasLength()) {
				if (alert.showTitleIcon) {
					// The leading spaces pad the title when the title icon is shown.
					headerText.text = "      " + alert.title;
				} else {
					headerText.text = alert.title;
				}
				headerText.SetActiveIfNeeded();
				// With a title the inner panel sits at 10.5 with a height delta of -143. Without
				// one it moves up to 28.5 with -107, so the description takes over the header's
				// space.
				innerPanel.anchoredPosition = new Vector2(0, 10.5f);
				innerPanelHeight = -143;
			} else {
				headerText.SetInactiveIfNeeded();
				innerPanel.anchoredPosition = new Vector2(0, 28.5f);
				innerPanelHeight = -107;
			}
			innerPanel.sizeDelta = new Vector2(-44, innerPanelHeight);

			if (alert.ShowCheckmark) {
				// Visible_Higher places the checkmark at 38; every other checkmark position uses
				// 28.
				float checkmarkHeight = alert.checkmarkPosition == CheckmarkPosition.Visible_Higher ? 38 : 28;
				checkmarkRectTransform.anchoredPosition = new Vector2(0, checkmarkHeight);
				checkmark.SetActiveIfNeeded();
				checkmarkScaler.BeginScaling();
				checkmarkSound.PlaySoundEffect();
				// The two leading newlines push the description below the checkmark.
				descriptionText.text = "\n\n" + alert.description;
			} else {
				descriptionText.text = alert.description;
				checkmark.SetInactiveIfNeeded();
			}

			Vector2 size = containerRectTransform.sizeDelta;
			// Each padding line adds 30, so a base height of 300 with 2 extra lines gives 360.
			size.y = BaseHeight + alert.extraPaddingLines * 30;
			containerRectTransform.sizeDelta = size;
			UpdateButtons();
		}

		public void OnInputDeviceChanged(InputDevice newInputDevice) {
			if (newInputDevice) {
				UpdateButtons();
			}
		}

		/// <summary>
		/// Chooses one of three layouts. With no actions only the diamonds show. With only actionA
		/// there is a giant confirm on the forward button. With both, A goes on the back button and
		/// B on the forward button, and the prompt sound plays. Nothing changes while a cutscene is
		/// fading to black.
		/// </summary>
		private void UpdateButtons() {

			if (currentAlert == null) {
				return;
			}

			if (game.cutscene.IsFadingToBlack) {
				return;
			}

			Action actionA = currentAlert.actionA;
			Action actionB = currentAlert.actionB;
			if (actionA == null && actionB == null) {
				buttonContainer.SetInactiveIfNeeded();
				diamondContainer.SetActiveIfNeeded();
				return;
			}

			if (actionA != null && actionB == null) {
				Player player = game.systemPlayer;
				button_giantConfirm.UpdateButton(player, player.menusGoForward, actionA.ConfirmText, null);
				buttonA.SetInactiveIfNeeded();
				buttonB.SetInactiveIfNeeded();
				button_giantConfirm.SetActiveIfNeeded();
				buttonContainer.SetActiveIfNeeded();
				diamondContainer.SetInactiveIfNeeded();
				return;
			}

			if (actionA != null && actionB != null) {
				Player player = game.systemPlayer;
				buttonA.UpdateButton(player, player.menusGoBack, actionA.ConfirmText, null);
				buttonB.UpdateButton(player, player.menusGoForward, actionB.ConfirmText, null);
				buttonA.SetActiveIfNeeded();
				buttonB.SetActiveIfNeeded();
				button_giantConfirm.SetInactiveIfNeeded();
				buttonContainer.SetActiveIfNeeded();
				diamondContainer.SetInactiveIfNeeded();
				promptSound.PlaySoundEffect();
				return;
			}

			// Reached only when actionB is set and actionA is null.
			Debug.LogError("ERROR: No case for this alert's actions");
		}

		public bool IsFadingInOrShowing => state == AlertBoxState.FadingIn || state == AlertBoxState.Showing;

		public bool IsShowingFully => state == AlertBoxState.Showing;

		public bool IsVisibleAtAll => state != AlertBoxState.Hidden;

		/// <summary>
		/// Matches are collected first and removed afterwards, because removing from a List during
		/// foreach throws InvalidOperationException. The viewing state is removed only if no alert
		/// is current afterwards. If dismissing pulled in a queued alert, the state stays.
		/// </summary>
		public void ClearAlertsWithID(AlertID id) {

			// Clear alerts from the queue that have the same ID:
			if (pendingAlerts.Count > 0) {
				foreach (Alert alert in pendingAlerts) {
					if (alert.id == id) {
						if (alertsToRemove == null) {
							alertsToRemove = new List<Alert>();
						}
						alertsToRemove.Add(alert);
					}
				}
				if (alertsToRemove != null) {
					while (alertsToRemove.Count > 0) {
						int index = alertsToRemove.Count - 1;
						pendingAlerts.Remove(alertsToRemove[index]);
						alertsToRemove.RemoveAt(index);
					}
				}
			}

			// Clear the current alert, if it has the same ID:
			if (currentAlert != null && currentAlert.id == id) {
				DismissCurrentAlert();
			}

			if (currentAlert == null) {
				db.gameState_viewingAlertBox.RemoveFromStack();
			}
		}

		/// <summary>
		/// Input is blocked first; ProcessInputForPlayer ignores all input while inputPreventer is
		/// enabled. An alert that returns the app to the title screen drops the whole queue.
		/// Otherwise a queued alert is shown straight away, and because currentAlert is already
		/// null, ShowAlert restarts the fade-in without any fade-out.
		/// </summary>
		public void DismissCurrentAlert() {

			if (currentAlert == null) {
				return;
			}

			game.inputPreventer.PreventInput();
			currentAlert.OnAboutToBeDismissed();
			bool returnToTitle = currentAlert.MakesAppReturnToTitleScreen;

			if (returnToTitle) {
				pendingAlerts.Clear();
			}

			currentAlert = null;

			if (pendingAlerts.Count > 0) {
				Alert nextAlert = pendingAlerts[0];
				pendingAlerts.RemoveAt(0);
				ShowAlert(nextAlert);
				return;
			}

			// Reached when the box is already hidden or fading out, as in HardReset; there is
			// nothing left to animate.
			if (!IsFadingInOrShowing) {
				return;
			}

			db.gameState_viewingAlertBox.RemoveFromStack();
			// When returning to the title screen, the returning state is pushed and no fade-out is
			// started here.
			if (returnToTitle) {
				db.gameState_returningToTitleScreen.AddToStack();
			} else {
				state = AlertBoxState.FadingOut;
				var cutscene = game.cutscene;
				// When a skipped cutscene is fading to black, the fade-out uses the cutscene's
				// ending duration so the two finish together.
				float duration = cutscene.IsFadingToBlack && cutscene.currentFinishType == CutsceneFinishType.Skip ? cutscene.EndingDuration : FadeDuration;
				timer.SetNewDuration(duration);
				this.EnableBehaviourIfNeeded();
				Update();
			}


		}

		/// <summary>
		/// Acts on button release (isUp) and expects currentAlert to be set. The back button runs
		/// actionA. The forward button runs actionB, or actionA when only A exists, which matches
		/// the giant-confirm layout.
		/// </summary>
		public void ProcessInputForPlayer(Player player) {
			if (game.inputPreventer.enabled || game.cutscene.IsFadingToBlack) {
				return;
			}
			if (player.menusGoBack.isUp) {
				PerformAction(currentAlert.actionA);
				return;
			}

			if (player.menusGoForward.isUp) {
				Action action = currentAlert.actionB != null ? currentAlert.actionB : currentAlert.actionA;
				PerformAction(action);
				return;
			}
		}

		/// <summary>
		/// A null action does nothing and plays no confirm sound.
		/// </summary>
		private void PerformAction(Action action) {
			if (action != null) {
				action.ExecuteAction();
				confirmSoundProfile.PlaySoundEffect();
			}
		}

		/// <summary>
		/// The default case covers Hidden, so a hidden box does nothing each frame.
		/// </summary>
		private void Update() {
			switch (state) {
				default:
					return;
				case AlertBoxState.FadingIn: {
						ForceGameStateStackPriority();
						float percent = timer.PercentageDoneSmoothStep;
						float alpha = Mathf.Lerp(0, 1, percent);
						// When DismissCurrentAlert chains straight into the next alert, the
						// overlay stays at alpha 1. Only the box fades in again, and the overlay
						// is not dimmed back to zero.
						if (canvasGroup_overlay.alpha < 1f) {
							canvasGroup_overlay.alpha = alpha;
						}
						canvasGroup_box.alpha = alpha;
						// Only the x components of smallScale and normalScale are used, and the
						// result is applied uniformly to all three axes.
						float curvedFloat = Mathf.LerpUnclamped(smallScale.x, normalScale.x, percent);
						containerRectTransform.localScale = new Vector3(curvedFloat, curvedFloat, curvedFloat);
						containerRectTransform.anchoredPosition = Vector2.LerpUnclamped(anchoredPositionLow, anchoredPositionNormal, percent);
						if (timer.IsDone) {
							state = AlertBoxState.Showing;
						}
						break;
					}
				case AlertBoxState.Showing: {
						ForceGameStateStackPriority();
						if (currentAlert != null) {
							// The delayed action runs once after the alert's own timer finishes,
							// and is cleared so it never repeats.
							if (currentAlert.delayedAction != null && currentAlert.timer.IsDone) {
								currentAlert.delayedAction.ExecuteAction();
								currentAlert.delayedAction = null;
							}
						}
						break;
					}
				case AlertBoxState.FadingOut: {
						float percent = timer.PercentageDoneSmoothStep;
						float alpha = Mathf.Lerp(1, 0, percent);
						canvasGroup_overlay.alpha = alpha;
						canvasGroup_box.alpha = alpha;
						containerRectTransform.localScale = Vector3.LerpUnclamped(normalScale, smallScale, percent);
						containerRectTransform.anchoredPosition = Vector2.LerpUnclamped(anchoredPositionNormal, anchoredPositionLow, percent);

						// When the fade-out ends, the behaviour is disabled and the object
						// deactivated; ShowAlert activates and enables them again.
						if (timer.IsDone) {
							state = AlertBoxState.Hidden;
							enabled = false;
							gameObject.SetInactiveIfNeeded();
						}
						break;
					}
			}
		}

		/// <summary>
		/// Runs every frame while fading in or showing. For alerts flagged
		/// FORCE_RETURN_TO_TITLE_SCREEN, it keeps the viewing-alert state forced as the current
		/// game state.
		/// </summary>
		private void ForceGameStateStackPriority() {
			if (currentAlert != null) {

				if (currentAlert.FORCE_RETURN_TO_TITLE_SCREEN) {
					game.ForceGameStateAsCurrentGameState(db.gameState_viewingAlertBox);
					return;
				}
			}
		}

		/// <summary>
		/// Updates both the stored alert and the visible text; it does nothing when no alert is
		/// current.
		/// </summary>
		public void UpdateAlertDescription(string newDescription) {
			if (currentAlert != null) {
				currentAlert.description = newDescription;
				descriptionText.text = newDescription;
			}
		}
	}
}
