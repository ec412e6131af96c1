/*
 * Holds the idle CreatureState copies that AffectCreature takes from and ReturnCreatureStateToPool
 * adds back to.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CreatureStatePool : MonoBehaviour
	{
		[Header("Creature State Pool")]
		public List<CreatureState> availableCopies = new List<CreatureState>();
	}
}
