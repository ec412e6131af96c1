/*
 * Rebuilds a list of rectangles for active UI obstructors each frame, but only while time runs and
 * the dungeon game state is on the stack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class UIObstructorTracker : TallowBehaviour
    {
        public List<SimpleRect> pixelSimpleRects = new List<SimpleRect>();

        private void Update()
        {
            // When paused or outside that state, the list keeps its last contents rather than
            // being cleared.
            if (Time.timeScale > 0.0f && db.gameState_rompingThroughDungeon.IsOnStack)
            {
                pixelSimpleRects.Clear();
                foreach (Player player in game.activeHumanPlayers)
                {
                    HUD playerHud = player.hud;
                    if (playerHud)
                    {
                        AddObstructorIfNeeded(playerHud.uiObstructor);

                        ModifierUI modifierUI = playerHud.ModifierUI;
                        if (modifierUI)
                        {
                            if (modifierUI.currentGroups.Count > 0)
                            {
                                // Only the first modifier group's obstructor is added for each
                                // player.
                                ModifierUIGroup group = modifierUI.currentGroups[0];
                                AddObstructorIfNeeded(group.uiObstructor);
                            }
                        }
                    }
                }
            }
        }

        private void AddObstructorIfNeeded(UIObstructor uiObstructor)
        {
            // Obstructors inactive in the hierarchy are skipped.
            if (uiObstructor.gameObject.activeInHierarchy)
            {
                pixelSimpleRects.Add(new SimpleRect(uiObstructor));
            }
        }
    }
}
