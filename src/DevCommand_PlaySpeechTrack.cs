/*
 * Plays the configured speech track on the assigned component. The label uses the track's
 * GameObject name rather than a localised name.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_PlaySpeechTrack : DevCommand
	{
		[Header("DevCommand: PlaySpeechTrack")]
		public SpeechTrack speechTrack;

		public override string Name
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(GetString("DevCommand_PlaySpeech")).AddColonAndSpace();
				stringBuilder.Add(speechTrack.gameObject.name);
				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			speechTrack.PlaySpeechTrack();
		}
	}
}
