/*
 * Passes the configured framerate to App.SetTargetFrameRate with logging on and always returns
 * true. The label shows the value.
 */
namespace Tallowmere2
{
	public class DevCommand_SetTargetFramerate : DevCommand
	{
		[UnityEngine.Header("Dev Command: Set Target Framerate")]
		public short framerate;

		public override string Name => New.StringBuilder(GetString("DevCommand_SetTargetFrameRate")).AddColonAndSpace().Add(this.framerate).ToString();

		public override bool _ExecuteCommand()
		{
			bool log = true;
			App.SetTargetFrameRate(this.framerate, log);
			return true;
		}
	}
}
