using UnityEngine;

namespace Tallowmere2
{
	//
	// This Filter system is just to give players a hint about which achievements they have or have not yet unlocked,
	// and to experiment with other categories in the future.
	// 
	// (It also allows for a way to see the leaderboards based on regular game mode,
	// permadeath, speed room runs, room attacks, ANY game mode, etc)
	//
	// Basically the Category can have a number of Filters applied to get a particular set of results.
	public class FilterGroup : TallowClass
	{
		// If changing this array, beware that the Achievements filter
		// group assumes that index 0 is set to "Any".
		LanguageString languageString_legend;
		public Filter[] filters;
		public FilterGroupType groupType;
		// Note: If this var is changed from 0, beware that the Achievements filter
		// group assumes that index 0 is set to "any".
		private Filter currentFilter;
		[Header("Assigned @ Runtime")]
		public CanvasMenuFilter parentMenuFilter;

		/// <summary>
		/// The first assignment while no filter is set does not trigger a refresh; setting the same
		/// filter again is also ignored.
		/// </summary>
		public Filter CurrentFilter {
			get { return currentFilter; }
			set
			{
				if (currentFilter == null)
				{
					currentFilter = value;
					return;
				}
				if (currentFilter == value)
				{
					return;
				}
				currentFilter = value;
				OnCurrentFilterChanged();
			}
		}

		/// <summary>
		/// Refetches leaderboard entries or rebuilds the achievement list to match the new filter;
		/// any other group type only logs an error.
		/// </summary>
		private void OnCurrentFilterChanged()
		{
			switch (this.groupType)
			{
				case FilterGroupType.Leaderboards:
					platform.leaderboardEntryFetcher.FetchEntriesForNewLeaderboard(game.category_leaderboards.LeaderboardFromFilters);
					break;
				case FilterGroupType.Achievements:
					Category_Achievements achievementCategory = game.AchievementCategory;
					achievementCategory.RebuildItems();
					canvasMenu.SetCategoryAndUpdateAppearance(achievementCategory, forceRebuildMenuItems: true);
					break;
				default:
					Debug.LogError("ERROR: FilterGroup.OnCurrentFilterChanged does not have case for FilterGroupType " + this.groupType);
					break;
			}
		}

		/// <summary>
		/// filters must hold at least one entry; index 0 becomes the starting filter without firing
		/// a change.
		/// </summary>
		public FilterGroup(LanguageString newLanguageString_legend, Filter[] newFilters, FilterGroupType newGroupType)
		{
			languageString_legend = newLanguageString_legend;
			filters = newFilters;
			groupType = newGroupType;
			currentFilter = filters[0];
			
			foreach (Filter filter in filters)
            {
				filter.parentFilterGroup = this;
            }
		}

		public string Legend
		{
			get { return languageString_legend.LocalisedString; }
		}
	}
}
