/*
 * Plays an explosion's particles by emitting each blob's amount from that blob's particle system
 * at one position.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ExplosionProfile : TallowBehaviour
	{
		[Header("Explosion Profile")]
		public ExplosionDataBlob[] explosionDataBlobs;

		public void ExplodeAtPosition(Vector2 position)
		{
			foreach(ExplosionDataBlob explosionDataBlob in explosionDataBlobs)
				explosionDataBlob.particleSystem.EmitAtPosition(explosionDataBlob.emitAmount, position);
		}
	}
}
