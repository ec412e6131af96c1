/*
 * Queues file writes, reads and deletes and hands them to subclass hooks, with at most one
 * operation of each kind in flight. The public Begin methods add an entry to a list, enable the
 * component and call Update at once. Update takes the head of the first list whose slot is free,
 * checking writes, then reads, then deletes. It records that entry in the matching fileBeing
 * field, calls the _Begin hook, and starts at most one operation per call. A subclass must call
 * the matching OnFinished method when the work ends, which removes the entry and frees the slot.
 * Once every list and slot is empty, Update marks startup loading as done and disables the
 * component.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Tallowmere2 {
	public class AsyncFileManager : TallowBehaviour {

		// ==== Nested Classes ==== //
		
		protected class FileToRead {
			
			public string filenameWithExtension;
			public FileType fileType;
			
			public FileToRead(string newFilenameWithExtension, FileType newFileType) {
				filenameWithExtension = newFilenameWithExtension;
				fileType = newFileType;
			}
			
			/// <summary>
			/// Drops the extension and any folder part, so "saves/slot1.dat" gives "slot1".
			/// </summary>
			public string FilenameSansExtension {
				get {
					return Path.GetFileNameWithoutExtension(filenameWithExtension);
				}
			}
		}
		
		
		// ==== Settings ==== //
		
		[Header("Usage State")]
		public UsageState usageState;

		
		// ==== Operations ==== //
		
		protected List<File> filesToWrite = new List<File>();
		/// <summary>
		/// An entry stays in its list while it is processed, so index 0 is the current item until
		/// its OnFinished call removes it; HasThingsQueued therefore counts in-flight work too.
		/// </summary>
		protected List<FileToRead> filesToRead = new List<FileToRead>();
		protected List<File> filesToDelete = new List<File>();

		/// <summary>
		/// Non-null from the moment Update starts a write until OnFinishedWritingFile; while it is
		/// set, no other write starts.
		/// </summary>
		protected File fileBeingWritten;
		protected FileToRead fileBeingRead;
		protected File fileBeingDeleted;

		
		// ==== Assigned @ Runtime ==== //
		
		[Header("Assigned @ Runtime")]
		bool hasFinishedLoadingFilesForStartup;

		
		// ==== Properties ==== //
		
		public virtual bool UsageStateHasChangedThisSession {
			get {
				return false;
			}
		}

		/// <summary>
		/// Becomes true the first time Update finds every list and slot empty, and nothing here
		/// sets it back.
		/// </summary>
		public bool HasFinishedLoadingFilesForStartup {
			get {
				return hasFinishedLoadingFilesForStartup;
			}
		}
		
		public bool HasThingsQueued {
			get {
				return filesToWrite.Count > 0 || filesToRead.Count > 0 || filesToDelete.Count > 0;
			}
		}
		
		public string DebugInfo {
			get {
				return
					$"\nenabled: {enabled}" +
					$"\nfilesToWrite.Count: {filesToWrite.Count}" +
					$"\nfilesToRead.Count: {filesToRead.Count}" +
					$"\nfilesToDelete.Count: {filesToDelete.Count}" +
					$"\nfileBeingWritten: {(fileBeingWritten == null ? "null" : fileBeingWritten.NameWithExtension)}" +
					$"\nfileBeingRead: {(fileBeingRead == null ? "null" : fileBeingRead.filenameWithExtension)}" +
					$"\nfileBeingDeleted: {(fileBeingDeleted == null ? "null" : fileBeingDeleted.NameWithExtension)}";
			}
		}

		
		// ======== Platform-Specific Hooks ======== //
		
		public virtual void OnPlatformBecameHookedAndReady() {
			// Intentionally blank
		}
		
		
		// ======== General methods ======== //
		
		public void BeginWriting(File file) {
			// Only writes are checked for duplicates; reads and deletes can be queued twice.
			if (filesToWrite.Contains(file)) {
				return;
			}
			
			filesToWrite.Add(file);
			
			this.EnableBehaviourIfNeeded();
			// Calling Update here starts the operation immediately if its slot is free, instead of
			// waiting for the next frame.
			Update();
		}

		public void BeginReading(string filenameWithExtension, FileType fileType) {
			// A file the subclass cannot find is skipped silently. The base FileExists always
			// answers false, so only an overriding subclass can queue reads.
			bool fileExists = FileExists(filenameWithExtension);
			if (!fileExists) {
				return;
			}
			
			var fileToRead = new FileToRead(filenameWithExtension, fileType);
			filesToRead.Add(fileToRead);
			
			this.EnableBehaviourIfNeeded();
			Update();
		}
		
		protected virtual bool FileExists(string filenameWithExtension) {
			Debug.LogError($"ERROR: AsyncFileManager.FileExists has not been overridden for {gameObject.name}");
			return false;
		}

		public void BeginDeleting(File file) {
			filesToDelete.Add(file);
			
			this.EnableBehaviourIfNeeded();
			Update();
		}

		protected virtual void _BeginWriting() {
			Debug.LogError($"ERROR: {gameObject.name} -- _BeginWriting has not been overridden");
		}

		protected virtual void _BeginReading() {
			Debug.LogError($"ERROR: {gameObject.name} -- _BeginReading has not been overridden");
		}

		protected virtual void _BeginDeleting() {
			Debug.LogError($"ERROR: {gameObject.name} -- _BeginDeleting has not been overridden");
		}

		protected void OnFinishedWritingFile() {
			filesToWrite.Remove(fileBeingWritten);
			fileBeingWritten = null;
		}

		protected void OnFinishedReadingFile() {
			filesToRead.Remove(fileBeingRead);
			fileBeingRead = null;
		}

		protected void OnFinishedDeletingFile() {
			filesToDelete.Remove(fileBeingDeleted);
			fileBeingDeleted = null;
		}

		public void Update() {
			if (filesToWrite.Count > 0 && fileBeingWritten == null) {
				fileBeingWritten = filesToWrite[0];
				_BeginWriting();
				// Returning here means a read or delete can only start on a later call, even if
				// its slot is free.
				return;
			}

			if (filesToRead.Count > 0 && fileBeingRead == null) {
				fileBeingRead = filesToRead[0];
				_BeginReading();
				return;
			}
			
			if (filesToDelete.Count > 0 && fileBeingDeleted == null) {
				fileBeingDeleted = filesToDelete[0];
				_BeginDeleting();
				return;
			}

			if (
				filesToWrite.Count == 0 && fileBeingWritten == null &&
				filesToRead.Count == 0 && fileBeingRead == null &&
				filesToDelete.Count == 0 && fileBeingDeleted == null
			) {
				if (!hasFinishedLoadingFilesForStartup) {
					hasFinishedLoadingFilesForStartup = true;
					Debug.Log($"{gameObject.name}: Total files loaded: {app.fileSystem.TotalFiles}");
				}
				this.DisableBehaviourIfNeeded();
			}
		}
	}
}
