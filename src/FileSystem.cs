/*
 * Keeps an in-memory map of saved-game, options and account files keyed by name without extension,
 * and routes loading, writing and deleting to one of three backends: an async cloud file manager,
 * a custom platform file manager, or direct disk IO under the platform savefile directory. Once
 * the storage type has changed during the session, loading, adding and deleting are refused, and
 * startup loading reports as finished. AddOrReplaceFile is the only way into the map, and with its
 * commit flag it writes through CommitFile to the active backend. Saved games use slot IDs 1 to
 * MaxSavedGames, named from "SavedGame." and the slot ID string.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
public class FileSystem : TallowBehaviour
{
	/// <summary>
	/// Slot IDs run from 1 to this value; GetNextBestGameStructSavefileID returns 255 when all
	/// slots are taken.
	/// </summary>
	public const byte MaxSavedGames = 50;

	/// <summary>
	/// Sorted by key, so SavedGameFiles, OptionsFile and AccountFile enumerate in name order.
	/// </summary>
	private SortedDictionary<string, File> files = new SortedDictionary<string, File>(); // Stores savefiles, options, and account.
	public int TotalFiles { get => files.Count; }
	private bool hasFinishedLoadingFilesForStartup;
	/// <summary>
	/// The async and custom backends track their own completion; the private flag here is only set
	/// on the direct-disk path and on the storage-changed early exit.
	/// </summary>
	public bool HasFinishedLoadingFilesForStartup
	{
		get
		{
			if (platform.StorageTypeHasChangedThisSession)
			{
				return true; // Don't bother -- we can't load or save. Just skip.
			}
			else if (platform.UsesAsyncFileManager)
			{
				return platform.asyncFileManager.HasFinishedLoadingFilesForStartup;
			}
			else if (platform.UsesCustomFileManager)
			{
				return platform.customFileManager.HasFinishedLoadingFilesForStartup;
			}
			else
			{
				return hasFinishedLoadingFilesForStartup;
			}
		}
	}

	public static string SavefileDirectory { get => App.Global.currentPlatform.SavefileDirectory; }

	public void LoadFilesFromDiskOrCloud()
	{
		if (platform.StorageTypeHasChangedThisSession)
		{
			Debug.LogWarning("WARNING: FileSystem.LoadFilesFromDiskOrCloud: platform.StorageTypeHasChangedThisSession is true -- this not allowed.");
			hasFinishedLoadingFilesForStartup = true; // Don't bother -- we can't load or save. Just skip.
			return;
		}

		// Marks the load menu dirty so its list is rebuilt from the reloaded files.
		game.category_play_load.isDirty = true;

		// Any files already in the map are dropped before reloading.
		files.Clear();

		if (platform.UsesAsyncFileManager)
		{
			game.titleScreen.SetCloudStorageStatus(true);
			Debug.Log("FILESYSTEM: Steam Cloud is enabled.");

			AsyncFileManager asyncFileManager = platform.asyncFileManager;
			Debug.Log("FILESYSTEM: Begin loading files using " + asyncFileManager.gameObject.name + "...");

			// Saved Games
			StringBuilder filename = new StringBuilder();
			// Queues a read for every possible slot, 1 through 50, whether or not that save
			// exists, plus options and account; completion is reported by the async manager.
			for (byte i = 1; i <= MaxSavedGames; i++)
			{
				string wholeFilename = filename.Clear().Add("SavedGame.").Add(GameStruct.GetSavefileIDAsString(i)).Add(".t2").ToString();
				asyncFileManager.BeginReading(wholeFilename, FileType.SavedGame);
			}

			// Options
			asyncFileManager.BeginReading("Options.t2", FileType.Options);

			// Account
			asyncFileManager.BeginReading("Account.t2", FileType.Account);

			// It's possible that everything already downloaded from cloud and finished in a single run through of AsyncFileManager.Update(). In that case, finish things out here.
			if ( ! asyncFileManager.HasThingsQueued)
			{
				asyncFileManager.Update();
			}
		}
		else if (platform.UsesCustomFileManager)
		{
			platform.customFileManager.LoadFiles();
		}
		else
		{
			game.titleScreen.SetCloudStorageStatus(false);
			Debug.Log("FILESYSTEM: Steam Cloud is disabled.");

			string path = SavefileDirectory;
			Debug.Log("FILESYSTEM: Loading files from: " + path);

			string fileExtensionPattern = "*.t2";

			string[] wholeFilenames = Directory.GetFiles(path, fileExtensionPattern);
			bool isCloudStorage = false;
			byte[] bytes;
			File fileReference;
			string filenameSansExtension;
			FileType fileType;
			FileSystemOperationResult operationResult;

			foreach (string wholeFilename in wholeFilenames)
			{
				filenameSansExtension = Path.GetFileNameWithoutExtension(wholeFilename);

				if ( ! Has.Length(filenameSansExtension)) // Always make sure the filename isn't null. If it is, we'll get a data error -- this can be caused by badly-configured .gitignore or similar errors.
				{
					continue;
				}

				fileType = File.GetFileTypeFromFilenameSansExtension(filenameSansExtension);
				if (fileType == FileType.Null)
				{
					Debug.LogWarning("WARNING: FileType is Null for file " + filenameSansExtension);
					continue;
				}

				// An IO exception here propagates out of the loop, leaving
				// hasFinishedLoadingFilesForStartup false.
				bytes = System.IO.File.ReadAllBytes(wholeFilename);
				fileReference = new File(filenameSansExtension, fileType, bytes);
				// isCloudStorage is false and is passed as the commitFile argument, so loading
				// never writes the file back.
				AddOrReplaceFile(fileReference, isCloudStorage, out operationResult);

				Debug.Log("FileSystem: Finished reading file: " + fileReference.NameWithExtension);
			}

			// Set only after every matching file has been read, because this path runs
			// synchronously.
			hasFinishedLoadingFilesForStartup = true;
			Debug.Log("FileSystem: Total files loaded: " + TotalFiles);
		}
	}

	public void DeleteFile(File file)
	{
		if (file == null)
		{
			Debug.LogWarning("WARNING: FileSystem.DeleteFile: file is null");
			return;
		}

		if (platform.StorageTypeHasChangedThisSession)
		{
			Debug.LogWarning("WARNING: FileSystem.DeleteFile: platform.StorageTypeHasChangedThisSession is true -- this is not allowed.");
			return;
		}

		if ( ! files.ContainsKey(file.NameSansExtension))
		{
			Debug.LogWarning("WARNING: FileSystem.DeleteFile -- File not found for filenameSansExtension " + file.NameSansExtension);
			return;
		}

		if (file.IsSavedGame)
		{
			game.category_play_load.isDirty = true;
		}
		// The map entry is removed before the backend call, so it is gone even if the disk file
		// turns out to be missing below.
		files.Remove(file.NameSansExtension);

		if (platform.UsesAsyncFileManager)
		{
			// The AsyncFileManager removes these on the front stage. We need to return so we skip the code below.
			platform.asyncFileManager.BeginDeleting(file);
			return;
		}
		else if (platform.UsesCustomFileManager)
		{
			platform.customFileManager.DeleteFile(file);
		}
		else
		{
			string filePath = GetFullPathAndFilenameForFile(file);
			if (System.IO.File.Exists(filePath))
			{
				System.IO.File.Delete(filePath);
			}
			else
			{
				Debug.LogError("ERROR: File.Exists is false for path: " + filePath);
			}
		}
	}

	// The return is only used to inform the player if something went wrong with AccountFile / OptionsFile saving / loading.
	public File AddOrReplaceFile(File newFile, bool commitFile, out FileSystemOperationResult operationResult)
	{
		// Defaults to Success; only the storage-changed case reports an error.
		operationResult = FileSystemOperationResult.Success;

		if (platform.StorageTypeHasChangedThisSession)
		{
			Debug.LogWarning("WARNING: FileSystem.AddOrReplaceFile: platform.StorageTypeHasChangedThisSession is true -- this is not allowed.");
			operationResult = FileSystemOperationResult.Error_StorageTypeHasChangedThisSession;
			return null;
		}

		if (newFile.IsSavedGame)
		{
			game.category_play_load.isDirty = true;
		}

		string nameWithoutExtension = newFile.NameSansExtension;
		File existingFile;
		if (files.ContainsKey(nameWithoutExtension))
		{
			// For an existing name, the new bytes are copied onto the stored File object and that
			// object is returned; newFile itself is not stored, so references already held to the
			// existing File see the new bytes.
			existingFile = files[nameWithoutExtension];
			existingFile.bytes = newFile.bytes;

			if (commitFile)
			{
				CommitFile(existingFile);
			}

			return existingFile;
		}
		else
		{
			files.Add(nameWithoutExtension, newFile);

			if (commitFile)
			{
				CommitFile(newFile);
			}

			return newFile;
		}
	}

	/// <summary>
	/// Each backend receives the same File; the disk path writes synchronously and overwrites any
	/// existing file at that path.
	/// </summary>
	private void CommitFile(File file)
	{
		if (platform.UsesAsyncFileManager)
		{
			platform.asyncFileManager.BeginWriting(file);
		}
		else if (platform.UsesCustomFileManager)
		{
			platform.customFileManager.WriteFile(file);
		}
		else
		{
			System.IO.File.WriteAllBytes(GetFullPathAndFilenameForFile(file), file.bytes);
		}
	}

	public List<File> SavedGameFiles
	{
		get
		{
			// Builds a new list on each access, in key order.
			List<File> savedGameFiles = new List<File>();
			foreach (KeyValuePair<string, File> fp in files)
			{
				File f = fp.Value;
				if (f.fileType == FileType.SavedGame)
				{
					savedGameFiles.Add(f);
				}
			}
			return savedGameFiles;
		}
	}

	public File OptionsFile
	{
		get
		{
			// Returns the first options file in key order, or null if none is loaded; AccountFile
			// below works the same way for the account type.
			foreach (KeyValuePair<string, File> fp in files)
			{
				File f = fp.Value;
				if (f.fileType == FileType.Options)
				{
					return f;
				}
			}
			return null;
		}
	}

	public File AccountFile
	{
		get
		{
			foreach (KeyValuePair<string, File> fp in files)
			{
				File f = fp.Value;
				if (f.fileType == FileType.Account)
				{
					return f;
				}
			}
			return null;
		}
	}

	private string GetFullPathAndFilenameForFile(File file)
	{
		// The directory string is joined to the filename with no separator added, so it must
		// already end with one.
		return New.StringBuilder(platform.SavefileDirectory).Add(file.NameWithExtension).ToString();
	}

	/// <summary>
	/// Returns the lowest slot whose name, without extension, is not a key in the map; for example,
	/// with slots 1 and 2 taken and 3 free it returns 3. When all 50 are taken it logs an error and
	/// returns 255.
	/// </summary>
	public byte GetNextBestGameStructSavefileID()
	{
		StringBuilder filename = new StringBuilder();
		for (byte i = 1; i <= MaxSavedGames; i++)
		{
			string checkName = filename.Clear().Add("SavedGame.").Add(GameStruct.GetSavefileIDAsString(i)).ToString();
			if ( ! files.ContainsKey(checkName))
			{
				return i;
			}
		}

		Debug.LogError("ERROR: Maximum limit of " + MaxSavedGames + " SavedGames has been exceeded.");
		return 255;
	}
}}
