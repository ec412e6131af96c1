/*
 * Drives one panel of the canvas menu: it pools and lays out CanvasMenuItem rows, sizes the
 * two-column new-game grid, and can become a floating context menu. Items move between
 * availableMenuItems and currentMenuItems. CreateMenuItem takes from the first list, and
 * ReturnCanvasMenuItemsToPool drains the second. A panel acts as a context menu only after
 * InitAsContextMenu, which adds its own Canvas. ShowContextMenu and HideContextMenu then work as a
 * pair: they push and pop the context-menu game state and darken and restore the left panel around
 * the selected row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class CanvasMenuItemPanel : TallowBehaviour
	{
		// Properties
		[Header("CanvasMenuItemPanel")]
		public Transform menuItemContainer;
		public CanvasMenuItem menuItemPrefab;
		public RectTransform rectTransform;
		public Image burlapBackground;
		/// <summary>
		/// Rows this panel shows now; CreateMenuItem appends each row it hands out.
		/// </summary>
		public List<CanvasMenuItem> currentMenuItems = new List<CanvasMenuItem>();
		/// <summary>
		/// Reuse pool; CreateMenuItem takes from its end before it instantiates a new copy of the
		/// prefab.
		/// </summary>
		public List<CanvasMenuItem> availableMenuItems = new List<CanvasMenuItem>();
		public Text paginationText;
		public RectTransform absoluteTopLeftCorner;
		public RectTransform absoluteBottomLeftCorner;
		public GameObject[] corners;
		public Transform newGameCorner_bottomLeft;
		public Transform newGameCorner_topRight;

		[Header("Leaderboard Stuff")]
		public Text text_leaderboard_entriesInfo;

		[Header("Corner For Truncation")]
		public Transform cornerForTextTruncation;

		[Header("Inner Panel for New Game")]
		public Transform menuItemContainerForNewGame;
		public GridLayoutGroup newGameGridLayoutGroup;

		[Header("Context Menu")]
		public Scaler scaler;
		public Color contextMenuGlowColor;
		public Image contextMenuOuterGlow;
		public RectTransform contextMenuOuterGlowRectTransform;
		public RectTransform blackOverlay_top;
		public RectTransform blackOverlay_bottom;

		[Header("Assigned @ Runtime")]
		public bool isContextMenu;
		public Canvas canvas;
		/// <summary>
		/// Frame on which InitAsContextMenu added the Canvas; Update waits for a different frame
		/// count before it sets the Canvas sorting.
		/// </summary>
		public int frameCanvasAdded;
		public Category contextMenuCategory;



		// Methods
		public void ReturnCanvasMenuItemsToPool()
		{
			List<CanvasMenuItem> menuItems = currentMenuItems;
			// Each ReturnToPool call must remove the last entry from currentMenuItems, because the
			// count is the loop's only exit.
			while (menuItems.Count > 0) {
				menuItems[menuItems.Count-1].ReturnToPool();
			}
		}

		public bool IsActive => gameObject.activeSelf;

		private float NewGameContainerPixelWidth
		{
			get {
				var cam = game.hudCamera;
				Vector3 topRight   = cam.WorldToScreenPoint( newGameCorner_topRight.position );
				Vector3 bottomLeft = cam.WorldToScreenPoint( newGameCorner_bottomLeft.position );
				// Screen-space width between the two corner markers, multiplied by the UI scale
				// option's DownscalePercentage.
				return (topRight.x - bottomLeft.x) * game.option_uiScale.DownscalePercentage;
			}
		}

		public void ResizeContainerForNewGameItems()
		{
			float newGameContainerPixelWidth = NewGameContainerPixelWidth;
			Vector2 cellSize = newGameGridLayoutGroup.cellSize;
			// Splits the width into two equal columns around one spacing gap. For example, width
			// 500 and spacing 20 give cells 240 wide.
			cellSize.x = (newGameContainerPixelWidth - newGameGridLayoutGroup.spacing.x) * 0.5f;
			newGameGridLayoutGroup.cellSize = cellSize;
			// Rebuilds layouts now so the new cell width is in place before anything measures the
			// items.
			Canvas.ForceUpdateCanvases();
		}

		public CanvasMenuItem CreateMenuItem( CanvasMenuItemContainer container )
		{
			Transform parent = (container == CanvasMenuItemContainer.ForNewGame) ? menuItemContainerForNewGame : menuItemContainer;
			CanvasMenuItem item;
			if( availableMenuItems.Count > 0 )
			{
				var availableItems = availableMenuItems;
				// Takes from the end of the pool so RemoveAt shifts no other elements.
				item = availableItems[availableItems.Count-1];
				availableItems.RemoveAt(availableItems.Count-1);
				Transform itemTransform = item.transform;
				if( itemTransform.parent != parent )
					itemTransform.SetParent( parent );
			}
			else
			{
				item = Instantiate( menuItemPrefab, parent );
			}

			currentMenuItems.Add( item );

			// Moves the item to the end of its parent's children so rows appear in creation order,
			// even a reused row that kept an old position.
			item.transform.SetAsLastSibling();
			item.SetActiveIfNeeded();
			return item;
		}

		public void InitAsContextMenu()
		{
			isContextMenu = true;
			// Anchors to the parent's top-right corner with a top-left pivot, so the menu opens to
			// the right of that corner, shifted 12 units left.
			rectTransform.anchorMin = new Vector2(1f, 1f);
			rectTransform.anchorMax = new Vector2(1f, 1f);
			rectTransform.anchoredPosition = new Vector2(0f, rectTransform.anchoredPosition.y);
			rectTransform.pivot = new Vector2(0f, 1f);
			rectTransform.anchoredPosition = new Vector2(-12f, 0f);
			Color alpha = burlapBackground.color;
			alpha.a = 1f;
			burlapBackground.color = alpha;
			contextMenuOuterGlow.color = contextMenuGlowColor;
			paginationText.SetInactiveIfNeeded();
			foreach( GameObject g in corners )
				g.SetInactiveIfNeeded();

			contextMenuOuterGlowRectTransform.sizeDelta = new Vector2(26f, 26f);
			// The extra Canvas gives this menu its own sorting, which Update applies on a later
			// frame.
			canvas = gameObject.AddComponent<Canvas>();
			text_leaderboard_entriesInfo.SetInactiveIfNeeded();
			frameCanvasAdded = Time.frameCount;
			enabled = true;
			// The menu starts hidden until ShowContextMenu activates it.
			SetInactiveIfNeeded();
		}

		public void ShowContextMenu( float height, Category newCategory )
		{
			// Only panels set up by InitAsContextMenu may be shown this way; any other panel logs
			// an error and changes nothing.
			if( !isContextMenu ) {
				Debug.LogError( "ERROR: " + gameObject.name + " is not a ContextMenu" );
				return;
			}

			contextMenuCategory = newCategory;
			// Pushes the context-menu game state; HideContextMenu pops it, so each show needs a
			// matching hide.
			db2.gameState_usingContextMenu.AddToStack();
			UpdateMenuItemAppearances();
			rectTransform.sizeDelta = new Vector2( newCategory.ContextMenuWidth, height );
			Vector2 topLeft;
			Vector2 bottomLeft;
			Vector2 sizeDelta;

			var   hudCamera         = game.hudCamera;
			// Zero-based index of the left panel's row whose categoryItem is the current
			// category's selected item.
			int    selectedItemIndex = 0;
			var   mainPanel         = canvasMenu.leftPanel;
			foreach( CanvasMenuItem menuItem in mainPanel.currentMenuItems )
			{
				if( menuItem.categoryItem == canvasMenu.CurrentCategory.SelectedItem )
					break;
				selectedItemIndex++;
			}

			if(canvasMenu.currentMenuFilter)
			{
				// With a menu filter active, the top overlay spans the whole left panel in screen
				// pixels and the bottom overlay is hidden.
				topLeft    = hudCamera.WorldToScreenPoint(mainPanel.absoluteTopLeftCorner.position);
				bottomLeft = hudCamera.WorldToScreenPoint(mainPanel.absoluteBottomLeftCorner.position);
				sizeDelta  = mainPanel.blackOverlay_top.sizeDelta;
				sizeDelta.y = topLeft.y - bottomLeft.y;
				mainPanel.blackOverlay_top.sizeDelta = sizeDelta;
				mainPanel.blackOverlay_top.SetActiveIfNeeded();
				mainPanel.blackOverlay_bottom.SetInactiveIfNeeded();
			}
			else
			{
				// Otherwise the top overlay runs from the panel top down to the selected row's
				// top, and the bottom overlay runs from that row's bottom to the panel bottom, so
				// only the selected row stays uncovered. For example, panel top 900, row top 600,
				// row bottom 560 and panel bottom 100 give heights 300 and 460.
				topLeft    = hudCamera.WorldToScreenPoint(mainPanel.absoluteTopLeftCorner.position);
				bottomLeft = hudCamera.WorldToScreenPoint(mainPanel.currentMenuItems[selectedItemIndex].topLeftPoint.position);
				sizeDelta  = mainPanel.blackOverlay_top.sizeDelta;
				sizeDelta.y = topLeft.y - bottomLeft.y;
				mainPanel.blackOverlay_top.sizeDelta = sizeDelta;
				mainPanel.blackOverlay_top.SetActiveIfNeeded();
				topLeft    = hudCamera.WorldToScreenPoint(mainPanel.currentMenuItems[selectedItemIndex].bottomLeftPoint.position);
				bottomLeft = hudCamera.WorldToScreenPoint(mainPanel.absoluteBottomLeftCorner.position);
				sizeDelta  = mainPanel.blackOverlay_bottom.sizeDelta;
				float overlayHeight = topLeft.y - bottomLeft.y;
				sizeDelta.y = overlayHeight;
				mainPanel.blackOverlay_bottom.sizeDelta = sizeDelta;
				mainPanel.blackOverlay_bottom.SetActiveIfNeeded();
			}

			canvasMenu.rightPanelBlackOverlay.SetActiveIfNeeded();
			Transform parent;
			Vector2 anchor;
			if(canvasMenu.currentMenuFilter)
			{
				// With a filter, the menu hangs from the filter's top-left corner at a fixed
				// offset. Otherwise it sits beside the left panel, anchored top-right and level
				// with the selected row's y.
				parent = canvasMenu.currentMenuFilter.transform;
				anchor = new Vector2(0f, 1f);
				bottomLeft = new Vector2(-4f, -27f);
			}
			else
			{
				parent = canvasMenu.leftPanel.transform.parent;
				anchor = new Vector2(1f, 1f);
				bottomLeft = new Vector2(-12f, canvasMenu.CurrentCategory.SelectedItem.canvasMenuItem.thisRectTransform.anchoredPosition.y);
			}
			if( transform.parent != parent )
				transform.SetParent( parent, false );
			rectTransform.anchorMin = anchor;
			rectTransform.anchorMax = anchor;
			rectTransform.anchoredPosition = bottomLeft;
			canvasMenu.CurrentCategory.SelectedItem?.canvasMenuItem.selectedBorder.ShowCursor(false);
			// If the menu's bottom ends up below the main panel's bottom, the menu is raised by
			// the screen-space difference between the two bottoms.
			if(absoluteBottomLeftCorner.position.y < mainPanel.absoluteBottomLeftCorner.position.y)
			{
				Vector2 panelBottomOnScreen = (Vector2) game.hudCamera.WorldToScreenPoint(mainPanel.absoluteBottomLeftCorner.position);
				Vector2 menuBottomOnScreen  = (Vector2) game.hudCamera.WorldToScreenPoint(absoluteBottomLeftCorner.position);
				float   overshoot           = panelBottomOnScreen.y - menuBottomOnScreen.y;
				bottomLeft = rectTransform.anchoredPosition;
				bottomLeft.y += overshoot;
				rectTransform.anchoredPosition = bottomLeft;
			}

			scaler.BeginScaling();
			SetActiveIfNeeded();
		}

		public void HideContextMenu()
		{
			if (!isContextMenu)
			{
				Debug.LogError("ERROR: " + gameObject.name + " is not a ContextMenu");
				return;
			}
			game.inputPreventer.PreventInput();
			var mainCanvasMenuPanel = canvasMenu.leftPanel;
			mainCanvasMenuPanel.blackOverlay_top.SetInactiveIfNeeded();
			mainCanvasMenuPanel.blackOverlay_bottom.SetInactiveIfNeeded();
			canvasMenu.rightPanelBlackOverlay.SetInactiveIfNeeded();
			// Pops the state pushed by ShowContextMenu.
			db2.gameState_usingContextMenu.RemoveFromStack();
			gameObject.SetInactiveIfNeeded();
			if(canvasMenu.IsActive)
				canvasMenu.__UpdateButtons(false);
			// Shows again the cursor that ShowContextMenu hid; the null checks skip this when
			// nothing is selected.
			canvasMenu.CurrentCategory.SelectedItem?.canvasMenuItem?.selectedBorder.ShowCursor(true);
		}

		public void UpdateMenuItemAppearances()
		{
			foreach( CanvasMenuItem item in currentMenuItems )
				item.UpdateAppearance();

			// Only the left panel resizes the new-game grid, and only while the current category
			// is for a new game.
			if(this == canvasMenu.leftPanel && canvasMenu.CurrentCategory.IsForNewGame)
				ResizeContainerForNewGameItems();
			// Forces layout before truncation so each title is cut against its updated width.
			Canvas.ForceUpdateCanvases();
			foreach( CanvasMenuItem item in currentMenuItems )
				item.TruncateTitleTextIfNeeded();
		}

		private void Update()
		{
			// Panels that never became a context menu have no Canvas and switch this component off
			// on their first Update.
			if (!canvas)
			{
				enabled = false;
				return;
			}

			// Sorting is applied on the first frame after the one that added the Canvas, and then
			// the component disables itself.
			if( Time.frameCount != frameCanvasAdded )
			{
				canvas.overrideSorting = true;
				canvas.sortingLayerName = "Canvas: ContextMenu";
				enabled = false;
			}
		}
	}
}
