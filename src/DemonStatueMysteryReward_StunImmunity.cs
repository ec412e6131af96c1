/*
 * Demon statue mystery reward granting stun immunity as a fixed flag with no tiers, and
 * CanBeAwardedMultipleTimes returns false.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_StunImmunity : DemonStatueMysteryReward {
		public override RewardID RewardID{
			get{
				return RewardID.DemonStatueMystery_StunImmunity;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_StunImmunity();
		}

		public override string RewardString {
			get {
				// Only the localized name is shown, since there is no amount.
				return GetString("Modifier_StunImmunity");
			}
		}

		public override bool StunImmunity {
			get {
				return true;
			}
		}

		public override bool CanBeAwardedMultipleTimes {
			get {
				return false;
			}
		}
	}
}
