/*
 * Networked record of one dungeon room: its identity, wall layout, decals, room modifiers, journal
 * counters and stopwatch. It writes itself to a tagged byte stream and can be rebuilt from one,
 * which CreateCopy also uses. Spawn placement works in steps: RecalculateSpawnableVectors derives
 * candidate tiles from the wall vectors, then SetLeftmostAndRightmostSpawnableVectors takes the
 * two horizontal extremes out of that list. Skin and name lookups check the game's per-room-number
 * parameters, segment first and then sequence, before falling back to the room profile. The
 * modifier queries scan the modifier list in order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LiteNetLib;
using System.Linq;
using System;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    [Serializable]
    public class DungeonRoomStruct : NetworkedTallowClass
    {
        public DungeonRoomID roomID;
        public string pathname;
        public LanguageString languageString_roomName;
        /// <summary>
        /// Used as a set: each vector is both key and value. AddWallVector throws on a duplicate,
        /// but the network reader overwrites duplicates instead.
        /// </summary>
        [Header("Dungeon Room Struct")]
        public Dictionary<Vector2, Vector2> wallVectors = new Dictionary<Vector2, Vector2>();

        
        /// <summary>
        /// Filled only by SetLeftmostAndRightmostSpawnableVectors, and not written to the network
        /// stream.
        /// </summary>
        public Vector2 leftmostSpawnableVector;
        public Vector2 rightmostSpawnableVector;


        [Header("Assigned @ Runtime / Dynamic")]
        public ushort roomNumber;
        /// <summary>
        /// Zero means no override: GetSkin then falls back to the profile skin, and the writer
        /// leaves the field out.
        /// </summary>
        public DungeonRoomSkinID randomRoomSkinIDOverride;
        public ushort journal_enemiesSpawned;
        public ushort journal_soulsSpawned;
        /// <summary>
        /// Sent as a bare header byte with no payload; the reader sets this to true whenever that
        /// tag appears.
        /// </summary>
        public bool isKittenChamber;


        #region Room Modifiers
        [Header("Room Modifiers")]
        [SerializeField] private List<RoomModifier> _roomModifiers = new List<RoomModifier>();
        /// <summary>
        /// Keyed by modifier ID, so two modifiers that roll custom data under the same ID make
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<RoomModifierID, RoomModifierCustomData> dict_roomModifierCustomDatas = new Dictionary<RoomModifierID, RoomModifierCustomData>();
        /// <summary>
        /// Returns the backing list itself, so callers see later changes and can modify it.
        /// </summary>
        public List<RoomModifier> RoomModifiers_ReadOnly { get { return _roomModifiers; } }
        public void ClearRoomModifiers()
        {
            // Both collections are cleared together so no custom data is left behind for a
            // modifier that was removed.
            _roomModifiers.Clear();
            dict_roomModifierCustomDatas.Clear();
        }
        public void AddRoomModifierAndRollCustomData(RoomModifier modifierPrefab, SeedFactory sf)
        {
            _roomModifiers.Add(modifierPrefab);
            RoomModifierCustomData customData = modifierPrefab.RollCustomData(sf);
            // Only data that reports Exists is stored; modifiers without custom data appear in the
            // list alone.
            if(customData.Exists)
            {
                dict_roomModifierCustomDatas.Add(customData.roomModifierID, customData);
            }
        }
        public RoomModifierCustomData GetRoomModifierCustomData(RoomModifierID modID)
        {
            // The indexer throws KeyNotFoundException when the modifier rolled no custom data, so
            // ask only for modifiers known to carry it.
            return dict_roomModifierCustomDatas[modID];
        }
        #endregion

        #region WallVector Methods
        public void AddWallVector(Vector2 wallVector)
        {
            // Dictionary.Add throws if this vector is already present.
            wallVectors.Add(wallVector, wallVector);
        }
        #endregion

        #region DecalStructs
        /// <summary>
        /// Decals are stored as a set keyed by the struct itself, so duplicate detection depends on
        /// DecalStruct's equality.
        /// </summary>
        public Dictionary<DecalStruct, DecalStruct> DecalStructs { get { return _decalStructs; } }
        private Dictionary<DecalStruct, DecalStruct> _decalStructs = new Dictionary<DecalStruct, DecalStruct>();
        public void AddDecalStruct(DecalStruct decalStruct)
        {
            _decalStructs.Add(decalStruct, decalStruct);
        }
        #endregion


        #region Misc Getters
        /// <summary>
        /// Chooses the spawn point for a player entering from a corridor or waypoint. A zero NetID,
        /// an ID the database can't resolve, or an object that is neither gives the room's default
        /// spawn point. A corridor heading east gives the default spawn point, any other corridor
        /// gives this room's eastern corridor, and a waypoint gives the waypoint it connects to.
        /// </summary>
        public NetID GetAppropriatePlayerSpawnPointNetID(NetID fromCorridorOrWaypointNetID)
        {
            NetIDDatabase iddb = parentNetIDDatabase;
            // Fetched up front because both the default path and the east-heading corridor path
            // return it.
            DungeonRoomObjectStruct spawnPointStruct = iddb.GetSpawnPointStructForRoom(netID);
            bool spawnAtDefault = false;
            if(fromCorridorOrWaypointNetID.ushortValue == 0)
            {
                spawnAtDefault = true;
            }
            else
            {
                CorridorStruct fromCorridorStruct = null;
                WaypointStruct fromWaypointStruct = null;
                DungeonRoomObjectStruct spStruct = iddb.GetDungeonRoomObjectStruct(fromCorridorOrWaypointNetID);
                if(spStruct != null)
                {
                    if(spStruct is CorridorStruct)
                    {
                        fromCorridorStruct = (CorridorStruct)spStruct;
                    }
                    else
                    {
                        // Any object that isn't a corridor is treated as a waypoint; if
                        // ThisWaypointStruct is null, the code falls through to the default spawn
                        // point.
                        fromWaypointStruct = spStruct.ThisWaypointStruct;
                    }
                }


                if(fromCorridorStruct == null && fromWaypointStruct == null)
                {
                    spawnAtDefault = true;
                }
                else
                {
                    if(fromCorridorStruct != null)
                    {
                        if(fromCorridorStruct.HeadsEast == true)
                        {
                            return spawnPointStruct.netID;
                        }else
                        {
                            return iddb.GetEasternCorridorStructForDungeonRoom(netID).netID;
                        }
                    }else if(fromWaypointStruct != null)
                    {
                        // Enters through the paired waypoint rather than the one the player came
                        // from.
                        return fromWaypointStruct.ConnectedWaypointStruct.netID;
                    }
                }
            }
            
            if(spawnAtDefault == true)
            {
                return spawnPointStruct.netID;
            }

            return NetID.zero;
        }
        public Vector2 GetAppropriatePlayerSpawnPointWorldPosition(NetID fromCorridorOrWaypointNetID)
        {
            NetID netIDOfSpawnPoint = GetAppropriatePlayerSpawnPointNetID(fromCorridorOrWaypointNetID);
            // Dereferences the spawned roomObject, so the spawn point's scene object must already
            // exist.
            return parentNetIDDatabase.GetDungeonRoomObjectStruct(netIDOfSpawnPoint).roomObject.transform.position;
        }

        /// <summary>
        /// Rebuilds the candidate list from scratch: a wall tile counts as spawnable when no wall
        /// exists at the same x one unit lower in y. Example: walls at (3,5) and (3,4): (3,5) is
        /// rejected because (3,4) is a wall, while (3,4) is kept because (3,3) is empty. The list
        /// order follows dictionary enumeration.
        /// </summary>
        public void RecalculateSpawnableVectors()
        {
            spawnableVectors.Clear();

            foreach(KeyValuePair<Vector2, Vector2> pair in wallVectors)
            {
                Vector2 possible = pair.Value;

                Vector2 above = new Vector2(possible.x, possible.y - 1);

                if(wallVectors.ContainsKey(above) == false)
                {
                    spawnableVectors.Add(possible);
                }
            }
        }

        [Header("Data (possibly just temp data for room creation, probably don't need to persist for savefiles)")]
        public List<Vector2> spawnableVectors = new List<Vector2>();
        /// <summary>
        /// Call this after RecalculateSpawnableVectors; it needs at least two candidates or the [0]
        /// index throws. It clears the caller's sets, then fills them with the chosen tiles'
        /// truncated column and row. Example: with candidates (2,1), (7,3) and (5,0), it picks left
        /// (2,1) and right (7,3), sets columns to {2,7} and rows to {1,3}, and leaves [(5,0)].
        /// </summary>
        public void SetLeftmostAndRightmostSpawnableVectors(HashSet<int> reservedColumns, HashSet<int> reservedRows)
        {
            reservedColumns.Clear();
            reservedRows.Clear();

            leftmostSpawnableVector = spawnableVectors[0];
            foreach(Vector2 vector in spawnableVectors)
            {
                // A strict comparison means the first candidate found wins any tie in x; the same
                // holds for the rightmost search.
                if(vector.x < leftmostSpawnableVector.x)
                {
                    leftmostSpawnableVector = vector;
                }
            }
            // Removed so the rightmost search below can't pick the same tile again; List.Remove
            // drops only the first equal entry.
            spawnableVectors.Remove(leftmostSpawnableVector);
            reservedColumns.Add((int)leftmostSpawnableVector.x);
            reservedRows.Add((int)leftmostSpawnableVector.y);

            rightmostSpawnableVector = spawnableVectors[0];
            foreach(Vector2 vector in spawnableVectors)
            {
                if(vector.x > rightmostSpawnableVector.x)
                {
                    rightmostSpawnableVector = vector;
                }
            }
            spawnableVectors.Remove(rightmostSpawnableVector);
            reservedColumns.Add((int)rightmostSpawnableVector.x);
            reservedRows.Add((int)rightmostSpawnableVector.y);
        }

        public CorridorStruct GetEasternCorridorStruct(NetIDDatabase iddb)
        {
            return iddb.GetEasternCorridorStructForDungeonRoom(netID);
        }

        /// <summary>
        /// Any single NoHealing modifier turns healing off.
        /// </summary>
        public bool HealingIsAllowed { get { return HasModifier_NoHealing == false; } }

        public bool CanBeUsedForHighestRoomNumber
        {
            get
            {
                DungeonRoomProfile roomProfile = RoomProfile;
                // A missing profile gives false. Secret and home rooms are excluded, and only room
                // numbers from 1 to 60000 inclusive qualify.
                return roomProfile && roomProfile.IsSecretRoom == false && roomProfile.IsHomeRoom == false
                    && RoomNumber > 0 && RoomNumber <= 60000;
            }
        }
        #endregion

        #region Vacuuming
        public void Vacuum()
        {
            // Clears decals only; walls, modifiers and counters are kept.
            _decalStructs.Clear();
        }
        #endregion


        #region Room Modifier Query Properties
        /// <summary>
        /// Each HasModifier_ property below is true when at least one modifier in the list sets
        /// that flag, and false for an empty list.
        /// </summary>
        public int TotalRoomModifiers { get { return _roomModifiers.Count; } }

        public bool HasModifier_ExtraChests
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.ExtraChests == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_ExtraAttacks
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.ExtraAttacks == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasModifier_ManyTraps
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.ManyTraps == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasModifier_NoWaypoint
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.NoWaypoint == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_MobsSpawnInPairs
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.MobsSpawnInPairs == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_RandomBodies
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.RandomBodies == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_ManyElites
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.ManyElites == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_NoTraps
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.NoTraps == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Value-type queries like this one return the first modifier's non-default value, so list
        /// order decides which wins when two modifiers disagree.
        /// </summary>
        public ProjectileSpeed Modifier_ProjectileSpeed
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.ProjectileSpeed != ProjectileSpeed.Default)
                    {
                        return mod.ProjectileSpeed;
                    }
                }
                return ProjectileSpeed.Default;
            }
        }
        public bool HasModifier_MoreGoldOnDeath
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.MoreGoldOnDeath == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_NoHealing
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.NoHealing == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_LovelyLoot
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.LovelyLoot == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_SquishyMonsters
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.SquishyMonsters == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_MeleeOnly
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.MeleeOnly == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_RangedOnly
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.RangedOnly == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_NoGold
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.NoGoldFromEnemies == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_NoHeartsFromEnemies
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.NoHeartsFromEnemies == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public bool HasModifier_MobsAlwaysDropHearts
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.MobsAlwaysDropHearts == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public int Modifier_ForceMonsterDensity
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    // Only positive densities count; 0 means no modifier forces a density.
                    if(mod.ForceMonsterDensity > 0)
                    {
                        return mod.ForceMonsterDensity;
                    }
                }
                return 0;
            }
        }
        public TrapGroup Modifier_HighChanceTrapGroup
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.HighChanceTrapGroup != null)
                    {
                        return mod.HighChanceTrapGroup;
                    }
                }
                return null;
            }
        }
        public CreaturePrefabID Modifier_FillHalfRoomWithCreaturePrefabID
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.FillHalfRoomWithCreaturePrefabID != CreaturePrefabID.Null)
                    {
                        return mod.FillHalfRoomWithCreaturePrefabID;
                    }
                }

                return CreaturePrefabID.Null;
            }
        }
        public CreaturePrefabID Modifier_FillWholeRoomWithCreaturePrefabID
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null)
                    {
                        return mod.FillWholeRoomWithCreaturePrefabID;
                    }
                }

                return CreaturePrefabID.Null;
            }
        }
        public InventoryItemID Modifier_ForceWeaponID
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.ForceWeaponID != InventoryItemID.Null)
                    {
                        return mod.ForceWeaponID;
                    }
                }

                return InventoryItemID.Null;
            }
        }
        public Element Modifier_RequireElement
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    if(mod.RequireElement != null)
                    {
                        return mod.RequireElement;
                    }
                }
                return null;
            }
        }
        #endregion



        #region Stopwatch
        /// <summary>
        /// The constructor that takes a room number locks this stopwatch for room 0.
        /// </summary>
        [Header("Stopwatch")]
        public Stopwatch stopwatch = new Stopwatch();
        #endregion


        #region Get Copy Method
        /// <summary>
        /// Copies by writing this struct to bytes and reading them back, so the copy keeps only
        /// what AddBytesToWriter sends. Pathname, the name string, the spawnable-vector data and
        /// the leftmost and rightmost vectors are not carried over. Modifiers are looked up again
        /// through the database.
        /// </summary>
        public DungeonRoomStruct CreateCopy()
        {
            NetDataWriter writer = new NetDataWriter();
            AddBytesToWriter(writer);
            return new DungeonRoomStruct(new NetDataReader(writer.Data));
        }
        #endregion

        #region Get Skin Methods
        /// <summary>
        /// Picks the skin in priority order: the segment's override, then the sequence's override,
        /// then the random skin override, then the profile's skin.
        /// </summary>
        public DungeonRoomSkin GetSkin(GameStruct _gameStruct)
        {
            DungeonRoomSegment con = GetDungeonRoomSegment(_gameStruct);
            if(con && con.roomSkinOverride)
            {
                return con.roomSkinOverride;
            }


            DungeonRoomSequence seq = GetSequence(_gameStruct);
            if(seq != null && seq.skinOverride != null)
            {
                return seq.skinOverride;
            }


            if((ushort)randomRoomSkinIDOverride == 0)
            {
                // Reading Skin requires RoomProfile to be non-null, which means roomID must be
                // non-zero.
                return RoomProfile.Skin;
            }

            // The dictionary indexer throws if the override ID isn't a registered skin.
            return db.dict_roomSkins[randomRoomSkinIDOverride];
        }
        #endregion

        #region Get Sequence Method

        public DungeonRoomSequence GetSequence(GameStruct _gameStruct)
        {
            // A null game struct, or no parameters for this room number, gives null.
            if(_gameStruct != null && _gameStruct.dict_roomNumbers_roomParams.ContainsKey(RoomNumber))
            {
                return _gameStruct.dict_roomNumbers_roomParams[RoomNumber].roomSequence;
            }

            return null;
        }
        #endregion

        #region Get Room Number
        public ushort RoomNumber { get { return roomNumber; } }
        #endregion

        #region Get Localised Name
        /// <summary>
        /// Generic rooms get the localised "room X" template with [number] replaced; for example,
        /// room 12 in a segment gets that text, then ": ", then the segment's name. With no
        /// segment, the sequence's area name is used instead, and with neither, only the numbered
        /// text is returned. Other rooms use their profile name.
        /// </summary>
        public string GetLocalisedRoomName(GameStruct _gameStruct)
        {
            if(roomID == DungeonRoomID.GenericRoom)
            {
                StringBuilder newSB = New.StringBuilder(GetString("DungeonRoom_RoomX")).Replace("[number]", (int)RoomNumber);
                DungeonRoomSegment con = GetDungeonRoomSegment(_gameStruct);
                if(con)
                {
                    newSB.AddColonAndSpace().Add(con.LocalisedName);
                }else
                {
                    DungeonRoomSequence seq = GetSequence(_gameStruct);
                    if(seq != null)
                    {
                        newSB.AddColonAndSpace().Add(seq.AreaName);
                    }
                }
                return newSB.ToString();
            }
            else
            {
                return RoomProfile.RoomProfileName;
            }
        }

        public string GetLocalisedRoomNameWithoutRoomNumber(GameStruct _gameStruct)
        {
            if(roomID == DungeonRoomID.GenericRoom)
            {
                DungeonRoomSegment con = GetDungeonRoomSegment(_gameStruct);
                if(con)
                {
                    return con.LocalisedName;
                }else
                {
                    DungeonRoomSequence seq = GetSequence(_gameStruct);
                    if(seq != null)
                    {
                        return seq.AreaName;
                    }else
                    {
                        // Placeholder returned when neither a segment nor a sequence is available.
                        return "<RoomName>";
                    }
                }
            }
            else
            {
                return RoomProfile.RoomProfileName;
            }
        }



        private DungeonRoomSegment GetDungeonRoomSegment(GameStruct _gameStruct)
        {
            if(_gameStruct != null && _gameStruct.dict_roomNumbers_roomParams.ContainsKey(RoomNumber))
            {
                // Resolves the segment through the ID stored in the game's parameters for this
                // room number.
                return _gameStruct.dict_roomNumbers_roomParams[RoomNumber].dungeonRoomSegmentID.DungeonRoomSegment();
            }
            else return null;
        }
        /// <summary>
        /// A roomID of 0 means no profile, so null is returned without a database lookup.
        /// </summary>
        public DungeonRoomProfile RoomProfile { get { return (ushort)roomID == 0 ? null : db.GetDungeonRoomProfileByRoomID(roomID); } }
        #endregion

        #region Misc Properties

        public float TiltedAngle
        {
            get
            {
                foreach(RoomModifier mod in _roomModifiers)
                {
                    // The first modifier reporting a non-zero angle wins; 0 means the room is not
                    // tilted.
                    float candidate = mod.GetTiltedAngle(this);
                    if(candidate != 0f)
                    {
                        return candidate;
                    }
                }
                return 0f;
            }
        }

        /// <summary>
        /// Both properties dereference RoomProfile, so they need a non-zero roomID.
        /// </summary>
        public bool HasAdjacentRoomToTheWest { get { return RoomProfile.AdjacentRoomProfile_West; } }
        public bool HasAdjacentRoomToTheEast { get { return RoomProfile.AdjacentRoomProfile_East; } }
        public Color BigRoomNameBackgroundColor { get { return Color.black; } }
        #endregion


        #region Network Constructor Methods
        /// <summary>
        /// Tags for the byte stream; each must be unique and have a matching case in the reader.
        /// The reader treats 0 as filler to skip and 255 as the end marker, so neither value can be
        /// used as a tag.
        /// </summary>
        private const byte HeaderByte_DungeonRoomID = 1;
        private const byte HeaderByte_WallVectors = 2;
        private const byte HeaderByte_DecalStructs = 3;
        private const byte HeaderByte_RoomNumber = 4;
        private const byte HeaderByte_NetID = 5;
        private const byte HeaderByte_RandomRoomSkinIDOverride = 6;
        private const byte HeaderByte_RoomModifiers = 7;
        private const byte HeaderByte_Stopwatch = 8;
        private const byte HeaderByte_Journal_EnemiesSpawned = 9;
        private const byte HeaderByte_Journal_SoulsSpawned = 10;
        private const byte HeaderByte_IsKittenChamber = 11;
        private const byte HeaderByte_RoomModifierCustomDatas = 12;
        public DungeonRoomStruct(ushort newRoomNumber)
        {
            roomNumber = newRoomNumber;
            // Room 0 starts with its stopwatch locked.
            if(roomNumber == 0)
            {
                stopwatch.IsLocked = true;
            }
        }

        /// <summary>
        /// Reads tag/payload pairs in any order until bytes run out or a 255 terminator appears.
        /// Fields whose tag never appears keep their defaults. An unknown tag or a bad count logs
        /// an error and stops, leaving the fields read so far in place.
        /// </summary>
        public DungeonRoomStruct(NetDataReader reader)
        {
            while(reader.AvailableBytes > 0)
            {
                byte headerByte = reader.GetByte();
                switch(headerByte)
                {
                    case HeaderByte_DungeonRoomID:
                        roomID = (DungeonRoomID)reader.GetUShort();
                    break;
                    case HeaderByte_WallVectors:
                        int wallVecCount = reader.GetInt();
                        // Each vector takes two floats (8 bytes), so 40 remaining bytes allow at
                        // most 5 vectors; larger or negative counts abort.
                        if(wallVecCount < 0 || wallVecCount > reader.AvailableBytes / (sizeof(float) * 2))
                        {
                            Debug.LogError("ERROR: DungeonRoomStruct has an invalid wall vector count " + wallVecCount);
                            return;
                        }
                        for(int i = 0; i < wallVecCount; i++)
                        {
                            Vector2 wallVector = reader.GetVector2();
                            // Assigns through the indexer, so a repeated vector overwrites its
                            // entry instead of throwing.
                            wallVectors[wallVector] = wallVector;
                        }
                    break;
                    case HeaderByte_DecalStructs:
                        int decalStructsCount = reader.GetInt();
                        // A looser bound that allows at most one decal per remaining byte.
                        if(decalStructsCount < 0 || decalStructsCount > reader.AvailableBytes)
                        {
                            Debug.LogError("ERROR: DungeonRoomStruct has an invalid decal struct count " + decalStructsCount);
                            return;
                        }
                        for(int i = 0; i < decalStructsCount; i++)
                        {
                            DecalStruct newDecalStruct = new DecalStruct(reader);
                            _decalStructs[newDecalStruct] = newDecalStruct;
                        }
                    break;
                    case HeaderByte_RoomNumber: roomNumber = reader.GetUShort(); break;
                    case HeaderByte_NetID: netID = new NetID(reader); break;
                    case HeaderByte_RandomRoomSkinIDOverride: randomRoomSkinIDOverride = (DungeonRoomSkinID)reader.GetUShort(); break;
                    case HeaderByte_RoomModifiers:
                    // The count is a single byte, so at most 255 modifiers fit; IDs the database
                    // can't resolve are skipped.
                    byte modCount = reader.GetByte();
                        for(byte i = 0; i < modCount; i++)
                        {
                            RoomModifierID modID = (RoomModifierID)reader.GetUShort();
                            RoomModifier newModifier = db.GetRoomModifier(modID);
                            if(newModifier != null)
                            {
                                _roomModifiers.Add(newModifier);
                            }
                        }
                    break;
                    case HeaderByte_Stopwatch:
                        stopwatch = new Stopwatch(reader);
                    break;
                    case HeaderByte_Journal_EnemiesSpawned: journal_enemiesSpawned = reader.GetUShort(); break;
                    case HeaderByte_Journal_SoulsSpawned: journal_soulsSpawned = reader.GetUShort(); break;
                    case HeaderByte_IsKittenChamber: isKittenChamber = true; break;
                    case HeaderByte_RoomModifierCustomDatas:
                        byte customDataCount = reader.GetByte();
                        for(byte i = 0; i < customDataCount; i++)
                        {
                            RoomModifierCustomData newCustomData = new RoomModifierCustomData(reader);
                            // A repeated modifier ID overwrites its earlier custom data.
                            dict_roomModifierCustomDatas[newCustomData.roomModifierID] = newCustomData;
                        }
                    break;
                    // Stops at the terminator, so the reader is left positioned just after it.
                    case 255: return;
                    case 0:
                        // Zero bytes are skipped as filler.
                        continue;
                    default:
                        Debug.LogError("ERROR: DungeonRoomStruct does not have a case for header byte " + headerByte);
                        return;
                }
            }
        }
        /// <summary>
        /// Always writes the room ID. Every other field is written only when it differs from its
        /// default, which is what a fresh reader produces, so round trips match. Example: room 7
        /// with nothing else set writes tag 1 and the ID, then tag 4 and 7, then the stopwatch if
        /// it is worth writing, then 255.
        /// </summary>
        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_DungeonRoomID);
            writer.Put((ushort)roomID);

            if(wallVectors.Count > 0)
            {
                writer.Put(HeaderByte_WallVectors);
                writer.Put(wallVectors.Count);
                foreach(KeyValuePair<Vector2, Vector2> pair in wallVectors)
                {
                    Vector2 wallVec = pair.Value;
                    writer.Put(wallVec);
                }
            }

            if(_decalStructs.Count > 0)
            {
                writer.Put(HeaderByte_DecalStructs);
                writer.Put(_decalStructs.Count);
                foreach(KeyValuePair<DecalStruct,DecalStruct> pair in _decalStructs)
                {
                    pair.Value.AddBytesToWriter(writer);
                }
            }

            if(roomNumber > 0)
            {
                writer.Put(HeaderByte_RoomNumber);
                writer.Put(roomNumber);
            }

            if(netID.ushortValue > 0)
            {
                writer.Put(HeaderByte_NetID);
                netID.AddBytesToWriter(writer);
            }

            if((ushort)randomRoomSkinIDOverride != 0)
            {
                writer.Put(HeaderByte_RandomRoomSkinIDOverride);
                writer.Put((ushort)randomRoomSkinIDOverride);
            }

            if(_roomModifiers.Count > 0)
            {
                writer.Put(HeaderByte_RoomModifiers);
                // The count is cast to a byte, matching the reader's single-byte count.
                writer.Put((byte)_roomModifiers.Count);
                foreach(RoomModifier mod in _roomModifiers)
                {
                    writer.Put((ushort)mod.ID);
                }
            }

            if(stopwatch.IsWorthAddingToWriter)
            {
                writer.Put(HeaderByte_Stopwatch);
                stopwatch.AddBytesToWriter(writer);
            }

            if(journal_enemiesSpawned > 0)
            {
                writer.Put(HeaderByte_Journal_EnemiesSpawned);
                writer.Put(journal_enemiesSpawned);
            }

            if(journal_soulsSpawned > 0)
            {
                writer.Put(HeaderByte_Journal_SoulsSpawned);
                writer.Put(journal_soulsSpawned);
            }

            if(isKittenChamber)
            {
                writer.Put(HeaderByte_IsKittenChamber);
            }

            if(dict_roomModifierCustomDatas.Count > 0)
            {
                writer.Put(HeaderByte_RoomModifierCustomDatas);
                // Also a byte count, matching the reader.
                writer.Put((byte)dict_roomModifierCustomDatas.Count);
                foreach(KeyValuePair<RoomModifierID, RoomModifierCustomData> pair in dict_roomModifierCustomDatas)
                {
                    pair.Value.AddBytesToWriter(writer);
                }
            }


            // The terminator must stay last, because the reader stops here.
            writer.Put((byte)255);
        }
        #endregion




        public DungeonRoomStruct(string newRoomName, DungeonRoom room)
        {
            Debug.LogError("TODO: Fix this.");
        }
    }
}
