/*
 * Byte file operation results; the default 0 reads as Success.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FileSystemOperationResult : byte
	{
		Success,
		Error_StorageTypeHasChangedThisSession,
	}
}
