/*
 * Fires a scripted sequence the first time a player's creature is inside the trigger's box. Each
 * unpaused frame, Update lists the creature-layer colliders overlapping the box collider's bounds.
 * For the first one that belongs to a player, it instantiates the sequence prefab at the trigger's
 * position, deactivates the GameObject and clears triggerStruct.enabled. Deactivating the object
 * stops Update, so the sequence is not started again.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomObject_GenericTrigger : DungeonRoomObject
    {
        [Header("Generic Trigger")]
        public BoxCollider2D boxCollider;
        public ScriptedSequence sequencePrefab;

        [Header("Assigned @ Runtime")]
        public DungeonRoomObjectStruct_GenericTrigger triggerStruct;

        public override DungeonRoomObjectStruct CreateObjectStructFromReader(NetDataReader reader)
        {
            return new DungeonRoomObjectStruct_GenericTrigger(reader);
        }

        void Update()
        {
            // A time scale of zero or less counts as paused, so the trigger cannot fire while the
            // game is stopped.
            if (UnityEngine.Time.timeScale <= 0f)
            {
                return;
            }
            var bounds = boxCollider.bounds;
            var allocs = game.nonAllocColliders;
            // Hits go into the game's shared collider buffer.
            var amount = Physics2D.OverlapAreaNonAlloc(
                bounds.BottomLeftPoint(), bounds.TopRightPoint(), allocs, (int)LayerMaskIndex.Creature);
            // Only the first `amount` entries come from this query; entries after them in the
            // shared buffer may be left over from other queries.
            for (int x = 0; x < amount; x++)
            {
                // Every collider on the creature layer is expected to carry a CreatureCollider
                // that leads to its creature.
                var creatureComponent = allocs[x].GetComponent<CreatureCollider>().creatureBody.creature;
                if (creatureComponent.player)
                {
                    var ss = Instantiate(sequencePrefab);
                    ss.OnStart(transform.position, BlessingID.Null, null);
                    this.gameObject.SetActive(false);
                    triggerStruct.enabled = false;
                    return;
                }
            }
        }
    }
}
