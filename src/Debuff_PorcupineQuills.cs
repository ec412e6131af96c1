/*
 * Debuff that fires a ring of 14 quill projectiles evenly spaced around its creature's center each
 * time that creature takes damage. The quills are created with the creature's current weapon and
 * faction and the game's shared generic seed factory.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Debuff_PorcupineQuills : Debuff
    {
        /// <summary>
        /// Quills per ring; 360 / 14 gives about 25.7 degrees between neighbours.
        /// </summary>
        private const int TotalQuills = 14;
        public override DebuffID DebuffID => DebuffID.PorcupineQuills;

        public Debuff_PorcupineQuills() : base() { }

        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_PorcupineQuills();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Debuff_PorcupineQuills");
        public override string Description => GetString("Vessel_PureedPorcupine_Description");



        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////


        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
        public override void OnReceivedDamage(CreatureStruct creatureStructReceivingDamage)
        {
            // The weapon, projectile prefab and spawn point are looked up once and shared by every
            // quill in the ring.
            Weapon weapon = creatureStructReceivingDamage.creature.CurrentWeapon;
            Projectile projectilePrefab = db.GetProjectile(ProjectileID.PorcupineQuill);
            Vector2 worldSpawnPosition = (Vector2)creatureStructReceivingDamage.creature.body.centerPoint.position;
            float angleIncrement = 360f / (float)TotalQuills;
            for(int i = 0; i < TotalQuills; i++)
            {
                // Angles run from 0 for i = 0 up to about 334.3 for i = 13, so no quill lands on
                // 360 and overlaps the first.
                float zRotation = (float)i * angleIncrement;
                CreateQuill(weapon, projectilePrefab, worldSpawnPosition, zRotation, creatureStructReceivingDamage.faction);
            }
        }

        private void CreateQuill(Weapon weapon, Projectile projectilePrefab, Vector2 worldSpawnPosition, float zRotation, Faction faction)
        {
            // Each quill is spawned on the damaged creature's faction.
            Projectile.CreateProjectile(weapon, projectilePrefab, game.seedFactory_generic, worldSpawnPosition, zRotation, faction);
        }
    }
}
