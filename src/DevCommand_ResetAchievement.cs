/*
 * Only supplies a label for the configured task: the reset-achievement string, a colon and the
 * task's name.
 */
namespace Tallowmere2
{
	public class DevCommand_ResetAchievement : DevCommand
	{
		[UnityEngine.Header("Reset Achievement")]
		public TaskID taskID;

		public override string Name
		{
			get
			{
				Task task = db.GetTask(taskID);
				return New.StringBuilder(GetString("DevCommand_ResetAchievement")).AddColonAndSpace().Add(task.Name).ToString();
			}
		}
	}
}
