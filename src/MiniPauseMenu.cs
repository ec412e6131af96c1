using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	/// <summary>
	/// The small in-game pause menu: resume, save, the menu sections, return to title or leave,
	/// and exit. It is shown by GameState_UsingMiniPauseMenu and hides itself while something it
	/// opened (the canvas menu, an alert) covers it; the state shows it again when it becomes
	/// current. The button list is rebuilt when miniPauseMenuIsDirty, e.g. after going online or
	/// offline.
	/// </summary>
	public class MiniPauseMenu : TallowBehaviour
	{
		const float EffectLerpDuration = 0.15f;

		[Header("Mini Pause Menu")]
		public RectTransform rectTransform_panel;
		public Transform uiScalingPoint_top;
		public Transform uiScalingPoint_bottom;
		public float panelBaseWidth;
		public Transform buttonContainer;
		public Button buttonPrefab;
		public OnlineInfoContainer onlineInfoContainer;

		[Header("Glyph Panel")]
		public Button glyphButton_confirm;
		public Button glyphButton_back;

		[Header("Sounds")]
		public SoundEffectProfile openSound;
		public SoundEffectProfile closeSound;
		public SoundEffectProfile buttonChangeSound;

		[Header("Assigned @ Runtime")]
		public bool miniPauseMenuIsDirty = true;
		public Button currentButton;
		public List<Button> buttons = new List<Button>();
		public List<Button> availableButtons = new List<Button>();
		Action action_close;

		public bool IsActive
		{
			get { return gameObject.activeSelf; }
		}

		public void ShowMiniPauseMenu()
		{
			session.LogAction(SessionActionID.OpenedMiniPauseMenu);

			if (miniPauseMenuIsDirty)
			{
				RebuildButtons();
			}

			Vector2 sizeDelta = rectTransform_panel.sizeDelta;
			sizeDelta.x = panelBaseWidth + game.CurrentLanguage.miniPauseMenu_extraWidth;
			rectTransform_panel.sizeDelta = sizeDelta;

			SetActiveIfNeeded();
			currentButton = null;
			SetCurrentButton(buttons[0], false);
			UpdateGlyphPanel();
			onlineInfoContainer.UpdateOnlineGameInfo(true, true, true);

			openSound.PlaySoundEffect();
			// The press that opened the menu must not also act inside it.
			game.inputPreventer.PreventInput();
		}

		public void EnsureMiniPauseMenuIsVisibleWithinBounds()
		{
			bool showExtraDownMargin = false;
			rectTransform_panel.EnsurePanelIsVisible(uiScalingPoint_top, uiScalingPoint_bottom, showExtraDownMargin);
		}

		public void CloseMiniPauseMenu()
		{
			session.LogAction(SessionActionID.ClosedMiniPauseMenu);
			closeSound.PlaySoundEffect();
			SetInactiveIfNeeded();
			db2.gameState_usingMiniPauseMenu.RemoveFromStackIfNeeded();
			// The press that closed the menu must not reach the game underneath.
			game.inputPreventer.PreventInput();
		}

		/// <summary>
		/// Builds the buttons for the current situation: saving and returning to the title are
		/// offline choices, leaving is the online one, and exit shows only where the platform
		/// allows quitting.
		/// </summary>
		void RebuildButtons()
		{
			miniPauseMenuIsDirty = false;
			while (buttons.Count > 0)
			{
				int lastIndex = buttons.Count - 1;
				Button button = buttons[lastIndex];
				buttons.RemoveAt(lastIndex);
				button.SetInactiveIfNeeded();
				availableButtons.Add(button);
			}

			action_close = new Action_CloseMiniPauseMenu();
			AddButton(action_close);
			if (device.IsOffline && game.PlayerIsRompingThroughDungeon)
			{
				AddButton(new Action_SaveGameFromMiniPauseMenu());
			}
			AddButton(new Action_ShowCanvasMenuWithCategory(ForceCategoryType.Play));
			AddButton(new Action_ShowCanvasMenuWithCategory(ForceCategoryType.Progress));
			AddButton(new Action_ShowCanvasMenuWithCategory(ForceCategoryType.Notes));
			AddButton(new Action_ShowCanvasMenuWithCategory(ForceCategoryType.Options));
			if (device.IsOnline)
			{
				AddButton(new Action_PromptToDisconnect());
			}
			else
			{
				AddButton(new Action_PromptToReturnToTitle());
			}
			if (platform.userCanExitGame)
			{
				bool useSingleWordForTitle = true;
				AddButton(new Action_PromptUserToExitApp(useSingleWordForTitle));
			}
		}

		void AddButton(Action action)
		{
			Button button;
			if (availableButtons.Count > 0)
			{
				int lastIndex = availableButtons.Count - 1;
				button = availableButtons[lastIndex];
				availableButtons.RemoveAt(lastIndex);
			}
			else
			{
				button = Instantiate(buttonPrefab);
				// worldPositionStays false keeps the prefab's local layout inside the container.
				button.transform.SetParent(buttonContainer, worldPositionStays: false);
			}

			button.action = action;
			button.transform.SetAsLastSibling();
			button.ResetToDefaultAppearance();
			button.effectsContainer.SetInactiveIfNeeded();
			button.SetActiveIfNeeded();
			buttons.Add(button);
		}

		/// <summary>
		/// Redraws the button texts and the confirm and back hints for the system player's current
		/// input device, e.g. after it changed from keyboard to controller.
		/// </summary>
		public void UpdateGlyphPanel()
		{
			Player systemPlayer = game.systemPlayer;
			foreach (Button button in buttons)
			{
				button.UpdateButton(systemPlayer, null, button.action.Title, button.action);
			}
			glyphButton_confirm.UpdateButton(systemPlayer, systemPlayer.menusGoForward, GetString("COMMON_Select"), null);
			glyphButton_back.UpdateButton(systemPlayer, systemPlayer.menusGoBack, action_close.Title, action_close);
		}

		public void ProcessInputForPlayer(Player player)
		{
			if (player.menusMoveUp.IsDownOrHeldRepeatThisFrame)
			{
				int index = buttons.IndexOf(currentButton) - 1;
				// Up from the first button wraps to the last.
				SetCurrentButton(buttons[index < 0 ? buttons.Count - 1 : index], true);
			}
			else if (player.menusMoveDown.IsDownOrHeldRepeatThisFrame)
			{
				int index = buttons.IndexOf(currentButton) + 1;
				SetCurrentButton(buttons[index >= buttons.Count ? 0 : index], true);
			}
			else if (player.menusGoForward.isDown)
			{
				ExecuteButton(player, currentButton);
			}
			else if (player.menusGoBack.isDown || player.toggleMainMenu.isDown)
			{
				CloseMiniPauseMenu();
			}
			else
			{
				// Mouse hover only changes the selection when no key or pad input came this
				// frame. The first button under the cursor wins.
				foreach (Button button in buttons)
				{
					if (button.MouseIsOverButton)
					{
						SetCurrentButton(button, true);
						if (button.touchArea.isDown)
						{
							ExecuteButton(player, button);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Resume closes the menu. Any other choice hides it while what it opens is in front;
		/// the mini pause state shows it again when it becomes current.
		/// </summary>
		void ExecuteButton(Player player, Button button)
		{
			if (!button.IsClickable)
			{
				return;
			}

			Action action = button.action;
			if (action == action_close)
			{
				action.ExecuteAction();
				return;
			}

			game.inputPreventer.PreventInput();
			canvasMenu.SetPlayer(player);
			SetInactiveIfNeeded();
			action.ExecuteAction();
		}

		void SetCurrentButton(Button newButton, bool playSound)
		{
			if (currentButton == newButton)
			{
				return;
			}

			foreach (Button button in buttons)
			{
				if (button != newButton)
				{
					button.SetCursorIsOverButton(false);
					button.effectsContainer.SetInactiveIfNeeded();
				}
			}

			currentButton = newButton;
			currentButton.SetCursorIsOverButton(true);
			currentButton.effectsContainer.SetActiveIfNeeded();
			foreach (AnchoredPositionLerper lerper in currentButton.effectLerpers)
			{
				lerper.BeginLerping(EffectLerpDuration);
			}

			if (playSound)
			{
				buttonChangeSound.PlaySoundEffect();
			}
		}
	}
}
