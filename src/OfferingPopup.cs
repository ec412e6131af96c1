/*
 * Shows a popup above a pedestal with an offering's name, description and curse line, visible only
 * on frames where a caller asks for it. SetForPedestal must be called every frame the popup should
 * stay up. It refreshes the text only when the pedestal changes, places the popup at the
 * pedestal's popup point plus the profile's vertical offset, and flags the frame. LateUpdate hides
 * the canvas on any frame without that flag, then clears the flag. Colours come from the
 * offering's popup profile and from fixed curse or lucky palettes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class OfferingPopup : TallowBehaviour
	{
		[Header("Offering Pop-up")]
		public OfferingPopupColorProfile defaultColorProfile;
		public Canvas canvas;
		public RectTransform rectTransform;
		public Text text_offering_title;
		public Text text_offering_description;
		public Text text_curse_description;
		public RectTransform cursePanel;
		[Header("Elements")]
		public Image border;
		public Image fancyBackground;
		public Image topGlow;
		public Image diamond1;
		public Image diamond2;
		public Image titleLine1;
		public Image titleLine2;
		[Header("Curse Panel: Images")]
		public Image cursePanel_fancyBackground;
		public Image cursePanel_bottomGlow;
		public Image cursePanel_border;
		[Header("Curse Colors: Regular")]
		public Color curseTextColor;
		public Color curseFancyBackgroundColor;
		public Color curseBottomGlowColor;
		public Color curseBorderColor;
		[Header("Curse Colors: Lucky")]
		public Color luckyTextColor;
		public Color luckyFancyBackgroundColor;
		public Color luckyBottomGlowColor;
		public Color luckyBorderColor;
		[Header("Assigned @ Runtime")]
		public Pedestal currentPedestal;
		private bool wasUpdatedThisFrame;
		private float worldYOffset;

		// -------------------- 'Unity' METHODS --------------------

		public void OnLanguageChanged()
		{
			// Re-reads the localised strings for the current pedestal.
			UpdateText();
		}

		// -------------------- METHODS --------------------

		private void UpdateText()
		{
			// With no pedestal set, the texts and colours are left as they were.
			if (currentPedestal)
			{
				PedestalStruct ps = currentPedestal.pedestalStruct;
				OfferingStruct os = ps.offeringStruct;
				OfferingProfile profile = os.offeringID.OfferingProfile();
				text_offering_title.text = profile.Name;
				text_offering_description.text = profile.Description;
				Curse curse = os.curseID.CursePrefab();
				// When there is no curse prefab, the offering counts as uncursed and is shown with
				// the lucky text and palette.
				if (curse == null)
				{
					text_curse_description.text = GetString("Curse_LuckIsOnYourSide");
					text_curse_description.color = luckyTextColor;
					cursePanel_fancyBackground.color = luckyFancyBackgroundColor;
					cursePanel_bottomGlow.color = luckyBottomGlowColor;
					cursePanel_border.color = luckyBorderColor;
					cursePanel.SetActiveIfNeeded();
				}
				else
				{
					// A masked curse hides its sentence but still uses the curse palette.
					if (ps.maskCurse)
					{
						text_curse_description.text = GetString("Curse_TheCurseIsObscured");
					}
					else
					{
						text_curse_description.text = curse.Sentence;
					}
					text_curse_description.color = curseTextColor;
					cursePanel_fancyBackground.color = curseFancyBackgroundColor;
					cursePanel_bottomGlow.color = curseBottomGlowColor;
					cursePanel_border.color = curseBorderColor;
					cursePanel.SetActiveIfNeeded();
				}
				OfferingPopupColorProfile pcp = profile.PopupColorProfile;
				Color titleColor = pcp.titleColor;
				text_offering_title.color = titleColor;
				titleLine1.color = titleColor;
				titleLine2.color = titleColor;
				text_offering_description.color = pcp.descriptionColor;
				border.color = pcp.borderColor;
				topGlow.color = pcp.topGlowColor;
				Color diamondColor = pcp.diamondColor;
				diamond1.color = diamondColor;
				diamond2.color = diamondColor;
				fancyBackground.color = pcp.fancyBackgroundColor;
				// Stored here so SetForPedestal can apply the offset every frame without looking
				// up the profile again.
				worldYOffset = profile.popupWorldYOffset;
			}
		}

		public void SetForPedestal(Pedestal newPedestal, Creature creature)
		{
			if (currentPedestal != newPedestal)
			{
				currentPedestal = newPedestal;
				UpdateText();// We don't need to update the text every frame if we know the pedestal hasn't changed.
			}
			float pixelsPerUnit = 36;
			Vector2 pos = currentPedestal.popupPoint.position;
			pos.y += worldYOffset;
			// The screen position is the pedestal's popup point raised by worldYOffset, converted
			// at 36 pixels per world unit.
			rectTransform.anchoredPosition = GameCamera.ConvertWorldPointToPixelPointWithUIScaling(pos, 0, pixelsPerUnit);
			canvas.SetActiveIfNeeded();
			wasUpdatedThisFrame = true;
		}

		// -------------------- 'Unity' METHODS --------------------

		private void LateUpdate()
		{
			if (!wasUpdatedThisFrame)
			{
				// Hides the popup if no caller refreshed it this frame; LateUpdate runs after
				// every Update, so calls made during Update count.
				HardReset();
			}
			wasUpdatedThisFrame = false;
		}

		// -------------------- METHODS --------------------

		public void HardReset()
		{
			canvas.SetInactiveIfNeeded();
		}
	}
}
