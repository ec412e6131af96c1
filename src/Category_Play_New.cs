/*
 * Defines the new-game menu in the Play tab. On awake it creates one item that starts a
 * single-player game. It then creates three items that open the input device assigner for two,
 * three or four players. Activating the category sets rich presence to selecting a new game.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_Play_New : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.Play_New; }
        }
        public override TabGroup ParentTabGroup
        {
            get { return db2.tabGroup_play; }
        }
        public override TabID ParentTabID
        {
            get { return TabID.Play_New; }
        }
        public override bool ShowsCloudSyncInfo
        {
            get { return platform.ShowsCloudSyncInfoOnPlayCategories; }
        }
        public override CanvasMenuItemContainer CanvasMenuItemContainer
        {
            get { return Tallowmere2.CanvasMenuItemContainer.ForNewGame; }
        }
        public override bool IsAMainPlayCategory
        {
            get { return true; }
        }
        public override string Name
        {
            get { return GetString("Menus_Play"); }
        }
        public override string Description
        {
            get { return GetString("Menus_PlayTallowmere2"); }
        }
        public override string ConfirmText
        {
            get { return GetString("Menus_Play"); }
        }

        public override void OnAwake()
        {
            // The single-player item enters the dungeon directly, with no device assignment.
            CreateCategoryItem("1 player", new Action_EnterDungeonAsNewGame(GameSetupMode.Singleplayer,1)).itemGroup = db2.categoryItemGroup_newGame;
            // The loop runs for i = 2, 3 and 4, giving three items. Each passes its player count
            // to the assigner with the EnterGameSetup intention and no follow-up action.
            for(byte i = 2; i <= 4; i++)
            {
                InputDeviceAssignerIntention intention = InputDeviceAssignerIntention.EnterGameSetup;
                string itemName = "x players";
                CreateCategoryItem(itemName, new Action_ShowInputDeviceAssigner(i, intention, null)).itemGroup = db2.categoryItemGroup_newGame;
            }
        }
        public override void OnBecameActiveCategory()
        {
            platform.richPresenceModule?.SetBasicPresence(BasicPresence.SelectingNewGame);
        }
    }
}
