/*
 * Remembers the body, character class and couch-coop name a player last used, taken from a live
 * creature or from a player struct, and round-trips them through a LiteNetLib byte stream. The
 * writer puts a header byte before each field that is set and closes with the shared stop byte.
 * The reading constructor loops over header bytes until that stop byte or the end of data, so
 * absent fields stay at their defaults. The unverified getters replace unset or unavailable values
 * with fixed fallbacks.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public struct LastUsedPlayerInfo
    {
        public CreatureBodyID creatureBodyID;
        public CharacterClassID   _characterClassID;
        public string couchCoopPlayerName;

        public LastUsedPlayerInfo(Creature creature, string newName)
        {
            creatureBodyID    = creature.body.id;
            _characterClassID = creature.creatureStruct.characterClass.id;
            couchCoopPlayerName = newName;
        }

        public LastUsedPlayerInfo(PlayerStruct playerStruct)
        {
            CreatureStruct creatureStruct = playerStruct.CreatureStruct;
            creatureBodyID                = creatureStruct.creatureBodyPrefab.id;
            _characterClassID             = creatureStruct.characterClass.id;
            couchCoopPlayerName           = playerStruct.Name;
        }

        /// <summary>
        /// True when at least one of the two IDs is set; a name on its own does not count.
        /// </summary>
        public bool IsWorthWriting { get { return creatureBodyID != CreatureBodyID.Null || _characterClassID != CharacterClassID.Null; } }

        public bool Equals(LastUsedPlayerInfo other)
        {
            bool creatureBodyIDsAreEqual = creatureBodyID == other.creatureBodyID;
            bool characterClassIDsAreEqual = _characterClassID == other._characterClassID;
            bool couchCoopPlayerNamesAreEqual = couchCoopPlayerName == other.couchCoopPlayerName;
            return creatureBodyIDsAreEqual && characterClassIDsAreEqual && couchCoopPlayerNamesAreEqual;
        }

        /// <summary>
        /// A Null class comes back as AxeMaster; any other value passes through unchecked against
        /// the database.
        /// </summary>
        public CharacterClassID CharacterClassID_Unverified { get { return _characterClassID == CharacterClassID.Null ? CharacterClassID.AxeMaster : _characterClassID; } }

        public CreatureBody CreatureBodyPrefab_Unverified
        {
            get
            {
                Database db = Database.Global;
                CreatureBody possiblyUnavailableCreatureBodyPrefab = db.GetCreatureBodyByID(creatureBodyID);
                // The lookup result is tested with Unity's object truthiness, and when the stored
                // body ID gives nothing usable the Catbeast body is returned.
                if(possiblyUnavailableCreatureBodyPrefab)
                {
                    return possiblyUnavailableCreatureBodyPrefab;
                }
                else
                {
                    return db.GetCreatureBodyByID(CreatureBodyID.Catbeast);
                }
            }
        }

        /// <summary>
        /// The same limit bounds the name both when writing and when reading it back.
        /// </summary>
        private int PlayerNameMaxLength { get { return Game.Global.customString_couchCoopPlayerName.maxLength; } }

        private const byte HeaderByte_CreatureBodyID = 1;
        private const byte HeaderByte_CharacterClassID = 2;
        private const byte HeaderByte_CouchCoopPlayerName = 3;
        public LastUsedPlayerInfo(NetDataReader reader)
        {
            // A struct constructor must assign every field before returning, and these defaults
            // are what remain when the stream omits a field.
            this.creatureBodyID = CreatureBodyID.Null;
            this._characterClassID = CharacterClassID.Null;
            this.couchCoopPlayerName = null;

            while(reader.AvailableBytes > 0)
            {
                byte headerByte = reader.GetByte();
                switch(headerByte)
                {
                    case HeaderByte_CreatureBodyID      : creatureBodyID      = (CreatureBodyID)reader.GetUShort(); break;
                    case HeaderByte_CharacterClassID    : _characterClassID   = (CharacterClassID)reader.GetUShort(); break;
                    case HeaderByte_CouchCoopPlayerName : couchCoopPlayerName = reader.GetString(PlayerNameMaxLength); break;
                    // Header bytes matching no case are passed over without reading a payload, and
                    // the loop reads the next byte as a header.
                    case TallowClass.HeaderByte_Stop    : return;
                }
            }
        }

        public void AddBytesToWriter(NetDataWriter writer)
        {
            if(creatureBodyID != CreatureBodyID.Null)
            {
                writer.Put(HeaderByte_CreatureBodyID);
                writer.Put((ushort)creatureBodyID);
            }

            if(_characterClassID != CharacterClassID.Null)
            {
                writer.Put(HeaderByte_CharacterClassID);
                writer.Put((ushort)_characterClassID);
            }

            // Only a name that passes Has.Length is written; otherwise the reader leaves the name
            // null.
            if(Has.Length(couchCoopPlayerName))
            {
                writer.Put(HeaderByte_CouchCoopPlayerName);
                writer.Put(couchCoopPlayerName, PlayerNameMaxLength);
            }

            // The stop byte, 255 from TallowClass, ends the reading loop even when more data
            // follows it.
            writer.Put(TallowClass.HeaderByte_Stop);
        }
    }
}
