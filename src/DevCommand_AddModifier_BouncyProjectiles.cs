/*
 * Gives the first active human player's main item a BouncyProjectiles modifier. Its name is the
 * localised "DevCommand_AddModifier" text, a colon, and that modifier's short string from the
 * database. It returns false unless gameState_rompingThroughDungeon is on the stack. It never
 * toggles isEnabled or calls _OnExecute.
 */
using System.Text;

namespace Tallowmere2
{
    public class DevCommand_AddModifier_BouncyProjectiles : DevCommand
    {
        public override string Name
        {
            get
            {
                string modifierString = db.GetItemModifierByID(ItemModifierID.BouncyProjectiles).ShortStringForInventoryItem;
                return New.StringBuilder(GetString("DevCommand_AddModifier")).AddColonAndSpace().Add(modifierString).ToString();
            }
        }
        
        public override bool _ExecuteCommand()
        {
            if (!db.gameState_rompingThroughDungeon.IsOnStack)
                return false;

            return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_BouncyProjectiles());
        }
    }
}
