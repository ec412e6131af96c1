/*
 * Pairs a Unity key with a language string whose localised text names that key.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CustomKeyCode : MonoBehaviour
	{
		[Header("Custom KeyCode")]
		public KeyCode keyCode;
		public LanguageString languageString_name;

		public string LocalisedName
		{
			get
			{
				return languageString_name.LocalisedString;
			}
		}
	}
}
