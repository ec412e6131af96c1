/*
 * Demon statue mystery reward raising movement speed by a tier-scaled percentage, smaller when
 * given as a bonus. RewardString formats MovementSpeedAdjustment.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_MovementSpeed : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_MovementSpeed;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_MovementSpeed();
		}
		public override string RewardString {
			get {
				var amountString = New.StringBuilder(MovementSpeedAdjustment).Add("%");
				// The + leads the whole localized text, while the [amount] token takes the bare
				// value, such as 6% for a non-bonus Average reward.
				return New.StringBuilder("+").Add(GetString("Modifier_MovementSpeed")).Replace("[amount]", amountString).ToString();
			}
		}

		/// <summary>
		/// Although sbyte allows negatives, every case here is positive: bonus rewards give 1 to 3,
		/// regular ones 5 to 7, and anything else gives 0.
		/// </summary>
		public override sbyte MovementSpeedAdjustment {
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
