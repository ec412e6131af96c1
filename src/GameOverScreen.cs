using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2 {
	/// <summary>
	/// Note: Neutered version at time of workshop release; some functionality missing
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
	}
}
