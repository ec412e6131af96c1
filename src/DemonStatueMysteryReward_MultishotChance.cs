/*
 * Demon statue mystery reward raising multishot chance by a tier-scaled percentage. RewardString
 * shows the value of the MultishotChance getter.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_MultishotChance : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_MultishotChance;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_MultishotChance();
		}

		public override string RewardString {
			get {
				// Example: a bonus ALot reward gives 7, so [x] becomes +7%.
				var amountString = New.StringBuilder("+").Add(MultishotChance).Add("%");
				return New.StringBuilder(GetString("Modifier_XMultishotChance")).Replace("[x]", amountString).ToString();
			}
		}

		/// <summary>
		/// Bonus values here start at 5 and regular ones at 10, each rising by 1 per tier, so even
		/// a bonus adds at least 5. An unlisted tier gives 0.
		/// </summary>
		public override byte MultishotChance {
			get {
				if (isBonusReward) {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 5;
						case StatIncreaseAmount.Average: return 6;
						case StatIncreaseAmount.ALot: return 7;
					}
				} else {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 10;
						case StatIncreaseAmount.Average: return 11;
						case StatIncreaseAmount.ALot: return 12;
					}
				}
				return 0;
			}
		}
	}
}
