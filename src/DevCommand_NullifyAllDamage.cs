/*
 * Toggles the nullify-all-damage cheat on each run and returns true.
 */
namespace Tallowmere2
{
	public class DevCommand_NullifyAllDamage : DevCommand
	{
		public override bool _ExecuteCommand()
		{
			game.cheat_nullifyAllDamage.ToggleCheat();
			return true;
		}
	}
}
