/*
 * Clears the database's damage profile dictionary and refills it with one new instance of each of
 * five profile types, keyed by each type's static ProfileID; Dictionary.Add throws if two types
 * share an ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public static class DamageProfile
	{
		public static void RebuildDamageProfilesForDatabase(Database db)
		{
			Dictionary<DamageProfileID, IDamageProfile> dictionary = db.damageProfiles;
			dictionary.Clear();
			dictionary.Add(DamageProfile_GenericCrit.ProfileID, new DamageProfile_GenericCrit());
			dictionary.Add(DamageProfile_PinwheelTrap.ProfileID, new DamageProfile_PinwheelTrap());
			dictionary.Add(DamageProfile_KnockbackProfile.ProfileID, new DamageProfile_KnockbackProfile());
			dictionary.Add(DamageProfile_Debuff.ProfileID, new DamageProfile_Debuff());
			dictionary.Add(DamageProfile_Deathstrike.ProfileID, new DamageProfile_Deathstrike());
		}
	}
}
