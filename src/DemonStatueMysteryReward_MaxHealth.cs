/*
 * Demon statue mystery reward raising maximum health by a tier-scaled amount, smaller when given
 * as a bonus. RewardString formats MaxHealthIncrease into localized text.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_MaxHealth : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_MaxHealth;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_MaxHealth();
		}
		public override string RewardString {
			get {
				var amountString = New.StringBuilder("+").Add(MaxHealthIncrease);
				// This fills the template's [amount] token: a non-bonus Average reward gives +20,
				// with no % sign.
				return New.StringBuilder(GetString("Modifier_XMaxHealth")).Replace("[amount]", amountString).ToString();
			}
		}

		/// <summary>
		/// Regular tiers give 15, 20 or 25 and bonus tiers 5, 6 or 7; any other amount gives 0.
		/// </summary>
		public override uint MaxHealthIncrease {
			get {
				if (isBonusReward) {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 5;
						case StatIncreaseAmount.Average: return 6;
						case StatIncreaseAmount.ALot: return 7;
					}
				} else {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 15;
						case StatIncreaseAmount.Average: return 20;
						case StatIncreaseAmount.ALot: return 25;
					}
				}
				return 0;
			}
		}
	}
}
