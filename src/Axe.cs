/*
 * Melee axe that swings between two fixed rotation angles; striking a shield knocks its holder
 * back, using the hit point's x.
 */
namespace Tallowmere2
{
    public class Axe : MeleeWeapon
    {
        protected override bool SwingsPrimitively => true;
        protected override float UpRotation => 10.58f;
        protected override float DownRotation => -81.826f;
        protected override void OnHitShield(UnityEngine.Vector2 hitPoint, Creature creatureHoldingShield)
        {
            DoOnHitShieldKnockback(hitPoint.x, creatureHoldingShield);
        }
    }
}
