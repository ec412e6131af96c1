/*
 * A shield is a pooled scene object driven by a ShieldStruct. CreateShieldFromStruct reuses a
 * pooled instance for the item ID or instantiates the prefab, and ReturnToPool puts it back.
 * Raising or lowering moves it between the creature's front and back shield points, toggles its
 * collider, sorting layer and colour, and notifies the main held item. While equipped, it ignores
 * collisions with every player creature's colliders when there are at least two players. The block
 * handlers play particles, sound, floating text and player feedback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class Shield : InventoryItem
	{
		[Header("Shield")]
		public ShieldState state;
		public SpriteRenderer spriteRenderer;
		public Collider2D thisCollider;
		public Vector2 loweredPosition;
		public Vector2 raisedPosition;
		public Color loweredColor;
		public Color raisedColor;

		#region Floating Text Point
		
		public Transform floatingTextPoint;
		
		#endregion

		#region CreateShieldFromStruct
		
		/// <summary>
		/// Takes the last shield in this itemID's pool list, and ReturnToPool appends to that list,
		/// so reuse is last in, first out. A new instance is made from the prefab only when none is
		/// available.
		/// </summary>
		public static Shield CreateShieldFromStruct(ShieldStruct shieldStruct)
		{
			Shield result = null;

			var shieldPool = Game.Global.shieldPool;
			InventoryItemID itemID = shieldStruct.itemID;
			if (shieldPool.ContainsKey(itemID))
			{
				var shields = shieldPool[itemID];

				int count = shields.Count;
				if (count > 0) // Got one in the pool we can use
				{
					int index = count - 1;
					result = shields[index];
					shields.RemoveAt(index);
				}
			}

			// Couldn't find one to use, gotta create a new one...
			if (!result)
			{
				var shieldPrefab = Database.Global.GetShieldByID(itemID);
				result = Instantiate(shieldPrefab);
			}

			// Reused and newly made shields both get the struct here; ReturnToPool clears it
			// again.
			result.itemStruct = shieldStruct;

			return result;
		}
		
		#endregion

		#region Overrides

		protected override void _OnBecameEquipped()
		{
			IgnorePlayerCollisions(true);
		}

		protected override void _OnBecameUnequipped()
		{
			IgnorePlayerCollisions(false);
		}

		#endregion
		
		/// <summary>
		/// Physics2D.IgnoreCollision sets the rule per collider pair, so the equip and unequip
		/// overrides pass true and false to set and undo it. With fewer than two players nothing
		/// changes, and players lacking a struct, creature or body are skipped.
		/// </summary>
		public void IgnorePlayerCollisions(bool ignore)
		{
			var dictionary = game.currentGameStruct.netIDDatabase.playerStructs;
			if (dictionary.Count < 2)
				return;

			foreach (KeyValuePair<NetID, PlayerStruct> pair in dictionary)
			{
				var creatureStruct = pair.Value.CreatureStruct;
				if (creatureStruct == null)
					continue;
	
				Creature creature = creatureStruct.creature;
				if (!creature)
					continue;
	
				CreatureBody body = creature.body;
				if (!body)
					continue;

				foreach (CreatureCollider cc in body.CreatureColliders)
				{
					Collider2D cl = cc.thisCollider;
					Physics2D.IgnoreCollision(thisCollider, cl, ignore);
				}
			}
		}

		public override Shield ThisShield
		{
			get { return this; }
		}
		
		public string GetGenericName()
		{
			// A null element matches no pair unless a pair has a null element, so the profile's
			// item-type name comes back.
			Element elementDefault = null; // Element not passed in by callee, use defaults as fall-back...
			return profile.GetGenericName(elementDefault);
		}

		/// <summary>
		/// Undoes the collision rule before detaching the creature and struct, and creates the pool
		/// list for this itemID on first use. Setting state to Null makes the next Raise or Lower
		/// take its change branch.
		/// </summary>
		public override void ReturnToPool()
		{
			IgnorePlayerCollisions(false);
			
			creature = null;
			itemStruct = null;

			var shieldPool = game.shieldPool;
			if (!shieldPool.ContainsKey(itemID))
			{
				shieldPool.Add(itemID, new List<Shield>());
			}

			shieldPool[itemID].Add(this);
			
			transform.parent = game.shieldPoolContainer;
			transform.localPosition = Vector3.zero;
			
			state = ShieldState.Null;
			
			SetInactiveIfNeeded();
		}

		public override bool IsShield
		{
			get { return true; }
		}

		public override string ActionString
		{
			get { return IsRaised ? GetString("InputAction_LowerShield") : GetString("InputAction_RaiseShield"); }
		}

		public bool IsRaised
		{
			get { return state == ShieldState.Raised; }
		}

		public bool IsLowered
		{
			get { return state == ShieldState.Lowered; }
		}

		public void ResetPosition()
		{
			transform.position = creature.body.shieldPointBack.position;
		}

		/// <summary>
		/// Does its work, and reports true, only on a change of state; raising an already raised
		/// shield reports false and has no effect. On a change it also returns the creature's
		/// hunter marks to the pool and, offline, throws and unassigns any carried temporary item.
		/// </summary>
		public void Raise(out bool becameRaised)
		{
			if (state != ShieldState.Raised)
			{
				state = ShieldState.Raised;
				creature.hunterMarkSystem.ReturnMarksToPool();
				transform.position = creature.body.shieldPointFront.position;
				thisCollider.enabled = true;
				spriteRenderer.sortingLayerName = "LightShieldRaised";
				spriteRenderer.color = raisedColor;
				profile.shield_raiseSoundProfile.PlaySoundEffect();
				becameRaised = true;

				if (device.IsOffline)
				{
					TemporaryItem ti = creature.instantiatedTemporaryItem;
					if (ti)
					{
						ti.CreateGibAndThrowGib_OfflineOnly(creature.body, TemporaryItemThrowEvent.ShieldRaised);
						const bool preventGibAssignmentFromCreatureStruct = false;
						creature.creatureStruct.UnassignTemporaryItem(preventGibAssignmentFromCreatureStruct);
					}
				}

				var primaryItem = creature.instantiatedMainInventoryItem;
				if (primaryItem)
				{
					primaryItem.OnShieldBecameRaised();
				}
			}
			else
			{
				becameRaised = false;
			}
		}

		/// <summary>
		/// Only a change of state does anything. Lowering goes back to the back point through
		/// ResetPosition and disables the collider. The lower sound is optional and also gated by
		/// CanPlayMinorSoundEffects, while Raise plays its sound with no such check.
		/// </summary>
		public void Lower(out bool becameLowered)
		{
			if (state != ShieldState.Lowered)
			{
				state = ShieldState.Lowered;
				ResetPosition();
				thisCollider.enabled = false;
				spriteRenderer.sortingLayerName = "LightShieldLowered";
				spriteRenderer.color = loweredColor;

				var sep = profile.shield_lowerSoundProfile;
				if (sep && game.CanPlayMinorSoundEffects)
				{
					sep.PlaySoundEffect();
				}

				becameLowered = true;
				
				var primaryItem = creature.instantiatedMainInventoryItem;
				if (primaryItem)
				{
					primaryItem.OnShieldBecameLowered();
				}
			}
			else
			{
				becameLowered = false;
			}
		}

		public void DoOnBlockedLightningBoltCosmeticEffects()
		{
			Vector2 pos = (Vector2)transform.position;

			game.lightningGlowParticleSystem.EmitAtPosition(1, pos);
			game.lightningElectrocuteShowerParticles.EmitAtPosition(6, pos);
			game.electricSmokeParticlesBehind.EmitAtPosition(6, pos);
			db.decalGroup_scorchMarks.CreateDecal(null, pos, 0f, 1f);
			db.electricityHitSoundProfile.PlaySoundEffect();
		}

		/// <summary>
		/// Floating text and the journal entry appear only when damageNegated is above 0; the
		/// particles and block sound play even for 0.
		/// </summary>
		public void OnBlockedDamage(uint damageNegated)
		{
			bool createDamageText = damageNegated > 0;
			if (createDamageText)
			{
				game.floatingTextFactory.CreateFloatingText((Vector2)floatingTextPoint.position, db.floatingTextProfile_shieldBlocked, GetString("FloatingText_Blocked"));
			}

			
			Vector2 pos = (Vector2)transform.position;
			
			game.shieldHitGlow.EmitAtPosition(1, pos);
			
			var shieldSparkParticles = game.shieldSparkParticles;
			shieldSparkParticles.transform.position = pos;
			Transform shieldSparkTransform = shieldSparkParticles.transform;
			
			// Mirrors the spark direction by facing: -135 degrees when facing west, 135 otherwise.
			float zRot = creature.body.IsFacingWest ? -135f : 135f;
			shieldSparkTransform.localRotation = Quaternion.Euler(0f, zRot, 0f);
			shieldSparkParticles.Emit(50);
			profile.shield_shieldBlockSoundProfile.PlaySoundEffect();

			Player player = creature.player;
			if (player)
			{
				game.account.OnBlockedDamage();

				if (game.option_shakeCameraOnHit.IsEnabled)
				{
					// Camera shake needs the option to be enabled and exactly one human player.
					if (game.TotalHumanPlayers == 1)
					{
						game.gameCamera.Shake(false, false, ShakeAmount.Regular, false);
					}
				}

				// 09/DEC/2021 - added for consistency, so controller rumbles when shield blocks damage...
				player.AddVibration_ShieldBlock();
				
				if (createDamageText)
				{
					// The journal records the blocked amount against the current dungeon room
					// number.
					var roomStruct = game.currentGameStruct.CurrentDungeonRoomStruct;
					ushort currentRoomNum = roomStruct.RoomNumber;
					creature.creatureStruct.Journal.RecordEvent_BlockedIncomingDamage(currentRoomNum, damageNegated);
				}
			}
		}
	}
}
