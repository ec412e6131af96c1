/*
 * Holds the colours and feature toggles that DialogueBox.ApplyColorProfile copies onto the box.
 * Profiles are components, so the box compares them by reference to skip reapplying.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DialogueBoxColorProfile : TallowBehaviour
	{
		[Header( "Dialogue Box Color Profile" )]
		public Color nameColor;
		public Color nameBorderColor;
		public Color nameFancyBackgroundColor;
		public Color nameInnerGlowColor;

		public Color backgroundColor;
		public Color outerBorderColor;
		public Color innerBorderColor;
		public Color bottomGlowColor;

		public Color textColor;
		public Color arrowColor;

		public Color outerShadowColor;

		public bool enableTopBlackFade;
		public bool enableInnerShadow;
		public bool enableShadowBehindText;
		public bool enableCurseParticles;
		/// <summary>
		/// Controls both whether the outer shadow shows and whether outerShadowColor is used.
		/// </summary>
		public bool enableOuterShadow;

		/// <summary>
		/// Turns the sentence skew effect on or off.
		/// </summary>
		public bool skewSentence;
	}
}
