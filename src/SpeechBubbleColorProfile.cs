/*
 * Holds the three colors that SpeechBubble.SetColorProfile applies.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class SpeechBubbleColorProfile : TallowBehaviour
	{
		[Header("Speech Bubble Profile")]
		public Color backgroundColor;
		public Color borderColor;
		public Color textColor;
	}
}
