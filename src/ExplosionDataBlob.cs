using System;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Serializable so the particle system and emit count can be set in the inspector.
	/// </summary>
	[Serializable]
	public struct ExplosionDataBlob
	{
		public ParticleSystem particleSystem; // Represents explosion sfx and graphics.

		public int emitAmount; // Number of particles to emit.
	}
}
