/*
 * Makes a camera render into a stored texture; setting a new texture stores it and applies it to
 * the camera at once.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RenderTextureCamera : MonoBehaviour
    {
        [Header("Render Texture Camera")]
        public Camera thisCamera;
        public RenderTexture renderTexture;

        /// <summary>
        /// Can be called again at any time to point the camera back at the stored texture.
        /// </summary>
        public void ReapplyRenderTextureOntoCamera()
        {
            thisCamera.targetTexture = renderTexture;
        }

        public void SetRenderTexture(RenderTexture newTexture)
        {
            renderTexture = newTexture;
            ReapplyRenderTextureOntoCamera();
        }
    }
}
