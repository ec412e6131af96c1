/*
 * Lists saved games in the Load tab, newest first. Each entry opens a load path that fits the
 * save. The list is rebuilt on the next show whenever isDirty is set, and that flag starts true on
 * awake. Save files are parsed from uncompressed bytes. Files that fail to parse are logged and
 * left out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Tallowmere2
{
    public class Category_Play_Load : Category
    {
        /// <summary>
        /// Checked in OnAboutToShowMenuItems; when set, the saved-game items are rebuilt before
        /// they are shown.
        /// </summary>
        public bool isDirty;

        public override CategoryID ID
        {
            get { return CategoryID.Play_Load; }
        }
        public override TabGroup ParentTabGroup
        {
            get { return db2.tabGroup_play; }
        }
        public override TabID ParentTabID
        {
            get { return TabID.Play_Load; }
        }
        public override bool ShowsCloudSyncInfo
        {
            get { return platform.ShowsCloudSyncInfoOnPlayCategories; }
        }
        public override bool IsAMainPlayCategory
        {
            get { return true; }
        }
        public override string Name
        {
            get { return GetString("GameSetup_LoadGame"); }
        }
        public override string EmptyCategoryMessage
        {
            get { return GetString("Save_NoSavedGamesFound"); }
        }

        public override void OnAwake()
        {
            // Starting dirty makes the first show build the list.
            isDirty = true;
        }
        public override void OnAboutToShowMenuItems()
        {
            if(isDirty)
                RebuildCategoryItemsForSavedGames();
            platform.richPresenceModule?.SetBasicPresence(BasicPresence.BrowsingSavedGames);
        }

        public override int TotalItems
        {
            get { return items.Count; }
        }
        /// <summary>
        /// The rebuild works in two passes. The first pass parses every file and keeps only those
        /// that parse with hasBeenSet, keyed by their last-saved timestamp. The second pass sorts
        /// them and builds one item per kept file.
        /// </summary>
        public void RebuildCategoryItemsForSavedGames()
        {
            isDirty = false;
            ClearItems();
            List<File> tempSavedGameFiles = app.fileSystem.SavedGameFiles;
            // Sorting descending puts the highest timestamp, the most recent save, first.
            List<KeyValuePair<int, File>> savedGameFilesSortedByTimeLastSaved = new List<KeyValuePair<int, File>>();
            // A parse exception or an unset struct only logs a warning and skips that file, so one
            // bad save does not block the rest.
            foreach(File file in tempSavedGameFiles) // first, load GameStructs from bytes in a File and store them in a list
            {
                try
                {
                    GameStruct gameStruct = GameStruct.NewFromUncompressedBytes(file.bytes);
                    if(gameStruct.hasBeenSet)
                        savedGameFilesSortedByTimeLastSaved.Add(new KeyValuePair<int, File>(gameStruct.timestamp_lastSaved,file));
                    else
                        Debug.LogWarning("WARNING: Failed to create gameStruct from bytes for File " + file.NameWithExtension);
                }
                catch(System.Exception e)
                {
                    Debug.LogWarning("WARNING: Failed to create gameStruct from bytes for File " + file.NameWithExtension + ". Reason: " + e.ToString());
                }
            }
            // Each file's bytes are parsed a second time here to get the GameStruct for its
            // action.
            foreach(KeyValuePair<int,File> i in savedGameFilesSortedByTimeLastSaved.OrderByDescending(p => p.Key)) // then, create category items for each of the GameStructs
            {
                File                    file = i.Value;
                GameStruct      gameStruct = GameStruct.NewFromUncompressedBytes(file.bytes);
                Action                  action;
                // The action depends on the save. An incompatible version only reports that. A
                // one-player save loads directly. Otherwise the input device assigner opens for
                // the save's player count first; for example, three playerStructs means three
                // devices to assign before the load runs.
                if(gameStruct.IsCompatibleWithVersion(app.version) == false)
                    action = new Action_SaySavefileIsIncompatible(gameStruct, file);
                else if(gameStruct.netIDDatabase.playerStructs.Count == 1)
                    action = new Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame(file, gameStruct);
                else
                    action = new Action_ShowInputDeviceAssigner(gameStruct.netIDDatabase.playerStructs.Count, InputDeviceAssignerIntention.ExecuteAction, new Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame(file,gameStruct));
                CreateCategoryItem("game struct", action).itemGroup = db2.categoryItemGroup_loadGame;
            }
        }
    }
}
