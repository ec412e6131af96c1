/*
 * Debug-panel option, off by default, whose text is a fixed English label followed by the room
 * transitioner's current state.
 */
using System.Text;

namespace Tallowmere2
{
	public class Option_ShowRoomTransitionerState : Option
	{
		protected override bool DefaultEnabledState => false;

		public override string DebugPanelString
		{
			get
			{
				var sb = new StringBuilder();
				sb.Add( "Transitioner State: " );
				sb.Add( game.dungeonRoomTransitioner.state );

				return sb.ToString();
			}
		}
	}
}
