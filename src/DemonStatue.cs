/*
 * Drives a room object that creatures carrying a soul group can activate to open the reward
 * screen, and animates an indicator arrow above it. Update shows and moves the arrow while any
 * active human player's creature has a soul group and the quasi-modal canvas is not on the stack.
 * With more than one human player, it keeps a list of the couch co-op profiles of players holding
 * soul groups. LerpArrowColors cycles the arrow through their colours, holding each for
 * ArrowColorDisplayDuration and blending into the next over ArrowColorTransitionDuration.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class DemonStatue : DungeonRoomObject
    {
        enum ArrowColorState : byte
        {
            Showing,
            Transitioning
        }

        [Header("Demon Statue")]
        public Transform soulGroupPoint;
        public SpriteRenderer mainSpriteRenderer;
        public LocalPositionLerper arrowLerper;
        public SpriteRenderer arrow;

        [Header("Assigned @ Runtime")]
        public Timer colorLerpTimer = new Timer();
        public List<CouchCoopPlayerProfile> playerProfiles = new List<CouchCoopPlayerProfile>();
        /// <summary>
        /// Index into playerProfiles of the colour currently shown. It is reset to 0 whenever the
        /// list is rebuilt.
        /// </summary>
        byte currentPlayerProfileIndex;
        ArrowColorState colorState;
        Color arrowColorA;
        Color arrowColorB;
        const float ArrowColorDisplayDuration = 1.0f;
        const float ArrowColorTransitionDuration = 0.75f;

        public override string Name
        {
            get
            {
                return GetString("DungeonRoomObject_DemonStatue");
            }
        }

        public override bool CanInteractWith(CreatureStruct creatureStruct)
        {
            return (creatureStruct.TotalSoulGroups > 0);
        }

        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            return GetString("COMMON_Activate");
        }

        /// <summary>
        /// Opens the reward screen with the creature's first pending reward set, so
        /// pendingRewardSets must hold at least one entry whenever the creature has a soul group.
        /// </summary>
        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            if (creature.soulGroup)
            {
                game.quasiModalCanvas.BeginShowingForPlayer(creature.player, this, creature.creatureStruct.pendingRewardSets[0], null, null);
            }
        }

        void Update()
        {
            // Nothing animates while the game is paused or the statue's sprite is off screen. The
            // colour timer is simply checked again on the next visible frame.
            if (Time.timeScale <= 0f || !mainSpriteRenderer.isVisible)
            {
                return;
            }

            if (AnyHumanPlayerHasASoulGroup)
            {
                if (db2.gameState_usingQuasiModalCanvas.IsOnStack)
                {
                    arrowLerper.SetInactiveIfNeeded();
                }
                else
                {
                    if (game.TotalHumanPlayers > 1)
                    {
                        byte totalCreaturesWithSoulGroups = TotalCreaturesWithSoulGroups;

                        // The list is rebuilt only when the number of soul group holders changes.
                        // It is built with the same test AnyHumanPlayerHasASoulGroup has just
                        // passed, so it holds at least one entry before playerProfiles[0] is read.
                        if (playerProfiles.Count != totalCreaturesWithSoulGroups)
                        {
                            playerProfiles.Clear();
                            currentPlayerProfileIndex = 0;
                            colorState = ArrowColorState.Showing;
                            colorLerpTimer.SetNewDuration(ArrowColorDisplayDuration);

                            foreach (Player player in game.activeHumanPlayers)
                            {
                                Creature creature = player.creature;

                                if (creature && creature.soulGroup)
                                {
                                    playerProfiles.Add(player.CouchCoopProfile);
                                }
                            }

                            arrow.color = playerProfiles[0].demonStatueArrowColor;
                        }

                        LerpArrowColors();
                    }

                    arrowLerper.SetActiveIfNeeded();
                    arrowLerper.OnUpdate();
                }
            }
            else
            {
                arrowLerper.SetInactiveIfNeeded();
            }
        }

        void LerpArrowColors()
        {
            // With one profile there is nothing to cycle, so the arrow keeps the colour it was
            // given when the list was built.
            if (playerProfiles.Count <= 1)
            {
                return;
            }

            switch (colorState)
            {
                case ArrowColorState.Showing:
                {
                    if (colorLerpTimer.IsDone)
                    {
                        colorState = ArrowColorState.Transitioning;

                        var playerProfileA = playerProfiles[currentPlayerProfileIndex];

                        // The index wraps to 0 past the end. For example, with three profiles the
                        // blends go 0 to 1, 1 to 2, then 2 to 0.
                        byte nextPlayerProfileIndex = (byte)(currentPlayerProfileIndex + 1);

                        if (nextPlayerProfileIndex >= playerProfiles.Count)
                        {
                            nextPlayerProfileIndex = 0;
                        }

                        var playerProfileB = playerProfiles[nextPlayerProfileIndex];

                        arrowColorA = playerProfileA.demonStatueArrowColor;
                        arrowColorB = playerProfileB.demonStatueArrowColor;

                        currentPlayerProfileIndex = nextPlayerProfileIndex;
                        colorLerpTimer.SetNewDuration(ArrowColorTransitionDuration);

                        // Calling again right away runs the Transitioning branch in the same
                        // frame, so the first blended colour is applied without a one-frame gap.
                        LerpArrowColors();
                    }
                }
                break;
                case ArrowColorState.Transitioning:
                {
                    arrow.color = Color.Lerp(arrowColorA, arrowColorB, colorLerpTimer.PercentageDoneSmoothStep);

                    // Once the blend completes, the arrow shows colour B, which is now the current
                    // profile's colour, for the display duration.
                    if (colorLerpTimer.IsDone)
                    {
                        colorState = ArrowColorState.Showing;
                        colorLerpTimer.SetNewDuration(ArrowColorDisplayDuration);
                    }
                }
                break;
            }
        }

        byte TotalCreaturesWithSoulGroups
        {
            get
            {
                byte result = 0;

                foreach (Player player in game.activeHumanPlayers)
                {
                    Creature creature = player.creature;

                    if (creature && creature.soulGroup)
                    {
                        result++;
                    }
                }

                return result;
            }
        }

        bool AnyHumanPlayerHasASoulGroup
        {
            get
            {
                foreach (Player player in game.activeHumanPlayers)
                {
                    Creature creature = player.creature;

                    if (creature && creature.soulGroup)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
