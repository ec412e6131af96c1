/*
 * Opens a speech bubble on the game's canvas for a conversation, starting at its first sentence,
 * and plays a speech sound for each character except spaces and , ? . !
 */
using UnityEngine;

namespace Tallowmere2
{
	public class VoiceBox : TallowBehaviour
	{
		[Header("VoiceBox")]
		public SoundEffectProfile speechSoundEffect;
		public CreatureBody creatureBody;
		public SpeechBubbleColorProfile colorProfile;
		
		[Header("Assigned @ Runtime")]
		public SpeechBubble speechBubble;
		public Conversation conversation;

		/// <summary>
		/// The bubble uses the colour profile passed in, not the colorProfile field, and is linked
		/// back to this voice box.
		/// </summary>
		public void CreateSpeechBubble(Conversation convo, SpeechBubbleColorProfile newColorProfile)
		{
			conversation = convo;
			speechBubble = game.speechBubbleCanvas.CreateSpeechBubble(newColorProfile);
			speechBubble.voiceBox = this;
			speechBubble.ShowSentence(conversation.GetSentence(0));
		}
		
		public void PlaySoundEffectIfNeeded(char symbol)
		{
			if (symbol == ',' ||
				symbol == ' ' ||
				symbol == '?' ||
				symbol == '.' ||
				symbol == '!')
					return;
		
			speechSoundEffect.PlaySoundEffect();
		}
	}
}
