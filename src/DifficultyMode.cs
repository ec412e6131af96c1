/*
 * Describes a difficulty mode set up in the inspector and builds its right-panel text from its
 * lives settings.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
	public class DifficultyMode : TallowBehaviour
	{
		[Header("Difficulty Mode")]
		public DifficultyModeID id;
		public LanguageString languageString_name;
		public bool unlimitedLives;
		public byte startingLives;
		public bool canGainLives;

		public string LocalisedName {
			get { return languageString_name.LocalisedString; }
		}

		public string Name
		{
			get { return LocalisedName; }
		}

		/// <summary>
		/// The sentences are added one after another. For example, limited lives with startingLives
		/// 3 gives the name plus the starting-lives sentence with 3 put in. No unlimited lives, 0
		/// starting lives and no life gain gives the permadeath sentence instead.
		/// </summary>
		public string RightPanelDescription
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();

				stringBuilder.Add(CanvasMenu.WrapStringAsLargeAndYellow(LocalisedName));

				if (this.unlimitedLives)
				{
					stringBuilder.AddDoubleNewLine();
					stringBuilder.Add(CanvasMenu.WrapAsBrownDescription(GetString("DifficultyMode_UnlimitedLivesSentence")));
				}


				if (this.startingLives > 0)
				{
					stringBuilder.AddDoubleNewLine();
					stringBuilder.Add(CanvasMenu.WrapAsBrownDescription(GetString("DifficultyMode_StartingLivesSentence")));
					// Replace acts on the whole builder, so any "[number]" already in the name
					// would also be replaced.
					stringBuilder.Replace("[number]", this.startingLives);
				}

				if (!this.unlimitedLives && this.startingLives <= 0 && !this.canGainLives)
				{
					stringBuilder.AddDoubleNewLine();
					stringBuilder.Add(CanvasMenu.WrapAsBrownDescription(GetString("DifficultyMode_PermadeathSentence")));
				}

				return stringBuilder.ToString();
			}
		}

	}
}
