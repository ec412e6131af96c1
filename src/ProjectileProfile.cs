/*
 * Holds inspector-set data for one kind of projectile: element, flight type, sounds and particles,
 * launch velocity, physics materials, collision and destroy flags, hit effects, decals, gibs,
 * explosion and rotation settings. It has no methods or runtime state; every field is plain data.
 */
using UnityEngine;

namespace Tallowmere2 {
public class ProjectileProfile : MonoBehaviour
{
	[Header("Projectile Profile")]
	public Element element;
	/// <summary>
	/// ApplyValuesToProjectile reads this: a west-facing projectile that isn't symmetrical gets its
	/// size transform's X scale negated, unless its parent trap is on the ceiling.
	/// </summary>
	public bool isSymmetrical;
	public ProjectileFlightID flightID;
	public SoundEffectProfile onSpawnSoundProfile;
	public SoundEffectProfile onBounceSoundProfile;
	public ParticleSystem bounceParticles;
	
	[Header("Velocity")]
	public Vector2 initialVelocity;
	/// <summary>
	/// Defaults to 1 for both components when not set in the inspector.
	/// </summary>
	public Vector2 velocityYVariance = new Vector2(1f, 1f);

	[Header("Grenade Stuff")]
	public ParticleSystem grenadeSparkParticles;
	
	[Header("Physics Materials")]
	public PhysicsMaterial2D physicsMaterial_default;
	public PhysicsMaterial2D physicsMaterial_bouncy;
	
	[Header("Destroy Behaviour")]
	public bool onlyDestroyUponCollision;
	
	[Header("Spawn Particles")]
	public bool emitSpawnParticlesUsingWorldPosition;
	
	[Header("Boomerang")]
	public bool actsLikeBoomerang;
	
	[Header("Elemental Staff Projectile?")]
	public bool isElementalStaffProjectile;
	
	[Header("Collision")]
	public bool ignoreCollisionWithParentCreature;
	public bool destroyOnBlockCollision;
	public bool destroyOnCreatureCollision;
	public bool dealDamageOnCreatureCollision;
	public bool destroyOnShieldCollision;
	public bool ignoreParentShieldForAMoment;
	
	[Header("Toggle Container")]
	public bool toggleContainerOnDestroy;

	[Header("On Deal Damage")]
	public ParticleSystem onDealDamage_worldParticleSystem;
	/// <summary>
	/// Defaults to zero in code, like explosionRadius and durationPerDistanceBlock below.
	/// </summary>
	public int onDealDamage_worldParticlesAmount = 0;
	public SoundEffectProfile onDealDamage_sound;
	public ParticleSystemData[] onDealDamage_worldParticleSystemDatas;
	
	[Header("Yellow Hit Sparks")]
	public byte onDealDamage_yellowHitSparksCount = 0;
	
	[Header("Bounce Particle Amounts")]
	public byte onHitBlock_numberOfTimesToEmitBounceParticles = 1;
	
	[Header("On Hit Pinwheel")]
	public ExplosionProfile onHitPinwheel_explosionProfile;
	
	[Header("Creature NetIDs")]
	public bool tracksHitCreatureNetIDs;
	
	[Header("Trigger")]
	public bool checksForEnemyCollisionEveryFrame;
	
	[Header("Pinwheel Interaction")]
	public ProjectilePinwheelInteraction pinwheelInteraction;
	
	[Header("Collision Explosion")]
	public bool makeGibsFlyOnDestroy;
	public float explosionRadius = 0f;

	[Header("Height Curve")]
	public AnimationCurve heightCurve;
	public float durationPerDistanceBlock = 0f;

	[Header("Rotation")]
	public bool rotateWhileInMotion;
	public float rotationSpeed;

	[Header("Emit Finale Particles?")]
	public bool emitFinaleParticlesOnShieldHit;
	public bool emitFinaleParticlesOnBlockHit;

	[Header("On Hit Block - Wall Decals?")]
	public DecalGroup onHitBlock_decalGroup;
	public bool onHitBlock_decalGroup_matchRotationAndScale;

	[Header("On Hit Block - Puddles?")]
	public DecalGroup onHitBlock_puddleDecalGroup;

	[Header("On Start Destroying - Spawn Random Gibs?")]
	public bool spawnRandomGibsOnDestroy;
	public GibContainer gibContainerForOnDestroy;
	/// <summary>
	/// Stored as a byte, so at most 255 gibs can be configured.
	/// </summary>
	public byte totalGibsToSpawnOnDestroy;
	public float gibsOnDestroy_velocityVariance;
	
	[Header("On Launch Particles")]
	public ParticleSystem onLaunchParticles;
}
}
