/*
 * Holds the one Image that a saved-game row sets to a player's portrait.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class CanvasMenuItemSavedGameContainerPortrait : TallowBehaviour
	{
		// Properties
		[Header("Portrait")]
		public Image image;
	}
}
