/*
 * Base class for timed, pooled behaviours attached to a creature, whose flags tell the creature
 * what it may do while the state is active. AffectCreature takes a copy from the prefab's pool or
 * instantiates one, parents it to the creature and optionally starts its timer. It then pushes the
 * copy onto the creature's state stack (and onto the incapacitated stack when flagged), enables it
 * and calls OnCreatureBecameAffected. ReturnCreatureStateToPool undoes this and parks the copy
 * under the pool's transform for reuse; subclasses use OnReturnedToPool for their own cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CreatureState : TallowBehaviour
	{
		[Header("Creature State")]
		public CreatureStateID id;
		public CreatureStatePool pool;

		public bool canMove;
		public bool canJump;
		public bool canUseShield;
		public bool canUseItem;
		public bool canRetractItem;
		public bool isKinematic;
		public bool canStillUseScythe;
		public bool canStillUseStaff;
		public bool allowWeaponWheelNavigation;

		[Header("Incapacitate?")]
		public bool incapacitatesCreature;

		[Header("Force Creature To Move In Direction")]
		public bool forceMovement;
		public Direction forceMovementDirection;

		[Header("Assigned @ Runtime")]
		public Creature creature;

		public LightningBoltGroup lightningBoltGroup;

		public Timer timer = new Timer();
		public virtual bool AffectsNeckRotator => false;

		public virtual void OnCreatureBecameAffected() { }

		public static CreatureState AffectCreature( CreatureState creatureStatePrefab, Creature creature, float duration )
		{
			if( !creature )
			{
				Debug.LogError("ERROR: CreatureState.AffectCreature: creature param is null");
				return null;
			}

			CreatureState state;
			// The pool is reached through the prefab, so all copies of one state prefab share that
			// list. The last entry is taken so that removing it shifts nothing.
			List<CreatureState> availableCopies = creatureStatePrefab.pool.availableCopies;
			if( availableCopies.Count > 0 )
			{
				int z = availableCopies.Count - 1;
				state = availableCopies[z];
				availableCopies.RemoveAt(z);
				state.transform.parent = creature.transform;
			}
			else
				state = Instantiate(creatureStatePrefab, creature.transform);

			state.creature = creature;

			// A duration of zero or less leaves the timer untouched, so a reused copy keeps
			// whatever its timer last held.
			if( duration > 0 )
				state.timer.SetNewDuration( duration );

			creature._stateStack.Add( state );
			creature.OnStateStackChanged();

			if( creatureStatePrefab.incapacitatesCreature )
				creature.incapacitatedStateStack.Add( state );

			state.enabled = true;
			state.OnCreatureBecameAffected();
			return state;
		}
		public void ReturnCreatureStateToPool()
		{
			// Disabled first so this copy's Update stops running while it waits in the pool.
			enabled = false;

			if( creature )
			{
				creature._stateStack.Remove(this);
				if( incapacitatesCreature )
				{
					creature.incapacitatedStateStack.Remove( this );
					CreatureBody body = creature.body;
					if( body )
					{
						NeckRotator neckRotator = body.neckRotator;
						// The neck is straightened only when the neck rotator is disabled.
						if( !neckRotator.enabled )
							neckRotator.MakeNeckLookStraight();
					}
				}
			}

			if( lightningBoltGroup )
			{
				lightningBoltGroup.instantiatedCreatureState = null;
				lightningBoltGroup = null;
			}

			OnReturnedToPool();

			// The creature is notified only after OnReturnedToPool, so subclass cleanup can still
			// reach it before the link is cleared.
			if( creature )
			{
				creature.OnStateStackChanged();
				creature = null;
			}
			transform.parent = pool.transform; //We call this whenever we return to the pool
			List<CreatureState> availableCopies = pool.availableCopies;
			// The Contains check stops a state that is returned twice from being listed twice,
			// which would let one copy be handed to two creatures.
			if( !availableCopies.Contains( this ) )
				availableCopies.Add( this );
		}
		protected virtual void OnReturnedToPool() { }

		public virtual void OnCreatureHasFallen() { }
	}
}
