/*
 * Describes one offering type: its identifiers, localised name and description, sounds, cutscene
 * strings, popup styling and rolling weight. Its properties resolve fallbacks. A missing popup
 * colour profile falls back to the popup's default, and a missing group ID falls back to the
 * offering's own ID. The description switches to a group variant when more than one player is in
 * the game. Placeholders in the description are filled by the database's effect when one exists,
 * otherwise by the prefab's substitution hook, otherwise left as they are.
 */
using System;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class OfferingProfile : TallowBehaviour
	{
		[Header("Offering Profile")]
		public OfferingID offeringID;
		[Tooltip("OPTIONAL. Only needed if we need to replace certain variables for the description.")]
		public Offering offeringPrefab;
		[SerializeField]
		[Tooltip("For grouping similar Offerings, like Mushrooms or Goblets. Leave Null for one-off Offerings.")]
		private OfferingID groupOfferingID;
		public LanguageString languageString_name;

		// SOUNDS
		[Header("Sounds")]
		public SoundEffectProfile shakingSound;
		public SoundEffectProfile explosionSound;
		public SoundEffectProfile collideWithPlayerSound;
		public SoundEffectProfile happyAuraBackgroundSound;

		[Header("Descriptions")]
		public LanguageString languageString_description;
		public LanguageString languageString_description_group;// Used in a group if the player has more than one person (for example, 'Energy Orb' vs 'Energy Orbs')

		[Header("Object")]
		public TreasureChestFakeObject fakeObject;
		public float popupWorldYOffset;


		[Header("Cutscene Strings")]
		public LanguageString[] flavourLanguageStrings;
		public LanguageString[] postReceivedLanguageStrings;

		[Header("Offering Popup Color Profile")]
		[SerializeField]
		private OfferingPopupColorProfile popupColorProfile;

		[Header("Pedestal Presenting Style")]
		public PedestalPresentingStyle pedestalPresentingStyle;

		[Header("Bools")]
		public bool isUnique;
		public bool healPlayersUponAcceptance;

		[Header("Rolling")]
		public byte groupRollingFrequency = 1;

		[Header("Buff to Grant")]
		public BuffProfile buffProfileToGrant;

		// -------------------- GETTERS AND SETTERS --------------------

		public OfferingPopupColorProfile PopupColorProfile
		{
			get
			{
				if (!popupColorProfile)
				{
					return game.offeringPopup.defaultColorProfile;
				}
				return popupColorProfile;
			}
		}

		public OfferingID GroupOfferingID
		{
			get
			{
				// An offering with no group acts as its own group.
				return groupOfferingID != OfferingID.Null ? groupOfferingID : offeringID;
			}
		}

		public bool ContainsPostReceivedStrings
		{
			get
			{
				object[] languageStrings = postReceivedLanguageStrings;
				return languageStrings.Has();
			}
		}

		public string Name
		{
			get
			{
				return languageString_name.LocalisedString;
			}
		}

		public string Description
		{
			get
			{
				OfferingEffect effect = db.GetOfferingEffect(offeringID);
				if (effect == null)// If there is no OfferingEffect yet, try to use the Prefab to get variables.
				{
					if (offeringPrefab)
					{
						// The builder starts from the localised text so the prefab can replace
						// placeholders in place.
						StringBuilder sb = LocalisedDescription.New();
						offeringPrefab.ReplaceVariablesForPopupDescription(sb);
						return sb.ToString();
					}
					return LocalisedDescription;
				}
				return effect.ParseDescription(LocalisedDescription);
			}
		}

		private string LocalisedDescription
		{
			get
			{
				// The group text is used only when it is assigned and more than one player is in
				// the game; otherwise the single-player text is used.
				return languageString_description_group && game.currentGameStruct.TotalPlayers > 1 ? languageString_description_group.LocalisedString : languageString_description.LocalisedString;
			}
		}
	}
}
