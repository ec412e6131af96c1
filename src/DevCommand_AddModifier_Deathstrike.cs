using System.Text;

namespace Tallowmere2
{
    /// <summary>
    /// Gives the first active human player's main item an extra deathstrike chance modifier of
    /// amount. The name replaces "[amount]" with a plus sign, the value and a percent sign, so 5
    /// gives "+5%". It returns false unless gameState_rompingThroughDungeon is on the stack.
    /// </summary>
    public class DevCommand_AddModifier_Deathstrike : DevCommand
    {
        public byte amount;


        
        public override string Name
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Add(languageString_name.LocalisedString);
                sb.Replace("[amount]", "+" + amount + "%");
                return sb.ToString();
            }
        }
        
        public override bool _ExecuteCommand()
        {
            if (!db.gameState_rompingThroughDungeon.IsOnStack)
                return false;

            return AddModifierToHumanPlayerCreature(game.activeHumanPlayers[0], new ItemModifier_ExtraDeathstrikeChance(amount));
        }
    }
}
