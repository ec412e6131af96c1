/*
 * Keeps the networked game-state structs of a session in one dictionary per kind, each keyed by
 * NetID. Alongside them it tracks a set of NetIDs in use and a per-type counter, which GetNewNetID
 * uses to hand out unused IDs. Structs come in through the Insert methods, from a room blob in
 * ImportRoomBlob, or from bytes read by the reader constructor. AddBytesToWriter writes the same
 * dictionaries back out as header-tagged sections. UpdateStructsWithBehaviourValues copies live
 * Unity object state into the structs, and the Remove methods free each NetID through
 * DeleteLocalNetID so it can be issued again.
 */
using UnityEngine;
using System.Collections.Generic;

using LiteNetLib.Utils;
using System;

namespace Tallowmere2{
	public class NetIDDatabase{
		/// <summary>
		/// Section tags in the serialized stream. AddBytesToWriter writes one before each non-empty
		/// section, and the reader constructor switches on them. Writer and reader must agree on
		/// these values.
		/// </summary>
		private const byte HeaderByte_CreatureStructs			= 1;
		private const byte HeaderByte_DungeonRoomObjectStructs	= 2;
		private const byte HeaderByte_GameStructs				= 3;
		private const byte HeaderByte_GibStructs				= 4;
		private const byte HeaderByte_PlayerStructs				= 5;
		private const byte HeaderByte_ProjectileStructs			= 6;
		private const byte HeaderByte_DungeonRoomStructs		= 7;
		private const byte HeaderByte_InventoryItemStructs		= 8;
		/// <summary>
		/// Written last by AddBytesToWriter; the reader constructor stops as soon as it reads this
		/// value.
		/// </summary>
		private const byte HeaderByte_EndOfFile					= 255;


		/// <summary>
		/// Every NetID this database treats as taken. GetNewNetID skips these, the reader
		/// constructor adds each loaded ID, and DeleteLocalNetID removes them again.
		/// </summary>
		public HashSet<NetID> currentNetIDs = new HashSet<NetID>();
		/// <summary>
		/// Last ushort issued for each NetIDType. GetNewNetID starts scanning just above it, so new
		/// IDs rise in order instead of refilling freed low values right away.
		/// </summary>
		public Dictionary<NetIDType, ushort> netIDTypes_lastUshorts = new Dictionary<NetIDType, ushort>();

		public Dictionary<NetID, CreatureStruct> creatureStructs = new Dictionary<NetID, CreatureStruct>();
		public Dictionary<NetID, DungeonRoomObjectStruct> dungeonRoomObjectStructs = new Dictionary<NetID, DungeonRoomObjectStruct>();
		public Dictionary<NetID, GibStruct> gibStructs = new Dictionary<NetID, GibStruct>();
		public Dictionary<NetID, PlayerStruct> playerStructs = new Dictionary<NetID, PlayerStruct>();
		public Dictionary<NetID, ProjectileStruct> projectileStructs = new Dictionary<NetID, ProjectileStruct>();
		public Dictionary<NetID, GameStruct> gameStructs = new Dictionary<NetID, GameStruct>();
		public Dictionary<NetID, DungeonRoomStruct> dungeonRoomStructs = new Dictionary<NetID, DungeonRoomStruct>();
		public Dictionary<NetID, InventoryItemStruct> inventoryItemStructs = new Dictionary<NetID, InventoryItemStruct>();

		/// <summary>
		/// Game struct used by ImportRoomBlob for kitten shelves and by Vacuum for room numbers.
		/// Only the reader constructor sets it here, so with the empty constructor the caller must
		/// assign it before those calls.
		/// </summary>
		public GameStruct gameStruct;

		#region ShuttleFlight Data
		/// <summary>
		/// Merges one room's data into this database. The room struct is inserted only when it has
		/// no owning database yet; if it already has one, the room is not inserted again. Every
		/// creature, object and item in the blob gets a fresh Master NetID from this database
		/// before insertion. This keeps IDs carried in the blob from clashing with IDs already in
		/// use here.
		/// </summary>
		public void ImportRoomBlob(NetworkedRoomStructBlob blob){
			var roomStruct = blob.roomStruct;
			if(roomStruct.parentNetIDDatabase == null){
				roomStruct.parentNetIDDatabase = this;
				this.InsertDungeonRoomStruct(roomStruct);
			}

			// Swaps the home merchant's stock for the stock in the blob. The merchant is the first
			// creature with the HomeRoomMerchant tag in any room. Its old item structs are removed
			// first, so they do not stay in inventoryItemStructs without an owner.
			if(blob.homeMerchantRefreshedStock){
				var newMerchantStruct = GetCreatureStruct(TagID.HomeRoomMerchant);
				if(newMerchantStruct != null){
					bool includeItemStruct = true;
					newMerchantStruct.RemoveAllItemStructsFromInventoryAndNetIDDatabase(includeItemStruct); // Get rid of the old shit. Won't need it anymore.
					newMerchantStruct.inventoryStruct = blob.homeMerchantInventoryStruct;
				}
				else
					Debug.LogWarning("WARNING: merchantStruct not found when importing room blob");
			}

			// Read after the room step above, so every child below points at the room's NetID as
			// held in the blob's room struct.
			var roomStructNetID = roomStruct.netID;

			// Creatures get their new IDs before the object loop runs. An elite chest whose linked
			// creature was in this blob therefore links to the creature's new NetID, not an old
			// one.
			foreach(var creatureStruct in blob.creatureStructs){
				creatureStruct.AssignNewNetID(this, NetIDType.Master);
				creatureStruct.parentNetIDDatabase = this;
				creatureStruct.parentDungeonRoomNetID = roomStructNetID;
				this.InsertCreatureStruct(creatureStruct);
			}

			foreach(var objectStruct in blob.objectStructs){
				objectStruct.parentDungeonRoomNetID = roomStructNetID;
				objectStruct.AssignNewNetID(this, NetIDType.Master); // NOTE: I don't think this is necessary, but let's remove it very carefully.
				objectStruct.parentNetIDDatabase = this;
				this.InsertDungeonRoomObjectStruct(objectStruct);

				// ** ELITE TREASURE CHESTS **
				if(objectStruct is DungeonRoomObjectStruct_TreasureChest){
					var treasureChestStruct = (DungeonRoomObjectStruct_TreasureChest)objectStruct;
					if(treasureChestStruct.belongsToElite){
						// Elite chest and creature point at each other by NetID. The chest's NetID
						// here is the one assigned a few lines above.
						treasureChestStruct.eliteCreatureNetID = treasureChestStruct.__TEMP__eliteCreatureStruct.netID;
						treasureChestStruct.__TEMP__eliteCreatureStruct.eliteChestNetID = treasureChestStruct.netID;
					}
				}
			}
			foreach(var itemStruct in blob.itemStructs){
				itemStruct.AssignNewNetID(this, NetIDType.Master); // NOTE: I don't think this is necessary, but let's remove it very carefully.
				itemStruct.parentNetIDDatabase = this;
				this.InsertInventoryItemStruct(itemStruct);
			}
			// Gibs take the NetIDType the gib struct itself reports, not Master like the other
			// children.
			foreach(var gibStruct in blob.gibStructs){ // Important. We could remove these at some point. E.g. if the game gets updated to not even have gibs anymore.
				this.ImportSingleGibStruct(gibStruct, roomStructNetID);
			}
			// Writes only the shelf slots that changed. A negative leftToRightIndex is skipped.
			// Any other value indexes gameStruct.kittenShelfStructs directly, so gameStruct must
			// be set.
			foreach(var shelfStruct in blob.kittenShelfStructChanges){
				sbyte shelfIndex = shelfStruct.leftToRightIndex;
				if(shelfIndex >= 0)
					gameStruct.kittenShelfStructs[shelfIndex] = shelfStruct;
			}
		}
		/// <summary>
		/// Gives the gib a fresh NetID, attaches it to the given room and to this database, then
		/// inserts it. The ID has to be assigned before InsertGibStruct, because the insert keys on
		/// the ID and logs an error when its ushort value is 0.
		/// </summary>
		public void ImportSingleGibStruct(GibStruct gibStruct, NetID parentDungeonRoomNetID){
			gibStruct.AssignNewNetID(this, gibStruct.AppropriateNetIDType);
			gibStruct.parentDungeonRoomNetID = parentDungeonRoomNetID;
			gibStruct.parentNetIDDatabase = this;
			this.InsertGibStruct(gibStruct);
		}
		#endregion

		#region GameLogic

		/// <summary>
		/// Copies the current state of live Unity objects into their structs, so the structs hold
		/// up-to-date values before they are written or the objects are released. The
		/// nullifySpawnPoints flag is passed through to each creature's
		/// SetCurrentBodyWorldPosition.
		/// </summary>
		public void UpdateStructsWithBehaviourValues(bool nullifySpawnPoints){
			foreach(var keyValuePair in creatureStructs){
				var creatureStruct = keyValuePair.Value;
				var creature = creatureStruct.creature;
				// Unity's bool conversion is false for a missing or destroyed object, so structs
				// whose behaviour has been returned or destroyed keep their last stored values.
				if(creature){
					var body = creature.body;
					var rigidbody2D = body.thisRigidbody;
					creatureStruct.SetCurrentBodyWorldPosition(body.transform.position, nullifySpawnPoints);
					creatureStruct.velocity = rigidbody2D.velocity;
					creatureStruct.facingWest = body.IsFacingWest;
					// Rotation and angular velocity are copied only for creature structs that
					// report they use them.
					if(creatureStruct.UsesRigidbodyRotation)
						creatureStruct.rigidbodyRotation = rigidbody2D.rotation;
					if(creatureStruct.UsesRigidbodyAngularVelocity)
						creatureStruct.rigidbodyAngularVelocity = rigidbody2D.angularVelocity;
				}
			}
			foreach(var keyValuePair in projectileStructs){
				var projectileStruct = keyValuePair.Value;
				var projectile = projectileStruct.projectile;
				if(projectile){
					Transform transform = projectile.transform;
					projectileStruct.position = transform.position;
					var rigidbody2D = projectile.thisRigidbody;
						// Some projectiles have no rigidbody. They keep their stored velocity and
						// still get position and rotation.
						if(rigidbody2D){
							projectileStruct.velocity = rigidbody2D.velocity;
						}
					// not doing rigidbodyrootation or angularvelocity for projectiles
					projectileStruct.zRotation = transform.localEulerAngles.z;
				}
			}

			var roomStruct = Game.Global.dungeonRoom;
			var decalData = roomStruct.Decals;
			// Decal structs of the current room are rebuilt from scratch from the live decal data.
			// When the live data is empty this block is skipped, and the room's existing decal
			// structs stay as they were.
			if(decalData.Count > 0){
				var currentDungeonRoomStruct = roomStruct.CurrentDungeonRoomStruct;
				if(currentDungeonRoomStruct !=  null){
					currentDungeonRoomStruct.DecalStructs.Clear(); // Not waaay better to make a smarter system, but this will work for now.
					foreach(var decalPair in decalData){
						var newDecalStruct = new DecalStruct(decalPair.Value);
						currentDungeonRoomStruct.AddDecalStruct(newDecalStruct);
					}
				}
			}


			foreach(var keyValuePair in gibStructs){
				var gibStruct = keyValuePair.Value;
				var gib = gibStruct.gib;
				if(gib){
					Transform transform = gib.transform;
					var rigidbody2D = gib.thisRigidbody;
					gibStruct.position = transform.position;
					gibStruct.velocity = rigidbody2D.velocity;
					gibStruct.angularVelocity = rigidbody2D.angularVelocity;
					gibStruct.localRotationZ = transform.localEulerAngles.z;
					// not doing zRotation for gibs. We use X position to lock the z axis. E.g. for the Upper Boss.
					// not doing rigidbodyrotation for gibs. Not implemented anyway.
				}
			}
			// Only traps that use z rotation have their spin angle saved. Other trap structs and
			// non-trap objects are left unchanged.
			foreach(var keyValuePair in dungeonRoomObjectStructs){
				var structInDatabase = keyValuePair.Value;
				if(structInDatabase is TrapStruct){
					var trapStruct = structInDatabase.ThisTrapStruct;
					var trap = trapStruct.roomObject ? trapStruct.roomObject.ThisTrap : null;
					if(trap && trap.UsesZRotation){
						trapStruct.spinningTrapZRotation = trap.CurrentZRotation;
					}
				}
			}

		}
		/// <summary>
		/// Sends live creatures back to their pool. Player-owned creatures go back only when
		/// returnPlayerCreatures is true. Nulling the reference afterwards makes
		/// UpdateStructsWithBehaviourValues skip the struct, so it no longer reads a pooled object.
		/// </summary>
		public void ReturnBehavioursToPools(bool returnPlayerCreatures){
			foreach(var keyValuePair in creatureStructs){
				var creatureStruct = keyValuePair.Value;
				var creature = creatureStruct.creature;

				if(creature){
					if(!creatureStruct.BelongsToAPlayer || returnPlayerCreatures){
						creature.ReturnCreatureToPool(true);
						creatureStruct.creature = null; // NOTE IMPORTANT
					}
				}
			}
		}

		/// <summary>
		/// Trims old data to keep the database small. Rooms with a number below current minus 5 are
		/// vacuumed, and then their unimportant gibs are removed. For example, with the current
		/// room at 12 the minimum is 7, so rooms 1 to 6 are trimmed. Room number 0 is never
		/// touched.
		/// </summary>
		public void Vacuum(){ // Random onetime cleaning
			// Nothing is trimmed until a room above 5 has been reached, and the current-room check
			// below blocks the same early range.
			if(gameStruct == null || gameStruct.HighestRoomNumberReached <= 5){
				return;
			}
			var currentRoomNumber = gameStruct.CurrentDungeonRoomStruct.RoomNumber;
			if(currentRoomNumber < 6){ // Safeguard
				return;
			}

			// Clean DungeonRoomStructs - Get rid of all DecalStructs, PickupItemStructs, and TemporaryItemStructs from rooms more than 5 rooms old
			var setOfRoomNetIDs_vacuumed = new HashSet<NetID>();
			var minimumRoomNumberAllowed = currentRoomNumber - 5;
			foreach(var keyValuePair in dungeonRoomStructs){
				var dungeonRoomStruct = keyValuePair.Value;
				var roomNumber = dungeonRoomStruct.RoomNumber;
				if(roomNumber > 0 && roomNumber < minimumRoomNumberAllowed){
					dungeonRoomStruct.Vacuum();
					setOfRoomNetIDs_vacuumed.Add(dungeonRoomStruct.netID);
				}
			}
			// If no room was trimmed, no gib can match, so the gib pass is skipped.
			if(setOfRoomNetIDs_vacuumed.Count == 0){
				return;
			}

			// Clean GibStructs - Get rid of any non-important ones in rooms that we just vacuumed
			var setOfGibNetIDs_vacuumed = new List<NetID>();
			foreach(var keyValuePair in gibStructs){
				var gibStruct = keyValuePair.Value;
				var isInVacuumedRoom = setOfRoomNetIDs_vacuumed.Contains(gibStruct.parentDungeonRoomNetID);
				var isVacuumable = !gibStruct.isImportant;
				if(isVacuumable && isInVacuumedRoom){
					setOfGibNetIDs_vacuumed.Add(gibStruct.netID);
				}
			}
			foreach(var gibNetID in setOfGibNetIDs_vacuumed){
				this.RemoveGibStruct(gibNetID);
			}
		}

		#endregion

		#region NetID
		/// <summary>
		/// Finds the next free ushort for this type, starting one above the last one issued, and
		/// marks the new NetID as taken. The counter wraps from 65535 back past 0 to 1. For
		/// example, a last value of 65535 gives 1 if 1 is free. If the scan comes back round to its
		/// starting value, it logs an error and returns NetID.zero.
		/// </summary>
		public NetID GetNewNetID(NetIDType netIDType){
			// NOTE: Theoretically this system pads the ushort, but doesn't handle the error case if one particular ushort is ridiculously slow

			ushort lastUShortForNetIDType = 0;
			// The first request for a type starts the counter at 0, so the first ID issued for
			// that type is 1.
			if(!netIDTypes_lastUshorts.ContainsKey(netIDType)){
				netIDTypes_lastUshorts.Add(netIDType, lastUShortForNetIDType);
			}
			else{
				lastUShortForNetIDType = netIDTypes_lastUshorts[netIDType];
			}
			ushort firstUShortCheckedForNetIDType = lastUShortForNetIDType;

			ushort newUShort = lastUShortForNetIDType;
			while(true){
				newUShort++;
				if(newUShort == 0){ // The value 0 is used as a null pointer for a NetID
					continue;
				}
				if(newUShort == firstUShortCheckedForNetIDType){
					Debug.LogError("ERROR: NetIDDatabase has run out of ushortValues for netIDType " + netIDType);
					return NetID.zero;
				}
				var netID = new NetID(netIDType, newUShort);
				if(!currentNetIDs.Contains(netID)){
					currentNetIDs.Add(netID);
					// Stores the issued value, so the next call continues from here instead of
					// rescanning the values already used.
					netIDTypes_lastUshorts[netIDType] = newUShort; // NOTE: This line was lost in a version of game. Added in Nov. 2020
					return netID;
				}
			}
		}
		/// <summary>
		/// Frees the ID so GetNewNetID can hand it out again once its scan reaches that value.
		/// </summary>
		private void DeleteLocalNetID(NetID netID){
			if(currentNetIDs.Contains(netID))
				currentNetIDs.Remove(netID);
		}
		#endregion
		#region Serialization
		/// <summary>
		/// Writes each non-empty dictionary as its header byte, a ushort count, and then each
		/// struct's own bytes, with the end-of-file byte last. Empty dictionaries write nothing at
		/// all. The reader constructor depends on this layout and on each struct reading back
		/// exactly the bytes it wrote.
		/// </summary>
		public void AddBytesToWriter(NetDataWriter writer){
			ushort creatureStructsCount = (ushort)creatureStructs.Count;
			if(creatureStructsCount > 0){
				writer.Put(HeaderByte_CreatureStructs);
				writer.Put(creatureStructsCount);
				foreach(var keyValuePair in creatureStructs){
					keyValuePair.Value.AddBytesToWriter(writer);
				}
			}

			ushort dungeonRoomObjectStructsCount = (ushort)dungeonRoomObjectStructs.Count;
			if(dungeonRoomObjectStructsCount > 0){
				writer.Put(HeaderByte_DungeonRoomObjectStructs);
				writer.Put(dungeonRoomObjectStructsCount);
				foreach(var keyValuePair in dungeonRoomObjectStructs){
					keyValuePair.Value.AddBytesToWriter(writer);
				}
			}

			ushort gameStructsCount = (ushort)gameStructs.Count;
			if(gameStructsCount > 0){
				writer.Put(HeaderByte_GameStructs);
				writer.Put(gameStructsCount);
				foreach(var keyValuePair in gameStructs){
					keyValuePair.Value.AddBytesToWriter(writer);
				}
			}

			ushort gibStructsCount = (ushort)gibStructs.Count;
			if(gibStructsCount > 0){
				writer.Put(HeaderByte_GibStructs);
				writer.Put(gibStructsCount);
				foreach(var keyValuePair in gibStructs){
					keyValuePair.Value.AddBytesToWriter(writer);
				}
			}

			ushort playerStructsCount = (ushort)playerStructs.Count;
			if(playerStructsCount > 0){
				writer.Put(HeaderByte_PlayerStructs);
				writer.Put(playerStructsCount);
				foreach(var keyValuePair in playerStructs){
					keyValuePair.Value.AddBytesToWriter(writer);
				}
			}

			ushort projectileStructsCount = (ushort)projectileStructs.Count;
			if(projectileStructsCount > 0){
				writer.Put(HeaderByte_ProjectileStructs);
				writer.Put(projectileStructsCount);
				foreach(var keyValuePair in projectileStructs){
					keyValuePair.Value.AddBytesToWriter(writer);
				}
			}

			ushort dungeonRoomStructsCount = (ushort)dungeonRoomStructs.Count;
			if(dungeonRoomStructsCount > 0){
				writer.Put(HeaderByte_DungeonRoomStructs);
				writer.Put(dungeonRoomStructsCount);
				foreach(var keyValuePair in dungeonRoomStructs){
					keyValuePair.Value.AddBytesToWriter(writer);
				}
			}

			ushort inventoryItemStructsCount = (ushort)inventoryItemStructs.Count;
			if(inventoryItemStructsCount > 0){
				writer.Put(HeaderByte_InventoryItemStructs);
				writer.Put(inventoryItemStructsCount);
				foreach(var keyValuePair in inventoryItemStructs){
					keyValuePair.Value.AddBytesToWriter(writer);
				}
			}

			// EndOfFile Byte
			writer.Put(HeaderByte_EndOfFile);
		}
		/// <summary>
		/// Leaves every collection empty and gameStruct null. Vacuum then returns at once, and
		/// ImportRoomBlob's kitten shelf step needs gameStruct to be assigned first.
		/// </summary>
		public NetIDDatabase(){ // NOTE: Empty constructor used for ShuttleFlight. Otherwise AssetServer is infinitely hazardous
			
		}
		/// <summary>  Client-Slave GameState Constructor </summary>
		public NetIDDatabase(NetDataReader reader, GameStruct newGameStruct){
			// Set before any section is read, because creature structs are built with this game
			// struct.
			this.gameStruct = newGameStruct;

			// Reads sections until the end-of-file byte or until the reader runs out. Each loaded
			// NetID is added to currentNetIDs, so later GetNewNetID calls skip it.
			while(reader.AvailableBytes > 0){
				var headerByte = reader.GetByte();
				
				switch(headerByte){
					case HeaderByte_CreatureStructs:{
						var creatureStructCount = reader.GetUShort();
						for(ushort i=0; i < creatureStructCount; i++){
							bool constructedSafely;
							var creatureStruct = new CreatureStruct(reader, this.gameStruct, out constructedSafely);
							// One badly built creature stops the whole load at this point. The
							// rest of the stream stays unread, and the database keeps only what
							// came before it.
							if(!constructedSafely){
								Debug.LogWarning("WARNING: NetIDDatabase constructor failure: A creature was not constructed okay.");
								return;
							}
							creatureStruct.parentNetIDDatabase = this;
							this.InsertCreatureStruct(creatureStruct);
							currentNetIDs.Add(creatureStruct.netID);
						}
						break;
					}
					case HeaderByte_DungeonRoomObjectStructs:{
						var structCount = reader.GetUShort();
						for(ushort i=0; i < structCount; i++){
							var objectStruct_dungeonroom = DungeonRoomObjectStruct.NewFromReader(reader);
							objectStruct_dungeonroom.parentNetIDDatabase = this;

							this.InsertDungeonRoomObjectStruct(objectStruct_dungeonroom);
							currentNetIDs.Add(objectStruct_dungeonroom.netID);
						}
						break;
					}
					case HeaderByte_GameStructs:{
						var structCount = reader.GetUShort();
						for(ushort i=0; i < structCount; i++){
							var struct_game = new GameStruct(reader);
							struct_game.parentNetIDDatabase = this;
							this.InsertGameStruct(struct_game);
							currentNetIDs.Add(struct_game.netID);
						}
						break;
					}
					case HeaderByte_GibStructs:{ // IMPORTANT: Do not load Gibs until after any rooms that will contain them. DungeonRoomStructs, ShuttleFlightBlobs, and GameStructs are fine.
						var structCount = reader.GetUShort();
						for(ushort i=0; i < structCount; i++){
							var struct_gib = GibStruct.NewFromReader(reader);
							struct_gib.parentNetIDDatabase = this;
							this.InsertGibStruct(struct_gib);
							currentNetIDs.Add(struct_gib.netID);
						}
						break;
					}
					case HeaderByte_PlayerStructs:{
						var structCount = reader.GetUShort();
						for(ushort i=0; i < structCount; i++){
							var playerStruct = new PlayerStruct(reader);
							playerStruct.parentNetIDDatabase = this;
							this.InsertPlayerStruct(playerStruct);
							currentNetIDs.Add(playerStruct.netID);
						}
						break;
					}
					case HeaderByte_ProjectileStructs:{
						var structCount = reader.GetUShort();
						for(ushort i=0; i < structCount; i++){
							var projectileStruct = new ProjectileStruct(reader);
							projectileStruct.parentNetIDDatabase = this;
							this.InsertProjectileStruct(projectileStruct);
							currentNetIDs.Add(projectileStruct.netID);
						}
						break;
					}
					case HeaderByte_DungeonRoomStructs:{
						var structCount = reader.GetUShort();
						for(ushort i=0; i < structCount; i++){
							var dungeonRoomStruct = new DungeonRoomStruct(reader);
							dungeonRoomStruct.parentNetIDDatabase = this;
							this.InsertDungeonRoomStruct(dungeonRoomStruct);
							currentNetIDs.Add(dungeonRoomStruct.netID);
						}
						break;
					}
					case HeaderByte_InventoryItemStructs:{
						var structCount = reader.GetUShort();
						for(ushort i=0; i < structCount; i++){
							var inventoryItemStruct = InventoryItemStruct.NewFromReader(reader);
							inventoryItemStruct.parentNetIDDatabase = this;
							this.InsertInventoryItemStruct(inventoryItemStruct);
							currentNetIDs.Add(inventoryItemStruct.netID);
						}
						break;
					}
					case HeaderByte_EndOfFile:
						return;
					// A zero byte is skipped, and the following byte is read as the next header.
					case 0:
						break;
					default:
						// After logging, the loop reads the following byte as a header, with no
						// count or struct data consumed for the unknown section.
						Debug.LogError("ERROR: NetIDDatabase does not have a case for headerByte " + headerByte);
						break;
				}
			}
		}
		#endregion

		#region Insert,Get

		/// <summary>
		/// Checks that a struct has a nonzero NetID and belongs to this database. It only logs
		/// errors; the calling Insert method still goes on and adds the struct.
		/// </summary>
		private void AssertStructIsValid(NetworkedTallowClass tallowClass){ // NOTE Jan 31. Must make this a little less angry
			if(tallowClass.netID.ushortValue == 0){
				string wayPointError = "";
				if(tallowClass is WaypointStruct)
					wayPointError = ". CLASS IS WaypointStruct";
				Debug.LogError($"ERROR: Can't add networked Class {tallowClass.GetType().Name} to netIDDatabase. tallowClass.netID.ushortValue == 0" + wayPointError);
			}
			var parentNetIDDatabase = tallowClass.parentNetIDDatabase;
			if(parentNetIDDatabase == null){
				Debug.LogError($"ERROR: Can't add networked class {tallowClass.GetType().Name} to netIDDatabase. tallowClass.parentNetIDDatabase is null.");
				return;
			}
			if(parentNetIDDatabase != this){
				Debug.LogError($"ERROR: Can't add networked class {tallowClass.GetType().Name} to netIDDatabase. tallowClass.parentNetIDDatabase does not match this db");
			}
		}

		/// <summary>
		/// Duplicate NetIDs log a warning and keep the struct already stored. The Insert methods
		/// for players, projectiles, rooms, games and gibs follow the same pattern.
		/// </summary>
		public void InsertCreatureStruct(CreatureStruct creatureStruct){
			AssertStructIsValid(creatureStruct);
			var newNetID = creatureStruct.netID;
			if(creatureStructs.ContainsKey(newNetID)){
				Debug.LogWarning("WARNING: NetIDDatabase.InsertCreatureStruct: creatureStructs already contains key for NetID " + newNetID);
				return;
			}
			creatureStructs.Add(newNetID, creatureStruct);
		}
		/// <summary>
		/// Returns null for an unknown ID instead of throwing. The other single-ID getters behave
		/// the same way.
		/// </summary>
		public CreatureStruct GetCreatureStruct(NetID netID){
			if(!creatureStructs.ContainsKey(netID))
				return null;
			return creatureStructs[netID];
		}
		/// <summary>
		/// Linear scan across every room. It returns the first creature with the tag in the
		/// dictionary's enumeration order, or null if none has it.
		/// </summary>
		public CreatureStruct GetCreatureStruct(TagID tagID){
			foreach(var keyValuePair in creatureStructs){
				var creatureStruct = keyValuePair.Value;
				if(creatureStruct.tagID == tagID){
					return creatureStruct;
				}
			}
			return null;
		}
		/// <summary>
		/// Resolves the room by its number first, then returns the first creature in that room with
		/// the tag. It returns null, with a warning, when no room has that number.
		/// </summary>
		public CreatureStruct GetCreatureStruct(ushort roomNumber, TagID tagID){ // NOTE: overload
			var dungeonRoomStruct = GetDungeonRoomStructWithRoomNumber(roomNumber);
			if(dungeonRoomStruct == null){
				Debug.LogWarning("WARNING: NetIDDatabase.GetCreatureStruct: roomStruct is null for roomNumber " + roomNumber);
				return null;
			}
			var dungeonRoomNetID = dungeonRoomStruct.netID;
			foreach(var keyValuePair in creatureStructs){
				var creatureStruct = keyValuePair.Value;
				if(creatureStruct.tagID == tagID && creatureStruct.parentDungeonRoomNetID == dungeonRoomNetID){
					return creatureStruct;
				}
			}
			return null;
		}

		public List<CreatureStruct> GetCreatureStructsForDungeonRoom(NetID dungeonRoomNetID){
			var structList = new List<CreatureStruct>();
			foreach(var keyValuePair in creatureStructs){
				var creatureStruct = keyValuePair.Value;
				if(creatureStruct.parentDungeonRoomNetID == dungeonRoomNetID){
					structList.Add(creatureStruct);
				}
			}
			return structList;
		}
		/// <summary>
		/// Counts every entry, not every creature. A creature whose death list holds the same gib
		/// twice adds 2 to the total. Creatures with a null list are skipped.
		/// </summary>
		public int GetTotalPendingGibIDsForDeathForDungeonRoom(NetID roomNetID, GibID gibID){
			int totalCounted = 0;
			foreach(var keyValuePair in creatureStructs){
				var creatureStruct = keyValuePair.Value;
				var gibIDList = creatureStruct.gibIDsToSpawnOnDeath;
				if(gibIDList == null)
					continue;
				if(creatureStruct.parentDungeonRoomNetID == roomNetID){
					foreach(var thisID in gibIDList){
						if(thisID == gibID)
							totalCounted++;
					}
				}
			}
			return totalCounted;
		}
		/// <summary>
		/// Counts creatures in the room whose current temporary item has the given ID; creatures
		/// with no temporary item are skipped.
		/// </summary>
		public int GetTotalTemporaryItemsHeldForDungeonRoom(NetID roomNetID, TemporaryItemID tempItemID){
			int totalCounted = 0;
			foreach(var keyValuePair in creatureStructs){
				var creatureStruct = keyValuePair.Value;
				var temporaryItem = creatureStruct.currentTemporaryItemPrefab;
				if(temporaryItem != null && temporaryItem.id == tempItemID && creatureStruct.parentDungeonRoomNetID == roomNetID){
					totalCounted++;
				}
			}
			return totalCounted;
		}

		/// <summary>
		/// The NetID is freed even when no creature was stored under it. Items are removed through
		/// the creature struct before the creature entry is dropped. Here includeItemStruct is
		/// false, while ImportRoomBlob passes true for the merchant.
		/// </summary>
		public void RemoveCreatureStruct(NetID creatureNetID, bool removeInventoryItemStructsToo){
			if(creatureStructs.ContainsKey(creatureNetID)){
				if(removeInventoryItemStructsToo){
					var creatureStruct = GetCreatureStruct(creatureNetID); // just looked it up meh
					bool includeItemStruct = false; // since we're removing the entry for it already
					creatureStruct.RemoveAllItemStructsFromInventoryAndNetIDDatabase(includeItemStruct);
				}
				creatureStructs.Remove(creatureNetID);
			}
			else{
				Debug.LogWarning("WARNING: NetIDDatabase.RemoveCreatureStruct: creatureStructs does not contain entry for creatureNetID " + creatureNetID);
			}

			DeleteLocalNetID(creatureNetID);
		}
		/// <summary>
		/// Unlike most inserts, a duplicate NetID is ignored here without any warning.
		/// </summary>
		public void InsertDungeonRoomObjectStruct(DungeonRoomObjectStruct objectStruct){
			AssertStructIsValid(objectStruct);
			var newNetID = objectStruct.netID;

			if(dungeonRoomObjectStructs.ContainsKey(newNetID)){
				return;
			}
			dungeonRoomObjectStructs.Add(newNetID, objectStruct);
		}
		public DungeonRoomObjectStruct GetDungeonRoomObjectStruct(NetID netID){
			if(!dungeonRoomObjectStructs.ContainsKey(netID))
				return null;
			return dungeonRoomObjectStructs[netID];
		}
		/// <summary>
		/// Returns the first object with the ID in the room, in enumeration order, or null.
		/// GetDungeonRoomObjectStructsForRoom returns every such object instead.
		/// </summary>
		public DungeonRoomObjectStruct GetDungeonRoomObjectStructForRoom(NetID roomNetID, DungeonRoomObjectID objectID){
			foreach(var keyValuePair in dungeonRoomObjectStructs){
				var objectStruct = keyValuePair.Value;
				if(objectStruct.id == objectID && objectStruct.parentDungeonRoomNetID == roomNetID){
					return objectStruct;
				}
			}
			return null;
		}
		public bool DungeonRoomObjectExistsInRoom(NetID roomNetID, DungeonRoomObjectID objectID){
			foreach(var keyValuePair in dungeonRoomObjectStructs){
				var objectStruct = keyValuePair.Value;
				if(objectStruct.id == objectID && objectStruct.parentDungeonRoomNetID == roomNetID){
					return true;
				}
			}
			return false;
		}
		public List<DungeonRoomObjectStruct> GetDungeonRoomObjectStructsForRoom(NetID roomNetID, DungeonRoomObjectID objectID){
			var structList = new List<DungeonRoomObjectStruct>();
			foreach(var keyValuePair in dungeonRoomObjectStructs){
				var objectStruct = keyValuePair.Value;
				if(objectStruct.id == objectID && objectStruct.parentDungeonRoomNetID == roomNetID){
					structList.Add(objectStruct);
				}
			}
			return structList;
		}

		public DungeonRoomObjectStruct GetSpawnPointStructForRoom(NetID roomNetID){
			foreach(var keyValuePair in dungeonRoomObjectStructs){
				var objectStruct = keyValuePair.Value;
				if(objectStruct.id == DungeonRoomObjectID.SpawnPoint && objectStruct.parentDungeonRoomNetID == roomNetID){
					return objectStruct;
				}
			}
			return null;
		}
		/// <summary>
		/// Looks up the room by number, then returns the first waypoint object parented to it. It
		/// returns null, with a warning, when no room has that number.
		/// </summary>
		public WaypointStruct GetWaypointStructForRoomNumber(ushort roomNumber){
			var dungeonRoomStruct = GetDungeonRoomStructWithRoomNumber(roomNumber);
			if(dungeonRoomStruct == null){
				Debug.LogWarning("WARNING: NetIDDatabase.GetWaypointStructForRoomNumber: homeRoomStruct is null for roomNumber " + roomNumber);
				return null;
			}
			foreach(var keyValuePair in dungeonRoomObjectStructs){
				var objectStruct = keyValuePair.Value;
				if(objectStruct.id == DungeonRoomObjectID.Waypoint && objectStruct.parentDungeonRoomNetID == dungeonRoomStruct.netID){
					return objectStruct.ThisWaypointStruct;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches by runtime type, not by object ID, so every TrapStruct subtype in the room is
		/// included.
		/// </summary>
		public List<TrapStruct> GetTrapStructsForDungeonRoom(NetID dungeonRoomNetID){
			var structList = new List<TrapStruct>();
			foreach(var keyValuePair in dungeonRoomObjectStructs){
				var objectStruct = keyValuePair.Value;
				if(objectStruct is TrapStruct && objectStruct.parentDungeonRoomNetID == dungeonRoomNetID){
					TrapStruct trapStruct = (TrapStruct)objectStruct;
					structList.Add(trapStruct);
				}
			}
			return structList;
		}

		/// <summary>
		/// Matches on the CorridorEast ID and then casts the match to CorridorStruct.
		/// </summary>
		public CorridorStruct GetEasternCorridorStructForDungeonRoom(NetID dungeonRoomNetID){
			foreach(var keyValuePair in dungeonRoomObjectStructs){
				var objectStruct = keyValuePair.Value;
				if(objectStruct.id == DungeonRoomObjectID.CorridorEast && objectStruct.parentDungeonRoomNetID == dungeonRoomNetID){
					return (CorridorStruct)objectStruct;
				}
			}
			return null;
		}

		public void InsertDungeonRoomStruct(DungeonRoomStruct roomStruct){
			AssertStructIsValid(roomStruct);

			var newNetID = roomStruct.netID;
			if(dungeonRoomStructs.ContainsKey(newNetID)){
				Debug.LogWarning("WARNING: NetIDDatabase.InsertDungeonRoomStruct: dungeonRoomStructs already contains key for NetID " + newNetID);
				return;
			}
			dungeonRoomStructs.Add(newNetID, roomStruct);
		}
		public DungeonRoomStruct GetDungeonRoomStruct(NetID netID){
			if(!dungeonRoomStructs.ContainsKey(netID))
				return null;
			return dungeonRoomStructs[netID];
		}
		public bool HasDungeonRoomStructWithRoomNumber(ushort roomNumber){
			foreach(var keyValuePair in dungeonRoomStructs){
				var dungeonRoomStruct = keyValuePair.Value;
				if(dungeonRoomStruct.roomNumber == roomNumber)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Linear scan that returns the first room with the number in enumeration order, or null.
		/// </summary>
		public DungeonRoomStruct GetDungeonRoomStructWithRoomNumber(ushort roomNumber){
			foreach(var keyValuePair in dungeonRoomStructs){
				var dungeonRoomStruct = keyValuePair.Value;
				if(dungeonRoomStruct.roomNumber == roomNumber)
					return dungeonRoomStruct;
			}
			return null;
		}
		public bool ContainsRoomStructWithRoomNumber(ushort roomNumber){
			foreach(var keyValuePair in dungeonRoomStructs){
				if(keyValuePair.Value.roomNumber == roomNumber)
					return true;
			}
			return false;
		}
		public void InsertGameStruct(GameStruct gameStruct){
			AssertStructIsValid(gameStruct);
			var newNetID = gameStruct.netID;
			if(gameStructs.ContainsKey(newNetID)){
				Debug.LogWarning("WARNING: NetIDDatabase.InsertGameStruct: gameStructs already contains key for NetID " + newNetID);
				return;
			}
			gameStructs.Add(newNetID, gameStruct);
		}
		public GameStruct GetGameStruct(NetID netID){
			if(!gameStructs.ContainsKey(netID))
				return null;
			return gameStructs[netID];
		}
		/// <summary>
		/// Dictionary.Remove on a missing key just returns false, so removing an unknown ID is a
		/// quiet no-op apart from freeing the NetID. The gib, inventory item and projectile
		/// removals behave the same way.
		/// </summary>
		public void RemoveGameStruct(NetID netID){
			gameStructs.Remove(netID);
			DeleteLocalNetID(netID);
		}
		public void InsertGibStruct(GibStruct gibStruct){
			AssertStructIsValid(gibStruct);
			var newNetID = gibStruct.netID;
			if(gibStructs.ContainsKey(newNetID)){
				Debug.LogWarning("WARNING: NetIDDatabase.InsertGibStruct: gibStructs already contains key for NetID " + newNetID);
				return;
			}
			gibStructs.Add(newNetID, gibStruct);
		}
		public GibStruct GetGibStruct(NetID netID){
			if(!gibStructs.ContainsKey(netID))
				return null;
			return gibStructs[netID];
		}
		/// <summary>
		/// Returns the first gib in the room with that gib ID, or null when there is none.
		/// </summary>
		public GibStruct GetGibStructForRoom(NetID roomNetID, GibID gibID){
			foreach(var keyValuePair in gibStructs){
				var gibStruct = keyValuePair.Value;
				if(gibStruct.id == gibID && gibStruct.parentDungeonRoomNetID == roomNetID)
					return gibStruct;
			}
			return null;
		}
		public List<GibStruct> GetGibStructsForDungeonRoom(NetID dungeonRoomNetID){
			var structList = new List<GibStruct>();
			foreach(var keyValuePair in gibStructs){
				var gibStruct = keyValuePair.Value;
				if(gibStruct.parentDungeonRoomNetID == dungeonRoomNetID){
					structList.Add(gibStruct);
				}
			}
			return structList;
		}
		public int GetTotalGibStructsForDungeonRoom(NetID dungeonRoomNetID, GibID gibID){
			int totalCounted = 0;
			foreach(var keyValuePair in gibStructs){
				var gibStruct = keyValuePair.Value;
				if(gibStruct.id == gibID && gibStruct.parentDungeonRoomNetID == dungeonRoomNetID){
					totalCounted++;
				}
			}
			return totalCounted;
		}
		public void RemoveGibStruct(NetID netID){
			gibStructs.Remove(netID);
			DeleteLocalNetID(netID);
		}

		/// <summary>
		/// A duplicate NetID leaves the stored item in place and logs nothing.
		/// </summary>
		public void InsertInventoryItemStruct(InventoryItemStruct itemStruct){
			AssertStructIsValid(itemStruct);
			var newNetID = itemStruct.netID;
			if(!inventoryItemStructs.ContainsKey(newNetID)){
				inventoryItemStructs.Add(newNetID, itemStruct);
			}
		}
		/// <summary>
		/// A ushort value of 0 marks an empty NetID, so it short-circuits to null.
		/// </summary>
		public InventoryItemStruct GetInventoryItemStruct(NetID netID){
			if(netID.ushortValue == 0)
				return null;

			if(inventoryItemStructs.ContainsKey(netID))
				return inventoryItemStructs[netID];
			else{
				return null;
			}
		}

		public void RemoveInventoryItemStruct(NetID netID){ // DO NOT RENAME! Delegates are made to this name.
			inventoryItemStructs.Remove(netID);
			DeleteLocalNetID(netID);
		}

		public void InsertPlayerStruct(PlayerStruct playerStruct){
			AssertStructIsValid(playerStruct);
			var newNetID = playerStruct.netID;
			if(playerStructs.ContainsKey(newNetID)){
				Debug.LogWarning("WARNING: NetIDDatabase.InsertPlayerStruct: playerStructs already contains key for NetID " + newNetID);
				return;
			}
			playerStructs.Add(newNetID, playerStruct);
		}
		public PlayerStruct GetPlayerStruct(NetID netID){
			if(!playerStructs.ContainsKey(netID))
				return null;
			return playerStructs[netID];
		}
		/// <summary>
		/// Returns the first entry in enumeration order, or null when there are no players.
		/// </summary>
		public PlayerStruct GetFirstPlayerStruct(){
			foreach(var keyValuePair in playerStructs){
				return keyValuePair.Value;
			}
			return null;
		}
		/// <summary>
		/// The NetID is freed whether or not a player was stored under it; a missing one only logs
		/// a warning.
		/// </summary>
		public void RemovePlayerStruct(NetID netID){
			if(playerStructs.ContainsKey(netID)){
				playerStructs.Remove(netID);
			}
			else{
				Debug.LogWarning("WARNING: NetIDDatabase.RemovePlayerStruct >> netID not found: " + netID);
			}
			DeleteLocalNetID(netID);
		}

		public void InsertProjectileStruct(ProjectileStruct projectileStruct){
			AssertStructIsValid(projectileStruct);
			var newNetID = projectileStruct.netID;
			if(projectileStructs.ContainsKey(newNetID)){
				Debug.LogWarning("WARNING: NetIDDatabase.InsertProjectileStruct: projectileStructs already contains key for NetID " + newNetID);
				return;
			}
			projectileStructs.Add(newNetID, projectileStruct);
		}
		public ProjectileStruct GetProjectileStruct(NetID netID){
			if(!projectileStructs.ContainsKey(netID))
				return null;
			return projectileStructs[netID];
		}

		/// <summary>
		/// Builds a new list on each call, so callers may change it without touching the
		/// dictionary.
		/// </summary>
		public List<ProjectileStruct> GetProjectileStructsForDungeonRoom(NetID dungeonRoomNetID){
			var structList = new List<ProjectileStruct>();
			foreach(var keyValuePair in projectileStructs){
				var projectileStruct = keyValuePair.Value;
				if(projectileStruct.parentDungeonRoomNetID == dungeonRoomNetID){
					structList.Add(projectileStruct);
				}
			}
			return structList;
		}

		public void RemoveProjectileStruct(NetID netID){
			projectileStructs.Remove(netID);
			DeleteLocalNetID(netID);
		}
		#endregion
	}
}
