/*
 * Demon statue mystery reward that lowers the pain limit percentage. RewardString presents the
 * change as an improvement by its absolute value.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_PainLimitPercentage : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_PainLimitPercentage;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_PainLimitPercentage();
		}

		public override string RewardString {
			get {
				// The local variable amount shadows the inherited tier field. Mathf.Abs turns -2
				// into 2, which gives 2%.
				var amount = New.StringBuilder(Mathf.Abs(PainLimitPercentageAdjustment).ToString()).Add("%");
				return New.StringBuilder(GetString("CoreAttribute_PainLimitImprovedByX")).Replace("[x]", amount).ToString();
			}
		}

		public override sbyte PainLimitPercentageAdjustment {
			get {
				// Only non-bonus rewards adjust the limit; as a bonus, every tier gives 0.
				if (!isBonusReward) {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return -1;
						case StatIncreaseAmount.Average: return -2;
						case StatIncreaseAmount.ALot: return -3;
					}
				}
				return 0;
			}
		}
	}
}
