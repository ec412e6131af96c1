/*
 * Its name is the localised "DevCommand_ApplyCurse" text, a colon and the curse ID. Executing it
 * adds the curse to the current game through AddCurseViaDevCommand.
 */
using System.Text;

namespace Tallowmere2
{
    public class DevCommand_AddCurse : DevCommand
    {
        public Curse curse;



        public override string Name
        {
            get
            {
                return New.StringBuilder(GetString("DevCommand_ApplyCurse")).AddColonAndSpace().Add(curse.ID).ToString();
            }
        }
        
        public override void _OnExecute()
        {
            game.currentGameStruct.AddCurseViaDevCommand(curse);
        }
    }
}
