/*
 * A player blessing that fires an extra projectile after a melee swing, but only while the wielder
 * is at full health. OnFinishedCastingOrSwinging returns quietly if the weapon is missing or is
 * not melee, or if the wielder or its creature data is missing. Otherwise it spawns the
 * Temperament projectile at the weapon's spawn point, aimed by the wielder's facing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Blessing_MasterBeam : Blessing
	{
		public override BlessingID ID
		{
			get { return BlessingID.MasterBeam; }
		}

		public override string Name
		{
			get { return GetString("Blessing_MasterBeam_Name"); }
		}

		public override bool ShouldBeAddedToPlayerCreatures
		{
			get { return true; }
		}

		public override string Description
		{
			get { return GetString("Blessing_MasterBeam_Description"); }
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_MasterBeam_PreReceive1"));
				return _strings;
			}
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_MasterBeam_PostReceive1"));
				return _strings;
			}
		}

		public override void OnFinishedCastingOrSwinging(Creature targetCreature, SeedFactory seedFactory, Weapon weapon)
		{
			if (!weapon)
			{
				return;
			}

			if (weapon.IsMeleeWeapon)
			{
				Creature creature = weapon.creature;
				if (!creature)
				{
					return;
				}

				CreatureStruct creatureStruct = creature.creatureStruct;
				if (creatureStruct == null)
				{
					return;
				}

				// Full health is the only gate, so once the wielder takes any damage no beam fires
				// until health is full again.
				if (creatureStruct.HasFullHealth)
				{
					Projectile _projectile_East = db.GetProjectile(ProjectileID.Temperament);
					// The beam leaves the way the wielder faces.
					float _angle = creature.body.IsFacingWest ? 180f : 0f;
					Vector2 _origin = (Vector2)weapon.projectileSpawnPoint.position;
					// The shot uses the generic seed factory rather than the seedFactory
					// parameter, and it is created for the dark faction.
					Projectile.CreateProjectile(weapon, _projectile_East, game.seedFactory_generic, _origin, _angle, db.faction_dark);
				}
			}
		}
	}
}
