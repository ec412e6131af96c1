/*
 * Base behaviour for an equipped weapon. It builds weapon item structs, recycles weapon instances
 * through a pool keyed by item ID, shows the container and sprites that match the weapon's
 * element, and runs the per-frame attack loop. OnUpdate first checks the owner creature, then
 * refreshes hunter marks and auto-aim, turns the body's attack input into calls to virtual hooks,
 * and finally applies the attack cooldown, the network broadcast and the journal entry. Subclasses
 * do the actual attacking by overriding these hooks and flags, most of which return false or do
 * nothing here. Shield, potion, equip and cutscene events hide or restore the weapon and clear the
 * hunter marks it placed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class Weapon : InventoryItem
	{

		#region Public Fields
		[Header("Weapon")]
		public Transform projectileSpawnPoint;
		[Header("Equip Scaler")]
		public Scaler equipScaler;
		public OneOffRotator equipRotator;
		[Header("Element Containers")]
		public GameObject container_physical;
		public GameObject container_fire;
		public GameObject container_poison;
		public GameObject container_arcane;
		public GameObject container_lightning;
		[Header("Hunter Mark Aoe Module")]
		public HunterMarkAoeModule hunterMarkAoeModule;
		[Header("Creature Detection")]
		public Creature previousNearestCreature;
		public Creature previousNearestCreature_secondary;
		[Header("Hunter Mark")]
		public bool usesHunterMarkForClosestEnemy;
		public bool hunterMarkRequiresLineOfSight;
		[Header("Element Stuff")]
		public ElementalSpriteRendererData[] elementalSpriteRendererDatas;
		#endregion

		[Header("Assigned @ Runtime")]
		public Timer timer_canAttackAgain = new Timer();

		#region Private Fields
		/// <summary>
		/// Reinitialised by SetWeaponSeed; the seed that initialised it is also sent over the
		/// network in OnUpdate.
		/// </summary>
		public SeedFactory seedFactory = new SeedFactory();
		/// <summary>
		/// Last seed given to SetWeaponSeed. It is cast to ushort when broadcast, so only values
		/// from 0 to 65535 are sent unchanged.
		/// </summary>
		private int newWeaponSeed;
		public const float MenuItemHeight = (float)46;
		#endregion

		/// <summary>
		/// Fills a struct from the virtual factory below with this prefab's item ID plus the given
		/// name index, rarity, room number and element. Subclasses that override the factory still
		/// get these shared fields set.
		/// </summary>
		public WeaponStruct NewWeaponStruct(byte newNameIndex, RarityTierCombo newRarityTierCombo, Element newElement, ushort roomNumber)
		{
			WeaponStruct retval = NewWeaponStruct();
			retval.SetInventoryItemValues(this.itemID, newNameIndex, newRarityTierCombo, roomNumber);
			retval.SetWeaponValues(newElement);
			return retval;
		}

		/// <summary>
		/// Override to return a subclass of WeaponStruct; the overload above populates whatever
		/// this returns.
		/// </summary>
		public virtual WeaponStruct NewWeaponStruct()
		{
			return new WeaponStruct();
		}

		#region Properties
		/// <summary>
		/// Falls back to the database's null AI profile when the weapon profile has none, so
		/// callers such as HasClearanceToAttack can read its flags without checking first.
		/// </summary>
		public WeaponAIProfile AI
		{
			get
			{
				WeaponAIProfile retval = this.profile.weaponAI;
				if (retval)
				{
					return retval;
				}

				return this.db.weaponAIProfile_null;
			}
		}

		public virtual bool StandingOnEnemyIsConsideredInRangeForAttacking
		{
			get
			{
				return false;
			}
		}

		public virtual ScytheModule ScytheModule
		{
			get
			{
				return null;
			}
		}
		public virtual ZaerieBuzzsawModule ZaerieBuzzsawModule
		{
			get
			{
				return null;
			}
		}

		public override Weapon ThisWeapon
		{
			get
			{
				return this;
			}
		}
		public virtual bool IsMeleeWeapon
		{
			get
			{
				return false;
			}
		}
		public virtual bool IsRangedWeapon
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Walks from itemStruct to its weapon struct to the element, and returns Null at the first
		/// missing link. This lets it run on pooled weapons whose itemStruct was cleared.
		/// </summary>
		protected ElementID ElementID
		{
			get
			{
				if (this.itemStruct == null)
				{
					return ElementID.Null;
				}

				WeaponStruct thisWeaponStruct = this.itemStruct.ThisWeaponStruct;
				if (thisWeaponStruct == null)
				{
					return ElementID.Null;
				}

				Element element = thisWeaponStruct.element;
				if (!element)
				{
					return ElementID.Null;
				}

				return element.id;
			}
		}
		/// <summary>
		/// Unlike ElementID, this reads the chain without checks, so it requires itemStruct to be
		/// set and to hold a weapon struct.
		/// </summary>
		public Element Element
		{
			get
			{
				return this.itemStruct.ThisWeaponStruct.element;
			}
		}
		#endregion


		#region Public Methods
		//------------------------------------------------------------------------------------------------------------------------
		#region Element
		public void EnableAppropriateElementContainer()
		{
			// Every container is switched off first so that at most one stays active. For Null, or
			// any element without a case below, all containers stay off and the sprite renderers
			// keep their current sprite and color.
			this.container_physical?.SetInactiveIfNeeded();
			this.container_fire?.SetInactiveIfNeeded();
			this.container_poison?.SetInactiveIfNeeded();
			this.container_arcane?.SetInactiveIfNeeded();
			this.container_lightning?.SetInactiveIfNeeded();
			ElementID elementID = this.ElementID;
			switch (elementID)
			{
				case ElementID.Physical:
					if (this.container_physical)
					{
						this.container_physical.SetActiveIfNeeded();
					}
					// Each entry swaps its renderer to this element's sprite and tint; the other
					// cases do the same with their own fields.
					foreach (ElementalSpriteRendererData elementalSpriteRendererData in this.elementalSpriteRendererDatas)
					{
						elementalSpriteRendererData.spriteRenderer.sprite = elementalSpriteRendererData.physicalSprite;
						elementalSpriteRendererData.spriteRenderer.color = elementalSpriteRendererData.physicalColor;
					}
					break;
				case ElementID.Fire:
					if (this.container_fire)
					{
						this.container_fire.SetActiveIfNeeded();
					}
					foreach (ElementalSpriteRendererData elementalSpriteRendererData2 in this.elementalSpriteRendererDatas)
					{
						elementalSpriteRendererData2.spriteRenderer.sprite = elementalSpriteRendererData2.fireSprite;
						elementalSpriteRendererData2.spriteRenderer.color = elementalSpriteRendererData2.fireColor;
					}
					break;
				case ElementID.Poison:
					if (this.container_poison)
					{
						this.container_poison.SetActiveIfNeeded();
					}
					foreach (ElementalSpriteRendererData elementalSpriteRendererData3 in this.elementalSpriteRendererDatas)
					{
						elementalSpriteRendererData3.spriteRenderer.sprite = elementalSpriteRendererData3.poisonSprite;
						elementalSpriteRendererData3.spriteRenderer.color = elementalSpriteRendererData3.poisonColor;
					}
					break;
				case ElementID.Arcane:
					if (this.container_arcane)
					{
						this.container_arcane.SetActiveIfNeeded();
					}
					foreach (ElementalSpriteRendererData elementalSpriteRendererData4 in this.elementalSpriteRendererDatas)
					{
						elementalSpriteRendererData4.spriteRenderer.sprite = elementalSpriteRendererData4.arcaneSprite;
						elementalSpriteRendererData4.spriteRenderer.color = elementalSpriteRendererData4.arcaneColor;
					}
					break;
				case ElementID.Lightning:
					if (this.container_lightning)
					{
						this.container_lightning.SetActiveIfNeeded();
					}
					foreach (ElementalSpriteRendererData elementalSpriteRendererData5 in this.elementalSpriteRendererDatas)
					{
						elementalSpriteRendererData5.spriteRenderer.sprite = elementalSpriteRendererData5.lightningSprite;
						elementalSpriteRendererData5.spriteRenderer.color = elementalSpriteRendererData5.lightningColor;
					}
					break;
			}
		}
		#endregion
		//------------------------------------------------------------------------------------------------------------------------

		//========================================================================================================================
		public bool HasClearanceToAttack(Creature targetCreature)
		{
			if (!targetCreature)
			{
				return false;
			}

			CreatureBody thisCreatureBody = this.creature.body;
			// Only AI-driven owners are held to the profile's grounded rule; a device-controlled
			// owner can attack while airborne.
			if (this.creature.ai.enabled && this.AI.ownerMustBeGroundedToAttack && !thisCreatureBody.IsGrounded)
			{
				return false;
			}

			// The linecast writes into a buffer shared through this.game, so only the first
			// hitCount entries belong to this call.
			RaycastHit2D[] nonAllocRaycastHits_s = this.game.nonAllocRaycastHits;
			int hitCount = Physics2D.LinecastNonAlloc(thisCreatureBody.eyePoint.position, targetCreature.body.centerPoint.position, nonAllocRaycastHits_s, 768);
			for (int i = 0; i < hitCount; i++)
			{
				Transform transform = nonAllocRaycastHits_s[i].transform;
				// A hit on layer 9 blocks the attack unless it is the owner's or the target's own
				// body, and any hit on layer 8 blocks outright. Hits on other layers are ignored,
				// and if nothing blocks the path the attack is cleared.
				switch (transform.gameObject.layer)
				{
					case 9:
						if (transform == thisCreatureBody.transform)
						{
							break;
						}

						if ((bool)targetCreature && transform == targetCreature.body.transform)
						{
							break;
						}

						return false;
					case 8:
						return false;
				}
			}

			return true;
		}
		public virtual bool IsCloseEnoughToStartTellFromFarAway(CreatureAI creatureAI, Vector2 lastKnownPositionOfTargetCreature)
		{
			return false;
		}
		public virtual bool IsBusySwinging
		{
			get
			{
				return false;
			}
		}
		public virtual bool SwingingIsLongAndIntense
		{
			get
			{
				return true;
			}
		}
		public virtual bool IsCloseEnoughToAttackAsAI(CreatureAI creatureAI, Vector2 lastKnownPositionOfTargetCreature)
		{
			return false;
		}
		public IDamageProfile DamageProfile
		{
			get
			{
				// Only Arcane and Poison carry a debuff profile, and the poison one scales with
				// the owning creature's attack power. Every other element returns null.
				switch (this.ElementID)
				{
					case ElementID.Arcane:
						return new DamageProfile_Debuff((DebuffID)19000, 1.8f);
					case ElementID.Poison:
						return DamageProfile_Debuff.CreateDamageProfileForPoison(this.ParentCreature.creatureStruct.AttackPower);
				}

				return null;
			}
		}
		/// <summary>
		/// Takes the most recently pooled instance for this item ID from the end of the list, so
		/// removing it shifts no elements. It instantiates the database prefab only when that list
		/// is missing or empty. Either way, the struct is attached and the behaviour enabled before
		/// returning.
		/// </summary>
		public static Weapon CreateWeaponFromStruct(WeaponStruct weaponStruct)
		{
			Weapon weapon = null;
			Dictionary<InventoryItemID, List<Weapon>> dictionary = Game.Global.weaponPool;
			InventoryItemID itemID = weaponStruct.itemID;
			if (dictionary.ContainsKey(itemID))
			{
				List<Weapon> list = dictionary[itemID];
				int count = list.Count;
				if (count > 0)
				{
					int index = count - 1;
					weapon = list[index];
					list.RemoveAt(index);
				}
			}

			if (!weapon)
			{
				weapon = Object.Instantiate(Database.Global.GetWeaponPrefab(itemID));
			}

			weapon.itemStruct = weaponStruct;
			weapon.EnableBehaviourIfNeeded();
			return weapon;
		}
		/// <summary>
		/// Clearing creature and itemStruct first means a pooled weapon holds no reference to its
		/// last owner, and ElementID reads Null until a new struct is assigned. The list for this
		/// item ID is created the first time a weapon with that ID is returned.
		/// </summary>
		public override void ReturnToPool()
		{
			this.creature = null;
			this.itemStruct = null;
			Dictionary<InventoryItemID, List<Weapon>> weaponPool = this.game.weaponPool;
			if (!weaponPool.ContainsKey(this.itemID))
			{
				weaponPool.Add(this.itemID, new List<Weapon>());
			}

			weaponPool[this.itemID].Add(this);
			base.transform.parent = this.game.weaponPoolContainer;
			this.SetInactiveIfNeeded();
		}

		public string GetGenericName(Element element)
		{
			return this.profile.GetGenericName(element);
		}

		public override bool IsWeapon
		{
			get
			{
				return true;
			}
		}
		public virtual bool IsElementalStaff
		{
			get
			{
				return false;
			}
		}
		public override string ActionString
		{
			get
			{
				return GetString("COMMON_Attack");
			}
		}

		protected virtual void OnAwake()
		{
		}

		/// <summary>
		/// OnAwake runs before _Awake, so an _Awake override can rely on setup done in OnAwake.
		/// </summary>
		private void Awake()
		{
			this.OnAwake();
			this._Awake();
		}

		protected virtual void _Awake()
		{
		}

		/// <summary>
		/// Only an owner controlled by this device draws a fresh seed; other owners keep whatever
		/// seed was last set.
		/// </summary>
		public void UpdateSeedFactoryIfNeeded()
		{
			if (this.creature.IsControlledByDevice)
			{
				SetWeaponSeed(this.game.seedFactory_generic.GetRandomUShort());
			}
		}

		public void SetWeaponSeed(int newSeed)
		{
			this.newWeaponSeed = newSeed;
			this.seedFactory.Init(this.newWeaponSeed);
		}

		public virtual void ResetRotation()
		{
		}
		#endregion

		#region State
		/// <summary>
		/// A raised shield blocks use whatever the subclass says. Otherwise the answer comes from
		/// _CreatureCanUseItem, which is false here, so a subclass that does not override it never
		/// gets past OkayToAttack in OnUpdate.
		/// </summary>
		protected bool CreatureCanUseItem
		{
			get
			{
				Shield instantiatedShield = this.creature.instantiatedShield;
				if ((bool)instantiatedShield && instantiatedShield.IsRaised)
				{
					return false;
				}
				return _CreatureCanUseItem;
			}
		}
		protected virtual bool _CreatureCanUseItem
		{
			get
			{
				return false;
			}
		}
		#endregion

		//-------------------------------------------------------------------
		#region autoAim, hunterMarking
		public virtual bool ShouldLaunchExtraProjectiles
		{
			get
			{
				return false;
			}
		}
		public virtual bool UsesAutoAim
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Number of nearest creatures DoAutoAimHunterMarkStuff gathers when
		/// ShouldLaunchExtraProjectiles is true; otherwise it gathers one.
		/// </summary>
		protected virtual int TotalCreaturesToGetWhenLaunchingExtraProjectiles
		{
			get
			{
				return 1;
			}
		}
		#endregion
		//-------------------------------------------------------------------

		//-------------------------------------------------------------------

		public override void OnShieldBecameRaised()
		{
			// Hiding depends on the profile, but marks are cleared either way.
			if (this.profile.hideWhenShieldIsRaised)
			{
				this.SetInactiveIfNeeded();
			}
			ResetCreatureMarkStuff();
		}
		public override void OnShieldBecameLowered()
		{
			BecomeVisibleAgain();
		}

		/// <summary>
		/// Does nothing unless this weapon is still the owner's main item. When it reappears, the
		/// equip scaling replays without the rotation, and marks and aim are refreshed if attacking
		/// is allowed.
		/// </summary>
		void BecomeVisibleAgain()
		{
			if (this.creature.instantiatedMainInventoryItem == this)
			{
				if (this.gameObject.activeSelf == false)
				{
					this.gameObject.SetActiveIfNeeded();
					bool andRotate = false;
					DoEquipmentScaling(andRotate);
				}
				if (OkayToAttack)
				{
					DoAutoAimHunterMarkStuff();
				}
			}
		}
		void HideWeapon()
		{
			// Guarded by activeSelf, so repeated calls while drinking hide the weapon and clear
			// marks only once.
			if (this.gameObject.activeSelf)
			{
				SetInactiveIfNeeded();
				ResetCreatureMarkStuff();
			}
		}

		public override void OnCreatureBeganDrinkingPotion()
		{
			HideWeapon();
		}
		public override void OnCreatureIsDrinkingPotion()
		{
			HideWeapon();
		}
		public override void OnCreatureFinishedDrinkingPotion()
		{
			BecomeVisibleAgain();
		}

		/// <summary>
		/// Picks up to totalCreaturesToGet targets in turn, passing the first pick as the creature
		/// to avoid so that later searches return a different one. Player-owned weapons search for
		/// the nearest opposing creature: on screen for a player, in the room otherwise. Online
		/// copies without AI authority search the room with clearance, and the remaining case uses
		/// the AI's visible player. During a cutscene, all marks are returned instead.
		/// </summary>
		void DoAutoAimHunterMarkStuff()
		{
			if (this.UsesAutoAim || this.usesHunterMarkForClosestEnemy)
			{
				HunterMarkSystem hunterMarkSystem = this.creature.hunterMarkSystem;
				if (!this.game.cutscene.IsActive)
				{
					bool isPlayer = this.creature.player;
					int totalCreaturesToGet = this.ShouldLaunchExtraProjectiles ? this.TotalCreaturesToGetWhenLaunchingExtraProjectiles : 1;
					this.previousNearestCreature_secondary = null;
					Creature avoidTransform_maybeNull = null;
					for (int i = 0; i < totalCreaturesToGet; i++)
					{
						Creature visibleCreature;
						if (this.creature.creatureStruct.BelongsToAPlayer)
						{
							// False only when hunter marking is on and line of sight is not
							// required. For example, usesHunterMarkForClosestEnemy true with
							// hunterMarkRequiresLineOfSight false gives false; every other
							// combination gives true.
							bool requireClearanceSomehow = !(this.usesHunterMarkForClosestEnemy && !this.hunterMarkRequiresLineOfSight);
							bool prioritizePlayers = true;
							CreatureList searchList_whenUsingAnAi = (bool)this.creature.player ? CreatureList.OnScreen : CreatureList.InRoom;
							visibleCreature = Get.NearestCreature(this.creature, this.creature.body.eyePoint.position, this.creature.OpposingFaction, true, requireClearanceSomehow, avoidTransform_maybeNull, prioritizePlayers, searchList_whenUsingAnAi);
						}
						else if (this.device.IsOnline && !this.device.HasAIAuthority)
						{
							bool prioritizePlayers2 = true;
							CreatureList searchList_whenUsingAnAi2 = CreatureList.InRoom;
							visibleCreature = Get.NearestCreature(this.creature, this.creature.body.eyePoint.position, this.creature.OpposingFaction, true, true, avoidTransform_maybeNull, prioritizePlayers2, searchList_whenUsingAnAi2);
						}
						else
						{
							visibleCreature = this.creature.ai.visiblePlayerCreature;
							if (visibleCreature == avoidTransform_maybeNull)
							{
								continue;
							}
						}
						if (this.UsesAutoAim)
						{
							if ((bool)visibleCreature)
							{
								AutoAim_LookAtCreature(visibleCreature);
							}
							else
							{
								ResetRotation();
							}
						}
						// Only the first two picks are remembered and can be marked; with three
						// targets, the third only drives auto-aim. Marks are redrawn only for
						// player creatures and only when the pick differs from the last update,
						// and each redraw returns all existing marks before marking the new pick.
						if (i <= 1)
						{
							bool isFirst = i == 0;
							Creature previousCreature = (i == 0) ? this.previousNearestCreature : this.previousNearestCreature_secondary;
							if (isPlayer && visibleCreature != previousCreature)
							{
								hunterMarkSystem.ReturnMarksToPool();
								hunterMarkSystem.MarkCreature(visibleCreature);
							}
							if (isFirst)
							{
								this.previousNearestCreature = visibleCreature;
								avoidTransform_maybeNull = visibleCreature;
							}
							else
							{
								this.previousNearestCreature_secondary = visibleCreature;
							}
						}
					}
				}
				else
				{
					hunterMarkSystem.ReturnMarksToPool();
				}
			}
		}
		protected virtual void AutoAim_LookAtCreature(Creature targetCreature)
		{
		}

		protected virtual void OnAttackIsDown(out bool attacked, out bool sendNetworkActionState)
		{
			attacked = false;
			sendNetworkActionState = false;
		}
		protected virtual void OnAttacked()
		{
		}
		protected virtual void OnWeaponUpdate()
		{
		}
		protected virtual bool MeleeWeaponFinishedSwinging
		{
			get
			{
				return false;
			}
		}
		//-------------------------------------------------------------------

		private bool OkayToAttack
		{
			get
			{
				// Needs an owner, an active GameObject and CreatureCanUseItem, so hiding the
				// weapon also stops attacks.
				return this.creature && this.gameObject.activeSelf && this.CreatureCanUseItem;
			}
		}
		/// <summary>
		/// Order matters here. Aim and marks are refreshed before input is handled, the subclass's
		/// OnWeaponUpdate runs after the attack hooks, and the cooldown and journal are updated
		/// last.
		/// </summary>
		public override void OnUpdate()
		{
			if (!this.creature)
			{
				return;
			}

			CreatureBody thisCreatureBody = this.creature.body;
			if (!thisCreatureBody)
			{
				return;
			}

			// A weapon that cannot attack still gets its OnWeaponUpdate, but marks, aim and input
			// are skipped.
			if (!OkayToAttack)
			{
				this.OnWeaponUpdate();
				return;
			}

			bool isOnline = this.device.IsOnline;
			// When offline, a body that is not completely visible skips the whole update,
			// including OnWeaponUpdate; when online, the update keeps running.
			if (!isOnline && !thisCreatureBody.IsCompletelyVisible)
			{
				return;
			}

			//-------------------------------------------------------------------
			//-------------------------------------------------------------------
			if (this.hunterMarkAoeModule)
			{
				this.hunterMarkAoeModule.MarkNearbyCreatures();
			}
			else
			{
				// A buzzsaw weapon without a hunter-mark area module hands the frame to the module
				// and returns, skipping auto-aim, attack input, the cooldown and OnWeaponUpdate.
				ZaerieBuzzsawModule zaerieBuzzsawModule = this.ZaerieBuzzsawModule;
				if (zaerieBuzzsawModule) {
					zaerieBuzzsawModule.OnWeaponUpdate();
					return;
				}
			}

			this.DoAutoAimHunterMarkStuff();
			//-------------------------------------------------------------------
			//-------------------------------------------------------------------
			bool attacked = false;
			bool sendNetworkActionState = false;
			if (!thisCreatureBody)
			{
				return;
			}

			// A fresh press, a queued repeat or a press received from the network each count as
			// attack down. attackAgain is cleared so a queued repeat fires only once, and attack
			// down also calls the held hook. Otherwise, a held input calls only the held hook.
			if (thisCreatureBody.attackIsDown || thisCreatureBody.attackAgain || thisCreatureBody.network_attackIsDown)
			{
				thisCreatureBody.attackAgain = false;
				OnAttackIsDown(out attacked, out sendNetworkActionState);
				OnAttackIsHeld();
			}
			else if (thisCreatureBody.attackIsHeld || thisCreatureBody.network_attackIsHeld)
			{
				OnAttackIsHeld();
			}

			// A melee swing that has finished counts as an attack even without input this frame.
			if (this.MeleeWeaponFinishedSwinging)
			{
				attacked = true;
			}

			//-------------------------------------------------------------------
			//-------------------------------------------------------------------

			if (attacked)
			{
				OnAttacked();
			}

			// Sent only when the subclass asked for it, the session is online and this device
			// controls the owner; the seed goes with it, cast to ushort.
			if (sendNetworkActionState && isOnline && (bool)this.creature && this.creature.IsControlledByDevice)
			{
				CreatureStruct creatureStruct = this.creature.creatureStruct;
				if (creatureStruct != null)
				{
					InputActionState inputActionState = InputActionState.Down;
					NetworkCreatureAttackStateStruct attackStateStruct = new NetworkCreatureAttackStateStruct(creatureStruct.netID, inputActionState, (ushort)this.newWeaponSeed);
					this.network.message_setCreatureAttackState.SendToOthers(attackStateStruct);
				}
			}

			OnWeaponUpdate();

			if (attacked)
			{
				// The cooldown length comes from AttackDelay, which subclasses may override.
				this.timer_canAttackAgain.SetNewDuration(this.AttackDelay);
				if ((bool)this.creature && (bool)this.creature.player)
				{
					// With more than one human player, the modifier UI is hidden at once when this
					// player attacks.
					if (this.game.TotalHumanPlayers > 1)
					{
						HUD hud = this.creature.HUD;
						if ((bool)hud)
						{
							hud.ModifierUI.HideModifierUINow();
						}
					}
					CreatureStruct playerCreatureStruct = this.creature.creatureStruct;
					if (playerCreatureStruct != null && playerCreatureStruct.HasJournal)
					{
						// The attack is recorded against the current dungeon room number.
						ushort roomNumber = this.game.currentGameStruct.CurrentDungeonRoomStruct.RoomNumber;
						playerCreatureStruct.Journal.RecordEvent_LaunchedAttack(roomNumber);
					}
				}
			}
		}
		protected virtual float AttackDelay
		{
			get
			{
				return this.profile.weapon_delayBetweenAttacks;
			}
		}

		public virtual void OnParentCreatureBecameStunned()
		{
		}

		protected virtual bool OkayToStartSwinging
		{
			get
			{
				return true;
			}
		}
		protected virtual void OnMeleeWeaponStartedSwinging()
		{
		}

		protected virtual void OnAttackIsHeld()
		{
		}
		protected virtual void OnHitShield(Vector2 hitPoint, Creature creatureHoldingShield)
		{
		}

		public void MakeCreatureHop()
		{
			CreatureBodyHopper hopper = this.creature.body.hopper;
			if ((bool)hopper)
			{
				hopper.Hop();
			}
		}

		protected virtual void ___OnBecameEquipped()
		{
		}
		protected override void _OnBecameEquipped()
		{
			// Resets state before the subclass hook runs, then plays scaling and rotation only for
			// player-owned creatures.
			this.ResetToDefaultState();
			this.___OnBecameEquipped();
			if (this.creature.creatureStruct.BelongsToAPlayer)
			{
				bool andRotate = true;
				DoEquipmentScaling(andRotate);
			}
		}
		void DoEquipmentScaling(bool andRotate)
		{
			// The rotation depends on the scaler: without an equipScaler, the rotator never runs.
			if ((bool)this.equipScaler)
			{
				this.equipScaler.BeginScaling();
				if (andRotate && (bool)this.equipRotator)
				{
					this.equipRotator.DoRotation();
				}
			}
		}
		protected override void _OnBecameUnequipped()
		{
			ResetCreatureMarkStuff();
		}

		public void OnCutsceneStarted()
		{
			ResetCreatureMarkStuff();
		}
		/// <summary>
		/// Clears both remembered targets, so the next DoAutoAimHunterMarkStuff treats any pick as
		/// a change and redraws the marks.
		/// </summary>
		void ResetCreatureMarkStuff()
		{
			this.previousNearestCreature = null;
			this.previousNearestCreature_secondary = null;
			if ((bool)this.creature)
			{
				this.creature.hunterMarkSystem.ReturnMarksToPool();
			}
			if ((bool)this.hunterMarkAoeModule)
			{
				this.hunterMarkAoeModule.ReturnAllMarks();
			}
		}

		public virtual void RestoreBoomerangIfNeeded()
		{
		}

		public Projectile ProjectilePrefab
		{
			get
			{
				// Returns null for a pooled weapon with no struct; otherwise returns the
				// projectile prefab from the struct's element pair.
				if (this.itemStruct != null)
				{
					return this.itemStruct.ElementPair.projectilePrefab;
				}

				return null;
			}
		}

		public virtual void ScaleFakeProjectileToZero()
		{
		}
	}
}
