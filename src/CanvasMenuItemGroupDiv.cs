/*
 * Shows a group heading in a canvas menu, upper-cased from the group's localised string. An
 * optional extra row of column headings is used for leaderboards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
public class CanvasMenuItemGroupDiv : TallowBehaviour {
	[Header("CanvasMenuItemGroup Div")]
	[SerializeField] Text textComponent;

	[Header("CanvasMenuItemGroup Div - For Extras")]
	public GameObject extraTextsContainer;
	[SerializeField] Text textComponentB;
	[SerializeField] Text textComponentC;
	[SerializeField] Text textComponentD;

	public CategoryItemGroup categoryItemGroup;
	
	/// <summary>
	/// Fills the heading from the new group and hides the extra texts.
	/// </summary>
	public void SetCategoryItemGroup (CategoryItemGroup newGroup) {
		categoryItemGroup = newGroup;
		OnLanguageChanged();
		extraTextsContainer.SetInactiveIfNeeded();
	}
	
	/// <summary>
	/// Four upper-cased column headings overwrite the group heading, and the extras row is shown.
	/// </summary>
	public void SetForLeaderboards () {
		textComponent.text = GetString("Leaderboards_Rank").ToUpper();
		textComponentB.text = GetString("Leaderboards_Player").ToUpper();
		textComponentC.text = GetString("Leaderboards_RoomReached").ToUpper();
		textComponentD.text = GetString("Leaderboards_TimeElapsed").ToUpper();

		extraTextsContainer.SetActiveIfNeeded();
	}

	public void OnLanguageChanged () { textComponent.text = categoryItemGroup.LocalisedString.ToUpper(); }
}}
