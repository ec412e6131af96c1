/*
 * Bundles a scene name, how the scene is loaded (single or additive), and whether it should be
 * activated once loading completes.
 */
using UnityEngine.SceneManagement;

namespace Tallowmere2
{
    public struct SceneData
    {
        public string sceneName;
        public LoadSceneMode loadMode;
        public bool activateWhenDone;

        public SceneData(string newName, LoadSceneMode newLoadMode, bool newActivateWhenDone)
        {
            sceneName = newName;
            loadMode = newLoadMode;
            activateWhenDone = newActivateWhenDone;
        }
    }
}
