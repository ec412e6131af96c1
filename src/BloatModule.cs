/*
 * Applies the bloat-sequence creature state to a creature, at most one copy at a time. It
 * separately starts the scaler and three particle systems that make up the visible effect.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class BloatModule : TallowBehaviour {

		//= classes ===================================================================================

		[Header("Bloat Module")]

		public Scaler scaler;
		public ParticleSystem lightShineParticles;
		public ParticleSystem extremeParticles;
		public ParticleSystem extremeParticlesCloser;

		//= methods ===================================================================================

		public void AffectCreatureAndBeginSequence (Creature creature) {
			CreatureState_DoingBloatSequence state = db2.creatureState_doingBloatSequence;
			{
				// Skips when the state's id is already on the creature's state stack, so a
				// repeated call adds no second copy.
				if (!creature.StateStackContains(state.id)) {
					CreatureState.AffectCreature (state, creature, -1f);
				}
			}
		}

		public void StartEmittingParticles () {
			scaler.BeginScaling ();
			this.lightShineParticles	.Play ();
			this.extremeParticles		.Play ();
			this.extremeParticlesCloser	.Play ();
		}
	}
}
