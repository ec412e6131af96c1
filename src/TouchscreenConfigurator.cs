/*
 * Holds the touchscreen configurator window's title scaler, texts, slider, previous and next
 * option areas, finish button and sounds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class TouchscreenConfigurator : TallowBehaviour
	{
		[Header( "Touchscreen Configurator" )]
		
		public Scaler titleScaler;
		
		public Text text_windowTitle;
		public Text text_optionTitle;
		public Text text_optionDescription;
		public Text text_xOfY;
		
		public UISlider slider;
		
		public TouchArea_OptionNavigator touchArea_prevOption;
		public TouchArea_OptionNavigator touchArea_nextOption;

		public Button button_finish;
		
		[Header( "Sounds" )]
		
		public SoundEffectProfile sound_navigate;
		public SoundEffectProfile sound_adjustSlider;

		/// <summary>
		/// Turns the window off when the app wakes, so it starts hidden.
		/// </summary>
		public void OnAppAwake()
		{
			SetInactiveIfNeeded();
		}
	}
}
