/*
 * Inspector data grouping a glyph ID with its sprite, localised name and spaces byte.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class InputDeviceGlyphProfile : MonoBehaviour
	{
		[Header("Input Device Glyph Profile")]
		public InputDeviceGlyphID id;
		public LanguageString languageString_name;
		public Sprite sprite;
		public byte spaces;
	}
}
