namespace CloudOnce.Internal {
	/// <summary>
	/// Connected and ServerChange are the zero values, which unset fields of these types hold.
	/// </summary>
	public enum InternetConnectionStatus { Connected, Disconnected, Unstable }
	public enum KvStoreChangeReason { ServerChange, InitialSyncChange, QuotaViolationChange, AccountChange }
}
namespace CloudOnce.Internal.Providers {
    /// <summary>
    /// Only ResetVariable and DeleteVariable act on one key, and only they return a bool result.
    /// </summary>
    public interface ICloudStorageProvider
	{
		/// <summary>
		/// Saves all data.
		/// </summary>
		void Save();

		/// <summary>
		/// Loads all data.
		/// </summary>
		void Load();

		/// <summary>
		/// Synchronizes the storage.
		/// </summary>
		void Synchronize();

		/// <summary>
		/// Resets the data with the given key.
		/// </summary>
		/// <param name="key">Key of the variable.</param>
		bool ResetVariable(string key);

		/// <summary>
		/// Deletes data with the given key.
		/// </summary>
		/// <param name="key">Key of the variable.</param>
		bool DeleteVariable(string key);

		/// <summary>
		/// Clears all variables that are present in storage, but not referenced from game.
		/// </summary>
		string[] ClearUnusedVariables();

		/// <summary>
		/// Clears the whole data.
		/// </summary>
		void DeleteAll();
	}
}
