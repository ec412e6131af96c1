/*
 * A ranged weapon that uses the grenade alterant extension and shows its fake projectile at the
 * fireball spawn point.
 */
namespace Tallowmere2 {


	public class GrenadeWeapon : RangedWeapon {
		
		protected override void _Awake()
		{
			alterantExtension = new AlterantExtension_Grenade( this );
		}
		
		protected override void PutFakeProjectileOnAppropriatePoint()
        {
            PutFakeProjectileOnFireballSpawnPoint();
        }
	}


}
