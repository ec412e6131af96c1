/*
 * Base component giving subclasses shortcuts to the global singletons and the database string
 * lookup, plus activation helpers that call SetActive only when the state would change.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class TallowBehaviour : MonoBehaviour
    {
        public void SetActiveIfNeeded() { if(!gameObject.activeSelf) { gameObject.SetActive(true); } }
        /// <summary>
        /// Deactivation also checks that the GameObject still exists, which activation does not.
        /// </summary>
        public void SetInactiveIfNeeded() { if(gameObject && gameObject.activeSelf) { gameObject.SetActive(false); } }

        protected App app { get { return App.Global; } }
        protected Session session { get { return Session.Global; } }
        protected Device device { get { return Device.Global; } }
        protected Game game { get { return Game.Global; } }
        protected Database db { get { return Database.Global; } }
        /// <summary>
        /// These shortcuts go through other globals, so each access needs Database.Global or
        /// Game.Global to be in place.
        /// </summary>
        protected Database2 db2 { get { return db.database2; } }
        protected AlertBox alertBox { get { return game._alertBox; } }
        protected CanvasMenu canvasMenu { get { return game._canvasMenu; } }
        protected DungeonRoomEditor dungeonRoomEditor { get { return game._dungeonRoomEditor; } }
        protected Network network { get { return Network.Global; } }
        protected Platform platform { get { return app.currentPlatform; } }
        protected TimeGetter time { get { return TimeGetter.Global; } }
        protected string GetString(string stringID) { return db._GetString(stringID); }
    }
}
