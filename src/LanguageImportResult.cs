/*
 * Byte language import results; the default 0 is ImportedOkay.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LanguageImportResult : byte
	{
		ImportedOkay,
		ListCountMismatch,
	}
}
