/*
 * A physics collider on a thrown key that deals one hit of damage to each Dark-faction creature it
 * strikes. OnThrown clears the hit set and turns off collisions with every player's creature
 * before activating the object. OnCollisionEnter2D then records each victim's net ID, so repeated
 * contacts in the same throw do nothing. LateUpdate deactivates the object once its body has
 * almost stopped.
 */
namespace Tallowmere2
{
    using System.Collections.Generic;
    using UnityEngine;

    public class KeyCreatureCollider : TallowBehaviour
    {
        [Header("Key Creature Collider")]
        public Rigidbody2D rb;
        public PolygonCollider2D polygonCollider;

        [Header("Assigned @ Runtime")]
        private HashSet<ushort> hashSet_creatureNetIDsHit = new HashSet<ushort>();

        public void OnThrown()
        {
            hashSet_creatureNetIDsHit.Clear();
            // ignore contact with creatures
            foreach (var item in game.currentGameStruct.netIDDatabase.playerStructs)
            {
                var creature = item.Value.CreatureStruct?.creature;
                if (creature)
                {
                    Physics2D.IgnoreCollision(polygonCollider, creature.body.MainCreatureCollider.thisCollider, true);
                }
            }

            SetActiveIfNeeded();
        }

        private void LateUpdate()
        {
            // Below a speed of 0.01 the object switches itself off, which also ends collision
            // handling until OnThrown activates it again.
            if (rb.velocity.Speed() < 0.01f) { gameObject.SetActive(false); }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            var collider = collision.collider;
            var gObject = collider.gameObject;

            // Only colliders on layer 9 are handled, and they are expected to carry a
            // CreatureCollider.
            if (gObject.layer == 9)
            {
                var creatureCollider = collider.GetComponent<CreatureCollider>();
                var creatureBody = creatureCollider.creatureBody;
                var creature = creatureBody.creature;

                if (creature)
                {
                    var creatureStruct = creature.creatureStruct;
                    if (creatureStruct != null && creatureStruct.IsAlive)
                    {
                        var creatureFaction = creatureStruct.faction;
                        if (creatureFaction.IsDark)
                        {
                            var creatureNetID = creatureStruct.netID;

                            if (hashSet_creatureNetIDsHit.Contains(creatureNetID.ushortValue)) { return; }

                            hashSet_creatureNetIDsHit.Add(creatureNetID.ushortValue);

                            // Damage is a tenth of max health rounded by Mathf.RoundToInt, with a
                            // minimum of 1. MaxHealth 40 gives 4; 25 gives 2.5, which rounds to 2;
                            // 4 gives 0, which is raised to 1.
                            var damageAmount = (uint)Mathf.RoundToInt(creatureStruct.MaxHealth * 0.1f);
                            if (damageAmount < 1) { damageAmount = 1; }

                            DamageBlob damageBlob = new DamageBlob(damageAmount, (InventoryItemID)6000, db.element_physical);
                            damageBlob.knockback = new Vector2(4.0f, 2.0f);

                            var lastHitInfo = new LastHitInfo((InventoryItemID)6000, ElementID.Physical, FactionID.Light);

                            var transformCachePosition = (Vector2)transform.position;

                            if (creatureStruct.ReceiveDamage(null, transformCachePosition, damageBlob, null, lastHitInfo))
                            {
                                var creatureBodyCache = creature.body;
                                // Sparks and blood appear only when ReceiveDamage returns true.
                                // When the collision has no contacts, the point falls back to
                                // halfway between this object and the creature's center.
                                Vector2 point = (collision.contactCount > 0) ? collision.GetContact(0).point : Vector2.Lerp(transformCachePosition, creatureBodyCache.centerPoint.position, 0.5f);

                                game.yellowHitSparks.EmitAtPosition(15, point);
                                game.SplashBloodAndCreateDecal(point, creatureBodyCache.bloodType);
                            }
                        }
                    }
                }
            }
        }
    }
}
