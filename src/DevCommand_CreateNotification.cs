/*
 * Shows a grey notification with the person icon, fixed placeholder title and message text, and a
 * duration argument of 5.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_CreateNotification : DevCommand
	{
		public override void _OnExecute()
		{
			NotificationSystem ns = game.notificationSystem;
			string title = "foo foo";
			string message = "bar bar";

			NotificationSystem.CreateNotification(ns.icon_person, title, message, ns.colorProfile_grey, 5);
		}
	}
}
