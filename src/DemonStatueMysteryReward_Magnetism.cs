/*
 * Demon statue mystery reward granting Super magnetism; neither the tier nor the bonus flag
 * affects it.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_Magnetism : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_Magnetism;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_Magnetism();
		}

		public override string RewardString {
			get {
				// The display name comes from the MagnetismStrength value itself, so it follows
				// the getter below.
				return MagnetismStrength.MagnetismNameForItemModifier();
			}
		}

		public override MagnetismStrength MagnetismStrength {
			get {
				return MagnetismStrength.Super;
			}
		}

		public override bool CanBeAwardedMultipleTimes {
			get {
				return false;
			}
		}
	}
}
