/*
 * Tracks this device's network role and online state, and turns connection events into UI and
 * game-state updates. OnAwake publishes the instance as Global. OnAwake2 builds the merchant
 * game-state array from db2, so it must run before CanBeginOnlineMerchantTransaction or
 * RemoveOnlineBlockingMerchantGameStates iterate that array. Server start and client connect both
 * lead to OnBecameOnline, and server stop and disconnect both lead to OnBecameOffline. The role
 * properties combine the server and client references, the relay flag and the host player ID to
 * decide who has AI authority.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
public class Device : TallowBehaviour
{
	/// <summary>
	/// Null until OnAwake runs.
	/// </summary>
	public static Device Global;

	// Set in inspector.
	[Header("Device")] public DeviceScreen screen;
	[SerializeField] private RelayClient relayClient;
	[SerializeField] private RelayServer relayServer;
	public Mouse mouse;
	public SystemStats systemStats;
	public GameClientFeedbackSubmitter feedbackSubmitter;

	// Assigned @ Runtime.
	[Header("Assigned @ Runtime")]
	[SerializeField] private bool isOnline;
	public GameClient currentGameClient;
	public GameServer currentGameServer; // The server instance created on this device. Keep it separate from the reference to the relay client.

	[Header("Assigned @ Runtime - Network Client Bools")]
	public bool isWaitingToBeginTransitioningToRoom;
	public NetworkRoomRevealState networkRoomRevealState;
	/// <summary>
	/// Emptied by HardReset.
	/// </summary>
	public List<NetID> objectStructNetIDsWeAreWaitingFor = new List<NetID>();
	public bool isWaitingToRestartOnlineGame;
	public bool isWaitingToReceiveHomeRoomMerchantInventoryFromServer;
	public GameState[] onlineMerchantGameStates;

	/// <summary>
	/// Resets the client-side waiting flags; it leaves isOnline, the merchant-inventory flag and
	/// the server and client references untouched.
	/// </summary>
	public void HardReset()
	{
		isWaitingToBeginTransitioningToRoom = false;
		networkRoomRevealState = NetworkRoomRevealState.HaveNotToldServerWeAreReady;
		isWaitingToRestartOnlineGame = false;
		objectStructNetIDsWeAreWaitingFor.Clear();
	}

	public void OnAwake()
	{
		Global = this;
	}

	public void OnAwake2()
	{
		// Exactly two states, both checked by CanBeginOnlineMerchantTransaction and both removed
		// by RemoveOnlineBlockingMerchantGameStates.
		onlineMerchantGameStates = new GameState[]{db2.gameState_sellingItemToMerchantOnline, db2.gameState_purchasingItemFromMerchantOnline};
	}

	#region isHeld Bools

	public bool MouseLeftButtonIsHeld
	{
		get
		{
			// Uses UnityEngine.Object's bool conversion, so a missing or destroyed Mouse reads as
			// not pressed, as does a null button; the other three button properties follow the
			// same pattern.
			if (mouse)
			{
				MouseButton mouseButton = mouse.leftButton;
				return mouseButton != null && mouseButton.isHeld;
			}

			return false;
		}
	}

	public bool MouseLeftButtonIsDown
	{
		get
		{
			if (mouse)
			{
				MouseButton mouseButton = mouse.leftButton;
				return mouseButton != null && mouseButton.isDown;
			}

			return false;
		}
	}

	public bool MouseRightButtonIsHeld
	{
		get
		{
			if (mouse)
			{
				MouseButton mouseButton = mouse.rightButton;
				return mouseButton != null && mouseButton.isHeld;
			}

			return false;
		}
	}

	public bool MouseRightButtonIsDown
	{
		get
		{
			if (mouse)
			{
				MouseButton mouseButton = mouse.rightButton;
				return mouseButton != null && mouseButton.isDown;
			}

			return false;
		}
	}
	#endregion

	public bool HasInternet
	{
		get
		{
			// Any reachability other than NotReachable counts as having internet.
			if (Application.internetReachability == NetworkReachability.NotReachable) return false;
			else return true;
		}
	}

	public void SetRelayClientAsCurrentGameClient()
	{
		// After this, IsGameClient also depends on whether the relay client component is enabled.
		currentGameClient = relayClient;
	}

	public void SetRelayServerAsCurrentGameServer()
	{
		currentGameServer = relayServer;
	}

	public void OnServerStarted() { OnBecameOnline(); }
	public void OnServerStopped() { OnBecameOffline(); }

	public void OnConnectedToServer() { OnBecameOnline(); }
	public void OnDisconnectedFromServer()
	{
		// Turn background running off.
		Application.runInBackground = false;
		OnBecameOffline();
	}

	void OnBecameOnline()
	{
		// Flips the flag first, then tells the mini pause menu, each human player, the HUD, system
		// info panel, indicators, merchant tabs and version overlay; nothing here guards against
		// being called twice in a row.
		isOnline = true;
		network.waitingToHurryDialogue = false;
		network.afkDisconnector.OnDeviceBecameOnline();

		MiniPauseMenu miniPauseMenu = game.miniPauseMenu;
		miniPauseMenu.miniPauseMenuIsDirty = true;
		miniPauseMenu.onlineInfoContainer.SetActiveIfNeeded();
		game.onlineHudCanvas.OnOnlineCoopStarted();

		foreach (Player player in game._humanPlayers_internal)
		{
			player.OnDeviceBecameOnline();
		}

		SystemInfoPanel sip = game.systemInfoPanel;
		sip.ToggleSegments();
		sip.SetCornerPosition();

		game.offscreenIndicatorCanvas.OnDeviceBecameOnline();
		db2.tabGroup_merchant.RebuildMerchantTabs();
		game.versionInfoOverlay.OnDeviceBecameOnline();
	}

	void OnBecameOffline()
	{
		// Marks the menu dirty and notifies players before any state-stack changes below.
		isOnline = false;
		MiniPauseMenu miniPauseMenu = game.miniPauseMenu;
		miniPauseMenu.miniPauseMenuIsDirty = true;

		foreach (Player player in game._humanPlayers_internal)
		{
			player.OnDeviceBecameOffline();
		}

		game.systemInfoPanel.ToggleSegments();
		miniPauseMenu.onlineInfoContainer.UpdateOnlineGameInfo(false, false, false);
		game.offscreenIndicatorCanvas.OnDeviceBecameOffline();

		// Only a player inside a dungeon run is pushed into the disconnected state; rejoin data is
		// cleared as well when the dungeon had not begun yet.
		if (game.PlayerIsRompingThroughDungeon)
		{
			GameStruct gs = game.currentGameStruct;
			if (gs != null && ! gs.DungeonHasBegun)
			{
				// IsPreDungeon
				app.localSettings.ClearRejoinGameStuff();
			}
			db.gameState_disconnected.AddToStack();
		}

		// These teardown steps run whether or not a dungeon run was active.
		db.gameState_handshakingWithServer.RemoveFromStack();
		network.afkDisconnector.HardReset();
		game.chatPanel.HideKeyCodeChatText();
		game.versionInfoOverlay.OnDeviceBecameOffline();
		// Pulls both merchant transaction states so none remain on the stack once offline.
		RemoveOnlineBlockingMerchantGameStates();

		Category_InternetGames cat = game.category_internetGames;
		cat.MakeDirty();
		// The category is always marked dirty, but the right panel is only rebuilt immediately
		// when that category is the one on screen.
		if (canvasMenu.CurrentCategory == cat)
		{
			canvasMenu.UpdateRightPanelAndButtons();
		}
	}

	public bool IsHostOrCaptain
	{
		get
		{
			// Reads game.currentGameStruct without a null check, so a current game struct must
			// exist; the result is true when any active human player carries the host's net ID.
			NetID hostNetID = game.currentGameStruct.hostPlayerNetID;

			foreach (Player player in game.activeHumanPlayers)
			{
				if (player.playerStruct.netID == hostNetID)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool IsServer
	{
		get
		{
			// Yes, this device was the peer that launched the server.
			if (currentGameServer)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public bool IsRelayServer { get => relayServer.enabled; }
	public bool IsGameClient { get => (currentGameClient && currentGameClient.enabled); }

	public bool HasAIAuthority
	{
		get
		{
			// Evaluated left to right, so IsHostOrCaptain and its currentGameStruct read always
			// run first. Offline play yields true; an online device with an enabled client that is
			// neither host nor server yields false.
			return IsHostOrCaptain || IsServer || ! IsGameClient || IsOffline;
		}
	}

	public bool IsOffline { get => ! isOnline; }
	public bool IsOnline { get => isOnline; }

	public bool CurrentGameServerIsRunning { get => (currentGameServer && currentGameServer.IsRunningOnThisDevice); }

	public bool CanBeginOnlineMerchantTransaction
	{
		get
		{
			// Offline always blocks; online, either merchant state already on the stack blocks a
			// new transaction.
			if (IsOffline) return false;

			foreach (GameState gs in onlineMerchantGameStates)
			{
				if (gs.IsOnStack) return false;
			}
			return true;
		}
	}

	public void RemoveOnlineBlockingMerchantGameStates()
	{
		foreach (GameState gs in onlineMerchantGameStates)
		{
			gs.RemoveFromStackIfNeeded();
		}
	}
}}
