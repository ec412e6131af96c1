/*
 * Moves a point effector to random spots inside a box while shaking is on. The component starts
 * disabled. StartShaking activates the effector, enables Update and arms the timer. Whenever the
 * timer is done, Update picks an x between the left and right points and a y between the top and
 * bottom points, then rearms the timer for a random 0.15–0.30 seconds. StopShaking hides the
 * effector and stops the updates.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomObject_HomeRoomChain_Single : DungeonRoomObject
    {
        [Header("HomeRoomChain_Single")]
        public PointEffector2D effector;
        public Transform topPoint;
        public Transform bottomPoint;
        public Transform leftPoint;
        public Transform rightPoint;

        public Timer timer = new Timer();

        public override void OnInstantiated(DungeonRoom dungeonRoom)
        {
            this.enabled = false;
        }

        public void StartShaking()
        {
            effector.gameObject.SetActive(true);
            this.enabled = true;
            // Calling Update directly moves the effector at once if the timer is already done from
            // an earlier run; ResetTimer then starts a fresh interval in either case.
            Update();
            ResetTimer();
        }

        public void StopShaking()
        {
            effector.gameObject.SetActive(false);
            this.enabled = false;
        }

        private void Update()
        {
            if (timer.IsDone)
            {
                var sf = game.seedFactory_generic;
                var vx = Vector2.Lerp(leftPoint.position, rightPoint.position, sf.GetRandomFloat(0, 1)).x;
                var vy = Vector2.Lerp(topPoint.position, bottomPoint.position, sf.GetRandomFloat(0, 1)).y;
                effector.transform.position = new Vector2(vx, vy);
                ResetTimer();
            }
        }

        private void ResetTimer()
        {
            timer.SetNewDuration(game.seedFactory_generic.GetRandomFloat(0.15f, 0.30f));
        }
    }
}
