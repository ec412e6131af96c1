/*
 * Holds the percentage chance, from 0 to 100, that a hit also shocks, and provides a static
 * routine that deals lightning damage to nearby creatures of one faction. HardRecalculate keeps
 * the tracker's alterants that grant shock chance, then calls SoftRecalculate. SoftRecalculate
 * forces 100 while the creature's current weapon has the lightning element, and otherwise sums the
 * cached list with a cap at 100. ShockNearbyCreatures uses none of that state; it works from a
 * position, a faction and a damage blob through a 2D physics overlap query.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class CoreAttribute_ShockOnHitChance : CoreAttribute
	{
		public byte amount = 0;

		public override CoreAttributeID ID => CoreAttributeID.ShockOnHitChance;
		public override string Name => GetString("CoreAttribute_ShockChance");


		public override void HardRecalculate( List<Alterant> trackerAlterants, IAlterantUser alterantUser )
		{
			alterants.Clear();
			foreach (Alterant alt in trackerAlterants)
			{
				if (alt.ShockOnHitChance > 0)
					alterants.Add(alt);
			}

			SoftRecalculate(alterantUser);
		}
		public override void SoftRecalculate( IAlterantUser alterantUser )
		{
			// A missing creature struct or weapon makes this chain yield null, so the summed path
			// below is used instead.
			if (alterantUser.ThisCreatureStruct?.CurrentWeaponStruct?.element == db.element_lightning)
			{
				amount = 100;
				return;
			}

			amount = 0;
			foreach (Alterant alt in alterants)
			{
				amount += alt.ShockOnHitChance;
				// Capped as in the multishot attribute: 70 then 50 stores 100 and ends the loop.
				if (amount >= 100)
				{
					amount = 100;
					return;
				}
			}
		}
		public override string NameWithDynamicValue
		{
			get
			{
				StringBuilder sBuilder = New.StringBuilder(GetString("CoreAttribute_ShockChance"));
				if (amount == 0)
					return sBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("0%")).ToString();
				else
				{
					StringBuilder amountBuilder = New.StringBuilder((ushort)amount).Add("%");
					return sBuilder.Replace("[x]", amountBuilder.ToString().WrapAsLightBlueForCoreAttribute()).ToString();
				}
			}
		}




		public static void ShockNearbyCreatures( Vector2 position, Faction factionToHit, DamageBlob damageBlob, Creature creatureToExclude )
		{
			Game g = Game.Global;
			Database db = Database.Global;

			// The 2-unit search radius also serves as the distance gibs are thrown.
			float distance = 2f;
			float gibDistance = distance;
			// Reuses a shared preallocated collider buffer, so the hit count cannot exceed its
			// length and entries are only valid until the next query that fills it.
			Collider2D[] colliders = g.nonAllocColliders;
			int numOfHits = Physics2D.OverlapCircleNonAlloc(position, distance, colliders, (int)LayerMaskIndex.Creature );
			if( numOfHits == 0 )
				return;

			// Sets the element on the blob the caller passed in, so that blob stays lightning
			// after this call.
			damageBlob.element = db.GetElementByID(ElementID.Lightning);
			for( int x = 0; x < numOfHits; ++x ) //All creatures within this circle
			{
				CreatureCollider crCollider = colliders[x].GetComponent<CreatureCollider>();
				if( !crCollider )
					continue;

				Creature hitCreature = crCollider.creatureBody.creature;

				// Skips the excluded creature, dead creatures and any creature not in the target
				// faction.
				if( hitCreature == creatureToExclude )
					continue;
				if( !hitCreature.IsAlive )
					continue;
				if( hitCreature.Faction != factionToHit )
					continue;

				// A creature that can block from the shock's x position takes the hit on its
				// shield: gibs fly from the shield, the lightning block effect plays, and the
				// blob's amount is reported to the shield instead of damaging the creature.
				if(hitCreature.CanBlockDamageFromXPosition(position.x) ) // IF CREATURE IS BLOCKING
				{
					Shield shield = hitCreature.instantiatedShield;
					g.MakeGibsFly( shield.transform.position, gibDistance );
					shield.DoOnBlockedLightningBoltCosmeticEffects();
					shield.OnBlockedDamage(damageBlob.amount);
				}
				else
				{
					CreatureBody body = hitCreature.body;
					Vector3 c = body.centerPoint.position;
					g.MakeGibsFly(c, gibDistance);
					Creature creatureToAgroedAgainst = null;
					Trap hazardToKnockbackAgainst = null;
					// The hit is credited to the victims' opposing faction with no item. Blood and
					// electric effects play only when ReceiveDamage returns true.
					LastHitInfo lastHitInfo = new LastHitInfo( InventoryItemID.Null, ElementID.Lightning, factionToHit.OpposingFaction.id );
					if( hitCreature.creatureStruct.ReceiveDamage( creatureToAgroedAgainst, position, damageBlob, hazardToKnockbackAgainst, lastHitInfo ) )
					{
						g._SplashBlood(c, body.bloodType );

						bool doSound = true;
						bool isEnemyShocking = false;
						hitCreature.DoElectricDamageCosmeticEffects( doSound, isEnemyShocking );
					}
				}
			}
		}
	}
}
