/*
 * Manages a menu category's list of pooled CategoryItem objects, which item is selected, and a set
 * of virtual properties that subclasses override for text, flags and behaviour. Items come from
 * the shared game.availableCategoryItems pool or are instantiated from db.categoryItemPrefab, then
 * are parented under this component, given an Action and linked back to this category. The first
 * item created while nothing is selected becomes selected. Selection moves cyclically and skips
 * items not shown on the canvas menu. The network and input helpers build specific items through
 * CreateCategoryItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using InControl;

namespace Tallowmere2
{
	public class Category : TallowBehaviour
	{
		/// <summary>
		/// The base getter logs an error and returns CategoryID.Null, so a subclass that doesn't
		/// override it reports Null on every read.
		/// </summary>
		public virtual CategoryID ID { get { Debug.Log("ERROR: Category " + gameObject.name + " does not have its ID overriden"); return CategoryID.Null; } }
		public virtual void RememberScrollbarYPosition(float yPosition) { }
		public virtual float ScrollbarLastYPosition { get { return 0; } }

		[Header("Category - Assigned @ Runtime")]
		
		public int lastMenuFilterIndex;
		[SerializeField] protected List<CategoryItem> items = new List<CategoryItem>(); // WARNING: Do not access this directly unless you need to set up the items, generally. Use the Items property, and add items via Category.CreateCategoryItem.
		[SerializeField] protected CategoryItem selectedItem;
		/// <summary>
		/// List.IndexOf gives -1 when selectedItem is null or not in items.
		/// </summary>
		public int CurrentSelectedItemIndex { get { return items.IndexOf(selectedItem); } }
		public CategoryItem SelectedItem
		{
			get
			{
				// An empty list yields null even if the selectedItem field still holds a stale
				// reference.
				if (Items.Count <= 0)
				{
					return null;
				}
				return selectedItem;
			}
			set { SetSelectedItem(value); }
		}

		public virtual bool ShowsCloudSyncInfo { get { return false; } }

		public virtual InputDeviceGlyphProfile TouchscreenGlyphProfile { get { return db.glyphProfile_touchscreenForward; } }
		public virtual List<CategoryItem> Items { get { return items; } }
		/// <summary>
		/// The base value is -1 with an error log, which callers can't mistake for a real count.
		/// </summary>
		public virtual int TotalItems { get { Debug.LogError("ERROR: Category.TotalItems has not been overridden for " + gameObject.name); return -1; } }
		public virtual bool ShowAchievementProgressBar { get { return false; } }

		/// <summary>
		/// Compares against the SelectedItem property, so with an empty list every item is dimmed.
		/// The null-conditional skips items with no canvasMenuItem.
		/// </summary>
		public void DimNewGamePersonIcons()
		{
			foreach (CategoryItem item in items)
			{
				if (item != SelectedItem)
				{
					item.canvasMenuItem?.newGameContainer.DimPersonIcon();
				}
			}
		}

		public bool IsForNewGame { get { return CanvasMenuItemContainer == Tallowmere2.CanvasMenuItemContainer.ForNewGame; } }

		public virtual CanvasMenuItemContainer CanvasMenuItemContainer { get { return Tallowmere2.CanvasMenuItemContainer.Default; } }
		public virtual bool UsesMenuItemCanvasGroup { get { return false; } }

		public virtual bool ShowRefreshButton { get { return false; } }
		public virtual Action RefreshButtonAction { get { return null; } }

		public virtual TabGroup ParentTabGroup { get { return null; } }
		public virtual TabID ParentTabID { get { return TabID.Null; } }

		public virtual Action EmptyAction { get { return null; } }
		public virtual bool ShouldShowCustomMessage { get { return false; } }
		public virtual string EmptyCategoryMessage { get { return GetString("Menus_Sentence_ThisCategoryIsEmpty"); } }

		public virtual bool ShowLoadingSoul { get { return false; } }
		public virtual bool IsForPlayerInventory { get { return false; } }
		public virtual bool IsAMainOptionCategory { get { return false; } }
		public virtual bool IsAMainPlayCategory { get { return false; } }
		public virtual bool IsAMainProgressCategory { get { return false; } }
		public virtual bool IsAMainNotesCategory { get { return false; } }
		public virtual bool IsForContextMenu { get { return false; } }
		public virtual float ContextMenuWidth { get { return 200; } }
		public virtual bool IsOkayToActivate { get { return true; } }
		public virtual bool ShouldBeClosed(Player player) { return false; }

		public virtual Category ParentCategory => null;

		#region Text
		public virtual string Name { get { return "<Category.Name>"; } }
		/// <summary>
		/// Returns Name followed by whatever AddThreeDots appends, and is used as the left-panel
		/// label.
		/// </summary>
		public virtual string MenuItemName { get { return New.StringBuilder(Name).AddThreeDots().ToString(); } }
		public virtual string RightPanelTitle { get { return Name; } }
		public virtual string Breadcrumb { get { return Name; } }
		public virtual string BackString { get { return GetString("Menus_Close"); } }
		public virtual string ConfirmText { get { return "<Category.ConfirmText>"; } }
		public virtual string Description { get { return "<Category.Description>"; } }
		#endregion

		#region Awake
		public virtual void HardReset() { }
		public virtual void OnAwake() { }
		public virtual void OnAboutToShowMenuItems() { }
		public virtual void OnBecameActiveCategory() { }
		public virtual void OnScreenResolutionChanged() { }
		public virtual void RebuildItems() { }
		#endregion

		#region Item Creation
		/// <summary>
		/// The item's object name is the enum name, and activating it opens the category registered
		/// for that ID.
		/// </summary>
		protected CategoryItem CreateCategoryItem(CategoryID newCategoryID, CategoryItemGroup newGroup)
		{
			Category category = game.GetCategory(newCategoryID);
			CategoryItem newItem = CreateCategoryItem(newCategoryID.ToString(), new Action_ActivateCategory(category));
			newItem.itemGroup = newGroup;
			return newItem;
		}

		public CategoryItem CreateCategoryItem(string gameObjectName, Action newAction)
		{
			CategoryItem newItem;

			// Reuses pooled items before instantiating new ones. Taking from the end keeps
			// RemoveAt cheap because no elements shift.
			List<CategoryItem> availableCategoryItems = game.availableCategoryItems;
			int availableCategoryItemCount = availableCategoryItems.Count;
			if (availableCategoryItemCount > 0)
			{
				int i = availableCategoryItemCount - 1;
				newItem = availableCategoryItems[i];
				availableCategoryItems.RemoveAt(i);
				// A pooled item may still sit under another category, so it is moved under this
				// one.
				newItem.transform.parent = transform;
			}
			else
			{
				newItem = Instantiate(db.categoryItemPrefab, transform);
			}

			// Action must be assigned before the next line, which reads it back to set the
			// back-link from the action to its item.
			newItem.Action = newAction;
			newItem.Action.categoryItem = newItem;
			items.Add(newItem);
			newItem.category = this;

			// Only the first item added while nothing is selected becomes selected. Later
			// additions leave the selection alone.
			if (!selectedItem)
			{
				SetSelectedItem(newItem);
			}

			return newItem;
		}

		public void RemoveSingleCategoryItem(CategoryItem item)
		{
			// The index is captured before ReturnToPool so a neighbouring item can be chosen once
			// the removed one is gone from items.
			int i = items.IndexOf(item);
			item.ReturnToPool();

			if (items.Count == 0)
			{
				SetSelectedItem(null);
			}
			else
			{
				// Clamps to the new last index. For example, removing index 2 of three items
				// leaves two, so items[1] is selected. Removing index 1 selects whichever item
				// moved into index 1.
				int k = items.Count - 1;
				if (i > k)
				{
					i = k;
				}

				SetSelectedItem(items[i]);
			}

			// UI refresh happens only while the canvas menu is showing. Otherwise the new
			// selection just waits for the next time it is shown.
			if (canvasMenu.IsActive)
			{
				canvasMenu.leftPanel.UpdateMenuItemAppearances();
				canvasMenu.UpdateRightPanelAndButtons();
				canvasMenu.MakeCurrentMenuItemShowSelectedBorder(forceAnimatedBorder:true);
			}
		}

		public void ClearItems()
		{
			selectedItem = null;
			// The loop ends only when ReturnToPool takes the item out of items. It empties from
			// the back so no elements shift.
			while (items.Count > 0)
			{
				items[items.Count - 1].ReturnToPool();
			}
			selectedItem = null;
		}
		#endregion

		#region Item Selection
		/// <summary>
		/// Walks forward with wraparound, skipping items whose ShowOnCanvasMenu is false, and stops
		/// on reaching the start index. If no other item is visible, the current one stays
		/// selected. Example: four items, index 3 selected, item 0 hidden: k goes 4→0 (hidden),
		/// then 1, so items[1] is selected.
		/// </summary>
		public void SelectNextItem(out bool selectedSomething)
		{
			if (items.Count == 0)
			{
				SetSelectedItem(null);
				canvasMenu.UpdateRightPanelAndButtons();
				selectedSomething = false;
			}
			else
			{
				int i = items.IndexOf(selectedItem);
				int k = i + 1;
				while(true)
				{
					if(k >= items.Count)
					{
						k = 0;
					}

					if(k == i || items[k].ShowOnCanvasMenu)
					{
						break;
					}

					k++;
				}

				CategoryItem newSelectedItem = items[k];
				SetSelectedItem(newSelectedItem);
				canvasMenu.UpdateRightPanelAndButtons();
				selectedSomething = true;
			}
		}

		/// <summary>
		/// Mirrors SelectNextItem backwards. From index 0, k wraps to the last index first.
		/// </summary>
		public void SelectPreviousItem(out bool selectedSomething)
		{
			if (items.Count == 0)
			{
				SetSelectedItem(null);
				canvasMenu.UpdateRightPanelAndButtons();
				selectedSomething = false;
			}
			else
			{
				int i = items.IndexOf(selectedItem);
				int k = i - 1;
				while (true)
				{
					if (k < 0)
					{
						k = items.Count - 1;
					}

					if (k == i || items[k].ShowOnCanvasMenu)
					{
						break;
					}

					k--;
				}

				CategoryItem newSelectedItem = items[k];
				SetSelectedItem(newSelectedItem);
				canvasMenu.UpdateRightPanelAndButtons();
				selectedSomething = true;
			}
		}

		/// <summary>
		/// Only stores the reference. Callers such as the selection and removal methods refresh the
		/// canvas menu themselves.
		/// </summary>
		public void SetSelectedItem(CategoryItem newItem)
		{
			if(newItem != selectedItem)
			{
				selectedItem = newItem;
			}
		}
		#endregion

		#region Network
		protected void Network_CreateCategoryItem_GameName(CategoryItemGroup newItemGroup)
		{
			LanguageString aLanguageString = db.GetLanguageString("Network_GameName");
			// The same LanguageString is passed twice, and the prompt edits
			// network.customString_gameName in place.
			CreateCategoryItem("game name", new Action_PromptPlayerToEditCustomString(network.customString_gameName, aLanguageString, db.GetLanguageString("Network_EditGameName"), aLanguageString, null)).itemGroup = newItemGroup;
		}

		protected void Network_CreateCategoryItem_Password(CategoryItemGroup newItemGroup)
		{
			LanguageString aLanguageString = db.GetLanguageString("Network_Password");
			// Same as the game-name helper, but it edits the create-game password string.
			CreateCategoryItem("password", new Action_PromptPlayerToEditCustomString(network.customString_createGame_password, aLanguageString, db.GetLanguageString("Network_EditPassword"), aLanguageString, null)).itemGroup = newItemGroup;
		}
		#endregion

		#region Input
		protected void Input_CreateKeyboardAndMouseItemsForPlayer(Player newPlayer)
		{
			// With more than one human player, each player's items go into that player's own
			// group. Otherwise they share the keyboard-and-mouse group.
			CategoryItemGroup newItemGroup = game.TotalHumanPlayers > 1 ? newPlayer.CategoryItemGroupForSpecificInputCategory : db.categoryItemGroup_keyboardAndMouse;

			Category_KeyboardProfile_ViewEdit aCategory = (Category_KeyboardProfile_ViewEdit)game.GetCategory(CategoryID.KeyboardProfile_ViewEdit);
			// The player is written onto the category object that GetCategory returns, so the
			// view-edit screen shows this player's keyboard profile.
			aCategory.player = newPlayer;
			CategoryItem item = CreateCategoryItem("keyboard controls", new Action_ActivateCategory(aCategory));
			item.itemGroup = newItemGroup;

			Category aCategory2 = game.GetCategory(CategoryID.Mouse);
			item = CreateCategoryItem("mouse", new Action_ActivateCategory(aCategory2));
			item.itemGroup = newItemGroup;
		}

		protected void Input_CreateControllerItemsForPlayer(Player newPlayer, bool showControllerInfo, bool showControllerModule, bool showControllerVibration)
		{
			if(showControllerInfo)
			{
				Input_CreateControllerInfoItem();
			}

			CategoryItemGroup newItemGroup = game.TotalHumanPlayers > 1 ? newPlayer.CategoryItemGroupForSpecificInputCategory : db.categoryItemGroup_controller;

			Category_ControllerProfile_ViewEdit aCategory = (Category_ControllerProfile_ViewEdit)game.GetCategory(CategoryID.ControllerProfile_ViewEdit);
			// A player without an InputDevice falls back to game.systemPlayer. The vibration
			// toggle below then uses that resolved player's controllerProfile.
			aCategory.player = newPlayer.InputDevice ? newPlayer : game.systemPlayer;
			CategoryItem item = CreateCategoryItem("controller rebinding", new Action_ActivateCategory(aCategory));
			item.itemGroup = newItemGroup;

			if (showControllerModule)
			{
				Input_CreateControllerInputModuleItem(newItemGroup);
			}

			if(showControllerVibration)
			{
				item = CreateCategoryItem("vibrate", new Action_ToggleControllerProfileVibration(aCategory.player.controllerProfile));
				item.itemGroup = newItemGroup;
			}
		}

		protected void Input_CreateControllerInfoItem()
		{
			CategoryItem controllerInfo = CreateCategoryItem("controller info", new Action_ViewControllerInfo());
			// With several human players, controller info sits under the devices group rather than
			// the controller group.
			controllerInfo.itemGroup = game.TotalHumanPlayers > 1 ? db.categoryItemGroup_devices : db.categoryItemGroup_controller;
		}

		protected void Input_CreateControllerInputModuleItem(CategoryItemGroup itemGroup)
		{
			Option_ControllerInputModule aInputModuleOption = game.option_controllerInputModule;
			// The item is added only when the platform supports the option and there is more than
			// one module to choose from.
			if(aInputModuleOption.WorksOnCurrentPlatform && aInputModuleOption.TotalInputModules > 1)
			{
				CreateCategoryItem(CategoryID.ControllerInputModules, itemGroup);
			}
		}
		#endregion
	}
}
