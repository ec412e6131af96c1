/*
 * A ranged weapon that uses the lightning alterant extension and shows its fake projectile at the
 * fireball spawn point.
 */
namespace Tallowmere2 {


	public class LightningOrb : RangedWeapon {
		
		protected override void _Awake()
		{
			alterantExtension = new AlterantExtension_Lightning( this );
		}
		
		protected override void PutFakeProjectileOnAppropriatePoint()
        {
            PutFakeProjectileOnFireballSpawnPoint();
        }
	}


}
