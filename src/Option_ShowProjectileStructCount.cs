/*
 * Debug-panel option, off by default, whose text is a localised label, a colon and a space, then
 * the number of projectile structs in the current game's net ID database.
 */
using System.Text;

namespace Tallowmere2
{
	public class Option_ShowProjectileStructCount : Option
	{
		protected override bool DefaultEnabledState => false;

		public override string DebugPanelString
		{
			get
			{
				var sb = new StringBuilder();
				sb.Add(GetString( "DebugPanel_Projectiles")).AddColonAndSpace();
				sb.Add( game.currentGameStruct.netIDDatabase.projectileStructs.Count );

				return sb.ToString();
			}
		}
	}
}
