/*
 * Demon statue mystery reward granting the Super knockback profile, with no tier or bonus scaling.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_Knockback : DemonStatueMysteryReward {
		KnockbackProfile knockbackProfile;

		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_Knockback;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_Knockback();
		}

		public override string RewardString {
			get {
				return KnockbackProfile.NameForItemModifier;
			}
		}

		/// <summary>
		/// The first read fetches the profile from db and caches it in the field. RewardString's
		/// read also triggers this lookup.
		/// </summary>
		public override KnockbackProfile KnockbackProfile {
			get {
				if (knockbackProfile == null) {
					knockbackProfile = db.GetKnockbackProfile(KnockbackProfileID.Super);
				}
				return knockbackProfile;
			}
		}
		public override bool CanBeAwardedMultipleTimes {
			get {
				return false;
			}
		}
	}
}
