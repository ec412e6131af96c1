/*
 * Fills a room info panel from a dungeon room struct. The localised room name goes into two text
 * fields. Each descriptor gets a coloured div: the kitten chamber line first, then every room
 * modifier. The same lines are also gathered into one rich-text string. Divs are pooled:
 * ReturnAllDivs moves every shown div onto a stack of spares, and CreateNewDiv reuses a spare
 * before instantiating the prefab.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class RoomInfoPanel : TallowBehaviour
	{
		[Header("Room Info Panel")]
		[SerializeField] private Color	divColor_blue				= default;
		[SerializeField] private Color	divColor_orange				= default;
		[SerializeField] private Text	text_overall_hidden			= default;
		[SerializeField] private Text	text_roomName_hidden		= default;
		[SerializeField] private Text	text_roomName_visible		= default;
		[SerializeField] private Stack<RoomInfoPanelDiv> currentDivs	= new Stack<RoomInfoPanelDiv>();
		[SerializeField] private Stack<RoomInfoPanelDiv> availableDivs	= new Stack<RoomInfoPanelDiv>();
		[SerializeField] private RoomInfoPanelDiv divPrefab			= null;
		[SerializeField] private Transform divContainer				= null;

		public void OnAppAwake()
        {
			// Hides the prefab so it stays a template; CreateNewDiv activates each copy it makes
			// or reuses.
			divPrefab.SetInactiveIfNeeded();
        }

		public void HardReset()
		{
			SetInactiveIfNeeded();
		}

		public void SetForRoomStruct(DungeonRoomStruct roomStruct)
        {
			string roomName = roomStruct.GetLocalisedRoomName(game.currentGameStruct);
			text_roomName_hidden.text = roomName;
			text_roomName_visible.text = roomName;
			StringBuilder overallString_builder = (New.StringBuilder("<size=17>        ")
				.Add(roomName)
				.Add("        </size>\n"));
			// Must run before any CreateNewDiv so old divs are hidden and reusable; the orange
			// kitten line then comes before the blue modifier lines.
			ReturnAllDivs();
			if (roomStruct.isKittenChamber)
            {
				string descriptor = GetString("DungeonRoom_KittenChamber");
				CreateNewDiv(descriptor, divColor_orange);
                overallString_builder.Add("<size=14>").Add(descriptor).Add("</size>\n");
			}
			foreach(RoomModifier modifier in roomStruct.RoomModifiers_ReadOnly)
            {
				string description = modifier.Name;
				CreateNewDiv(description, divColor_blue);
				overallString_builder.Add("<size=14>").Add(description).Add("</size>\n");
			}
			text_overall_hidden.text = overallString_builder.ToString();
			SetActiveIfNeeded();
		}

		private void ReturnAllDivs()
        {
            while(currentDivs.Count > 0)
            {
				RoomInfoPanelDiv poppedDiv = currentDivs.Pop();
                availableDivs.Push(poppedDiv);
                poppedDiv.SetInactiveIfNeeded();
            }
        }

		private void CreateNewDiv(string newString, Color divColor)
        {
			RoomInfoPanelDiv divToUse;
			if(availableDivs.Count > 0)
            {
				divToUse = availableDivs.Pop();
				// Moves a reused div to the end of its parent so on-screen order matches the order
				// divs were created.
				divToUse.transform.SetAsLastSibling();
            }
            else
            {
				divToUse = Instantiate(divPrefab, divContainer);
            }
			currentDivs.Push(divToUse);
			divToUse.SetText(newString, divColor);
            divToUse.SetActiveIfNeeded();
        }
	}
}
