/*
 * Holds a lobby screen's scene references: containers, a button prefab and button list, lobby
 * client div prefab and two div lists, chat input and log, and network game divs. It declares no
 * methods. The Header attributes group the fields in the Unity inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class LobbyUI : TallowBehaviour
	{
		[Header("Lobby UI")]
		public Transform container;
		public Transform lobbyClientDivContainer;
		public Transform chatLinesContainer;
		public Transform gameContainer;

		[Header("Buttons")]
		public List<Button> buttons = new List<Button>();
		public Button buttonPrefab;
		public Transform buttonContainer;

		[Header("Lobby Client Divs")]
		public List<CanvasMenuItem> lobbyClientDivs = new List<CanvasMenuItem>();
		public List<CanvasMenuItem> availableLobbyClientDivs = new List<CanvasMenuItem>();
		public CanvasMenuItem lobbyClientDivPrefab;
		public Text lobbyClientDivColumnHeaderText;

		[Header("Chat")]
		public InputPrompt chatBoxInputPrompt;
		public CustomString chatBoxCustomString;
		public ChatLog chatLog;

		[Header("Network Games")]
		public Transform networkGameDivContainer;
		public CanvasMenuItem networkGameDivPrefab;
		public Text networkGamesCountText;
		/// <summary>
		/// Keyed by a game's global ID string, giving the div that shows that game.
		/// </summary>
		public Dictionary<string, CanvasMenuItem> dictionary_networkGameGlobalIDs_networkGameDivs = new Dictionary<string, CanvasMenuItem>();
		public List<CanvasMenuItem> networkGameDivs;
	}
}
