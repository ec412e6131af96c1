/*
 * Owns the movement, combat and bottom touch areas, plus the wheel image and sprites, the bottom
 * button areas and an inspect sound. On app awake it hides everything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {

	public class CreatureTouchAreas : TallowBehaviour {

		//= classes ===================================================================================

		[Header("Creature Touch Areas")]

		[SerializeField]	private CreatureTouchArea_MovementArrows movementArrows;
		[SerializeField] 	private CreatureTouchArea_CombatButtons combatButtons;
		[SerializeField] 	private CreatureTouchArea bottomButtons;
		
		[Header("Bottom Buttons: Wheel")]

		public Image image_wheel;
		public Sprite sprite_wheel_default;
		public Sprite sprite_wheel_glowing;

		[Header("Bottom Buttons")]

		public TouchArea bottomTouchArea_pause;
		public TouchArea bottomTouchArea_inventory;
		public TouchArea bottomTouchArea_wheel;

		[Header("Sounds")]

		public SoundEffectProfile sound_inspectReveal;

		//= methods ===================================================================================

		public void OnAppAwake () {

			// Every area starts in the Hidden state, so any later FadeIn on it is accepted.
			DisableAllAreas ();
		
		}

		public void DisableAllAreas () {
			// Deactivates this container, then resets each child area to Hidden.
			gameObject.SetInactiveIfNeeded ();
			movementArrows.HideImmediately ();
			combatButtons.HideImmediately ();
			bottomButtons.HideImmediately ();
		}

	}
}
