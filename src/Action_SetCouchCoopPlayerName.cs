using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
    /// <summary>
    /// Menu action that renames one couch co-op player from the shared custom string and saves the
    /// account.
    /// </summary>
    public class Action_SetCouchCoopPlayerName : Action
    {
        //vars
        private Player player;

        //init
        public Action_SetCouchCoopPlayerName(Player newPlayer) { player = newPlayer; }

        //confirm button stuff
        public override string ConfirmTextForInputPrompt
        {
            get
            {
                return New.StringBuilder(GetString("COMMON_Edit")).AddThreeDots().ToString();
            }
        }
        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
        {
            get
            {
                return db.glyphProfile_touchscreenCog;
            }
        }

        //description
        public override string DescriptionForInputPrompt
        {
            get
            {
                // "[x]" in the localized text becomes the player's number.
                return New.StringBuilder(GetString("Option_EditNameForPlayerX")).Replace("[x]", player.HumanPlayerNumber_1234).ToString();
            }
        }

        //execution
        public override void ExecuteAction()
        {
            //get the string
            CustomString couchCoopPlayerNameString = game.customString_couchCoopPlayerName;
            // Whitespace-only input counts as blank, and the default name is written back into the
            // shared string.
            if (!Has.Length(couchCoopPlayerNameString.theString.Trim())) //if no string to read from, use default name
                couchCoopPlayerNameString.SetStringAndTrimIfNeeded(player.DefaultNameForCouchCoop);

            //get player struct
            PlayerStruct playerStruct = player.playerStruct;

            //update most recently used player info from couch coop
            LastUsedPlayerInfo lastUsedPlayerInfo = playerStruct.lastUsedPlayerInfo;
            // The shared string may still hold surrounding spaces, so the stored, labelled and
            // saved name is the trimmed form.
            lastUsedPlayerInfo.couchCoopPlayerName = couchCoopPlayerNameString.theString.Trim(); //need to trim
            playerStruct.lastUsedPlayerInfo = lastUsedPlayerInfo; //important

            //set the name for player struct
            bool refreshRobesOnCreatureVisual = false;
            // False keeps the creature's robes from being refreshed for a name change.
            playerStruct.SetName(lastUsedPlayerInfo.couchCoopPlayerName, refreshRobesOnCreatureVisual);

            //update the creature's name label and the hud's name label
            Creature creature = player.creature;
            // Without a creature only the HUD gets the new name.
            if (creature != null)
                creature.body?.currentNameLabel?.SetNameLabelText(lastUsedPlayerInfo.couchCoopPlayerName);
            player.hud.SetName(creature);

            //save account
            game.account.SaveAndCommitLastUsedHumanPlayerInfos();
        }
    }
}
