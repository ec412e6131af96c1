/*
 * Drives one filter tab on the canvas menu. SetFilterGroup binds it to a filter group and a
 * category and fills its texts, and OnCreated picks its action and anchoring.
 * OnBecameCurrentMenuFilter and OnStoppedBeingCurrentMenuFilter turn the selection glow on and
 * off. Each frame, LateUpdate shows a hover glow while the visible mouse is inside the screen
 * rectangle spanned by two corner transforms.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
public class CanvasMenuFilter : TallowBehaviour {
	[Header("CanvasMenu Filter")]
	public RectTransform rectTransform;
	public Text text_hidden, text_legend_hidden, text_legend_visible, text_content;
	public Image glow;
	public Scaler glowScaler;
	public AnchoredPositionLerper legendPositionLerper;
	public Transform bottomLeftPoint, topRightPoint;

	[Header("Mouse Hover Glow")]
	public Image mouseHoverGlow;

	[Header("Assigned @ Runtime")]
	public Category parentCategory;
	public FilterGroup filterGroup;
	public Action action; // To be assigned on OnCreated(), as the function's being run

	void Awake () {
		mouseHoverGlow.SetInactiveIfNeeded();
	}

	/// <summary>
	/// Projects both corner transforms through the HUD camera into screen space, then tests the
	/// input position against that rectangle.
	/// </summary>
	public bool InputIsInsideMenuFilter (Vector2 inputPosition) {
		Camera c = game.hudCamera;
		Vector2 a = c.WorldToScreenPoint(bottomLeftPoint.position),
						b = c.WorldToScreenPoint(topRightPoint.position);
		return inputPosition.IsInsideVectors(a, b);
	}

	public void SetFilterGroup (FilterGroup newFilterGroup, Category newParentCategory) {
		filterGroup = newFilterGroup;
		// The link goes both ways, so the group can reach the filter that shows it.
		filterGroup.parentMenuFilter = this;
		parentCategory = newParentCategory;
		string legend = filterGroup.Legend;
		string content = filterGroup.CurrentFilter.Name;
		SetText(legend, content);
	}

	public void OnCreated () {
		// Replaces an action that is missing or of another kind, and keeps one that is already of
		// the context-menu type.
		if (action == null || !(action is Action_ShowContextMenuForFilterGroup))
			action = new Action_ShowContextMenuForFilterGroup(this);
		glow.SetInactiveIfNeeded();

		// The first filter in the list is pinned to the left edge; every other filter anchors to
		// its parent's right edge, offset 13 units.
		if (canvasMenu.currentMenuFilters[0] == this) {
			rectTransform.anchoredPosition = new Vector2(0f, 0f);
			rectTransform.anchorMin = new Vector2(0f, 0f);
			rectTransform.anchorMax = new Vector2(0f, 1f);
		} else {
			rectTransform.anchoredPosition = new Vector2(13f, 0f);
			rectTransform.anchorMin = new Vector2(1f, 0f);
			rectTransform.anchorMax = new Vector2(1f, 1f);
		}
	}

	void SetText (string legend, string content) {
		legend = legend.ToUpper();
		text_hidden.text = legend.StringBuilder().Add("       \n").Add("<size=15>   ").Add(content).Add("   </size>").ToString();
		text_legend_hidden.text = legend;
		text_legend_visible.text = legend;
		text_content.text = content;
	}

	public void OnBecameCurrentMenuFilter () {
		// Stores this filter's position in the current list on the parent category.
		parentCategory.lastMenuFilterIndex = canvasMenu.currentMenuFilters.IndexOf(this);
		glow.SetActiveIfNeeded();
		AnimateMenuFilter();
		db.filterClickSoundProfile.PlaySoundEffect();
	}

	public void OnStoppedBeingCurrentMenuFilter () { glow.SetInactiveIfNeeded(); }

	public void AnimateMenuFilter () {
		glowScaler.BeginScaling();
		legendPositionLerper.BeginLerping(0.135f);
	}

	void LateUpdate () {
		Mouse m = device.mouse;
		bool b = m.IsVisible && InputIsInsideMenuFilter(m.position);
		// While a context menu is open, the filter marked by its glow gets no hover glow.
		if (game.contextMenu.IsActive && glow.gameObject.activeSelf)
			b = false;
		mouseHoverGlow.SetActiveAsNeeded(b);
	}
}}
