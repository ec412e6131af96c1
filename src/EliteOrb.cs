/*
 * A Gib that carries an EliteOrbStruct assigned at runtime.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class EliteOrb : Gib
	{
		[Header("Elite Orb - Assigned @ Runtime")]
		public EliteOrbStruct eliteOrbStruct;

	}
}
