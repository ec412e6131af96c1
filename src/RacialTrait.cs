namespace Tallowmere2
{
	/// <summary>
	/// A creature body's built-in bonus, added to player creatures' alterants. The database holds
	/// one shared instance per RacialTraitID; the Null trait stands for bodies without one.
	/// </summary>
	public class RacialTrait : Alterant
	{
		public static void RebuildRacialTraitsForDatabase(Database db)
		{
			db.racialTraits.Clear();
			db.dict_racialTraits.Clear();

			AddRacialTrait(db, new RacialTrait());
			AddRacialTrait(db, new RacialTrait_ExtraSpeed());
			AddRacialTrait(db, new RacialTrait_ExtraStunChance());
			AddRacialTrait(db, new RacialTrait_ExtraHealth());
			AddRacialTrait(db, new RacialTrait_LightningAOE());
			AddRacialTrait(db, new RacialTrait_ExtraLuck());
			AddRacialTrait(db, new RacialTrait_ExtraKnockback());
		}

		/// <summary>
		/// Dictionary Add throws on a duplicate ID.
		/// </summary>
		private static void AddRacialTrait(Database db, RacialTrait racialTrait)
		{
			db.racialTraits.Add(racialTrait);
			db.dict_racialTraits.Add(racialTrait.ID, racialTrait);
		}

		public virtual RacialTraitID ID { get { return RacialTraitID.Null; } }

		/// <summary>
		/// Empty for the Null trait, which grants nothing.
		/// </summary>
		public virtual string Description { get { return string.Empty; } }
	}
}
