using System;




namespace Tallowmere2
{
    // Defines one task (achievement). Don't serialise these in your save file.
    public partial class Task : TallowClass
    {
        /// <summary>
        /// The item filter applies to all types, but only UnlockWeapon, UnlockCharacter and
        /// GenericKill go on to the room check. Every other type returns at the default case.
        /// </summary>
        public void ProcessKill (Creature enemyCreature)
        {
            LastHitInfo lastHitInfo = enemyCreature.creatureStruct.localLastHitInfo;

            if (requiredInventoryItemID != InventoryItemID.Null) {
                if (lastHitInfo.itemID != requiredInventoryItemID) {
                    // Weapon or item doesn't match this task; return.
                    return;
                }
            }

            switch (taskType) {
                case TaskType.UnlockWeapon:
                    if (requiredElementID != ElementID.Null) {
                        if (requiredElementID != lastHitInfo.elementID) {
                            // Element doesn't match this task; return.
                            return;
                        }
                    }
                    break;
                case TaskType.UnlockCharacter:
                    if (enemyCreature.body.id != requiredCreatureBodyID) {
                        // CreatureBody doesn't match this task; return.
                        return;
                    }
                    break;

                // Generic kill tasks have no requirements, going into this switch statement initially.
                // But weapon and character checks, they will also end up below.
                case TaskType.GenericKill:
                    break;

                default:
                    // Requirements don't match this task type; return.
                    return;
            }

            // Check the required minimum dungeon room, which can be zero.
            if (game.currentGameStruct.CurrentDungeonRoomStruct.RoomNumber < minRoomNumber) {
                // Not in the minimum required room; return.
                return;
            }

            // Only if all required parameters are valid (or zero), can we get here.
            IncreaseProgress();
        }




        public void ProcessOnReachedRoom (Player player, UInt16 roomNumberReached)
        {
            if (taskType != TaskType.ReachRoom) {
                // Task type doesn't match; return.
                return;
            }

            // Exact match, so passing room 10 without the event firing for 10 never credits the
            // room-10 task.
            if (roomNumberReached != this.minRoomNumber) {
                // Not reaching the correct room.
                return;
            }

            if (requiredCreatureBodyID != CreatureBodyID.Null) {
                if (player.creature.body.id != requiredCreatureBodyID) {
                    // CreatureBody doesn't match this task; return.
                    return;
                }
            }

            if (requiredGameSetupMode != GameSetupMode.Null) {
                if (requiredGameSetupMode != game.currentGameStruct.gameSetupMode) {
                    // GameSetupMode doesn't match this task; return.
                    return;
                }
            }

            IncreaseProgress();
        }




        public void ProcessSuicide (InventoryItemID itemID)
        {
            if (taskType != TaskType.Suicide) {
                // Task type doesn't match; return.
                return;
            }
            // With requiredInventoryItemID set to Null, this passes only when itemID is also Null.
            if (itemID != this.requiredInventoryItemID) {
                // Item type doesn't match; return.
                return;
            }
            // Only if all required parameters are valid, can we get here.
            IncreaseProgress();
        }




        public void ProcessGameOver (GameSetupMode mode)
        {
            if (taskType != TaskType.GameOver) {
                // Task type doesn't match; return.
                return;
            }

            if (requiredGameSetupMode != GameSetupMode.Null) {
                if (requiredGameSetupMode != mode) {
                    // GameSetupMode doesn't match this task; return.
                    return;
                }
            }

            IncreaseProgress();
        }




        public void ProcessAcquiredWeapon (WeaponStruct weaponStruct)
        {
            if (taskType != TaskType.AcquireLoot_Weapon) {
                // Task type doesn't match; return.
                return;
            }

            if (requiredRarityID != RarityID.Null) {
                if (weaponStruct.RarityTierCombo.rarity.id != requiredRarityID) {
                    // Rarity ID doesn't match this task; return.
                    return;
                }
            }

            if (requiredItemTierID != ItemTierID.Null) {
                if (weaponStruct.RarityTierCombo.tier.id != requiredItemTierID) {
                    // Item tier doesn't match this task; return.
                    return;
                }
            }

            IncreaseProgress();
        }




        public void ProcessAcquiredShield (ShieldStruct shieldStruct)
        {
            if (taskType != TaskType.AcquireLoot_Shield) {
                // Task type doesn't match; return.
                return;
            }

            if (requiredRarityID != RarityID.Null) {
                if (shieldStruct.RarityTierCombo.rarity.id != requiredRarityID) {
                    // Rarity ID doesn't match this task; return.
                    return;
                }
            }

            if (requiredItemTierID != ItemTierID.Null) {
                if (shieldStruct.RarityTierCombo.tier.id != requiredItemTierID) {
                    // Item tier doesn't match this task; return.
                    return;
                }
            }

            IncreaseProgress();
        }




        public void ProcessOneOff ()
        {
            if (taskType != TaskType.OneOff) {
                // Task type doesn't match; return.
                return;
            }

            IncreaseProgress();
        }




        public void ProcessRevivingTeammate (GameSetupMode gameSetupMode)
        {
            if (taskType != TaskType.ReviveTeammate) {
                // Task type doesn't match; return.
                return;
            }

            // No Null wildcard here, unlike GameOver and ReachRoom. The mode must match exactly.
            if (this.requiredGameSetupMode != gameSetupMode) {
                // Game setup mode doesn't match; return.
                return;
            }

            IncreaseProgress();
        }
        public void ProcessBeingRevivedByTeammate (GameSetupMode gameSetupMode)
        {
            if (taskType != TaskType.BeRevivedByTeammate) {
                // Task type doesn't match; return.
                return;
            }

            if (this.requiredGameSetupMode != gameSetupMode) {
                // Game setup mode doesn't match; return.
                return;
            }

            IncreaseProgress();
        }




        public void ProcessShieldBlock()
        {
            if (taskType != TaskType.BlockIncomingDamage) {
                // Task type doesn't match; return.
                return;
            }

            IncreaseProgress();
        }




        /// <summary>
        /// Public entry for raising progress from outside. It still obeys the maxValue cap.
        /// </summary>
        public void __IncreaseProgressViaSetCurrentValue()
        {
            IncreaseProgress();
        }



        // This can do a round trip to the cloud, so you should try to keep it optimised.
        void IncreaseProgress()
        {
            // Does nothing once the task is complete. Saving and submitting happen only when the
            // value actually rose.
            TaskProgress progress = Progress;
            if (progress.currentValue < this.maxValue) {
                bool valueIncreased = progress.IncreaseValueIfNeeded (this);
                if (valueIncreased) {
                    CommitToDiskAndSubmitTaskProgress();
                }
            }
        }
        public void OnTaskValueBecameZero()
        {
            CommitToDiskAndSubmitTaskProgress();
        }


        void CommitToDiskAndSubmitTaskProgress()
        {
            // Saves to disk before submitting, so local progress is kept even when no platform
            // manager exists.
            game.account.CommitToDisk();

            if (platform.taskProgressManager != null) {
                platform.taskProgressManager.SubmitTaskProgress (this);
            }
        }




        public void Cheat_CompleteTask()
        {
            if (this.IsCompleted) {
                // Task already completed; return.
                return;
            }

            // Prepares maxValue - 1, so that the single step which follows completes the task
            // through the normal path. For maxValue 1, this sets 0 and then steps to 1.
            game.achievementBannerCanvas.forceUpdateNow = false;

            // 1. Set it to maxValue-1, so that one more increase completes it.
            Progress.currentValue = (maxValue - 1);
            
            // 2. Force-call IncreaseProgress.
            IncreaseProgress();
        }




        // Called when this task has been 100% completed.
        public void OnTaskCompleted()
        {
            if (platform.ShouldShowInGameAchievementBannerForTask (this)) {
                game.achievementBannerCanvas.ShowBannerForTask (this);
            }

            // If all the weapon and character tasks are now completed, give player the ONE-OFF TASK: Own every weapon and character.
            if (taskType == TaskType.UnlockWeapon || taskType == TaskType.UnlockCharacter) {
                // Check PrideAndAccomplishment task.
                Task task = db.dict_tasks[TaskID.OneOff_PrideAndAccomplishment];
                // The scan includes this task itself, which is already complete. Any incomplete
                // weapon or character task stops the award.
                if (!task.IsCompleted) {
                    // Every weapon and character task must be completed.
                    foreach (Task tempTask in db.list_tasks) {
                        if (tempTask.taskType == TaskType.UnlockWeapon || tempTask.taskType == TaskType.UnlockCharacter) {
                            if (!tempTask.IsCompleted) {
                                return;
                            }
                        }
                    }
                    // PrideAndAccomplishment has been completed! Dispatch the one-off task.
                    game.account.OnPerformedOneOffTask (TaskID.OneOff_PrideAndAccomplishment);
                }
            }
        }
    }
}
