/*
 * Fills one saved-game row from a GameStruct: the room reached, room name, setup mode, created and
 * saved dates, play time, save version and up to four player portraits. SetLabelsAndValues is the
 * only entry point. It reuses one StringBuilder, clearing it to build each "label:" string. It
 * ends by setting the width of the right-hand info block for the current language.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class CanvasMenuItemSavedGameContainer : TallowBehaviour
	{
		// Properties
		[Header("CanvasMenuItem - Saved Game Container")]
		public Text text_room;
		public Text text_roomNumber;
		public Text text_roomName;
		public Text text_gameSetupMode;

		public Text text_created_label;
		public Text text_created_value;

		public Text text_saved_label;
		public Text text_saved_value;

		public Text text_duration_label;
		public Text text_duration_value;

		public Text text_version_label;
		public Text text_version_value;

		public Image houseIcon;

		public AnchoredPositionLerper roomNumberPositionLerper;
		public RectTransform rectTransform_rightInfo;
		public GridLayoutGroup gridLayoutGroup_rightInfo;

		public CanvasMenuItemSavedGameContainerPortrait[] portraits = new CanvasMenuItemSavedGameContainerPortrait[4];

		private const string DoubleDash = "--";
		public  const float  MenuItemHeight    = 110f;








		// Methods
		public void SetLabelsAndValues( GameStruct gameStruct )
		{
			text_room.text = GetString("COMMON_Room");
			ushort highestRoomNumberReached = gameStruct.HighestRoomNumberReached;
			// Room number zero shows the house icon in place of a number.
			if( highestRoomNumberReached == 0 ) {
				text_roomNumber.SetInactiveIfNeeded();
				houseIcon.SetActiveIfNeeded();
			} else {
				text_roomNumber.text = highestRoomNumberReached.ToString();
				text_roomNumber.SetActiveIfNeeded();
				houseIcon.SetInactiveIfNeeded();
			}
			text_roomName.text     = gameStruct.CurrentDungeonRoomStruct.GetLocalisedRoomNameWithoutRoomNumber( gameStruct );
			text_gameSetupMode.text = gameStruct.gameSetupMode.LocalisedString().ToUpper();

			StringBuilder sb = New.StringBuilder( GetString("COMMON_Created") ).AddColon();
			text_created_label.text = sb.ToString();
			System.DateTime created = App.UnixTimestampToDateTime(gameStruct.timestamp_created);
			text_created_value.text = game.CurrentLanguage.GetDateStringForGameStruct( created );

			text_saved_label.text = sb.Clear().Add(GetString("COMMON_Saved")).AddColon().ToString();
			// A save whose last-saved timestamp equals its created timestamp shows a double dash;
			// zero play time below shows one too.
			if( gameStruct.timestamp_lastSaved == gameStruct.timestamp_created ) {
				text_saved_value.text = DoubleDash;
			} else {
				System.DateTime saved   = App.UnixTimestampToDateTime(gameStruct.timestamp_lastSaved);
				text_saved_value.text = game.CurrentLanguage.GetDateStringForGameStruct( saved );
			}

			text_duration_label.text = sb.Clear().Add(GetString("COMMON_Duration")).AddColon().ToString();
			float timePlayed = gameStruct.TotalSecondsPlayed;
			if( timePlayed == 0f ) {
				text_duration_value.text = DoubleDash;
			} else {
				text_duration_value.text = ExtensionMethods.ToHoursMinutesSeconds(timePlayed);
			}

			text_version_label.text = sb.Clear().Add(GetString("Version_Version")).AddColon().ToString();
			var isCompatible = true;
			var versionString = gameStruct.VersionString;
			// A version of "0.0.0" is shown as the localised unknown text. That case, and any
			// version not compatible with app.version, is wrapped in red.
			if(versionString == "0.0.0")
			{
				versionString = GetString("COMMON_Unknown");
				isCompatible = false;
			}
			else if(!gameStruct.IsCompatibleWithVersion(app.version))
			{
				isCompatible = false;
			}
			if(!isCompatible)
			{
				versionString = versionString.WrapAsRed();
			}
			text_version_value.text = versionString;

			var playerStructs = gameStruct.netIDDatabase.playerStructs;
			int numberOfEntries = playerStructs.Count;

			// Portrait slots 0 to 3 are active only for as many players as the save holds. For
			// example, two players leave slots 2 and 3 hidden.
			for( byte b = 0; b < 4; b++ )
			{
				CanvasMenuItemSavedGameContainerPortrait portraitContainer = portraits[b];
				bool isActive = b < numberOfEntries;
				portraitContainer.SetActiveAsNeeded(isActive);
			}
			int i = 0;
            foreach ( var kvp in playerStructs)
			{
				if( i >= 4 ) break;
				var creatureStruct = kvp.Value.CreatureStruct;
				// A player with no creature gets a warning, and its active slot keeps whatever
				// sprite it already had.
				if( creatureStruct == null ) {
					Debug.LogWarning("WARNING: CanvasMenuItemSavedGameContainer.SetLabelsAndValues: creatureStruct is null");
				} else {
					// Only the first four players are shown; later entries are skipped above.
					portraits[i].image.sprite = creatureStruct.creatureBodyPrefab.profile.squarePortrait;
				}
				i++;
			}

			Language lang = game.CurrentLanguage;
			// The right-info width is 248 when the language appends am/pm to dates, otherwise 226.
			// A positive left margin widens both that width and the grid cell, whose x starts at
			// 66. For example, margin 10 without am/pm gives width 236 and cell width 76.
			float numChars = lang.date_appendAmAndPm ? 248f : 226f;
			float margin = lang.savedGameContainer_marginLeft;
			Vector2 anchoredPosition = gridLayoutGroup_rightInfo.cellSize;
			anchoredPosition.x = 66f;
			if(margin > 0f)
			{
				numChars += margin;
				anchoredPosition.x += margin;
			}
			gridLayoutGroup_rightInfo.cellSize = anchoredPosition;
			Vector2 size = rectTransform_rightInfo.sizeDelta;
			size.x = numChars;
			rectTransform_rightInfo.sizeDelta = size;
		}
	}
}
