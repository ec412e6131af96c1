/*
 * Builds loot items from a SeedFactory's random draws. The LootRollParams overload unpacks the
 * struct into the long overload, which turns off runes and simple items, creates an item through
 * CreateAndInsertItemStruct and wraps it in a treasure chest struct for the room.
 * CreateAndInsertItemStruct clamps the room-number range and may shift it up on a luck roll. It
 * then derives an item level and a separate room number for picking the rarity-tier combo through
 * two inspector curves, chooses a profile, builds a weapon, shield, rune or vessel item and
 * registers it in the NetIDDatabase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Tallowmere2 {
	public class LootFactory : TallowBehaviour {


		// ____________________________________________________________________
		//  Inspector Variables
		// ____________________________________________________________________
		[Header("Loot Factory")]
		
		public AnimationCurve itemLevelCurve;
		/// <summary>
		/// Plays the same role for the room number that picks the rarity-tier combo.
		/// </summary>
		public AnimationCurve comboCurve;
		
		

		
		
		
		
    	// ____________________________________________________________________
		//  Create TreasureChestStruct With Item
		// ____________________________________________________________________
		public DungeonRoomObjectStruct_TreasureChest 
		CreateTreasureChestStructWithItem(
			DungeonRoomStruct 	roomStruct, 
			SeedFactory			seedFactory,
			Vector2				spawnVector,
			LootRollParams		lootParams
		)
		{
			// Forwards every field of lootParams in the order the long overload expects.
			return CreateTreasureChestStructWithItem(
			roomStruct,
			seedFactory,
			spawnVector,
			lootParams.forceItemProfile,
			lootParams.forceElement,
			lootParams.minRoomNumber,
			lootParams.maxRoomNumber,
			lootParams.rollWeapons,
			lootParams.rollShields,
			lootParams.rollVessels,
			lootParams.playerNetIDReservation,
			lootParams.luckChance,
			lootParams.highestRoomNumberReached,
			lootParams.forceRarityTierComboID,
			lootParams.forceVesselExtensionID
			);
		}
		
		

		// ____________________________________________________________________
		//  Create TreasureChestStruct With Item
		// ____________________________________________________________________
		public DungeonRoomObjectStruct_TreasureChest 
		CreateTreasureChestStructWithItem(
			DungeonRoomStruct 	roomStruct, 
			SeedFactory			seedFactory,
			Vector2				spawnVector,
			InventoryItemProfile forceItemProfile,
			Element				forceElement,
			ushort				minRoomNumber,
			ushort				maxRoomNumber,
			bool				rollWeapons,
			bool				rollShields,
			bool				rollVessels,
			NetID				playerNetIDReservation,
			byte 				luckChance,
			ushort				highestRoomNumberReached,
			RarityTierComboID 	forceRarityTierComboID,
			VesselExtensionID	forceVesselExtensionID
		) 
		{
			// The item is inserted into the room's parent database, the same one the chest struct
			// belongs to.
			NetIDDatabase		iddb			= roomStruct.parentNetIDDatabase;
			// Chest loot never rolls runes or simple items and is never priced for a merchant.
			bool 				rollRunes		= false;
			bool 				rollSimpleItems = false;
			bool 				isForMerchant 	= false;

			InventoryItemStruct itemStruct = CreateAndInsertItemStruct(
				seedFactory, 
				iddb, 
				rollWeapons, 
				rollShields, 
				rollRunes, 
				rollSimpleItems, 
				rollVessels,
				forceItemProfile,
				forceElement,
				minRoomNumber,
				maxRoomNumber,
				forceRarityTierComboID,
				luckChance,
				isForMerchant,
				highestRoomNumberReached,
				forceVesselExtensionID
			);



			// The chest must exist before its netID can be given to the item as its parent, so the
			// item is created first, then the chest, then the item is linked back.
			DungeonRoomObjectStruct_TreasureChest treasureChestStruct = new DungeonRoomObjectStruct_TreasureChest(spawnVector, itemStruct.netID, roomStruct);
			itemStruct.parentInventoryNetID 	= treasureChestStruct.netID;
			itemStruct.reservedForPlayerNetID 	= playerNetIDReservation;
			return treasureChestStruct;
		}
		
		
		

		// ____________________________________________________________________
		//  Create & Insert ItemStruct
		// ____________________________________________________________________
		public InventoryItemStruct CreateAndInsertItemStruct
		(	
			SeedFactory 		seedFactory, 
			NetIDDatabase  		iddb, 
			bool 				rollWeapons,
			bool 				rollShields,
			bool				rollRunes,
			bool 				rollSimpleItems,
			bool				rollVessels,
			InventoryItemProfile forceItemProfile,
			Element				forceElement,
			ushort				minRoomNumber,
			ushort				maxRoomNumber,
			RarityTierComboID 	forceRarityTierComboID,
			byte				luckChance,
			bool				isForMerchant,
			ushort				highestRoomNumberReached,
			VesselExtensionID 	forceVesselExtensionID
		) 
		{
			// @ vars that will be used to construct ItemStruct's
			RarityTierCombo			combo;
			Element					element						= null;
			byte					nameIndex;
			InventoryItemProfile	profile;
			ushort 					itemLevel;
			ushort					comboRoomNumber;
			InventoryItemStruct 	itemStruct					= null;
			// When set, this id decides the combo for weapons and shields ahead of the cheat and
			// the spreadsheet.
			bool					hasForcedRarityTierCombo	= (forceRarityTierComboID != RarityTierComboID.Null);






			// --- force min & max levels to be real
			if (minRoomNumber < 1) {
				minRoomNumber = 1;
			}

			if (maxRoomNumber < minRoomNumber) {
				maxRoomNumber = minRoomNumber;
			}


			bool rolledLuck;
			// A luckChance of 0 short-circuits, so LuckyRoll is not called and no luck draw is
			// taken from the seed factory.
			if (luckChance > 0 && seedFactory.LuckyRoll(luckChance)) {
				rolledLuck = true;	
				
				int amountToIncreaseLevels;
				
				// On a lucky roll both bounds move up by the same random amount, and the allowed
				// shift grows with maxRoomNumber. Example: max 8 falls in the up-to-10 band, so
				// the shift comes from GetRandomInt(2, 5).
				if (maxRoomNumber <= 5) {
					amountToIncreaseLevels = 1;

					// -
					int randomInt = seedFactory.GetRandomInt(amountToIncreaseLevels, 3); 
					minRoomNumber += (ushort)randomInt;
					maxRoomNumber += (ushort)randomInt;
	
				} else if (maxRoomNumber <= 10) {
					amountToIncreaseLevels = 2;
					
					// -
					int randomInt = seedFactory.GetRandomInt(amountToIncreaseLevels, 5); 
					minRoomNumber += (ushort)randomInt;
					maxRoomNumber += (ushort)randomInt;
	
				} else if (maxRoomNumber <= 15) {
					amountToIncreaseLevels = 3;
					
					// -
					int randomInt = seedFactory.GetRandomInt(amountToIncreaseLevels, 7); 
					minRoomNumber += (ushort)randomInt;
					maxRoomNumber += (ushort)randomInt;
	
				} else if (maxRoomNumber <= 20) {
					amountToIncreaseLevels = 4;
										
					// -
					int randomInt = seedFactory.GetRandomInt(amountToIncreaseLevels, 9); 
					minRoomNumber += (ushort)randomInt;
					maxRoomNumber += (ushort)randomInt;
	
				} else if (maxRoomNumber <= 30) {
					amountToIncreaseLevels = 5;
					
					// -
					int randomInt = seedFactory.GetRandomInt(amountToIncreaseLevels, 11); 
					minRoomNumber += (ushort)randomInt;
					maxRoomNumber += (ushort)randomInt;
	
				} else {
					// pretty lucky, then
					amountToIncreaseLevels = 5;
					
					// -
					int randomInt = seedFactory.GetRandomInt(amountToIncreaseLevels, 14); 
					minRoomNumber += (ushort)randomInt;
					maxRoomNumber += (ushort)randomInt;
	
				}
				
			} else {
				rolledLuck = false;
				
			}
			





			// ---
			// ---
			// ---
			// determine item level & the room number used for the rarity tier combo
			if (minRoomNumber == maxRoomNumber) {
				itemLevel = minRoomNumber;
				comboRoomNumber = minRoomNumber;
			} else {
				


				float 	percentile 	= seedFactory.GetRandomFloat(0.0f, 1.0f);
				ushort 	_maxLevel	= maxRoomNumber;
				// The level's upper bound is pulled down by 5 when above 5. Example: min 3, max 12
				// gives 7; a curve output of 0.5 gives Lerp(3, 7, 0.5) = 5. If the reduced bound
				// falls below min, such as min 4 and max 8 giving 3, Lerp runs downward between 4
				// and 3.
				if (_maxLevel > 5) {
					_maxLevel -= 5;
				}				

				itemLevel = (ushort)(Mathf.RoundToInt(Mathf.Lerp(minRoomNumber, _maxLevel, itemLevelCurve.Evaluate(percentile))));			
				
				// The cap is applied after the item level is fixed, so it limits only the combo
				// room number.
				ushort capForRarityTierCombo = Spreadsheet.GetRoomNumberCapForRarityTierCombo(highestRoomNumberReached);
				if (maxRoomNumber > capForRarityTierCombo) {
					maxRoomNumber = capForRarityTierCombo;
				}

				percentile = seedFactory.GetRandomFloat(0.0f, 1.0f);
				// The low end is 1 normally and the shifted minRoomNumber after a lucky roll.
				// Example: unlucky, max 10, curve output 0.25 gives Lerp(1, 10, 0.25) = 3.25,
				// rounded to 3.
				comboRoomNumber = (ushort)(Mathf.RoundToInt(Mathf.Lerp(rolledLuck ? minRoomNumber : 1, maxRoomNumber, comboCurve.Evaluate(percentile))));
			}
			
			
			
			// ---
			// ---
			// ---
			// determine item profile / type of item
			if (forceItemProfile) {
				profile = forceItemProfile;
				
			} else {
				

				// When no profile is forced, at least one roll flag must be true, because the
				// draws below index into this list.
				List<InventoryItemProfileGroup> profileGroups = new List<InventoryItemProfileGroup>();
				if (rollWeapons) {
					profileGroups.Add(db2.itemProfileGroup_weapons);
				}
				
				if (rollShields) {
					profileGroups.Add(db2.itemProfileGroup_shields);
				}

				if (rollSimpleItems) {
					profileGroups.Add(db2.itemProfileGroup_simpleItems);
				}

				if (rollRunes) {
					profileGroups.Add(db2.itemProfileGroup_runes);
				}

				if (rollVessels) {
					profileGroups.Add(db2.itemProfileGroup_vessels);
				}


				// ---
				int randomInt = seedFactory.GetRandomInt(0, profileGroups.Count);
				InventoryItemProfileGroup randomProfileGroup = profileGroups[randomInt];

				randomInt = seedFactory.GetRandomInt(0, randomProfileGroup.itemProfiles.Length);
				profile = randomProfileGroup.itemProfiles[randomInt];	
			}



			// ---
			// ---
			// ---
			if (profile.IsForWeapon || profile.IsForShield) {

				// --------------------------------------
				// ForceItemRarities
				// --------------------------------------

				if (hasForcedRarityTierCombo) {
					// Looked up in the dictionary keyed by combo id that
					// RarityTierCombo.RebuildForDatabase fills.
					combo = db.rarityTierCombos[forceRarityTierComboID];
				
				} else {
					if (game.cheat_forceItemRarity.isEnabled) {
						DevCommand_ForceItemRarities forceItemRaritiesCommand = game.cheat_forceItemRarity.devCommand;
						combo = db.GetRarityTierCombo(forceItemRaritiesCommand.itemTier, forceItemRaritiesCommand.rarity);
					} else {
						combo = Spreadsheet.GetDesiredRarityTierComboForRoomNumber(comboRoomNumber);
					}
				}
					

				// ---
				// ---
				// ---
				// name index & element
				if (profile.IsForWeapon) {
					// Only weapons get an element, forced or drawn; shields pass a null element
					// when the name index is picked.
					element = forceElement ? forceElement : profile.GetRandomElement(seedFactory);
				}
				nameIndex = profile.GetRandomNameIndex(element, combo.comboID, seedFactory);
					
				if (profile.IsForWeapon) {
					itemStruct = profile.prefab.ThisWeapon.NewWeaponStruct(nameIndex, combo, element, itemLevel);
				} else {
					itemStruct = new ShieldStruct(profile.prefab.ThisShield.itemID, nameIndex, combo, itemLevel);
				}
				
				// Modifiers are rolled after construction, using the same seed factory.
				itemStruct.RollItemModifiers(seedFactory);
				
			} else if (profile.IsForRune) {

				// A rune becomes a SimpleItemStruct built from the profile's simpleItemID and then
				// goes through the same net-id insertion as the other items.
				itemStruct = new SimpleItemStruct(profile.simpleItemID);


			} else if (profile.IsForVessel) {

				// ---------
				VesselStruct vesselStruct;

				// With no forced extension the vessel is rolled from the item level; a forced
				// extension always gets Weak intensity.
				if (forceVesselExtensionID == VesselExtensionID.Null) {
					vesselStruct = VesselStruct.RollNewVesselStruct(
						seedFactory, 
						itemLevel, 
						VesselIntensity.Null, 
						isForMerchant
					);				
				} else {
					vesselStruct = new VesselStruct(
						VesselIntensity.Weak, 
						forceVesselExtensionID, 
						seedFactory
					);
				}

				// ---
				itemStruct = new SimpleItemStruct(vesselStruct);


			
			} else if (profile.IsForSimpleItem) {

				// ---------
			    Debug.LogError("Need to code for rolling simple items!");


				// Simple-item profiles return before anything is inserted into the database.
				return null;

			}




			// --------------------------------------
			// there will always be an itemStruct except for runes.
			// Runes don't actually exist, per se. They just add an abstract amount and then go away.
			if (itemStruct == null) {
				if (!profile.IsForRune) {
					Debug.LogError("ERROR: LootFactory.CreateAndInsertItemStruct is returning null");
					return null;
				}

			} else {

				// ---------
				// add item struct to NetIDDatabase, so we can find it later when the player walks over the chest and receives the item.
				itemStruct.AssignNewNetID(iddb, NetIDType.Master);
				iddb.InsertInventoryItemStruct(itemStruct);
				
				
			}

			// ---
			return itemStruct;
		}	
	}

	// ____________________________________________________________________
	//  LootRollParams
	// ____________________________________________________________________
	public struct LootRollParams {
		/// <summary>
		/// Bundles the arguments of the chest overload of CreateTreasureChestStructWithItem.
		/// </summary>
		public InventoryItemProfile forceItemProfile;
		public Element				forceElement;
		public ushort				minRoomNumber;
		public ushort				maxRoomNumber;
		public bool					rollWeapons;
		public bool					rollShields;
		public bool					rollVessels;
		public NetID				playerNetIDReservation;
		public byte 				luckChance;
		public ushort				highestRoomNumberReached;
		public RarityTierComboID 	forceRarityTierComboID;
		public VesselExtensionID	forceVesselExtensionID;

		/// <summary>
		/// These defaults differ from default(LootRollParams): both room numbers and
		/// highestRoomNumberReached start at 1 rather than 0. All roll flags start false, so a
		/// caller must enable one or force a profile.
		/// </summary>
		public LootRollParams(byte foo) {
			forceItemProfile = null;
			forceElement = null;
			minRoomNumber = 1;
			maxRoomNumber = 1;
			rollWeapons = false;
			rollShields = false;
			rollVessels = false;
			playerNetIDReservation = NetID.zero;
			luckChance = 0;
			highestRoomNumberReached = 1;
			forceRarityTierComboID = RarityTierComboID.Null;
			forceVesselExtensionID = VesselExtensionID.Null;
		}

		/// <summary>
		/// Returns a fresh copy with the constructor's defaults on each access.
		/// </summary>
		public static LootRollParams Basic {
			get {
				return new LootRollParams(0);
			}
		}
	}
}
