/*
 * Radio-button menu item for one language. Its title is the native name, its description adds a
 * grey translator credit, and applying it switches and saves the language unless this version
 * disables language changes.
 */
using System;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class Action_SetLanguage : Action
	{
		public Language language;



		public Action_SetLanguage(Language newLanguage)
		{
			language = newLanguage;
		}



		public override bool ShowRadioButton
		{
			get
			{
				return true;
			}
		}

		public override bool IsSelectedForRadioButton
		{
			get
			{
				return game.CurrentLanguage == language;
			}
		}



		public override string Title
		{
			get
			{
				return language.nativeName;
			}
		}

		public override string Description
		{
			get
			{
				StringBuilder output = New.StringBuilder(language.nativeString_setLanguageToNativeName);

				string[] translators = language.Translators;
				// Credits are added only when translators are listed: one name follows on the same
				// line, and several go one per line with bullets.
				if (Has.Length(translators))
				{
					StringBuilder addThis = new StringBuilder();
					addThis.AddDoubleNewLine().Add(language.NativeString_TranslatedBy);

					if (translators.Length == 1)
						addThis.Add(language.singleSpace).Add(translators[0]);
					else
					{
						foreach (string translator in translators)
							addThis.AddNewLine().Add(language.spaceBulletSpace).Add(translator);
					}

					output.Add(addThis.ToString().WrapAsGrey());
				}

				return output.ToString();
			}
		}

		public override string ConfirmText
		{
			get
			{
				return language.nativeString_apply;
			}
		}



		public override bool DimConfirmButton
		{
			get
			{
				// Apply is dimmed for the language already in use.
				return game.CurrentLanguage == language;
			}
		}



		public override void ExecuteAction()
		{
			// When the version disallows language changes, a fixed English alert is shown and the
			// language stays as it is.
			if (!app.version.versionStruct.allowChangingLanguage)
			{
				string title = "Not Enabled";
				string message = "Changing the language is not currently enabled for this version.";
				Alert.ShowSimpleAlert(title, message);
				return;
			}

			bool saveToDisk = true;
			game.SetLanguage(language, saveToDisk);
		}
	}
}
