/*
 * Turns a file operation result into display text: the storage-changed error gets a Database
 * string fetched by key, and any other value its enum name.
 */
namespace Tallowmere2
{
	public static class FileSystemOperationResult_ExtensionMethods
	{
		public static string ToSentence(this FileSystemOperationResult operationResult)
		{
			if (operationResult == FileSystemOperationResult.Error_StorageTypeHasChangedThisSession)
			{
				return Database.Global._GetString("Steam_SteamCloudHasBeenToggledThisSession");
			}
			else
			{
				return operationResult.ToString();
			}
		}
	}
}
