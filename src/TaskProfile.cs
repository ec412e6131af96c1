using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Inspector-assigned texts and sprites for one task (achievement). The database indexes these
	/// by taskID.
	/// </summary>
	public class TaskProfile : TallowBehaviour
	{
		[Header("Task Profile")]
		public TaskID taskID;
		public LanguageString languageString_name;
		public LanguageString languageString_preEarnedDescription;
		public LanguageString languageString_postEarnedDescription;
		public LanguageString languageString_preEarnedSubtitle;
		public LanguageString languageString_postEarnedSubtitle;
		public Sprite sprite_preEarned;
		public Sprite sprite_postEarned;

		[Header("Category")]
		public CategoryItemGroup categoryItemGroup;
		/// <summary>
		/// Optional; when empty, the category item group's name is shown instead.
		/// </summary>
		public LanguageString languageString_singularCategory;

		public string Name
		{
			get { return languageString_name.LocalisedString; }
		}

		public string PreEarnedDescription
		{
			get { return languageString_preEarnedDescription.LocalisedString; }
		}

		public string PostEarnedDescription
		{
			get { return languageString_postEarnedDescription.LocalisedString; }
		}

		public string PreEarnedSubtitle
		{
			get { return languageString_preEarnedSubtitle.LocalisedString; }
		}

		public string PostEarnedSubtitle
		{
			get { return languageString_postEarnedSubtitle.LocalisedString; }
		}
	}
}
