/*
 * Inspector data for one rarity: id, localized name, level, star string, modifier count and
 * display colors, plus values derived from level or id. Gold value, base weapon damage and base
 * shield health each grow linearly with level minus one, and the item level is the id's byte value
 * minus one.
 */
using UnityEngine;


namespace Tallowmere2 {
	public class Rarity : TallowBehaviour {

		[Header("Rarity")]
		public RarityID id;
		public LanguageString languageString_name;
		public byte level;
		public string starsString;
		public byte totalItemModifiersToRoll;

		[Header("Colors")]
		public Color color;
		public Color subtitleColor;
		public Color iconGlowColor;
		public Color rightPanelGlowColor;
		public Color fancyBackgroundColor;
		public Color fancyBackgroundTopLineColor;




		// ____________________________________________________________________
		//  Gold Value
		// ____________________________________________________________________
		public uint GoldValue {
			get {
				// Example: level 3 gives 300 and level 1 gives 0. Level must be at least 1, since
				// at 0 the negative product wraps when cast to uint.
				return (uint)((level - 1) * 150);
			}
		}



		// ____________________________________________________________________
		//  Name
		// ____________________________________________________________________
		public string Name {
			get {
				return languageString_name.LocalisedString;
			}
		}


		// ____________________________________________________________________
		//  _ItemLevel
		// ____________________________________________________________________
		public ushort _ItemLevel { 
			get {
				// Example: an id with byte value 1 gives 0.
				return (ushort)((byte)id - 1);
			}
		}


		// ____________________________________________________________________
		//  Get Base Damage For Weapon ItemLevel
		// ____________________________________________________________________        
		public uint GetBaseDamageForWeaponItemLevel(ushort itemLevel) {
			uint damage;

			// Depends only on level; example: level 4 gives 3.
			damage =  (uint)(level - 1);

			return damage;
		}


		// ____________________________________________________________________
		//  Get Base Heath For Shield ItemLevel
		// ____________________________________________________________________        
		public uint GetBaseHealthForShieldItemLevel(ushort itemLevel) {
			uint health;

			// Example: level 4 gives 6.
			health = (uint)((level - 1) * 2);
		
			return health;
		}
		

	}
}
