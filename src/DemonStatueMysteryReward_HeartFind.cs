/*
 * Demon statue mystery reward granting extra heart find, scaled by tier and by whether it came as
 * a bonus. RewardString reads the HeartFind getter, so the text shown always matches the value
 * granted.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_HeartFind : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_HeartFind;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_HeartFind();
		}

		public override string RewardString {
			get {
				// Example: a non-bonus Average reward gives HeartFind 6, so amountString is +6%,
				// which replaces [x] in the localized template.
				var amountString = New.StringBuilder("+").Add(HeartFind).Add("%");
				return New.StringBuilder(GetString("Modifier_XHeartFind")).Replace("[x]", amountString).ToString();
			}
		}

		/// <summary>
		/// Bonus rewards give 1, 2 or 3 and regular ones 5, 6 or 7; any other tier falls through to
		/// 0.
		/// </summary>
		public override byte HeartFind {
			get {
				if (isBonusReward) {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 1;
						case StatIncreaseAmount.Average: return 2;
						case StatIncreaseAmount.ALot: return 3;
					}
				} else {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 5;
						case StatIncreaseAmount.Average: return 6;
						case StatIncreaseAmount.ALot: return 7;
					}
				}
				return 0;
			}
		}
	}
}
