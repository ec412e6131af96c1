using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	// This class is entirely used for generating offerings for pedestals.
	public class OfferingGroup
	{
		[Header("Offering Group")]
		public OfferingID mainOfferingID;
		public List<OfferingProfile> offeringProfiles = new List<OfferingProfile>();

		public OfferingGroup(OfferingID newID)
		{
			mainOfferingID = newID;
		}

		/// <summary>
		/// Picks one profile by weight. Each profile takes as many slots as its
		/// groupRollingFrequency, so with frequencies 3 and 1 the first wins 3 times in 4. A
		/// frequency of 0 removes that profile, and if every frequency is 0 the array is empty.
		/// </summary>
		public OfferingProfile GetRandomOfferingProfile(SeedFactory sf)
		{
			if (offeringProfiles.Count > 1)// Items...
			{
				// Fill an array with multiple copies of Profiles, per their groupRollingFrequency.
				int arrayLength = 0;
				OfferingProfile[] profilesToUse;
				foreach (OfferingProfile profile in offeringProfiles)
				{
					arrayLength += profile.groupRollingFrequency;
				}
				profilesToUse = new OfferingProfile[arrayLength];
				int arrayIndex = 0;
				foreach (OfferingProfile profile in offeringProfiles)
				{
					for (byte freqIndex = 0; freqIndex < profile.groupRollingFrequency; freqIndex++)
					{
						profilesToUse[arrayIndex] = profile;
						arrayIndex++;
					}
				}

				// Get a random Profile.
				int rand = sf.GetRandomInt(0, profilesToUse.Length);
				return profilesToUse[rand];
			}
			else// Not an item...
			{
				// With exactly one profile it is returned without a roll and uses no random
				// number. An empty list throws here.
				return offeringProfiles[0];
			}
		}
	}
}
