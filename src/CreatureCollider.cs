/*
 * Connects a 2D collider to its CreatureBody and exposes that body's creature.
 */
using UnityEngine;


namespace Tallowmere2
{
	public class CreatureCollider : MonoBehaviour {
		[Header("CreatureBody Collider")]
		public CreatureBody creatureBody;
		public Collider2D thisCollider;

		public Creature Creature {get{return creatureBody.creature;}}
	}
}
