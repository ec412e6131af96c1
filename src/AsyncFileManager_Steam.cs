/*
 * Implements the file queue on Steam Remote Storage. Writes and reads are issued as asynchronous
 * Steam calls whose completions arrive through CallResult callbacks, while existence checks and
 * deletes run synchronously. OnPlatformBecameHookedAndReady has to run before any write or read
 * starts, because the hooks bind each call handle to the CallResult objects it creates. Every
 * completion path, successful or not, ends with the base finish call. A failed file is therefore
 * logged and dropped rather than retried, and the next queued item can start. Bytes that are read
 * successfully become a File merged into app.fileSystem.
 */
using UnityEngine;
using Steamworks;

namespace Tallowmere2 {
	public class AsyncFileManager_Steam : AsyncFileManager {
		
		/// <summary>
		/// Set binds this to a single pending call, which matches the base queue keeping only one
		/// write in flight.
		/// </summary>
		private CallResult<RemoteStorageFileWriteAsyncComplete_t> asyncWriteResult;
		private CallResult<RemoteStorageFileReadAsyncComplete_t> asyncReadResult;
		
		private SteamAPICall_t fileReadAsyncHandle;
		
		
		// ==== Platform-Specific Hooks ==== //
		
		public override void OnPlatformBecameHookedAndReady() {
			asyncWriteResult = CallResult<RemoteStorageFileWriteAsyncComplete_t>.Create(OnAsyncWriteFinished);
			asyncReadResult = CallResult<RemoteStorageFileReadAsyncComplete_t>.Create(OnAsyncReadFinished);
			Debug.Log($"STEAM CLOUD: Ready.");
		}
		
		
		// ==== Usage State ==== //

		public override bool UsageStateHasChangedThisSession {
			get {
				// A zero usageState counts as no recorded preference. Otherwise this reports
				// whether the stored preference disagrees with the current Steam Cloud setting;
				// for example, Use while the cloud is off gives true.
				if (usageState == 0) {
					return false;
				}
				if (usageState == UsageState.Use && !platform.SteamCloudIsEnabled) {
					return true;
				}
				if (usageState == UsageState.DontUse && platform.SteamCloudIsEnabled) {
					return true;
				}
				return false;
			}
		}
		
		
		// ==== Begin operation implementations ==== //

		protected override void _BeginWriting() {
			var bytes = fileBeingWritten.bytes;
			SteamAPICall_t steamAPICall = SteamRemoteStorage.FileWriteAsync(
				fileBeingWritten.NameWithExtension, bytes, (uint)bytes.Length
			);
			// The result comes back in OnAsyncWriteFinished, which frees the write slot.
			asyncWriteResult.Set(steamAPICall);
		}

		private void OnAsyncWriteFinished(RemoteStorageFileWriteAsyncComplete_t operation, bool ioFailure) {
			if (ioFailure) {
				Debug.LogWarning("STEAM CLOUD: WARNING: AsyncFileManager_Steam.OnAsyncWriteFinished: ioFailure");
			}
			else if (!operation.WasSuccessful()) {
				Debug.LogWarning($"STEAM CLOUD: WARNING: AsyncFileManager_Steam.OnAsyncWriteFinished: operation.m_eResult: {operation.m_eResult}");
			}
			
			OnFinishedWritingFile();
		}

		protected override bool FileExists(string filenameWithExtension) {
			return SteamRemoteStorage.FileExists(filenameWithExtension);
		}

		protected override void _BeginReading() {
			// Sanity check
			if (fileBeingRead == null) {
				Debug.LogWarning($"STEAM CLOUD: WARNING: AsyncFileManager_Steam._BeginReading: fileBeingRead is null");
				OnFinishedReadingFile();
				return;
			}
			
			// Exists?
			var fileExists = FileExists(fileBeingRead.filenameWithExtension);
			// A missing or zero-byte file falls through to finish at once without any Steam call.
			if (fileExists) {
				// Size larger than 0 bytes?
				var fileSizeInBytes = SteamRemoteStorage.GetFileSize(fileBeingRead.filenameWithExtension);
				if (fileSizeInBytes > 0) {
					// Do the read
					var offset = (uint)0;
					// Requests the whole file, starting at offset 0 for its full size.
					fileReadAsyncHandle = SteamRemoteStorage.FileReadAsync(
						fileBeingRead.filenameWithExtension,
						offset,
						(uint)fileSizeInBytes
					);

					// Without the CallResult the completion could not be delivered, so the read is
					// finished here to keep the queue moving.
					if (asyncReadResult == null) {
						Debug.LogWarning($"STEAM CLOUD: WARNING: AsyncFileManager_Steam._BeginReading: asyncReadResult is null");
						OnFinishedReadingFile();
						return;
					}
					
					asyncReadResult.Set(fileReadAsyncHandle);
					return;
				}
			}
			
			// No file or 0 size file
			OnFinishedReadingFile();
		}

		private void OnAsyncReadFinished(RemoteStorageFileReadAsyncComplete_t operation, bool ioFailure) {
			// fileBeingRead is still set here because OnFinishedReadingFile only runs at the end
			// of this method.
			var filename = fileBeingRead.filenameWithExtension;
			
			if (ioFailure) {
				Debug.LogWarning($"STEAM CLOUD: WARNING: AsyncFileManager_Steam.OnAsyncReadFinished: ioFailure. filename: {filename}");
			}
			else if (operation.WasSuccessful()) {
				uint bytesRead = operation.m_cubRead;
				Debug.Log($"STEAM CLOUD: Finished reading file: {filename}. bytes: {NumberFormatter.FormatNumber(bytesRead)}");
				
				// The buffer is sized to the reported byte count, and FileReadAsyncComplete copies
				// that many bytes into it.
				var destinationBuffer = new byte[bytesRead];

				bool success = SteamRemoteStorage.FileReadAsyncComplete(
					operation.m_hFileReadAsync,
					destinationBuffer,
					bytesRead
				);
				if (success) {
					var file = new File(
						fileBeingRead.FilenameSansExtension,
						fileBeingRead.fileType,
						destinationBuffer
					);
					
					// Note: It's not considered a failure if the file already exists during a read (it's supersets of potential data)
					bool considerExistingFileFailure = false;
					app.fileSystem.AddOrReplaceFile(file, considerExistingFileFailure, out _);
					
				}
				else {
					Debug.LogWarning(
						$"STEAM CLOUD: WARNING: AsyncFileManager_Steam.OnAsyncReadFinished: " +
						$"SteamRemoteStorage.FileReadAsyncComplete returned false  (filename: {filename})"
					);
				}
			}
			else {
				Debug.LogWarning(
					$"STEAM CLOUD: WARNING: AsyncFileManager_Steam.OnAsyncReadFinished: " +
					$"operation.m_eResult: {operation.m_eResult}  (filename: {filename})"
				);
			}
			
			OnFinishedReadingFile();
		}

		protected override void _BeginDeleting() {
			// Deletion is synchronous and a failure is only logged, so the slot is freed within
			// the same call.
			bool success = SteamRemoteStorage.FileDelete(fileBeingDeleted.NameWithExtension);
			if (!success) {
				Debug.LogWarning($"STEAM CLOUD: WARNING: AsyncFileManager_Steam: Failed to delete file {fileBeingDeleted.NameWithExtension}");
			}
			OnFinishedDeletingFile();
		}
	}
	
	static class AsyncFileManager_Steam_ExtensionMethods {
		/// <summary>
		/// Any EResult other than k_EResultOK counts as failure.
		/// </summary>
		public static bool WasSuccessful(this RemoteStorageFileWriteAsyncComplete_t operation) {
			return operation.m_eResult == EResult.k_EResultOK;
		}

		public static bool WasSuccessful(this RemoteStorageFileReadAsyncComplete_t operation) {
			return operation.m_eResult == EResult.k_EResultOK;
		}
	}
}
