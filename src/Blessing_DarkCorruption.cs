/*
 * Enemy-side blessing. When a creature carrying it dies, it fires an evenly spaced ring of dark
 * eruption bolts from the body's centre and leaves a scorch decal there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Blessing_DarkCorruption : Blessing
    {
        /// <summary>
        /// The count of bolts in the ring; small bodies use the smaller count.
        /// </summary>
        private const int TotalBolts = 12;
        private const int TotalBolts_Small = 8;

        public override BlessingID ID => BlessingID.DarkCorruption;

        /// <summary>
        /// Only this flag is overridden, so through RebuildAlterants only non-player dark creatures
        /// carry this blessing.
        /// </summary>
        public override bool ShouldBeAddedToEnemyCreatures => true;

        public override string Name => GetString("Blessing_DarkCorruption_Name");
        public override string Description => GetString("Blessing_DarkCorruption_Description");

        public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
        {
            get
            {
                List<string> result = new List<string>();
                result.Add(this.GetString("Blessing_DarkCorruption_PreReceive1"));

                return result;
            }
        }

        public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
        {
            get
            {
                List<string> result = new List<string>();
                result.Add(this.GetString("Blessing_DarkCorruption_PostReceive1"));

                return result;
            }
        }

        /// <summary>
        /// Called through the tracker's death hook for the creature that died.
        /// </summary>
        public override void OnThisCreatureDied(Creature deadCreature)
        {
            Weapon weapon = deadCreature.CurrentWeapon;
            Projectile projectile = db.GetProjectile(ProjectileID.DarkEruptionBolt);
            Vector2 worldSpawnPosition = deadCreature.body.centerPoint.position;

            int totalBolts = deadCreature.body.IsSmall ? TotalBolts_Small : TotalBolts;
            // Bolts are spread evenly around a full circle, starting at 0 degrees. E.g. 12 bolts
            // are 30 degrees apart and 8 are 45 degrees apart.
            float interval = 360f / totalBolts;

            for (int i = 0; i < totalBolts; i++)
            {
                CreateBolt(weapon, projectile, worldSpawnPosition, i * interval);
            }

            db2.decalGroup_scorchMarks_always.CreateDecal(null, worldSpawnPosition, 0f, 1.0f);
        }

        private void CreateBolt(Weapon weapon, Projectile projectilePrefab, Vector2 worldSpawnPosition, float zRotation)
        {
            // Every bolt uses the dead creature's weapon, the generic seed factory and the dark
            // faction.
            Projectile.CreateProjectile(weapon, projectilePrefab, this.game.seedFactory_generic, worldSpawnPosition, zRotation, db.faction_dark);
        }
    }
}
