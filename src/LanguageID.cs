/*
 * Byte language identifiers; Null is 0, English 1, PTBR 13.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LanguageID : byte
	{
		Null,

		English,
		Spanish,
		French,
		Polish,
		Japanese,
		ChineseSimplified,
		German,
		Russian,
		Italian,
		Korean,
		Turkish,
		Finnish,
		PTBR,
    }
}
