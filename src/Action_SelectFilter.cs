/*
 * Context-menu action that makes one filter current in its parent filter group, refreshes and
 * animates the owning menu filter when the choice changed, then closes the context menu.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_SelectFilter : Action
	{
		Filter filter;



		public Action_SelectFilter(Filter newFilter)
		{
			filter = newFilter;
		}



		public override string Title
		{
			get
			{
				return filter.Name;
			}
		}

		public override string ConfirmText
		{
			get
			{
				return GetString("COMMON_Select");
			}
		}



		public override void ExecuteAction()
		{
			FilterGroup filterGroup = filter.parentFilterGroup;

			if (filterGroup.CurrentFilter != filter)
			{
				filterGroup.CurrentFilter = filter;

				filterGroup.parentMenuFilter.SetFilterGroup(filterGroup, filterGroup.parentMenuFilter.parentCategory);

				filterGroup.parentMenuFilter.AnimateMenuFilter();
			}

			// The context menu is hidden even when the already-current filter is picked again.
			game.contextMenu.HideContextMenu();
		}
	}
}
