using UnityEngine;
using InControl;

namespace Tallowmere2
{
	public class InputDevice_Touchscreen : InputDevice
	{
		/// <summary>
		/// Returns this instance, so callers can test for a touchscreen through the override.
		/// </summary>
		public override InputDevice_Touchscreen ThisTouchscreen
		{
			get
			{
				return this;
			}
		}


		public override void OnBecameActiveDeviceForPlayer(Player player)
		{
			canvasMenu.UpdateRightPanelAndButtons();
			this.EnableBehaviourIfNeeded();


			// Force main menu to open if in a local multiplayer game
			if (player.IsSystemPlayer  &&  game.activeHumanPlayers.Count > 1)
			{
				GameState gameState = game.GameState;
				if (gameState.letPlayerOpenMainMenu)// e.g. not on boss creature spawn
				{
					game.inputPreventer.PreventInput();// don't force CanvasMenu to unpause (in case it was paused)
					db2.gameState_usingMiniPauseMenu.AddToStack();
				}
				player.SetTouchAreasEnabled(true);
				return;
			}
			else
			{
				player.SetTouchAreasEnabled(true);
			}
			HUD hud = player.hud;
			if (hud)
			{
				// The interact tooltip is hidden and interaction turned off for the player's
				// creature.
				hud._interactableTooltip.SetInactiveIfNeeded();
				Creature creature = player.creature;
				if (creature)
				{
					hud.SetInteractable(creature, false);
				}
			}
		}


		public override void OnStoppedBeingActiveDeviceForPlayer(Player player)
		{
			player.SetTouchAreasEnabled(false);
			canvasMenu.UpdateRightPanelAndButtons();
			this.DisableBehaviourIfNeeded();
		}


		void Update()
		{
		}
	}
}
