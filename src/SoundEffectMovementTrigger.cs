/*
 * Plays a random chain-link sound on any 2D collision or trigger entry while minor sound effects
 * are allowed. During a cutscene it uses a quieter set and allows at most one sound per random 1
 * to 2 second interval; outside a cutscene every contact plays.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class SoundEffectMovementTrigger : TallowBehaviour
    {
        private Timer timer = new Timer();

        private void OnCollisionEnter2D()
        {
            PlayChainLinkSound();
        }
        private void OnTriggerEnter2D()
        {
            PlayChainLinkSound();
        }
        private void PlayChainLinkSound()
        {
            if (!game.CanPlayMinorSoundEffects)
            {
                return;
            }
            if (game.cutscene.IsActive)
            {
                // A timer with no duration yet lets the first contact in a cutscene play at once.
                if (timer.IsDone || !timer.HasDuration)
                {
                    timer.SetNewDuration(game.seedFactory_generic.GetRandomFloat(1.0f, 2.0f));
                    db.chainLinkSounds_quietForCutscene.PlayRandomSoundEffect();
                }
            }
            else
            {
                db.chainLinkSounds.PlayRandomSoundEffect();
            }
        }
    }
}
