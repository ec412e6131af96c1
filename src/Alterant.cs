/*
 * Base type for effects attached to a creature. Every stat property defaults to a neutral value
 * (zero, false, null, ProjectileSpeed.Default, MagnetismStrength.Null or the default modifier
 * color profile), and every event hook is an empty virtual. Subclasses therefore override only
 * what they change, and callers can read every property and call every hook on any alterant.
 * OnAddedToAlterantTracker skips a creature that tests false before calling the protected hook.
 */
namespace Tallowmere2
{
	[System.Serializable]
	public class Alterant : TallowClass
	{
		[UnityEngine.Header("Assigned @ Runtime")]
		public Creature parentCreature;
		public Creature creatureThatCreatedAlterant;
		public Creature ParentCreature => this.parentCreature;

		/// <summary>
		/// Immunities default to false, so an alterant grants none unless it overrides them.
		/// </summary>
		public virtual bool StunImmunity => false;

		public virtual bool PoisonImmunity => false;

		/// <summary>
		/// Resistances are ushort, so overrides range from 0 to 65535.
		/// </summary>
		public virtual ushort AllResist => 0;

		public virtual ushort PhysicalResist => 0;

		public virtual ushort ElementalResist => 0;

		public virtual ushort FireResist => 0;

		public virtual ushort LightningResist => 0;

		public virtual ushort PoisonResist => 0;

		public virtual ushort ArcaneResist => 0;

		public virtual uint GoldValue => 0;

		/// <summary>
		/// Chance-style values are bytes, so overrides range from 0 to 255.
		/// </summary>
		public virtual byte CritChance => 0;
		public virtual uint BaseDamage => 0;
		public virtual float BaseDamageMultiplier => 0;
		public virtual float BuffDurationExtension => 0;
		public virtual byte ChestFind => 0;
		public virtual byte DodgeChance => 0;
		public virtual byte DeathstrikeChance => 0;
		public virtual uint ExtraArcaneDamage => 0;
		public virtual uint ExtraAxeDamage => 0;
		public virtual uint ExtraBowDamage => 0;
		public virtual uint ExtraDamageAgainstElites => 0;
		public virtual uint ExtraElementalBallDamage => 0;
		public virtual uint ExtraFireDamage => 0;
		public virtual uint ExtraFlailDamage => 0;
		public virtual uint ExtraKatanaDamage => 0;
		public virtual uint ExtraLightningDamage => 0;
		public virtual uint ExtraLightningOrbDamage => 0;
		public virtual uint ExtraMeleeDamage => 0;
		public virtual uint ExtraPhysicalDamage => 0;
		public virtual uint ExtraPoisonDamage => 0;
		public virtual uint ExtraRangedDamage => 0;
		public virtual uint ExtraStunBombDamage => 0;
		public virtual uint ExtraScytheDamage => 0;
		public virtual uint ExtraGrenadeDamage => 0;
		public virtual uint ExtraElementalStaffDamage => 0;
		public virtual uint ExtraBoomerangDamage => 0;
		public virtual uint ExtraCritDamage => 0;
		public virtual uint ExtraDamage => 0;
		public virtual byte ExtraGoldFind => 0;
		public virtual bool ForceMaximumMovementSpeed => false;
		public virtual uint HealthRegenPerTick => 0;
		public virtual byte HeartFind => 0;
		public virtual byte HeartHealPercentage => 0;
		public virtual bool EnemyHealthRegen => false;
		public virtual bool GenericHealthRegen => false;
		public virtual uint HealthOnKill => 0;
		/// <summary>
		/// Null is the default, meaning this alterant supplies no knockback profile.
		/// </summary>
		public virtual KnockbackProfile KnockbackProfile => null;
		public virtual ushort LifestealAmount => 0;
		public virtual byte LifestealChance => 0;
		public virtual byte Luck => 0;
		public virtual MagnetismStrength MagnetismStrength => MagnetismStrength.Null;
		public virtual uint MaxHealthIncrease => 0;
		public virtual byte MerchantDiscount => 0;
		/// <summary>
		/// Falls back to db's default color profile rather than null.
		/// </summary>
		public virtual ModifierColorProfile ModifierColorProfile => db.modifierColorProfile_default;
		/// <summary>
		/// Signed adjustments are sbyte, allowing -128 to 127.
		/// </summary>
		public virtual sbyte MovementSpeedAdjustment => 0;
		public virtual byte MultishotChance => 0;

		/// <summary>
		/// Calls the override hook only when the creature tests true; otherwise nothing happens.
		/// </summary>
		public void OnAddedToAlterantTracker(Creature blessedPlayerCreature) {
			if (blessedPlayerCreature) {
				_OnAddedToAlterantTracker(blessedPlayerCreature);
			}
		}

		protected virtual void _OnAddedToAlterantTracker(Creature blessedPlayerCreature) { }
		/// <summary>
		/// Event hooks called on the alterant; the base versions do nothing.
		/// </summary>
		public virtual void OnCastOrSwing(Creature targetCreature, SeedFactory seedFactory) { }
		public virtual void OnDealtDamage(Creature creatureReceivingDamage, SeedFactory seedFactory, uint amountDealt, DamageBlob damageBlob) { }
		public virtual void OnEliteBecameNear(Creature blessedPlayerCreature) { }
		public virtual void OnEliteIsNoLongerNear(Creature blessedPlayerCreature) { }
		public virtual void OnGainedFullHealth() { }
		public virtual void OnFinishedCastingOrSwinging(Creature targetCreature, SeedFactory seedFactory, Weapon weapon) { }
		public virtual void OnLanded() { }
		public virtual void OnProjectileSpawned(Creature _parentCreature, Projectile projectile) { }
		public virtual void OnReceivedDamage(CreatureStruct creatureStructReceivingDamage) { }
		public virtual void OnRoomIsBeingRevealed(Creature blessedPlayerCreature) { }
		public virtual void OnThisCreatureDied(Creature deadCreature) { }

		/// <summary>
		/// Signed percentage adjustment; zero leaves the pain limit unchanged.
		/// </summary>
		public virtual sbyte PainLimitPercentageAdjustment => 0;

		public virtual float PainLimitOverride => 0;

		/// <summary>
		/// Default is null, so no projectile size is supplied.
		/// </summary>
		public virtual ProjectileSize ProjectileSize => null;

		public virtual ProjectileSpeed ProjectileSpeed => ProjectileSpeed.Default;

		public virtual byte ShockOnHitChance => 0;

		public virtual bool SquishyMonsters => false;

		public virtual byte StunOnHitChance => 0;

		public virtual bool TankyMonsters => false;

		public virtual bool MakesProjectilesBouncy => false;

		public virtual bool GrantsInvincibility => false;

		public virtual bool CanAlterAttackPowerWhenUserReceivesDamage => false;


		/// <summary>
		/// Placeholder text built from the runtime type. For AlterantExtension_Bow it reads
		/// "&lt;Alterant.AlterantExtension_Bow.ShortStringForInventoryItem&gt;".
		/// </summary>
		public virtual string ShortStringForInventoryItem => "<Alterant." + GetType().Name + ".ShortStringForInventoryItem>";
	}
}
