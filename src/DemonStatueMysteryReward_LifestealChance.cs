/*
 * Demon statue mystery reward raising lifesteal chance by a percentage set from its tier and the
 * bonus flag. RewardString shows the value of the LifestealChance getter.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_LifestealChance : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_LifestealChance;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_LifestealChance();
		}

		public override string RewardString {
			get {
				// Example: a bonus ALittle reward gives 1, formatted as +1% for the [x] token.
				var amountString = New.StringBuilder("+").Add(LifestealChance).Add("%");
				return New.StringBuilder(GetString("Modifier_XLifestealChance")).Replace("[x]", amountString).ToString();
			}
		}

		/// <summary>
		/// Regular rewards give 5, 6 or 7 and bonus rewards 1, 2 or 3; unmatched tiers give 0.
		/// </summary>
		public override byte LifestealChance {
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
