/*
 * Keeps up to four leaf fake projectiles orbiting a creature through a DynamicObjectSpinner, and
 * can hand them off to a launched projectile. InstantiateLeafShieldBehaviour creates one instance
 * per creature, links creature and behaviour both ways, and adds the first leaf straight away.
 * Each Update then adds another leaf only when three delays have all run out: the spawn delay, the
 * delay since the shield was last raised, and the delay since the last launch.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Tallowmere2 {
	public class LeafShieldBehaviour : TallowBehaviour {

		// ==== Constants ==== //
		
		public const float DelayBetweenLeafSpawns = 0.9f;
		private const float ShieldWasRaisedDelay = 2.1f;
		private const float JustLaunchedProjectileDelay = 1.95f; // Needs to be longer than the arc detach delay. Otherwise a new leaf is instantiated too soon
		private const byte MaxLeaves = 4;
		
		// ==== References ==== //
		
		[Header("Leaf Shield Behaviour")]
		public DynamicObjectSpinner dynamicObjectSpinner;
		
		
		// ==== Assigned @ Runtime ==== //
		
		[Header("Assigned @ Runtime")]
		public Creature creature;
		
		// ==== Timers ==== //
		
		public Timer leafSpawnTimer = new Timer();
		public Timer shieldWasRaisedTimer = new Timer();
		public Timer justLaunchedProjectileTimer = new Timer();
		
		
		public static void InstantiateLeafShieldBehaviour(Creature newCreature) {
			// Skips null creatures and creatures that already have a shield, so each creature
			// keeps a single one.
			if (!newCreature || newCreature.currentLeafShieldBehaviour) {
				return;
			}
			
			var leafShieldBehaviour = Instantiate(Database.Global.leafShieldBehaviour, newCreature.transform);
			leafShieldBehaviour.creature = newCreature;
			newCreature.currentLeafShieldBehaviour = leafShieldBehaviour;
			leafShieldBehaviour.dynamicObjectSpinner.transformToFollow = newCreature.body.centerPoint;
			
			leafShieldBehaviour.CreateFakeLeaf();
			leafShieldBehaviour.Update();
		}
		
		public void Update() {
			if (Time.timeScale <= 0f) {
				return;
			}
			
			// The behaviour destroys itself once its creature is gone.
			if (!creature) {
				Destroy(gameObject);
				return;
			}
			
			if (dynamicObjectSpinner.currentSticks.Count >= MaxLeaves) {
				return;
			}
			
			var shield = creature.CurrentShield;
			if (shield && shield.IsRaised) {
				// The timer restarts every frame while the shield is up, so leaves resume only 2.1
				// s after the shield is lowered.
				shieldWasRaisedTimer.SetNewDuration(ShieldWasRaisedDelay);
				return;
			}
			
			// CreateFakeLeaf restarts the spawn timer, so leaves arrive at most one per 0.9 s; the
			// fourth leaf comes about 2.7 s after the first.
			if (
				shieldWasRaisedTimer.IsDone &&
				justLaunchedProjectileTimer.IsDone &&
				leafSpawnTimer.IsDone
			) {
				CreateFakeLeaf();
			}
		}
		
		private void CreateFakeLeaf() {
			var leafPrefab = db.leafFakeProjectile;
			// The prefab is made inactive first, so the clone is also created inactive.
			leafPrefab.SetInactiveIfNeeded();
			var newFakeProjectile = Instantiate(leafPrefab);
			var distance = 1.4f; // match radius to radius of the orb with spinning motion animation
			bool active = true;
			var stick = dynamicObjectSpinner.AddObject(newFakeProjectile, distance, active);
			newFakeProjectile.InitFakeProjectile(creature, null, stick);
			leafSpawnTimer.SetNewDuration(DelayBetweenLeafSpawns);
		}

		public void MakeLeavesFollowProjectile(Projectile projectile) {
			int currentLeafCount = dynamicObjectSpinner.currentSticks.Count;
			if (currentLeafCount > 0) {
				var projectileStruct = projectile.ProjectileStruct;
				if (projectileStruct != null) {
					projectileStruct.AttachProjectileShield(FakeProjectileID.Leaf, (byte)currentLeafCount, dynamicObjectSpinner);
					
					// clearSticks tells the spinner to drop its leaves, and the launch timer holds
					// off new leaves for 1.95 s.
					dynamicObjectSpinner.clearSticks = true;
					justLaunchedProjectileTimer.SetNewDuration(JustLaunchedProjectileDelay);
				}
			}
		}

		private void ResetTimers() {
			shieldWasRaisedTimer.SetNewDuration(ShieldWasRaisedDelay);
			leafSpawnTimer.SetNewDuration(DelayBetweenLeafSpawns);
			justLaunchedProjectileTimer.SetNewDuration(JustLaunchedProjectileDelay);
		}
	}
}
