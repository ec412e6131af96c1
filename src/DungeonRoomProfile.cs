/*
 * Builds a dungeon room's starting data and exposes per-room settings. PopulateStructsWithStuff
 * first checks the room struct it is given. It then wraps that struct in a NetworkedRoomStructBlob
 * stamped with this profile's roomID and passes the blob to the virtual _PopulateStructsWithStuff,
 * which subclasses override to lay out the room. Finally it lets the chosen skin add decal and
 * doodad structs to the same blob lists. The layout hook and the adjacent-room properties log an
 * error unless a subclass overrides them.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomProfile : TallowBehaviour
    {
        [Header("Dungeon Room Profile")]
        public DungeonRoomID roomID;
        [SerializeField] protected LanguageString languageString_roomName;
        [SerializeField] protected DungeonRoomSkin skin_override;
        public MusicTrack musicTrack;
        public bool isBossRoom = false;
        
        [Header("Sounds")]
        public SoundEffectProfile onRoomRevealSound;
        public SoundEffectProfile waypointEntranceSound;
        
        
        
        
        // Populate Structs With Stuff ======================================================
        public void PopulateStructsWithStuff(GameStruct gameStruct, DungeonRoomStruct roomStruct, DungeonRoomParams roomParams)
        {
            // A null room struct, or one whose netID is still zero, stops population with an
            // error, so neither the layout hook nor the skin decals run.
            if(roomStruct == null)
            {
                Debug.LogError("ERROR: Can't call PopulateStructsWithStuff because roomStruct is null.");
                return;
            }
            if(roomStruct.netID.ushortValue == 0)
            {
                Debug.LogError("ERROR: PopulateStructsWithStuff - roomStruct.netID is zero. netID must be assigned first!");
                return;
            }
            NetworkedRoomStructBlob blob = new NetworkedRoomStructBlob(roomStruct);
            // The roomID is written onto the blob's room struct before the hook runs, so both the
            // override and GetSkin see this profile's ID.
            blob.roomStruct.roomID = roomID;
            _PopulateStructsWithStuff(gameStruct, blob, roomParams);
            
            Cheat_ForceRoomSkin cheat_forceRoomSkin = game.cheat_forceRoomSkin;
            // When the force-room-skin cheat is enabled, its skin replaces the one the room struct
            // reports; a skin that tests false skips decal creation entirely.
            DungeonRoomSkin skin = cheat_forceRoomSkin.isEnabled ? cheat_forceRoomSkin.roomSkin : blob.roomStruct.GetSkin(gameStruct);
            if(skin)
            {
                // This runs after the layout hook, so the skin appends to object and creature
                // lists that already hold the layout's entries; its randomness comes from the
                // room-creation seed factory.
                skin.CreateDecalDoodadStructsForRoomStruct(blob.roomStruct, gameStruct.seedFactory_roomCreation, blob.objectStructs, blob.creatureStructs);
            }
        }
        protected virtual void _PopulateStructsWithStuff(GameStruct gameStruct, NetworkedRoomStructBlob blob, DungeonRoomParams roomParams)
        {
            Debug.LogError("ERROR: _PopulateGameStructWithStuff has not been overridden for DungeonRoomProfile "+gameObject.name);
        }
        
        
        
        
        // Public Functions, Properties, Fields =============================================
        public bool IsHomeRoom { get { return roomID == DungeonRoomID.HomeRoom; } }
        public virtual bool IsSecretRoom { get { return false; } }
        /// <summary>
        /// The base versions of both adjacent-room properties log an error naming this GameObject
        /// and return null, so callers get null from any profile that doesn't override them.
        /// </summary>
        public virtual DungeonRoomProfile AdjacentRoomProfile_East
        {
            get
            {
                Debug.LogError("ERROR: AdjacentRoomProfile_East has not been overridden for "+gameObject.name, gameObject);
                return null;
            }
        }
        public virtual DungeonRoomProfile AdjacentRoomProfile_West
        {
            get
            {
                Debug.LogError("ERROR: AdjacentRoomProfile_West has not been overridden for "+gameObject.name, gameObject);
                return null;
            }
        }
        public virtual byte TotalKeysForEnemiesToDrop { get { return 0; } }
        public virtual string RoomProfileName { get{return languageString_roomName.LocalisedString;} }
        /// <summary>
        /// Unity's object truth test picks skin_override only when it is assigned; otherwise the
        /// database default skin is returned.
        /// </summary>
        public virtual DungeonRoomSkin Skin { get{return skin_override ? skin_override : db.dungeonRoomSkin_default;} }
    }
}
