/*
 * Auto-aiming ranged weapon. aimedAtEnemyThisFrame is set by OnAimedAtCreature and cleared in
 * LateUpdate, so it marks only an aim made during the current frame; BowRotator and BowPositioner
 * read it. Returning to neutral is handed to BowRotator, whose enabled state is also the bow's
 * busy signal.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Bow : RangedWeapon
    {
        [Header("Bow")]
        public BowRotator bowRotator = null;


        [Header("Bow - Assigned @ Runtime")]
        public bool aimedAtEnemyThisFrame = false;
        public Vector2 aimedAt_targetPosition;

        protected override void _Awake()
        {
            alterantExtension = new AlterantExtension_Bow(this);
        }

        public override bool UsesAutoAim => true;
        public override bool IsBusySwinging => bowRotator.IsBusy;
        public override bool SwingingIsLongAndIntense => false; //  You can attack again as soon as at the end of the previous attack, so it's not intense.
        protected override void OnAimedAtCreature()
        {
            aimedAtEnemyThisFrame = true;
        }
        protected override void PutFakeProjectileOnAppropriatePoint()
        {
            PutFakeProjectileOnBowSpawnPoint();
        }

        public override void ResetRotation()
        {
            // An inactive object gets no Update calls for a gradual rotation, so the auto-aim
            // container is snapped straight to identity instead.
            if (gameObject.activeInHierarchy)
                bowRotator.BeginRotatingToNeutral();
            else
                containerToRotateForAutoAim.localRotation = Quaternion.identity;
        }

        private void LateUpdate()
        {
            aimedAtEnemyThisFrame = false;
        }
    }
}
