/*
 * Plain serialisable base class with the same singleton shortcuts as TallowBehaviour, a JSON dump
 * of the instance through JsonUtility, and the shared stop byte.
 */
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class TallowClass
    {
        /// <summary>
        /// The header-byte readers and writers here all end a record with 255, so no field header
        /// may use that value.
        /// </summary>
        public const byte HeaderByte_Stop = 255;
        protected AlertBox alertBox { get { return game._alertBox; } }
        protected App app { get { return App.Global; } }
        protected Session session { get { return Session.Global; } }
        protected CanvasMenu canvasMenu { get { return game._canvasMenu; } }
        protected Database db { get { return Database.Global; } }
        protected Database2 db2 { get { return db.database2; } }
        protected Device device { get { return Device.Global; } }
        protected DungeonRoomEditor dungeonRoomEditor { get { return game._dungeonRoomEditor; } }
        protected Game game { get { return Game.Global; } }
        protected Network network { get { return Network.Global; } }
        protected Platform platform { get { return app.currentPlatform; } }
        protected TimeGetter time { get { return TimeGetter.Global; } }

        /// <summary>
        /// JsonUtility serialises public and SerializeField fields, not these properties.
        /// </summary>
        public string JsonString { get { return JsonUtility.ToJson(this); } }
        protected string GetString(string stringID) { return db._GetString(stringID); }
    }
}
