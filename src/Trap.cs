using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Base for every trap placed in a room. Its TrapStruct holds the networked state (position,
	/// timer, pinwheel path, spinner rotation) and its alterant tracker, which sets the damage.
	/// Colliders report contacts through TrapCollider to ProcessCollision, which hurts creatures;
	/// the fire and lightning traps also shoot at a creature in their line of sight each time the
	/// struct's timer runs out.
	/// </summary>
	public class Trap : DungeonRoomObject
	{
		[Header("Trap")]
		public TrapProfile profile;
		public Transform projectileSpawnPoint;
		/// <summary>
		/// Shooting (and the elemental spinner's damage) only happens while this sprite is on screen;
		/// ProcessCollision's damage doesn't check it.
		/// </summary>
		public SpriteRenderer visibilitySprite;
		public AlterantRebuilder alterantRebuilder;

		[Header("Trap - Assigned @ Runtime")]
		public TrapStruct trapStruct;
		public TrapPositionID positionID;
		protected AlterantExtension alterantExtension;

		public virtual bool BlocksPath															{ get { return false; } }
		public virtual bool UsesZRotation														{ get { return false; } }
		public virtual float CurrentZRotation													{ get { return transform.localEulerAngles.z; } }
		public bool ShouldReserveColumnOrRow													{ get { return profile && profile.reservesColumnOrRow; } }
		public bool IsOnCeiling																	{ get { return positionID == TrapPositionID.Ceiling; } }
		/// <summary>
		/// A trap fixed to the block on its east side faces west.
		/// </summary>
		public bool IsFacingWest																{ get { return positionID == TrapPositionID.EastBlock; } }

		public override Trap ThisTrap															{ get { return this; } }
		public override DungeonRoomObjectStruct CreateObjectStructFromReader(NetDataReader reader) { return new TrapStruct(reader); }

		public virtual Element Element
		{
			get
			{
				switch(id)
				{
					case DungeonRoomObjectID.Trap_FireTrap: return db.element_fire;
					case DungeonRoomObjectID.Trap_LightningTrap: return db.element_lightning;
					default: return db.element_physical;
				}
			}
		}

		/// <summary>
		/// Called by TrapStruct once it is linked to this trap: turns the trap away from the block
		/// it is fixed to (floor 0, ceiling 180, east wall 90, west wall -90 degrees), links the
		/// alterant rebuilder and picks the shooting behaviour of the fire and lightning traps.
		/// </summary>
		public void SetRuntimeVars(TrapPositionID newPositionID)
		{
			positionID = newPositionID;

			float zRotation = 0f;
			switch(positionID)
			{
				case TrapPositionID.Ceiling: zRotation = 180f; break;
				case TrapPositionID.EastBlock: zRotation = 90f; break;
				case TrapPositionID.WestBlock: zRotation = -90f; break;
			}
			transform.localEulerAngles = new Vector3(0f, 0f, zRotation);

			if(!alterantRebuilder)
				alterantRebuilder = gameObject.AddComponent<AlterantRebuilder>();
			alterantRebuilder.trap = this;

			switch(id)
			{
				case DungeonRoomObjectID.Trap_FireTrap: alterantExtension = new AlterantExtension_Fireball(this); break;
				case DungeonRoomObjectID.Trap_LightningTrap: alterantExtension = new AlterantExtension_Lightning(this); break;
				default: alterantExtension = null; break;
			}
		}

		/// <summary>
		/// Extra condition a subclass can put on contact damage (the pinwheel's own cooldown).
		/// </summary>
		protected virtual bool CanDamageOnContact(CreatureStruct creatureStruct) { return true; }
		protected virtual void ImportContactDamageProfile(ref DamageBlob damageBlob) { }

		/// <summary>
		/// Contact damage from a TrapCollider. A raised shield facing the trap blocks the hit; a
		/// creature just hurt by a trap of this id is spared by its TrapDamageNullifier.
		/// </summary>
		public virtual void ProcessCollision(Collision2D collision)
		{
			if(game.IsLoadingOrRevealingRoom)
				return;

			Collider2D collider = collision.collider;
			if(!collider)
				return;
			CreatureCollider cc = collider.GetComponent<CreatureCollider>();
			if(!cc)
				return;
			CreatureBody body = cc.creatureBody;
			if(!body)
				return;
			Creature creature = body.creature;
			if(!creature)
				return;
			CreatureStruct creatureStruct = creature.creatureStruct;
			if(creatureStruct == null || !creatureStruct.IsAlive)
				return;
			if(!creature.CanReceiveDamageFromTrap(this) || !CanDamageOnContact(creatureStruct))
				return;

			Vector2 hitPoint = collision.contactCount > 0 ? collision.GetContact(0).point : (Vector2)body.centerPoint.position;
			DamageBlob damageBlob = new DamageBlob(trapStruct.AlterantTracker, InventoryItemID.Null, Element);

			if(creature.CanBlockDamageFromXPosition(hitPoint.x))
			{
				Shield shield = creature.instantiatedShield;
				if(shield)
				{
					shield.OnBlockedDamage(damageBlob.amount);
					return;
				}
			}

			ImportContactDamageProfile(ref damageBlob);
			LastHitInfo lastHitInfo = new LastHitInfo(InventoryItemID.Null, damageBlob.element.id, FactionID.Neutral);
			BloodType bloodType = body.bloodType;
			if(creatureStruct.ReceiveDamage(null, hitPoint, damageBlob, this, lastHitInfo))
				game.SplashBloodAndCreateDecal(hitPoint, bloodType);
		}

		private void Update()
		{
			OnUpdate();
		}

		/// <summary>
		/// Shooting traps fire at the nearest creature in their line of sight whenever the struct's
		/// timer is done, then wait the profile's cooldown. The timer travels with the struct, so a
		/// loaded or joined game resumes the cooldown where it was.
		/// </summary>
		protected virtual void OnUpdate()
		{
			if(alterantExtension == null)
				return;
			if(game.IsLoadingOrRevealingRoom || !visibilitySprite.isVisible)
				return;
			if(!trapStruct.timer.IsDone)
				return;

			Creature target = GetNearestCreatureInSight();
			if(!target)
				return;

			trapStruct.timer.SetNewDuration(profile.cooldownDuration);
			alterantExtension.OnCastOrSwing(target, game.seedFactory_generic);
		}

		/// <summary>
		/// The nearest living creature that triggers traps (its faction's TriggersTraps: light and
		/// neutral) straight ahead of the trap (within one cell of its facing line and the game's
		/// eyesight distance) with no block in between. Side-wall traps cannot see a creature
		/// holding a temporary item that blocks them.
		/// </summary>
		protected Creature GetNearestCreatureInSight()
		{
			Vector2 facing;
			switch(positionID)
			{
				case TrapPositionID.Floor: facing = Vector2.up; break;
				case TrapPositionID.Ceiling: facing = Vector2.down; break;
				case TrapPositionID.EastBlock: facing = Vector2.left; break;
				case TrapPositionID.WestBlock: facing = Vector2.right; break;
				default: return null;
			}
			bool isHorizontal = facing.y == 0f;
			Vector2 eye = projectileSpawnPoint ? projectileSpawnPoint.position : transform.position;
			float halfWidth = DungeonRoom.Scale * 0.5f;
			float sightDistance = game.MaxEyesightDistance;

			Creature nearest = null;
			float nearestDistance = float.MaxValue;
			foreach(Faction faction in db.factions)
			{
				foreach(Creature creature in faction.creaturesInRoom)
				{
					if(!creature || !creature.TriggersTraps || !creature.IsAlive || !creature.body)
						continue;
					if(isHorizontal && creature.IsHoldingItemThatBlocksHorizontalLineOfSightTraps)
						continue;

					Vector2 target = creature.body.centerPoint.position;
					Vector2 delta = target - eye;
					float along = Vector2.Dot(delta, facing);
					float across = Mathf.Abs(isHorizontal ? delta.y : delta.x);
					if(along <= 0f || along > sightDistance || across > halfWidth || along >= nearestDistance)
						continue;
					if(Physics2D.LinecastNonAlloc(eye, target, game.nonAllocRaycastHits, 256) > 0)
						continue;

					nearest = creature;
					nearestDistance = along;
				}
			}
			return nearest;
		}
	}
}
