/*
 * Shows a new-game menu entry for a given player count. Its person icon and large text brighten
 * when the entry is selected and dim when it is not.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
public class CanvasMenuItemNewGameContainer : TallowBehaviour {
	[Header("New Game Container")]
	public Text text_small;
	public Text text_large;
	public Image personIcon;
	public Scaler iconScaler;
	public AnchoredPositionLerper iconPositionLerper;
	
	public void OnBecameSelectedItem () {
		personIcon.color = db.color_newGamePersonIcon_selected;
		text_large.color = db.color_newGameContainerText_selected;
		iconPositionLerper.BeginLerping(0.15f);
	}

	public void DimPersonIcon () {
		personIcon.color = db.color_newGamePersonIcon_dimmed;
		text_large.color = db.color_newGameContainerText_regular;
	}

	public void SetPlayerCount (byte playerCount) {
		// One player uses the singleplayer strings. Any other count uses the couch co-op strings,
		// with the count put into the placeholder.
		if (playerCount == 1) {
			text_small.text = GetString("Play_Singleplayer").ToUpper();
			text_large.text = GetString("HighScore_1Player");
		} else
			SetTextForCouchCoop(playerCount);
		// Icons are indexed from zero, so three players use the icon at index 2.
		personIcon.sprite = db.playNewGamePersonIcons[playerCount - 1];
		SetActiveIfNeeded();
	}

	void SetTextForCouchCoop (byte playerCount) {
		text_small.text = GetString("Play_CouchCoop").ToUpper();
		text_large.text = GetString("HighScore_XPlayers").StringBuilder().Replace("[number]", (int)playerCount).ToString();
	}
}}
