/*
 * Demon statue mystery reward granting poison immunity as a fixed flag with no tiers, and
 * CanBeAwardedMultipleTimes returns false.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_PoisonImmunity : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_PoisonImmunity;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_PoisonImmunity();
		}

		public override string RewardString {
			get {
				// The text is the localized name alone, since there is no amount to substitute.
				return GetString("Modifier_PoisonImmunity");
			}
		}

		public override bool PoisonImmunity {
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
