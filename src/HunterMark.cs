/*
 * A pooled marker that follows its target creature. It sits just under the creature's exclamation
 * point and is raised higher when an exclamation or a status indicator is showing. When it is
 * assigned, it eases from 1.4 times its size down to normal over 0.175 s. It returns itself to the
 * pool once its target, its owning system or the owning creature is gone, or the owning creature
 * has died.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class HunterMark : TallowBehaviour
    {
        [Header("Hunter Mark")]
        public HunterMarkSystem parentSystem;
        public Creature targetCreature;

        public HunterMarkState state;
        
        public Timer timer = new Timer();

        #region State
        public void OnAssignedNewCreature()
        {
            state = HunterMarkState.Shrinking;
            timer.SetNewDuration(0.175f);
            
            SetActiveIfNeeded();
            // Running LateUpdate now sets the position and starting scale on the same frame the
            // marker is activated.
            LateUpdate();
        }

        /// <summary>
        /// Removing itself from the owner's list is required: HunterMarkSystem.ReturnMarksToPool
        /// loops until that list is empty.
        /// </summary>
        public void ReturnToPool()
        {
            targetCreature = null;
            if (parentSystem)
            {
                parentSystem.currentHunterMarks.Remove(this);
                parentSystem = null;
            }
            db.availableHunterMarks.Add(this);
            gameObject.SetInactiveIfNeeded();
        }
        #endregion

        #region Graphics
        const float RegularYOffset = -0.1f;
        const float IndicatorOffset = 0.5f;
        const float ExclamationOffset = 0.8f;

        public void LateUpdate()
        {
            if
            (
                targetCreature == null
                || parentSystem == null
            )
            {
                ReturnToPool();
                return;
            }
            
            var parentCreature = parentSystem.parentCreature;
            if
            (
                parentCreature == null
                || !parentCreature.IsAlive
            )
            {
                ReturnToPool();
                return;
            }

            var body = targetCreature.body;
            var exclamationPointPosition = (Vector2)body.exclamationPoint.position;
            exclamationPointPosition.y += RegularYOffset;

            var exclamation = body.exclamation;
            if (exclamation)
            {
                // The lift grows with the exclamation's vertical scale. Example: at a y scale of
                // 0.5, the marker rises by 0.4 more.
                exclamationPointPosition.y += ExclamationOffset * exclamation.container.localScale.y;
            }
            else
            {
                // Only the first status indicator is used; the break stops after one.
                foreach (var kvp in body.statusIndicators)
                {
                    var indicator = kvp.Value;

                    exclamationPointPosition.y += IndicatorOffset * indicator.transform.localScale.y;
                    break;
                }
            }

            transform.position = exclamationPointPosition;

            if (state == HunterMarkState.Shrinking)
            {
                // Example: halfway through the timer, the scale is about 1.2; it settles at 1 once
                // the timer finishes.
                var scale = Mathf.SmoothStep(1.4f, 1f, timer.PercentageDone);
                transform.localScale = new Vector3(scale, scale, scale);

                if (timer.IsDone)
                {
                    state = HunterMarkState.Null;
                }
            }
        }
        #endregion
    }
}
