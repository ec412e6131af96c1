/*
 * Input settings for one player. The player field must be set before activation, and HardReset
 * clears it and marks the list dirty. The list is rebuilt when dirty or empty. It starts with a
 * name-editing item, then adds keyboard-and-mouse or controller items depending on the player's
 * device.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_InputForSpecificPlayer : Category
    {
        public Player player;
        public bool isDirty;

        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.InputForSpecificPlayer; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.

        /// <summary>
        /// Drops the player reference and forces a rebuild on the next activation.
        /// </summary>
        public override void HardReset()
        {
            player = null;
            isDirty = true;
        }
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_options; } }
        public override TabID ParentTabID { get { return TabID.Options_Input; } }

        public override Category ParentCategory
        {
            get { return game.category_input; }
        }
        #endregion

        #region Virtual methods requiring override
        public override void OnBecameActiveCategory()
        {
            if (isDirty || items.Count == 0)
            {
                isDirty = false;
                this.ClearItems();

                // With no player the list stays empty and isDirty is already false. The next
                // activation retries only because the list is empty.
                if (!player)
                {
                    Debug.LogError("ERROR: Category_InputForSpecificPlayer.OnBecameActiveCategory: player is null");
                    return;
                }

                // Seeds the shared custom string with the player's current name, trimmed if
                // needed, so the edit prompt starts from it.
                game.customString_couchCoopPlayerName.SetStringAndTrimIfNeeded(player.Name);
                this.CreateCategoryItem("edit name", new Action_PromptPlayerToEditCustomString(game.customString_couchCoopPlayerName, db.GetLanguageString("COMMON_EditName"), db.GetLanguageString("COMMON_OK"), db.GetLanguageString("COMMON_Name"), new Action_SetCouchCoopPlayerName(player))).itemGroup = player.CategoryItemGroupForSpecificInputCategory;

                if (player.InputDevice)
                {
                    if (player.InputDevice.usesKeyboardKeys)
                    {
                        Input_CreateKeyboardAndMouseItemsForPlayer(player);
                    }
                    else
                    {
                        // Device detail and XInput config items appear only with one human player;
                        // with 2 players both are false and only the reset item stays enabled.
                        var showDetailItemsForControllerDevice = game.TotalHumanPlayers <= 1;

                        bool showConfigItemsForXInput = showDetailItemsForControllerDevice;
                        bool showResetControllerDetailsItem = true;

                        Input_CreateControllerItemsForPlayer(player, showDetailItemsForControllerDevice, showConfigItemsForXInput, showResetControllerDetailsItem);
                    }
                }
                else
                {
                    // With no device, only the name item remains.
                    Debug.LogWarning("WARNING: Category_InputForSpecificPlayer.OnBecameActiveCategory: inputDevice is null");
                }
            }
        }
        #endregion
    }
}
