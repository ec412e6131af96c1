/*
 * Byte language import modes; default 0 is SettingNonEnglishStrings.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LanguageImportMode : byte
	{
		SettingNonEnglishStrings,
		VerifyingNonEnglishStrings,
	}
}
