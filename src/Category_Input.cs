/*
 * Top input options menu, rebuilt on activation when isDirty is set or the list is empty. With one
 * or no human players, it shows keyboard-and-mouse and controller items for players[0]. With more,
 * it shows per-player configure entries, a device reassignment entry, and the controller info and
 * input-module items. In both cases the XInput option's items are appended if XInput works on the
 * current platform.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_Input : Category
    {
        /// <summary>
        /// Public, so other code can force a rebuild; cleared as soon as a rebuild starts.
        /// </summary>
        public bool isDirty;

        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.Input; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_options; } }
        public override TabID ParentTabID { get { return TabID.Options_Input; } }
        public override bool IsAMainOptionCategory { get { return true; } }
        public override string Name { get { return GetString("COMMON_InputOptions"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnBecameActiveCategory()
        {
            if (isDirty || items.Count == 0)
            {
                isDirty = false;
                ClearItems();

                int totalHumanPlayers = game.TotalHumanPlayers;
                // Chosen once per rebuild: 2 players give the devices group, 1 gives the
                // controller group. Used for the module item and the XInput items.
                CategoryItemGroup defaultItemGroup = totalHumanPlayers > 1 ? db.categoryItemGroup_devices : db.categoryItemGroup_controller;

                // The condition includes zero human players; this branch still reads players[0]
                // from gameSetup.
                if (totalHumanPlayers <= 1) // Single Player - Create keyboard and controller items
                {
                    var player = game.gameSetup.players[0];
                    Input_CreateKeyboardAndMouseItemsForPlayer(player);

                    bool showDetailItemsForControllerDevice = true;
                    bool showConfigItemsForXInput = true;
                    bool showResetControllerDetailsItem = true;
                    // In single-player, all three flags are true: device details, XInput config
                    // and the reset item.
                    Input_CreateControllerItemsForPlayer(player, showDetailItemsForControllerDevice, showConfigItemsForXInput, showResetControllerDetailsItem);
                }
                else // Assign devices to players 
                {
                    foreach (var player in game.activeHumanPlayers)
                    {
                        // Each active human player gets an entry that opens the input category for
                        // that player.
                        this.CreateCategoryItem("configure player", new Action_ActivateInputCategoryForSpecificPlayer(player)).itemGroup = db.categoryItemGroup_players_regular;
                    }

                    this.CreateCategoryItem("reassign devices", new Action_ShowInputDeviceAssigner(totalHumanPlayers, InputDeviceAssignerIntention.ReassignDevicesMidRomp, null)).itemGroup = db.categoryItemGroup_devices;

                    Input_CreateControllerInfoItem();
                    Input_CreateControllerInputModuleItem(defaultItemGroup);
                }

                var xInputOption = game.GetOption(OptionID.XInput);
                if (xInputOption.WorksOnCurrentPlatform)
                {
                    xInputOption.CreateCategoryItemsForCategory(this, defaultItemGroup);
                }
            }
        }
        #endregion
    }
}
