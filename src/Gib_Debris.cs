/*
 * Rotatable, flippable debris that plays its collision sound on every contact, provided a sound is
 * assigned and the game allows minor effects.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Gib_Debris : Gib
    {
        [Header("Gib: Debris")]
        public SoundEffectProfile onCollideSound;

        public override bool CanRotate => true;
        public override bool CanFlipSideToSide => true;
        public override bool VelocityInheritsFromParent => true;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (onCollideSound && game.CanPlayMinorSoundEffects)
            {
                onCollideSound.PlaySoundEffect();
            }
        }
    }
}
