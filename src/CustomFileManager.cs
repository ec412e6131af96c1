/*
 * Base for file managers. LoadFiles, WriteFile and DeleteFile only log an error unless a subclass
 * overrides them. Signing in or out clears the startup-loaded flag and asks the app's file system
 * to reload files from disk or cloud.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CustomFileManager : TallowBehaviour
	{
		[Header("Assigned @ Runtime")]
		protected bool hasFinishedLoadingFilesForStartup;
		public bool HasFinishedLoadingFilesForStartup { get { return hasFinishedLoadingFilesForStartup; } }



		public virtual void LoadFiles()
		{
			Debug.LogError("ERROR: CustomFileManager.LoadFiles has not been overridden");
		}

		public virtual void WriteFile(File file)
		{
			Debug.LogError("ERROR: CustomFileManager.WriteFile has not been overridden");
		}

		public virtual void DeleteFile(File file)
		{
			Debug.LogError("ERROR: CustomFileManager.DeleteFile has not been overridden");
		}

		public void OnAccountSignedIn()
		{
			OnAccountChanged();
		}

		public void OnAccountSignedOut()
		{
			OnAccountChanged();
		}

		void OnAccountChanged()
		{
			hasFinishedLoadingFilesForStartup = false;

			app.fileSystem.LoadFilesFromDiskOrCloud();
		}
	}
}
