/*
 * Holds the designer-set data for one kind of inventory item: its prefab, per-element name sets,
 * simple-item fields, potion behaviour, sounds and weapon or shield settings. The Is* properties
 * classify a profile by which fields are filled in. A profile counts as a weapon or shield by its
 * prefab's type, as a simple item by a non-Null simpleItemID, and as a potion by having a
 * potionBehaviour. Name lookups scan itemNameElementPairs in order, the first pair matching an
 * element wins, and the localised item-type string is the fallback.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class InventoryItemProfile : TallowBehaviour
	{
		#region InventoryItemProfile

		[Header("Inventory Item Profile")]
		public InventoryItem prefab;	// 26/AUG/2019: Now using _profiles_ of type 'InventoryItem' to house the multiple elemental version of each weapon and shield type.
		[Header("Weapon AI Profile")]
		public WeaponAIProfile weaponAI;

		
		#region Gold Value

		[Header("Gold Value")]
		public float goldValueFactor = 1f; // Factor to multiple base gold value by.
		
		#endregion

		public bool IsForWeapon
		{
			// Unity's bool conversion makes this false for an unassigned or destroyed prefab,
			// before the type test runs.
			get { return prefab && prefab is Weapon; }
		}
		
		public bool IsForShield
		{
			get { return prefab && prefab is Shield; }
		}

		public bool IsForSimpleItem
		{
			// Any simpleItemID other than Null marks a simple item, so vessels count here as well.
			get { return simpleItemID != InventoryItemID.Null; }
		}
		
		public bool IsForRune
		{
			get { return isRune; }
		}

		public bool IsForVessel
		{
			get { return simpleItemID == InventoryItemID.Vessel; }
		}

		public bool IsPotion
		{
			// Converts the Unity object to bool, which is true only when a potion behaviour is
			// assigned and still alive.
			get { return potionBehaviour; }
		}

		public bool IsHealthPotion
		{
			// Vessels count as health potions alongside the dedicated health behaviour. A null
			// behaviour fails both type tests and gives false.
			get { return potionBehaviour is PotionBehaviour_Vessel || potionBehaviour is PotionBehaviour_Health; }
		}

		#region Item Name / Type / Flavour

		[Header("Item Type & Name")]
		public LanguageString languageString_itemType;
		/// <summary>
		/// Starts empty so that the lookups below loop zero times instead of throwing. Order
		/// matters, because the first entry supplies DefaultElement.
		/// </summary>
		public ItemNameElementPair[] itemNameElementPairs = new ItemNameElementPair[0];

		/// <summary>
		/// Linear scan that returns the first pair whose element matches, or null when none does. A
		/// later pair with the same element is not returned.
		/// </summary>
		public ItemNameElementPair GetElementPair(Element element)
		{
			foreach (ItemNameElementPair pair in itemNameElementPairs)
			{
				if (pair.element == element)
					return pair;
			}

			return null;
		}

		public bool HasElementPairForElement(Element element)
		{
			foreach (ItemNameElementPair pair in itemNameElementPairs)
			{
				if (pair.element == element)
					return true;
			}

			return false;
		}

		public Element DefaultElement
		{
			get
			{
				// With no pairs the database's physical element is used; otherwise the first
				// pair's element is used.
				if (itemNameElementPairs.Length == 0)
				{
					return db.element_physical;
				}

				return itemNameElementPairs[0].element;
			}
		}
		
		/// <summary>
		/// Falls back to the item-type string when no pair matches. This includes a null element
		/// when no pair holds a null element.
		/// </summary>
		public string GetGenericName(Element element)
		{
			foreach (ItemNameElementPair pair in itemNameElementPairs)
			{
				if (pair.element == element)
					return pair.languageString.LocalisedString;
			}

			return languageString_itemType.LocalisedString;
		}

		public Element GetRandomElement(SeedFactory seedFactory)
		{
			// Draws the index from the seeded factory over 0 to the pair count, so the pick
			// follows the seed.
			int index = seedFactory.GetRandomInt(0, itemNameElementPairs.Length);
			return itemNameElementPairs[index].element;
		}

		/// <summary>
		/// Returns a position in the rarity name list for this element and combo. A missing pair is
		/// logged as an error and yields 0.
		/// </summary>
		public byte GetRandomNameIndex(Element element, RarityTierComboID comboID, SeedFactory seedFactory)
		{
			ItemNameElementPair elementPair = GetElementPair(element);
			if (elementPair == null)
			{
				Debug.LogError("ERROR: pair for GetRandomNameIndex is null, ItemProfile: " + gameObject.name, gameObject);
				return 0;
			}
		
			LanguageString[] rarityNames = elementPair.GetLanguageStringArray(comboID);
			// The index is drawn over the length of this same list, so it addresses an entry of
			// the list chosen by comboID.
			int index = seedFactory.GetRandomInt(0, rarityNames.Length);
			return (byte)index;
		}
		
		#endregion
		
		#region Simple Item Stuff (Non-Shield/Weapon)

		[Header("Simple Item")]
		public InventoryItemID simpleItemID;
		public LanguageString simpleItem_name_plural;
		public Color simpleItemNameColor;
		public bool usesQuantity;
		public bool isRune;
		public LanguageString runeDescription;

		#endregion

		#region Potion Stuff
		
		[Header("Potion Behaviour")]
		public PotionBehaviour potionBehaviour;
		public PotionObject potionObjectPrefab;

		#endregion

		#region Speech Track
		
		[Header("Speech Track")]
		public SpeechTrack speechTrack;

		#endregion

		#region OnEquip Sound
		
		[Header("OnEquip Sound")]
		public SoundEffectProfile onEquipSound;

		#endregion
		
		#region Shield Raised / Shield Lowered Settings
		
		[Header("Hide when shield is raised")]
		public bool hideWhenShieldIsRaised;
		
		#endregion
		
		#region TreasureChestFakeObject
		
		[Header("Treasure Chest Fake Object")]
		public TreasureChestFakeObject treasureChestFakeObjectPrefab;

		#endregion

		#region Weapon-specific settings...

		[Header("Weapon: Delay Between Attacks")]
		public float weapon_delayBetweenAttacks;
		
		[Header("Weapon: SoundEffectProfiles")]
		public SoundEffectProfile weapon_swingSoundProfile;
		public SoundEffectProfile weapon_onCastSoundProfile;

		[Header("Weapon: OnCastParticle")]
		public ParticleSystem onCastParticleSystem;
		
		[Header("Weapon: CreatureStates")]
		public CreatureState creatureState_onStartAttacking;

		#endregion
		
		#region Shield-specific settings...

		[Header("Shield: SoundEffectProfiles")]
		public SoundEffectProfile shield_shieldBlockSoundProfile;
		public SoundEffectProfile shield_raiseSoundProfile;
		public SoundEffectProfile shield_lowerSoundProfile;

		#endregion
		#endregion
	}
}
