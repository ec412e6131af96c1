/*
 * Defers creature slaying. Callers queue a creature along with the position of the killing blow,
 * and the next unpaused Update slays every queued creature. The behaviour then disables itself
 * until more entries arrive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class QueuedCreatureSlayer : TallowBehaviour
    {
        private List<QueuedCreatureSlayerData> queuedDatas = new List<QueuedCreatureSlayerData>();

        private void Awake()
        {
            // Starts disabled, so Update runs only after something has been queued.
            enabled = false;
        }

        public void QueueCreatureForSlaying(Creature creature, Vector2 fromPosition, bool forceZaerieExplosionNow)
        {
            if (!creature) // Unity overrides =null, so sometimes it will be "null" but not REALLY null. This covers all bases.
                return;

            QueuedCreatureSlayerData data = new QueuedCreatureSlayerData(creature, fromPosition, forceZaerieExplosionNow);
            queuedDatas.Add(data);
            this.EnableBehaviourIfNeeded();
        }

        private void Update()
        {
            // While time is stopped the queue is left intact, so slaying waits until the game
            // resumes.
            if (Time.timeScale <= 0)
                return;

            while (queuedDatas.Count > 0)
            {
                // Taking from the end avoids shifting the list, so creatures are slain newest
                // first.
                int index = queuedDatas.Count - 1;
                QueuedCreatureSlayerData data = queuedDatas[index];
                queuedDatas.RemoveAt(index);

                Creature creature = data.creature;

                // A creature destroyed since it was queued is skipped.
                if (creature)
                    creature.Slay(data.fromPosition, data.forceZaerieExplosionNow);
            }
        }

        private void LateUpdate()
        {
            // Disables only once the queue is empty, so a paused frame with pending entries keeps
            // the behaviour running.
            if (queuedDatas.Count == 0)
                enabled = false;
        }
    }
}
