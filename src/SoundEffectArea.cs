/*
 * Keeps this object's X and Y but moves its Z to the main camera's Z, on every enable and again at
 * Start.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class SoundEffectArea : TallowBehaviour
    {
        private void OnEnable()
        {
            Reposition(); 
        }
        private void Start()
        {
            Reposition();
        }
        private void Reposition()
        {
            var cameraPosition  = game.MainUnityCamera.transform.position;
            var audioPosition   = transform.position;
            audioPosition.z     = cameraPosition.z;
            transform.position  = audioPosition;
        }
    }
}
