/*
 * Holds a reference to the splash particle system for a puddle profile, assigned in the inspector.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class PuddleProfile : TallowBehaviour
    {
        [Header("Puddle Profile")]
        public ParticleSystem splashParticles;
    }
}
