/*
 * Keeps a creature's inventory as an ordered list of item NetIDs, plus the NetIDs of the equipped
 * main item and shield. Each query resolves these IDs to item structs through a NetIDDatabase that
 * the caller passes in. The inventory serialises to and from a byte stream in which each section
 * starts with a header byte and a 255 byte ends the record. InsertItemNetID places better weapons,
 * shields and potions ahead of weaker ones. RemoveItemNetID can move the equipped weapon or shield
 * to a neighbour before the removed ID is dropped. A cached weapon list backs weapon cycling; it
 * is cleared when a weapon is inserted and on every removal.
 */
using System;
using System.Collections.Generic;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
    public class InventoryStruct : TallowClass
    {
        #region HeaderBytes
		private const byte HeaderByte_ItemNetIDs = 1;
		private const byte HeaderByte_CurrentMainItemNetID = 2;
		private const byte HeaderByte_CurrentShieldNetID = 3;
		#endregion

        #region Read & Write
        /// <summary>
        /// Reads tagged sections until the reader is empty. Header 0 is skipped, 1 appends a
        /// ushort-counted run of NetIDs, 2 and 3 read the equipped main item and shield, and 255
        /// stops reading. Any other header logs an error and stops, leaving the remaining bytes
        /// unread.
        /// </summary>
        public InventoryStruct(NetDataReader reader)
        {
	        while (reader.AvailableBytes > 0)
	        {
		        var headerByte = reader.GetByte();
		        switch (headerByte)
		        {
			        // A zero byte carries no payload, so reading simply moves on to the next byte.
			        case 0:
				        break;
			        case HeaderByte_ItemNetIDs:
			        {
				        var count = reader.GetUShort();
				        for (ushort i = 0; i < count; i++)
				        {
					        NetID netID = new NetID(reader);
					        // Read IDs are appended in stream order, after any IDs already in the
					        // list.
					        itemNetIDs.Add(netID);
				        }
				        break;
			        }
			        case HeaderByte_CurrentMainItemNetID:
			        {
				        currentMainItemNetID = new NetID(reader);
				        break;
			        }
			        case HeaderByte_CurrentShieldNetID:
			        {
				        currentShieldNetID = new NetID(reader);
				        break;
			        }
			        case 255: return;
			        default:
			        {
				        Debug.LogError("ERROR: InventoryStruct does not have a case for HeaderByte " + headerByte);
				        return;
			        }
		        }
	        }
        }

        /// <summary>
        /// Writes the same tagged layout the reading constructor parses, ending with the 255
        /// terminator so the reader stops there. With no items, only the terminator is written and
        /// the equipped NetIDs are left out.
        /// </summary>
        public void AddBytesToWriter(NetDataWriter writer)
        {
	        if (itemNetIDs.Count > 0)
	        {
		        writer.Put(HeaderByte_ItemNetIDs);
		        // The count is cast to ushort to match GetUShort on the reading side.
		        writer.Put((ushort)itemNetIDs.Count);
		        foreach (NetID itemNetID in itemNetIDs)
		        {
			        itemNetID.AddBytesToWriter(writer);
		        }

		        // A ushortValue of 0 stands for nothing equipped and is not written, so the reader
		        // leaves that field untouched.
		        if (currentMainItemNetID.ushortValue > 0)
		        {
			        writer.Put(HeaderByte_CurrentMainItemNetID);
			        currentMainItemNetID.AddBytesToWriter(writer);
		        }

		        if (currentShieldNetID.ushortValue > 0)
		        {
			        writer.Put(HeaderByte_CurrentShieldNetID);
			        currentShieldNetID.AddBytesToWriter(writer);
		        }
	        }
			
	        writer.Put((byte)255);
        }
        #endregion

        #region Constructor / Deconstructor
        /// <summary>
        /// Creates an empty inventory; the reader constructor above builds one from network data
        /// instead.
        /// </summary>
        public InventoryStruct()
        {
        }
        #endregion

        #region Items...
		
		#region Item NetIDs

        [Header("Inventory Struct")]
        [SerializeField]
        private List<NetID> itemNetIDs = new List<NetID>();
        /// <summary>
        /// Returns the live list rather than a copy, so changes made through it skip the ordering
        /// and cache handling in this class.
        /// </summary>
        public List<NetID> ItemNetIDs_Readonly
        {
            get { return itemNetIDs; }
        }

        [Header("Assigned @ Runtime - DEBUGGING, delete later")]
        private List<NetID> netIDsToRemove = new List<NetID>();

        public NetID currentMainItemNetID;
        public NetID currentShieldNetID;

        /// <summary>
        /// Positions the new NetID relative to items of the same kind, and appends it when no
        /// placement applies. A null struct is only warned about. Each branch scans the whole list,
        /// and a later qualifying entry overrides an earlier one, so the final idx comes from the
        /// last entry that passed the branch's test.
        /// </summary>
        public void InsertItemNetID(InventoryItemStruct itemStruct)
        {
	        if (itemStruct == null)
	        {
		        Debug.LogWarning("WARNING: InventoryStruct.InsertItemNetID: itemStruct is null.");
		        return;
	        }
	        
	        if (itemStruct is WeaponStruct)
	        {
		        // The weapon list is about to change, so the cache is emptied and GetWeaponStructs
		        // rebuilds it on its next call.
		        ClearWeaponStructCache();
		        
		        int idx = -1;

		        uint bestDamageForItemID = 0;
		        WeaponStruct structToInsert = itemStruct.ThisWeaponStruct;
		        uint damageToInsert = structToInsert.BaseDamageAsPlayerWeapon;
					
		        for (int index = 0; index < itemNetIDs.Count; index++)
		        {
			        NetID itemNetID = itemNetIDs[index];
			        // Entries are resolved through the inserted item's own database. Non-weapons
			        // and unresolved IDs give null and are skipped.
			        var inventoryItemStruct = itemStruct.parentNetIDDatabase.GetInventoryItemStruct(itemNetID);
			        WeaponStruct otherWeaponStruct = inventoryItemStruct?.ThisWeaponStruct;

			        if (otherWeaponStruct == null)
				        continue;

			        // Only weapons with the same itemID that the new one beats are considered.
			        // Example: damageToInsert 10 and a first match at index 2 with damage 6 gives
			        // idx 2, since 10 > 0, and sets best to 6. A second match at index 5 then
			        // gives idx 5. Had the first match's damage been 12, the second match would
			        // give idx 6, after it.
			        if (otherWeaponStruct.itemID == itemStruct.itemID && structToInsert.IsBetterThan(otherWeaponStruct))
			        {
				        if (damageToInsert > bestDamageForItemID)
				        {
					        bestDamageForItemID = otherWeaponStruct.BaseDamageAsPlayerWeapon;
					        idx = index;
				        }
				        else
				        {
					        idx = index + 1;
				        }
			        }
		        }

		        if (idx >= 0)
		        {
			        itemNetIDs.Insert(idx, itemStruct.netID);
			        return;
		        }
	        }
	        else if (itemStruct is ShieldStruct)
	        {
				int idx = -1;

				uint bestHealthForItemID = 0;
				ShieldStruct structToInsert = itemStruct.ThisShieldStruct;
				uint healthToInsert = structToInsert.BaseHealthAsPlayerShield;
					
				for (int index = 0; index < itemNetIDs.Count; index++)
				{
					NetID itemNetID = itemNetIDs[index];
					var inventoryItemStruct = itemStruct.parentNetIDDatabase.GetInventoryItemStruct(itemNetID);
					ShieldStruct otherShieldStruct = inventoryItemStruct?.ThisShieldStruct;

					if (otherShieldStruct == null)
						continue;
					
					if (otherShieldStruct.itemID == itemStruct.itemID)
					{
						// A same-itemID shield sets idx only when the new shield beats it and its
						// health exceeds the best recorded so far. That best starts at 0 and
						// becomes the matched shield's health.
						if (structToInsert.IsBetterThan(otherShieldStruct) && healthToInsert > bestHealthForItemID)
						{
							bestHealthForItemID = otherShieldStruct.BaseHealthAsPlayerShield;
							idx = index;
						}
					}
				}

				if (idx >= 0)
				{
					itemNetIDs.Insert(idx, itemStruct.netID);
					return;
				}
	        }
	        else if (itemStruct.IsPotion)
	        {
				int idx = -1;

				var vs = itemStruct.ThisSimpleItemStruct.vesselStruct;
				// Potions are compared by the vessel's healing value, with no itemID check.
				// Example: healing values [30, 20, 10] and a new value of 25 match at indexes 1
				// and 2, so the insert lands at 2, giving [30, 20, 25, 10].
				uint healingValue = vs.HealingValue;
				
				for (int index = 0; index < itemNetIDs.Count; index++)
				{
					NetID itemNetID = itemNetIDs[index];
					var inventoryItemStruct = itemStruct.parentNetIDDatabase.GetInventoryItemStruct(itemNetID);
					SimpleItemStruct other = inventoryItemStruct?.ThisSimpleItemStruct;

					if (other == null)
						continue;
					
					if (other.IsPotion)
					{
						VesselStruct otherVesselStruct = other.vesselStruct;
						if (healingValue > otherVesselStruct.HealingValue)
						{
							idx = index;
						}
					}
				}

				if (idx >= 0)
				{
					itemNetIDs.Insert(idx, itemStruct.netID);
					return;
				}
	        }
	        
	        // Reached for other kinds of item, or when no entry passed the branch's test; the ID
	        // then goes to the end.
	        itemNetIDs.Add(itemStruct.netID);
        }

        /// <summary>
        /// If the removed ID is the equipped weapon or shield, equipAdjacentItemIfNeeded is set and
        /// at least two of that kind exist, a neighbour is equipped instead. Otherwise the equipped
        /// slot is reset to NetID.zero. The ID leaves the list and the weapon cache is cleared in
        /// every case.
        /// </summary>
        public void RemoveItemNetID(NetID itemNetID, CreatureStruct parentCreatureStruct, bool equipAdjacentItemIfNeeded, bool removeFromNetIDDatabase)
		{
			bool wasHandled = false;
			
			if (currentMainItemNetID == itemNetID)
			{
				bool didEquipWeaponPanel = false;
				
				if (equipAdjacentItemIfNeeded)
				{
					var weaponStructs = GetWeaponStructs(parentCreatureStruct.parentNetIDDatabase);
					if (weaponStructs.Count > 1)
					{
						for (int i = 0; i < weaponStructs.Count; i++)
						{
							WeaponStruct weaponStruct = weaponStructs[i];
							if (weaponStruct.netID == itemNetID)
							{
								bool isLastInList = i == weaponStructs.Count - 1;
								// Takes the next entry, or the previous one when the removed item
								// is last. Example: three weapons with the removed one at index 2
								// picks 1; at index 0 it picks 1.
								int newIndex = isLastInList ? i - 1 : i + 1;
								weaponStruct = weaponStructs[newIndex];
								bool calledFromHost = true;
								
								// The ID leaves the list before the neighbour is equipped, and
								// wasHandled stops the removal below from running again.
								itemNetIDs.Remove(itemNetID);
								wasHandled = true;
								// This path does not set currentMainItemNetID itself; it relies on
								// the creature's equip call to do so.
								parentCreatureStruct.AcquireOrEquipInventoryItemStruct(weaponStruct, calledFromHost, false);
								didEquipWeaponPanel = true;
								break;
							}
						}
					}
				}

				if (!didEquipWeaponPanel)
				{
					currentMainItemNetID = NetID.zero;
				}
			}
			else if (currentShieldNetID == itemNetID)
			{
				bool didEquipShield = false;
				
				if (equipAdjacentItemIfNeeded)
				{
					var shieldStructs = GetShieldStructs(parentCreatureStruct.parentNetIDDatabase);
					if (shieldStructs.Count > 1)
					{
						for (int i = 0; i < shieldStructs.Count; i++)
						{
							ShieldStruct shieldStruct = shieldStructs[i];
							if (shieldStruct.netID == itemNetID)
							{
								bool isLastInList = i == shieldStructs.Count - 1;
								int newIndex = isLastInList ? i - 1 : i + 1;
								shieldStruct = shieldStructs[newIndex];
								bool calledFromHost = true;
								
								itemNetIDs.Remove(itemNetID);
								wasHandled = true;
								parentCreatureStruct.AcquireOrEquipInventoryItemStruct(shieldStruct, calledFromHost, false);
								didEquipShield = true;
								break;
							}
						}
					}
				}
				
				if (!didEquipShield)
				{
					currentShieldNetID = NetID.zero;
				}
			}
			
			// Otherwise we can just remove it...
			if (!wasHandled)
			{
				itemNetIDs.Remove(itemNetID);
			}

			// Cleared on every removal, because the cached list could still hold the removed
			// weapon.
			ClearWeaponStructCache();

			// 22/MAY/2020: Need to remove in some cases because otherwise the Host would eventually exhaust it's cache of NetID's...
			if (removeFromNetIDDatabase)
			{
				parentCreatureStruct.parentNetIDDatabase.RemoveInventoryItemStruct(itemNetID);
			}
		}

        /// <summary>
        /// Returns the first simple item with this itemID in list order, or null.
        /// </summary>
        public SimpleItemStruct GetSimpleItemStructWithItemID(InventoryItemID itemID, NetIDDatabase iddb)
        {
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct is SimpleItemStruct && itemStruct.itemID == itemID)
		        {
			        return itemStruct.ThisSimpleItemStruct;
		        }
	        }

	        return null;
        }

        /// <summary>
        /// Returns the first potion whose vessel matches both the intensity and the extension, or
        /// null.
        /// </summary>
        public SimpleItemStruct GetPotionStruct(VesselIntensity intensity, VesselExtensionID extensionID, NetIDDatabase iddb)
        {
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct.IsPotion)
		        {
			        VesselStruct vs = itemStruct.ThisSimpleItemStruct.vesselStruct;
			        if (vs.intensity == intensity && vs.extensionID == extensionID)
			        {
						return itemStruct.ThisSimpleItemStruct;
			        }
		        }
	        }

	        return null;
        }

        public List<SimpleItemStruct> GetRuneStructs(NetIDDatabase iddb)
        {
	        List<SimpleItemStruct> simpleItemStructs = new List<SimpleItemStruct>();
	        
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct is SimpleItemStruct)
		        {
			        SimpleItemStruct simpleItemStruct = itemStruct.ThisSimpleItemStruct;
			        if (simpleItemStruct.IsRune)
			        {
				        simpleItemStructs.Add(simpleItemStruct);
			        }
		        }
	        }

	        return simpleItemStructs;
        }
        
        public List<SimpleItemStruct> GetPotionStructs(NetIDDatabase iddb)
        {
	        List<SimpleItemStruct> simpleItemStructs = new List<SimpleItemStruct>();
	        
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct is SimpleItemStruct)
		        {
			        SimpleItemStruct simpleItemStruct = itemStruct.ThisSimpleItemStruct;
			        if (simpleItemStruct.IsPotion)
			        {
				        simpleItemStructs.Add(simpleItemStruct);
			        }
		        }
	        }

	        return simpleItemStructs;
        }

        /// <summary>
        /// Tests IsPotion on the resolved struct directly, without the SimpleItemStruct type check
        /// used by GetPotionStructs.
        /// </summary>
        public List<SimpleItemStruct> GetVesselStructs(NetIDDatabase iddb)
        {
	        List<SimpleItemStruct> simpleItemStructs = new List<SimpleItemStruct>();
	        
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        
		        if (itemStruct.IsPotion)
		        {
			        simpleItemStructs.Add(itemStruct.ThisSimpleItemStruct);
		        }
	        }

	        return simpleItemStructs;
        }
        
        /// <summary>
        /// Counts potion entries, not their quantities; GetTotalAvailableHealthPotions sums
        /// quantities instead.
        /// </summary>
        public int GetTotalVesselStructs(NetIDDatabase iddb)
        {
	        int result = 0;
	        
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        
		        if (itemStruct.IsPotion)
		        {
			        result++;
		        }
	        }

	        return result;
        }

        public List<SimpleItemStruct> GetHealthPotionStructs(NetIDDatabase iddb)
        {
	        List<SimpleItemStruct> simpleItemStructs = new List<SimpleItemStruct>();
	        
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct is SimpleItemStruct)
		        {
			        SimpleItemStruct simpleItemStruct = itemStruct.ThisSimpleItemStruct;
			        if (simpleItemStruct.IsHealthPotion)
			        {
				        simpleItemStructs.Add(simpleItemStruct);
			        }
		        }
	        }

	        return simpleItemStructs;
        }

        /// <summary>
        /// Sums Quantity over health potions, so entries holding 3 and 2 give 5. IDs that no longer
        /// resolve are logged and collected for removal, which is why the scratch list is cleared
        /// first.
        /// </summary>
        public int GetTotalAvailableHealthPotions(NetIDDatabase iddb)
        {
	        int result = 0;
			netIDsToRemove.Clear();
			
	        foreach (NetID itemNetID in itemNetIDs)
	        {
				var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
				
				if (itemStruct == null)
				{
					Debug.LogWarning("WARNING: InventoryStruct.GetTotalAvailableHealthPotions: itemStruct is null for itemNetID " + itemNetID);
					// The lookup is repeated, and only IDs still missing on this second lookup are
					// queued for removal.
					if (iddb.GetInventoryItemStruct(itemNetID) == null)
					{
						Debug.LogWarning("WARNING: InventoryStruct.GetTotalAvailableHealthPotions: NetIDDatabase does not contain itemStruct for NetID " + itemNetID);
						Debug.LogWarning("Removing NetID " + itemNetID + " from inventoryStruct...");
						netIDsToRemove.Add(itemNetID);
					}
					else
					{
						Debug.Log("NetIDDatabase _does_ contain itemStruct for NetID " + itemNetID);
					}
					
					continue;
				}
				
		        if (itemStruct.IsPotion)
		        {
			        SimpleItemStruct simpleItemStruct = itemStruct.ThisSimpleItemStruct;
			        if (simpleItemStruct.IsHealthPotion)
			        {
				        result += simpleItemStruct.Quantity;
			        }
		        }
	        }

			// 29/APR/2020: Get rid of items that were inexplicably removed from NetIDDatabase...
			foreach (NetID nidToRemove in netIDsToRemove)
			{
				// Removal happens after the loop, since changing itemNetIDs inside the foreach
				// would throw.
				itemNetIDs.Remove(nidToRemove);
			}

	        return result;
        }
        
        /// <summary>
        /// Returns the first weapon with this itemID in list order, or null.
        /// </summary>
        public WeaponStruct GetFirstWeaponStructWithItemID(InventoryItemID itemID, NetIDDatabase iddb)
        {
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct is WeaponStruct)
		        {
			        WeaponStruct weaponStruct = (WeaponStruct) itemStruct;
			        if (weaponStruct.itemID == itemID)
			        {
				        return weaponStruct;
			        }
		        }
	        }

	        return null;
        }
        
        [Header("Assigned @ Runtime")]
        private List<WeaponStruct> weaponStructs_cached;

        private void ClearWeaponStructCache()
        {
	        if (weaponStructs_cached != null)
		        weaponStructs_cached.Clear();
        }

        /// <summary>
        /// Returns the cache itself, so callers share it and see it emptied by later inserts or
        /// removals. The database argument is only used when the cache is rebuilt.
        /// </summary>
        public List<WeaponStruct> GetWeaponStructs(NetIDDatabase iddb)
        {
			if (weaponStructs_cached == null)
				weaponStructs_cached = new List<WeaponStruct>();

			if (weaponStructs_cached.Count == 0)
			{
				foreach (NetID itemNetID in itemNetIDs)
				{
					var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
					if (itemStruct is WeaponStruct)
						weaponStructs_cached.Add(itemStruct.ThisWeaponStruct);
				}
			}

	        return weaponStructs_cached;
        }

        /// <summary>
        /// Steps backwards through the cached weapons and wraps from the first to the last. A null
        /// weapon, or one IndexOf cannot find, gives null. With a single weapon, that same weapon
        /// is returned.
        /// </summary>
        public WeaponStruct GetPreviousWeaponStructFromWeaponStruct(WeaponStruct weaponStruct, NetIDDatabase iddb)
        {
	        if (weaponStruct == null)
		        return null;
	        
	        List<WeaponStruct> weaponStructs = GetWeaponStructs(iddb);
	        int idx = weaponStructs.IndexOf(weaponStruct);
	        if (idx < 0)
		        return null;

	        if (idx == 0)
	        {
		        idx = weaponStructs.Count - 1;
	        }
	        else
	        {
		        idx--;
	        }

	        return weaponStructs[idx];
        }

        /// <summary>
        /// Steps forwards through the cached weapons and wraps from the last back to the first,
        /// with the same null cases as the previous method.
        /// </summary>
        public WeaponStruct GetNextWeaponStructFromWeaponStruct(WeaponStruct weaponStruct, NetIDDatabase iddb)
        {
	        if (weaponStruct == null)
		        return null;
	        
	        List<WeaponStruct> weaponStructs = GetWeaponStructs(iddb);
	        int idx = weaponStructs.IndexOf(weaponStruct);
	        if (idx < 0)
		        return null;

	        if (idx == weaponStructs.Count - 1)
	        {
		        idx = 0;
	        }
	        else
	        {
		        idx++;
	        }

	        return weaponStructs[idx];
        }
        
        /// <summary>
        /// The highest BaseDamageAsPlayerWeapon wins. On a tie the earlier weapon stays, because
        /// the comparison is strict.
        /// </summary>
        public WeaponStruct GetMostPowerfulWeaponStruct(NetIDDatabase iddb)
        {
	        WeaponStruct result = null;
	        
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct is WeaponStruct)
		        {
			        if (result == null)
			        {
				        result = itemStruct.ThisWeaponStruct;
			        }
			        else
			        {
				        WeaponStruct next = itemStruct.ThisWeaponStruct;
				        if (next.BaseDamageAsPlayerWeapon > result.BaseDamageAsPlayerWeapon)
				        {
					        result = next;
				        }
			        }
		        }
	        }

	        return result;
        }

        /// <summary>
        /// Uses the same strict comparison as GetMostPowerfulWeaponStruct, but only over one itemID
        /// and skipping excludeItemNetID. It returns null when the excluded weapon is the only
        /// match.
        /// </summary>
        public WeaponStruct GetBestWeaponStruct(InventoryItemID inventoryItemID, NetIDDatabase iddb, NetID excludeItemNetID)
        {
	        WeaponStruct result = null;
	        
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct is WeaponStruct && itemStruct.itemID == inventoryItemID)
		        {
			        if (itemStruct.netID == excludeItemNetID)
				        continue;
			        
			        if (result == null)
			        {
				        result = itemStruct.ThisWeaponStruct;
			        }
			        else
			        {
				        WeaponStruct next = itemStruct.ThisWeaponStruct;
				        if (next.BaseDamageAsPlayerWeapon > result.BaseDamageAsPlayerWeapon)
				        {
					        result = next;
				        }
			        }
		        }
	        }

	        return result;
        }

        public int GetTotalWeaponStructs(NetIDDatabase iddb)
        {
	        int totalWeaponStructs = 0;
			
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
				if (itemStruct is WeaponStruct)
				{
					totalWeaponStructs++;
				}
	        }

	        return totalWeaponStructs;
        }
        
        /// <summary>
        /// Builds a new list on each call; unlike weapons, shields have no cache.
        /// </summary>
        public List<ShieldStruct> GetShieldStructs(NetIDDatabase iddb)
        {
	        List<ShieldStruct> shieldStructs = new List<ShieldStruct>();
			
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        if (itemStruct is ShieldStruct)
		        {
			        shieldStructs.Add(itemStruct.ThisShieldStruct);
		        }
	        }

	        return shieldStructs;
        }
        
        public int GetTotalShieldStructs(NetIDDatabase iddb)
        {
	        int totalShieldStructs = 0;

	        foreach (NetID itemNetID in itemNetIDs)
	        {
				var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
				if (itemStruct is ShieldStruct)
				{
					totalShieldStructs++;
				}
	        }

	        return totalShieldStructs;
        }
        
        /// <summary>
        /// Unresolved IDs are added as null, so the result has one slot for each NetID, in list
        /// order.
        /// </summary>
        public List<InventoryItemStruct> GetAllInventoryItemStructs(NetIDDatabase iddb)
        {
	        List<InventoryItemStruct> list = new List<InventoryItemStruct>();
	        
	        foreach (NetID itemNetID in itemNetIDs)
	        {
		        var itemStruct = iddb.GetInventoryItemStruct(itemNetID);
		        list.Add(itemStruct);
	        }
	        
	        return list;
        }
        #endregion
        #endregion
    }
}
