/*
 * In-game command bar: typed text in an input prompt filters the database's dev commands into a
 * result list that can be navigated and executed. ShowDevBar opens the bar, and ProcessInput in
 * the other partial file handles keys and searching. FadeOut closes it, and
 * OnInputPromptFinishedFadingOut deactivates the object once the prompt has faded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public partial class DevBar : TallowBehaviour
    {
        [Header("Dev Bar")]
        public InputPrompt inputPrompt;
        public CustomString customString;
        public Transform resultContainer;
        public DevBarResult resultPrefab;
        public SoundEffectProfile sound_open;
        public SoundEffectProfile sound_close;
        public SoundEffectProfile sound_confirm;
        public SoundEffectProfile sound_navigate;
        public List<DevBarResult> currentResults = new List<DevBarResult>();
        public List<DevBarResult> availableResults = new List<DevBarResult>();

        [Header("Assigned @ Runtime")]
        private bool _openedThisFrame;
        private int currentIndex;
        private List<DevCommand> matchingDevCommands = new List<DevCommand>();
        public bool IsShowing
        {
            get { return inputPrompt.IsShowing; }
        }



        public void ShowDevBar()
        {
            SetActiveIfNeeded();
            inputPrompt.ShowPromptForCustomString(customString, null, null, "");
            resultContainer.SetInactiveIfNeeded();

            sound_open.PlaySoundEffect();

            enabled = true;
            // Set before the immediate ProcessInput call, so the press that opened the bar is not
            // read as a request to close it and the result list is built at once.
            _openedThisFrame = true;
            ProcessInput();
        }

        public void OnInputPromptFinishedFadingOut()
        {
            gameObject.SetInactiveIfNeeded();
        }
    }
}
