/*
 * ProcessInput handles the dev bar's input in priority order: close the bar, move the highlight,
 * execute the highlighted command, or rebuild the results when the typed text changes. Result rows
 * are pooled. ReturnResultsToPool moves every current row to availableResults, and CreateResult
 * takes one back or instantiates a new row. currentIndex is the highlighted row and is reset to 0
 * whenever the list is rebuilt.
 */
using UnityEngine;

namespace Tallowmere2
{
    public partial class DevBar : TallowBehaviour
    {
        private void ReturnResultsToPool()
        {
            // Resetting the index keeps it inside the rebuilt list, which starts with row 0
            // highlighted.
            currentIndex = 0;
            while (currentResults.Count > 0)
            {
                // Removing from the end avoids shifting the remaining entries.
                int index = currentResults.Count - 1;
                DevBarResult result = currentResults[index];
                currentResults.RemoveAt(index);

                availableResults.Add(result);
                result.SetInactiveIfNeeded();
            }
        }

        private void CreateResult(DevCommand devCommand)
        {
            DevBarResult result;
            if (availableResults.Count > 0)
            {
                int index = availableResults.Count - 1;
                result = availableResults[index];
                availableResults.RemoveAt(index);
            }
            else
            {
                result = Instantiate(resultPrefab);
                // worldPositionStays false keeps the prefab's local layout when the row is placed
                // under the container.
                result.transform.SetParent(resultContainer, worldPositionStays: false);
            }

            currentResults.Add(result);
            result.highlightContainer.SetInactiveIfNeeded();

            result.text_title.text = devCommand.Name;
            // Moving each new row to the last sibling keeps the on-screen order equal to
            // currentResults, so the index matches the row shown.
            result.transform.SetAsLastSibling();

            result.Highlight(false);
            result.devCommand = devCommand;
            // Clears any border left over from this row's previous use.
            result.StopConfirmationAnimation();
            result.SetActiveIfNeeded();
        }

        public void FadeOut()
        {
            game.inputPreventer.PreventInput();

            ReturnResultsToPool();
            resultContainer.SetInactiveIfNeeded();
            inputPrompt.ApplyInputToCustomString();
            inputPrompt.FadeOutInputPrompt();

            sound_close.PlaySoundEffect();

            enabled = false;
        }

        public void ProcessInput()
        {
            if (game.inputPreventer.enabled)
                return;
            
            // Works on a copy of the index. The highlight changes at the end only if the copy
            // differs.
            int _currentIndex = currentIndex;

            Player player = game.systemPlayer;

            bool openedThisFrame = _openedThisFrame;
            _openedThisFrame = false;
            // Skipped on the opening frame, so the same press does not close the bar again.
            if (!openedThisFrame)
            {
                if (player.toggleDevBar.isDown || KeyCode.Escape.IsDown())
                {
                    FadeOut();
                    return;
                }
            }

            if (player.devBar_moveUp.isHeld_repeatTickThisFrame)
            {
                int count = currentResults.Count;
                // Movement wraps and needs at least two rows. For example, with 3 rows, up from 0
                // goes to 2 and down from 2 goes to 0.
                if (count > 1)
                {
                    _currentIndex--;
                    if (_currentIndex < 0)
                        _currentIndex = count - 1;
                }
            }
            else if (player.devBar_moveDown.isHeld_repeatTickThisFrame)
            {
                int count = currentResults.Count;
                if (count > 1)
                {
                    _currentIndex++;
                    if (_currentIndex > count - 1)
                        _currentIndex = 0;
                }
            }
            else if (player.devBar_execute.isDown)
            {
                if (currentResults.Count > 0)
                {
                    // Executes the highlighted command. The sound and confirmation border play
                    // only when it reports success, so a refused command gives no feedback.
                    DevBarResult result = currentResults[currentIndex];
                    if (result.devCommand.ExecuteCommand())
                    {
                        sound_confirm.PlaySoundEffect();
                        result.PlayConfirmationAnimation(ConfirmationColor.Green);
                    }
                }
            }
            else if (openedThisFrame || inputPrompt.AmendRealtimeInputWithInputThisFrame())
            {
                // Entered on the opening frame or when the prompt reports changed input. The list
                // is rebuilt from scratch, and the method returns without applying navigation.
                ReturnResultsToPool();

                string searchTerm = inputPrompt.RealtimeInput.Trim().ToLower();
                matchingDevCommands.Clear();
                if (Has.Length(searchTerm))
                {
                    // A command matches when every search word appears in its lowercased display
                    // name, in any order. Failing that, it matches when every word appears in its
                    // GameObject name. For example, "gold add" matches a name "Add Gold".
                    string[] searchTermWords = searchTerm.Words();
                    
                    foreach (DevCommand devCommand in db.devCommands)
                    {
                        string name = devCommand.Name.ToLower();

                        bool canAddDevCommand = true;
                        foreach (string searchTermWord in searchTermWords)
                        {
                            if (!name.Contains(searchTermWord))
                            {
                                canAddDevCommand = false;
                                break;
                            }
                        }

                        if (!canAddDevCommand)
                        {
                            canAddDevCommand = true;
                            foreach (string searchTermWord in searchTermWords)
                            {
                                if (!devCommand.gameObject.name.ToLower().Contains(searchTermWord))
                                {
                                    canAddDevCommand = false;
                                    break;
                                }
                            }
                        }

                        if (canAddDevCommand)
                        {
                            matchingDevCommands.Add(devCommand);
                        }
                    }
                }

                if (matchingDevCommands.Count > 0)
                {
                    foreach (DevCommand devCommand in matchingDevCommands)
                        CreateResult(devCommand);

                    // Highlights the first match, which agrees with the currentIndex of 0 set by
                    // ReturnResultsToPool.
                    currentResults[0].Highlight(true);
                    resultContainer.SetActiveIfNeeded();
                }
                else
                    resultContainer.SetInactiveIfNeeded();

                return;
            }

            // Checked again because the execute branch above may have run a command before
            // reaching this point.
            if (game.inputPreventer.enabled)
                return;

            // The highlight moves, and the navigate sound plays, only after up or down actually
            // changed the index.
            if (_currentIndex != currentIndex)
            {
                currentResults[currentIndex].Highlight(false);
                currentResults[_currentIndex].Highlight(true);
                currentIndex = _currentIndex;

                sound_navigate.PlaySoundEffect();
            }
        }
    }
}
