/*
 * Drives a body-part gib that can rotate, flip and switch sorting layer. It bleeds particles and,
 * for six seconds after start, leaves blood puddles where it hits hard enough. An elite head
 * enlarges the neck container, which is reset on return to the container. Subclasses hook in
 * through __OnStart, __OnResume and __OnReturnToGibContainer.
 */
using UnityEngine;
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class Gib_BodyPart : Gib
    {
        [Header("Gib: Body Part")]
        public Transform neckContainer;
        public ParticleSystem[] bloodParticleSystems = new ParticleSystem[0];
        public Timer disableTimer = new Timer();

        public override bool SortingLayerCanChange => true;
        public override bool CanRotate => true;
        public override bool CanFlipSideToSide => true;
        public override bool VelocityInheritsFromParent => true;

        /// <summary>
        /// Runs inside ApplyValuesToGib, after the struct's position has been applied.
        /// </summary>
        public override void OnValuesAreBeingAppliedFromGibStruct()
        {
            if (gibStruct.IsEliteHead)
            {
                float bodyPartHeadScale = 1.5f;
                neckContainer.localScale = new Vector3(bodyPartHeadScale, bodyPartHeadScale, bodyPartHeadScale);
            }
        }

        /// <summary>
        /// Opens the six-second window that limits both puddles and Update.
        /// </summary>
        public override void _OnGibStart()
        {
            disableTimer.SetNewDuration(6f);

            foreach (ParticleSystem ps in bloodParticleSystems)
            {
                ps.Play();
            }
            __OnStart();
        }

        protected virtual void __OnStart() { }
        protected virtual void __OnResume() { }

        /// <summary>
        /// Resume does not restart the timer or the blood particles.
        /// </summary>
        protected override void _OnGibResume(out bool toldImportantGibPoller)
        {
            toldImportantGibPoller = false;
            __OnResume();
        }

        public override void OnReturnToGibContainer()
        {
            foreach (ParticleSystem ps in bloodParticleSystems)
            {
                ps.Stop();
                ps.Clear();
            }

            // Null-checked because not every body part has a neck container, and reset only when
            // it was scaled.
            if (neckContainer && neckContainer.localScale.x != 1)
            {
                neckContainer.localScale = Vector3.one;
            }

            __OnReturnToGibContainer();
        }

        protected virtual void __OnReturnToGibContainer() { }

        /// <summary>
        /// Stops per-frame calls once the window closes.
        /// </summary>
        private void Update()
        {
            if (disableTimer.IsDone) this.enabled = false;
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            ProcessCollision(collision);
        }

        private void OnCollisionStay2D(Collision2D collision)
        {
            ProcessCollision(collision);
        }

        /// <summary>
        /// Allows at most one puddle per 0.2 s through collisionTimer, and only while the window is
        /// open. Unity still sends collision messages to disabled scripts, so the disableTimer
        /// check here is what stops late puddles. Speed on either axis must reach Torque: with
        /// velocity (0.5, -3) and Torque 2, x fails but y passes.
        /// </summary>
        private void ProcessCollision(Collision2D collision)
        {
            if (collisionTimer.IsDone)
            {
                if (disableTimer.IsDone) return;

                Vector2 velocity = thisRigidbody.velocity;

                bool allow = Mathf.Abs(velocity.x) >= Torque;
                if (allow)
                {
                    CreatePuddleIfNeeded(collision);
                }
                else
                {
                    allow = Mathf.Abs(velocity.y) >= Torque;
                    if (allow)
                    {
                        CreatePuddleIfNeeded(collision);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the shared contact array to avoid allocation and places the puddle at the first
        /// contact. The cooldown restarts even when there are no contacts.
        /// </summary>
        private void CreatePuddleIfNeeded(Collision2D collision)
        {
            ContactPoint2D[] nonAllocArray = game.nonAllocContactPoints;
            int num = collision.GetContacts(nonAllocArray);
            if (num > 0)
            {
                Puddle.CreateBloodPuddleAtPositionIfNeeded(nonAllocArray[0].point);
            }

            collisionTimer.SetNewDuration(0.2f);
        }
    }
}
