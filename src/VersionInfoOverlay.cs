using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Version label shown over a run while the canvas menu is up; refreshed when the device goes
    /// online or offline.
    /// </summary>
    public class VersionInfoOverlay : TallowBehaviour
    {
        [Header("Version Info Overlay")]
        public Text textComponent;

        public void OnCanvasMenuBeganSlidingUp()
        {
            UpdateText();
            SetActiveIfNeeded();
        }

        public void OnCanvasMenuBeganSlidingDown()
        {
            SetInactiveIfNeeded();
        }

        public void OnDeviceBecameOnline() { UpdateText(); }

        public void OnDeviceBecameOffline() { UpdateText(); }

        void UpdateText()
        {
            textComponent.text = app.version.GetString_VersionXXXAndExtras(true);
        }
    }
}
