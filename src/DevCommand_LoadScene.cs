/*
 * Starts an asynchronous load of the configured scene by name and keeps no handle to the
 * operation. The label adds the scene name.
 */
using System.Text;
using UnityEngine.SceneManagement;

namespace Tallowmere2
{
	public class DevCommand_LoadScene : DevCommand
	{
		[UnityEngine.Header("Load Scene")]
		public string sceneName;

		public override string Name => New.StringBuilder(GetString("DevCommand_LoadScene")).AddColonAndSpace().Add(sceneName).ToString();

		public override void _OnExecute()
		{
			SceneManager.LoadSceneAsync(this.sceneName);
		}
	}
}
