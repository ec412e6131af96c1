/*
 * Adds references on top of CreatureTouchArea's fade-in and hide: three touchscreen combat
 * buttons, interact and quick-heal areas, two pivot transforms, and a container used for the top
 * button's icon size.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class CreatureTouchArea_CombatButtons : CreatureTouchArea {

		//= classes ===================================================================================

		[Header("CreatureTouchArea: CombatButtons")]

		public TouchscreenCombatButton top;
		public TouchscreenCombatButton bottomLeft;
		public TouchscreenCombatButton bottomRight;
		public TouchArea_Interact interact;
		public TouchArea_Interact quickHeal;
		
		[Header("Pivot RectTransforms for Option_Touchscreen_Position")]

		public RectTransform pivotPoint_fakeButtons;	// ThirdPerson 8-way joystick, CameraRelative 3-button touchscreen
		public RectTransform pivotPoint_interactButtons;

		[Header("Top Button Container For Icon Size")]

		[SerializeField] 	private RectTransform fakeButton_topContainerForIconSize;

	}
}
