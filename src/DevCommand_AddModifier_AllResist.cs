/*
 * Gives the first active human player's main item an all-resist modifier of amount. The name
 * replaces "[amount]" with a plus sign and the value, so 10 gives "+10". It returns false unless
 * gameState_rompingThroughDungeon is on the stack. It never toggles isEnabled or calls _OnExecute.
 */
using System.Text;

namespace Tallowmere2
{
    public class DevCommand_AddModifier_AllResist : DevCommand
    {
        public ushort amount;



        public override string Name
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Add(languageString_name.LocalisedString);
                sb.Replace("[amount]", "+" + amount);
                return sb.ToString();
            }
        }
        
        public override bool _ExecuteCommand()
        {
            if (!db.gameState_rompingThroughDungeon.IsOnStack)
                return false;

            return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_AllResist(amount));
        }
    }
}
