/*
 * Fades out the dev bar, then shows the configured number of alerts, each with one of two fixed
 * messages picked at random. With zero or fewer alerts, only the fade-out happens.
 */
using System;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ShowAlerts : DevCommand
	{
		[Header("Show Alerts")]
		public int totalAlerts;
		public bool returnToTitleScreen;

		public override string Name
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(GetString("DevCommand_ShowAlerts")).Add(" × ").Add(totalAlerts);
				if (returnToTitleScreen)
				{
					stringBuilder.Add(" (+ return to title)");
				}
				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			game.devBar.FadeOut();
			for (int i = 0; i < totalAlerts; i++)
			{
				// Choose the message
				string message = "Your mother was a hamster, and your father smelt of elderberries.";
				// A nonzero roll swaps in the second message.
				if (game.seedFactory_generic.GetRandomInt(0, 2) != 0)
				{
					message = "The princess has been rescued.";
				}

				Action action2 = null;
				// Alert 0 gets null as its second action, and later alerts get the OK dismissal
				// for both actions.
				if (i > 0)
				{
					action2 = this.alertBox.action_dismissAlert_ok;
				}

				Alert alert = new Alert("Alert " + i, message, this.alertBox.action_dismissAlert_ok, action2);
				// Only the last alert, at index totalAlerts - 1 (index 4 of 5, for example),
				// returns to the title screen instead of closing.
				if (this.returnToTitleScreen && i == totalAlerts - 1)
				{
					alert.returnToTitleScreenInsteadOfClosing = true;
				}
				alert.ShowAlert();
			}
		}
	}
}
