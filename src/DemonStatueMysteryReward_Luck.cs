/*
 * Demon statue mystery reward raising luck by a percentage picked from its tier and the bonus
 * flag. RewardString turns the Luck getter into localized text.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_Luck : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_Luck;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_Luck();
		}

		public override string RewardString {
			get {
				var builder = new StringBuilder();
				var amountString = New.StringBuilder(Luck).Add("%");
				// This template uses an [amount] token, not [x], and the + goes before the whole
				// text. For example, a Luck of 6 fills the token with 6%.
				builder.Add("+").Add(GetString("Modifier_Luck")).Replace("[amount]", amountString);
				return builder.ToString();
			}
		}

		/// <summary>
		/// Bonus tiers give 1, 2 or 3, regular tiers give 5, 6 or 7, and other tiers give 0.
		/// </summary>
		public override byte Luck {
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
