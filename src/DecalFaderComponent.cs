/*
 * Fades all listed sprite renderers of one decal over 6 seconds, then removes the decal from the
 * current dungeon room and returns it to its group. Decal.ReturnToGroup calls
 * OnDecalReturnedToPool, which restores the original colours and disables this component. A pooled
 * decal therefore comes back unfaded and idle.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DecalFaderComponent : TallowBehaviour
    {
        private Decal decal;
        private FadableSpriteRenderer[] fadableSpriteRenderers;
        private Timer timer = new Timer();
        private const float fadeDuration = 6f;



        public void InitForDecal(Decal newDecal)
        {
            decal = newDecal;

            int count = decal.spriteRenderersForDecalFader.Length;
            fadableSpriteRenderers = new FadableSpriteRenderer[count];
            for (byte i = 0; i < count; i++)
            {
                SpriteRenderer spriteRenderer = decal.spriteRenderersForDecalFader[i];
                fadableSpriteRenderers[i] = new FadableSpriteRenderer(spriteRenderer);
            }
        }

        public void BeginFadingOutDecal()
        {
            timer.SetNewDuration(fadeDuration);
            this.EnableBehaviourIfNeeded();
        }

        public void OnDecalReturnedToPool()
        {
            foreach (FadableSpriteRenderer fadableSpriteRenderer in fadableSpriteRenderers)
                fadableSpriteRenderer.RestoreOrigColor();

            this.DisableBehaviourIfNeeded();
        }

        /// <summary>
        /// Runs only while enabled, colouring every renderer from the timer's progress each frame.
        /// When the timer is done, the decal leaves the room before going back to its group.
        /// </summary>
        private void Update()
        {
            float percentageDone = timer.PercentageDone;
            foreach (FadableSpriteRenderer fadableSpriteRenderer in fadableSpriteRenderers)
                fadableSpriteRenderer.UpdateColor(percentageDone);

            if (timer.IsDone)
            {
                game.dungeonRoom.RemoveDecal(decal);
                decal.ReturnToGroup();
            }
        }
    }
}
