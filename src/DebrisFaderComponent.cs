/*
 * Fades every listed sprite renderer of one gib over 4.25 seconds, then removes the gib from the
 * net ID database and returns it to its pool. InitForGib wraps the renderers, and the DebrisFader
 * calls BeginFadingOutGib to start the fade. OnGibReturnedToPool restores the original colours and
 * turns Update off, so a reused gib starts unfaded and idle.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DebrisFaderComponent : TallowBehaviour
    {
        private Gib gib;
        private FadableSpriteRenderer[] fadableSpriteRenderers;
        private Timer timer = new Timer();
        private const float fadeDuration = 4.25f;



        public void InitForGib(Gib newGib)
        {
            gib = newGib;

            int count = gib.spriteRenderersForDebrisFader.Length;
            fadableSpriteRenderers = new FadableSpriteRenderer[count];
            for (byte i = 0; i < count; i++)
            {
                SpriteRenderer spriteRenderer = gib.spriteRenderersForDebrisFader[i];
                fadableSpriteRenderers[i] = new FadableSpriteRenderer(spriteRenderer);
            }
        }

        public void BeginFadingOutGib()
        {
            timer.SetNewDuration(fadeDuration);
            this.EnableBehaviourIfNeeded();
        }

        public void OnGibReturnedToPool()
        {
            foreach (FadableSpriteRenderer fadableSpriteRenderer in fadableSpriteRenderers)
                fadableSpriteRenderer.RestoreOrigColor();

            this.DisableBehaviourIfNeeded();
        }

        /// <summary>
        /// Runs each frame while the component is enabled. It colours every renderer from the
        /// timer's progress and then checks whether the fade has finished.
        /// </summary>
        private void Update()
        {
            float percentageDone = timer.PercentageDone;
            foreach (FadableSpriteRenderer fadableSpriteRenderer in fadableSpriteRenderers)
                fadableSpriteRenderer.UpdateColor(percentageDone);

            if (timer.IsDone)
                gib.RemoveFromNetIDDatabaseAndReturnToPool();
        }
    }
}
